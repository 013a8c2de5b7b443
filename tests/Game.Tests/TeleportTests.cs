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
		ClickIslandIcon(icon => icon.openTeleport = true);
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

	// A new player's list of passed levels is empty; battle 1 won (the debug panel's win) and applied opens it there to play again.
	[Fact]
	public void AWonBattleOpensInTheListOfPassedLevelsToBePlayedAgain()
	{
		ToBattle(debug: true);
		Assert.Equal(0, mTeleport.maxOpenLevel);
		mFinishBattle finish = sWin.use.GetComponentsInChildren<mFinishBattle>(true)[0];
		ClickGui("Db_13");
		Assert.True(EngineDriver.RunUntil(() => finish.gameObject.active, 100));
		ClickGui("Bt_21");
		Assert.Equal(1, mTeleport.maxOpenLevel);
		Assert.Equal(1, mFinishBattle.Stars[17]);

		ClickIslandIcon(icon => icon.openTeleport = true);
		Assert.True(Get<Collider>(Window<mTeleport>(13).cells[0], "buttonCol").enabled);
		Assert.False(Get<Collider>(Window<mTeleport>(13).cells[1], "buttonCol").enabled);
		ClickGui("Tl_0");
		ClickGui("Tl_20");
		ClickGui("Tl_40");
		Assert.True(Battle.Starting && Battle.current.gameObject.active && Battle.current.name == "Battle0");
	}
}
