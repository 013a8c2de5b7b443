using UnityEngine;
using Xunit;

public class InputTests
{
	static GameObject Box(string name, Vector3 pos, int layer, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = pos;
		g.layer = layer;
		g.AddComponent<BoxCollider>();
		return g;
	}

	static void Click(float x, float y, int frames)
	{
		EngineDriver.SetMousePosition(new Vector3(x, y, 0));
		EngineDriver.PressMouse(0);
		EngineDriver.Frames(frames);
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	// In the game: a world icon (layer 21) in front of the world camera opens its window on a tap, not on a long press; a GUI button
	// over it (the window's close button) takes the click from the world; the cheat panel's money button pays.
	[Fact]
	public void WorldIconOpensItsWindowGuiButtonsShieldTheWorldAndTheCheatPanelPays()
	{
		TestWorld.Play(debug: true);
		TestWorld.ClickGui("Ac_0");
		Camera world = msCamera.world;
		Box("Traider", world.transform.position + world.transform.forward * 10f, 21, null).AddComponent<mActiveWin>().indexWindowOpen = 7;
		Vector3 screen = world.WorldToScreenPoint(world.transform.position + world.transform.forward * 10f);
		Click(screen.x, screen.y, 20);
		Assert.False(sWin.isActivePanel(7));
		Click(screen.x, screen.y, 1);
		Assert.True(sWin.isActivePanel(7) && sWin.ShowWindow && DragCamera.ShowWindow);
		TestWorld.ClickGui("Cl_7");
		Assert.False(sWin.isActivePanel(7) || sWin.ShowWindow);
		int money = Player.Money;
		TestWorld.ClickGui("Db_11");
		Assert.Equal(money + 100000, Player.Money);
	}

	[Fact]
	public void BattleButtonsBoostAndPauseOnRealTimeWhileTheBattlePlays()
	{
		TestWorld.ToBattle();
		TestWorld.ClickGui("Bt_8");
		Assert.Equal(2f, Time.timeScale);
		TestWorld.ClickGui("Bt_9");
		Assert.True(infoBattle.isPause);
		Assert.Equal(0f, Time.timeScale);
		TestWorld.ClickGui("Bt_9");
		Assert.False(infoBattle.isPause);
		Assert.Equal(2f, Time.timeScale);
		sWin.Stopped = true;
		TestWorld.ClickGui("Bt_8");
		Assert.Equal(2f, Time.timeScale);
	}

	[Fact]
	public void ButtonNamesSplitIntoWindowPrefixAndIndex()
	{
		InputControl.pTouch touch = new InputControl.pTouch();
		touch.Add("Bt_18");
		Assert.True(touch.Compare("Bt") && touch.Compare("Op", "Bt") && touch.Suffix == 18);
		Assert.False(touch.Compare((string)null) || touch.Compare("Op"));
		foreach (string bad in new[] { "Bt_x", "Bt_1000", "Bt_" })
		{
			touch.Add(bad);
			Assert.False(touch.Compare("Bt"));
		}
	}
}
