using System.Linq;
using UnityEngine;
using Xunit;

public class SkillsTests
{
	static mSkills Skills()
	{
		mSkills skills = WindowWorld.Window(12).AddComponent<mSkills>();
		skills.cells = new mCellSkill[32];
		for (int i = 0; i < 32; i++)
		{
			skills.cells[i] = WindowWorld.Add<mCellSkill>(new GameObject("Sk_" + i), 1);
			skills.cells[i].Index = i;
			skills.cells[i].isLatest = i == 5 || i == 11 || i == 17 || i == 24 || i == 31;
		}
		WindowWorld.Fill(skills, skills.transform, 11, ("buttons", 8), ("txtLocalize", 8));
		for (int i = 0; i < 11; i++)
			((mSkills.infoDragonUpgrade[])WindowWorld.Get(skills, "upgradeInfoHunter"))[i] = new mSkills.infoDragonUpgrade(i * 50, i * 5, i);
		skills.StartInit();
		mSkills.ApplySave = new int[39];
		return skills;
	}

	[Fact]
	public void StarsUnlockALineInOrderAndTrainADragonOnApply()
	{
		WindowWorld.Begin();
		mSkills skills = Skills();
		mSkills.CountStar = 10;

		sWin.enabledSkills = true;
		Assert.True(WindowWorld.Window(12).active);
		mSkills.tInput = 1;
		Assert.False(skills.cells[1].UnLock);
		mSkills.tInput = 0;
		mSkills.tInput = 1;
		mSkills.tInput = 34;
		Assert.True(skills.cells[1].UnLock && skills.cells[2].Available);
		Assert.Equal(3, mSkills.tempCountStar);
		Assert.Equal(10, mSkills.CountStar);
		Assert.Equal(0, mSkills.hpAdd);

		mSkills.tInput = 32;
		sWin.DisablePanel(12);
		Assert.Equal(3, mSkills.CountStar);
		Assert.Equal(10, mSkills.allCountStar);
		mTeleport.selectDragonIndex = 0;
		Assert.Equal(50, mSkills.hpAdd);
		Assert.True(mSkills.isAllowed("ThomsWave"));
		Assert.False(mSkills.isAllowed("Trapper"));
		Assert.Equal("1,1,0", mSkills.Save.Substring(0, 5));
	}
}
