/*
 * Checks one award's counter through its panel, its announcement and the save. Award 26 counts to
 * ten, and only the tenth count opens announcement panel 25. The save is written, wiped with zeros
 * and read back, and it restores both the count and the dragon flag.
 */
using UnityEngine;
using Xunit;
using static TestWorld;

public class AwardsTests
{
	// Awards count to ten in the host's blank prefab: the tenth count of award 26 announces it, once; more are not counted.
	[Fact]
	public void AwardIsAnnouncedOnceWhenItsCountIsReachedAndKeptInTheSave()
	{
		Play();
		ClickGui("Ac_0");
		ClickGui("Dp_7");
		mAwards awards = Window<mAwards>(22);
		Assert.True(sWin.isActivePanel(22));
		Assert.True(Get<UISprite>(awards.cells[5], "mainIcon").enabled);
		Assert.False(Get<UISprite>(awards.cells[6], "mainIcon").enabled);
		ClickGui("Cl_22");

		for (int i = 0; i < 9; i++) mAwards.UpdateCounter("ИНДИГО");
		Assert.False(sWin.isActivePanel(25));
		mAwards.UpdateCounter("ИНДИГО");
		Assert.True(sWin.isActivePanel(25));
		// The extra argument leaves the count at its cap of 10.
		mAwards.UpdateCounter("ИНДИГО", "no such award");
		Assert.Equal(10, awards.cells[26].currentAmount);

		// The first query reports dragon 2 as new and records it, so the second query finds it.
		Assert.False(mAwards.isContainsIdDragon(2));
		Assert.True(mAwards.isContainsIdDragon(2));
		string save = mAwards.Save;
		Assert.EndsWith(",10,0,0,0,0,0,3,0,0", save);
		// Thirty-five zeros reset every count, and the parsed string puts them back.
		mAwards.ApplySave = new int[35];
		Assert.Equal(0, awards.cells[26].currentAmount);
		mAwards.ApplySave = System.Array.ConvertAll(save.Split(','), int.Parse);
		Assert.Equal(10, awards.cells[26].currentAmount);
		Assert.True(mAwards.isContainsIdDragon(2));
	}
}
