using UnityEngine;
using Xunit;
using static TestWorld;

public class SkillsTests
{
	// In the game with the story read, stars to spend and the hunter's first training worth 50 hp (the prefab's data); skills opened (Dp_1).
	static mSkills Skills(int stars)
	{
		Play();
		ClickGui("Ac_0");
		mSkills skills = Window<mSkills>(12);
		Get<mSkills.infoDragonUpgrade[]>(skills, "upgradeInfoHunter")[1] = new mSkills.infoDragonUpgrade(50, 5, 1);
		mSkills.CountStar = stars;
		ClickGui("Dp_1");
		return skills;
	}

	[Fact]
	public void StarsUnlockALineInOrderAndTrainADragonOnApply()
	{
		mSkills skills = Skills(10);
		Assert.True(sWin.isActivePanel(12));
		ClickGui("Sk_1");
		Assert.False(skills.cells[1].UnLock);
		ClickGui("Sk_0");
		ClickGui("Sk_1");
		ClickGui("Sk_34");
		Assert.True(skills.cells[1].UnLock && skills.cells[2].Available);
		Assert.Equal(3, mSkills.tempCountStar);
		Assert.Equal(10, mSkills.CountStar);
		Assert.Equal(0, mSkills.hpAdd);

		ClickGui("Sk_32");
		ClickGui("Cl_12");
		Assert.False(sWin.isActivePanel(12));
		Assert.Equal(3, mSkills.CountStar);
		Assert.Equal(10, mSkills.allCountStar);
		Assert.Equal(50, mSkills.hpAdd);
		Assert.True(mSkills.isAllowed("ThomsWave"));
		Assert.False(mSkills.isAllowed("Trapper"));
		Assert.Equal("1,1,0", mSkills.Save.Substring(0, 5));
	}

	// The boulder's discovery, at its price, finds the boulder dragon and not the lightning one.
	[Fact]
	public void DiscoveringTheBoulderFindsTheBoulderDragon()
	{
		Skills(25);
		ClickGui("Sk_37");
		Assert.Equal(0, mSkills.tempCountStar);
		ClickGui("Sk_32");
		Assert.True(mSkills.isDiscoveredBoulder && !mSkills.isDiscoveredLightning);
	}

	// A right click on a line takes back its last unapplied step; applied steps stay.
	[Fact]
	public void RightClickRefundsOnlyUnappliedStepsFromTheTipOfTheLine()
	{
		mSkills skills = Skills(13);
		foreach (string cell in new[] { "Sk_0", "Sk_1", "Sk_32", "Sk_2", "Sk_3", "Sk_34" })
			ClickGui(cell);
		Assert.Equal(2, mSkills.tempCountStar);

		ClickGui("Sk_1", 1);
		Assert.True(!skills.cells[3].UnLock && !skills.cells[4].Available && skills.cells[2].UnLock);
		ClickGui("Sk_1", 1);
		ClickGui("Sk_1", 1);
		Assert.True(!skills.cells[2].UnLock && !skills.cells[3].Available && skills.cells[1].UnLock);
		Assert.Equal(6, mSkills.tempCountStar);
		ClickGui("Sk_34", 1);
		ClickGui("Sk_34", 1);
		Assert.Equal(9, mSkills.tempCountStar);
	}
}
