using UnityEngine;
using Xunit;
using static TestWorld;

public class TeleportTests
{
	// In the game with the story read, a star won on level 2 and the boulder dragon found, the island's teleport (a world icon on
	// layer 21) clicked through the world camera.
	static mTeleport Teleport(int openLevels)
	{
		Play();
		ClickGui("Ac_0");
		mFinishBattle.Stars[1] = 1;
		mSkills.isDiscoveredBoulder = true;
		mTeleport.maxOpenLevel = openLevels;
		Camera world = msCamera.world;
		GameObject icon = new GameObject("Teleport") { layer = 21 };
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<mActiveWin>().openTeleport = true;
		icon.transform.position = world.transform.position + world.transform.forward * 10f;
		Click(world.WorldToScreenPoint(icon.transform.position));
		return Window<mTeleport>(13);
	}

	[Fact]
	public void TeleportPicksBattleDragonAndDifficultyAndStartsHardOnlyWithEnoughStars()
	{
		mTeleport teleport = Teleport(3);
		Assert.True(sWin.isActivePanel(13));
		Assert.True(Get<Collider>(teleport.cells[2], "buttonCol").enabled);
		Assert.False(Get<Collider>(teleport.cells[3], "buttonCol").enabled);

		ClickGui("Tl_1");
		Assert.False(sWin.isActivePanel(13));
		Assert.True(sWin.isActivePanel(14));
		UISprite[] dragons = Get<UISprite[]>(teleport, "iconDragons");
		Assert.False(dragons[1].collider.enabled);
		Assert.True(dragons[2].collider.enabled);
		Assert.EndsWith("V[-]", Get<UILabel[]>(teleport, "localizeTxtSDragon")[2].text);

		ClickGui("Tl_22");
		ClickGui("Tl_32");
		ClickGui("Tl_40");
		Assert.True(sWin.isActivePanel(14));
		Assert.False(Battle.Starting);
		mSkills.CountStar = 7;
		ClickGui("Tl_40");
		Assert.False(sWin.isActivePanel(14));
		Assert.True(Battle.Starting && Battle.current.gameObject.active);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { mTeleport.selectBattleIndex, mTeleport.selectDragonIndex, mTeleport.selectLevelIndex });
	}

	// Eight open levels, five shown: a wheel step down shows levels 1-5 and moves the others out, above and below.
	[Fact]
	public void WheelScrollsLongLevelListOneRowAtATime()
	{
		mTeleport teleport = Teleport(8);
		EngineDriver.Frames(15);
		EngineDriver.SetAxis("Mouse ScrollWheel", -1);
		EngineDriver.Frame();
		EngineDriver.SetAxis("Mouse ScrollWheel", 0);
		float top = teleport.cells[1].Y, row = teleport.cells[2].Y - top;
		Assert.Equal(top + 4 * row, teleport.cells[5].Y);
		Assert.Equal(top - row + 500f, teleport.cells[0].Y);
		Assert.Equal(top + 5 * row - 500f, teleport.cells[6].Y);
	}
}
