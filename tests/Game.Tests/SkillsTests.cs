using UnityEngine;
using Xunit;

public class SkillsTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	[Fact]
	public void StarsUnlockALineInOrderAndTrainADragonOnApply()
	{
		WindowWorld.Begin();
		mSkills skills = WindowWorld.Skills();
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
		mSkills.ApplySave = new int[39];
	}
}
