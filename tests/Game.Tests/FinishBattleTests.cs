using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FinishBattleTests
{
	// Battle 1 entered with the result windows in sWin's slots 3 (win) and 4 (loss), the balance data as the host's
	// DataControl holds it (100 money for battle 1's first level), and a player holding 3 fireball scrolls who casts one on the ground.
	static mFinishBattle Enter()
	{
		BattleWorld.Build();
		GameObject win = new GameObject("FinishWin");
		win.active = false;
		mFinishBattle finish = BattleWorld.Blank(win.AddComponent<mFinishBattle>(), ("awardsIconInfo", 4), ("awardsInfo", 4), ("localizeTxt", 11), ("awardStars", 3), ("shadeStars", 3));
		TestWorld.Set(BattleWorld.info, "finishWindow", finish);
		Array windows = TestWorld.Get<Array>(sWin.use, "myWindowGameProcessing");
		TestWorld.Set(windows.GetValue(3), "myParent", win);
		TestWorld.Set(windows.GetValue(4), "myParent", TestWorld.Get<GameObject>(finish, "losingWin"));
		mData data = new GameObject("Data").AddComponent<mData>();
		typeof(BootScene).GetMethod("Fill", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { data, data.gameObject, 0 });
		data.StartInit();
		BattleWorld.Blank(TestWorld.Get<GameObject[]>(BattleWorld.info, "prefabs")[3].AddComponent<FireballScroll>());
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>();
		ground.transform.position = new Vector3(2, 0, 0.5f);
		ground.layer = 30;
		mFinishBattle.ApplySave = null;
		Player.AddResource((int)GameResources.FireballScroll, 3);
		BattleWorld.Enter();

		EngineDriver.PressKey(KeyCode.F);
		EngineDriver.ReleaseKey(KeyCode.F);
		EngineDriver.Frame();
		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		EngineDriver.PressMouse(0);
		EngineDriver.Frames(2);
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
		return finish;
	}

	static void End()
	{
		mFinishBattle.ApplySave = null;
		BattleWorld.End();
	}

	[Fact]
	public void AWinShowsTheStarAndRewardsOfTheLevelAndApplyingItBanksThemLessTheScrollSpent()
	{
		mFinishBattle finish = Enter();
		infoBattle.ExitBattle(true, true);
		EngineDriver.Frames(2);
		UISprite[] stars = TestWorld.Get<UISprite[]>(finish, "awardStars");
		UILabel[] awards = TestWorld.Get<UILabel[]>(finish, "awardsInfo");
		Assert.True(finish.gameObject.active && stars[0].enabled && !stars[1].enabled);
		Assert.Equal("100", awards[0].text);
		Assert.Equal("2", awards[3].text);

		mFinishBattle.Input = 21;
		Assert.False(finish.gameObject.active || Battle.Starting);
		Assert.Equal(1, mFinishBattle.Stars[0]);
		Assert.Equal(100, Player.CountResource(GameResources.Money));
		Assert.Equal(3 - 1 + 2, Player.CountResource(GameResources.FireballScroll));
		End();
	}

	[Fact]
	public void ALossChargesOnlyTheScrollSpent()
	{
		mFinishBattle finish = Enter();
		infoBattle.ExitBattle(false, true);
		EngineDriver.Frames(2);
		GameObject losing = TestWorld.Get<GameObject>(finish, "losingWin");
		Assert.True(losing.active && !finish.gameObject.active);

		mFinishBattle.Input = 23;
		Assert.False(losing.active);
		Assert.Equal(0, mFinishBattle.Stars[0]);
		Assert.Equal(0, Player.CountResource(GameResources.Money));
		Assert.Equal(2, Player.CountResource(GameResources.FireballScroll));
		End();
	}
}
