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

	static void RightClick()
	{
		EngineDriver.PressMouse(1);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(1);
		EngineDriver.Frame();
	}

	[Fact]
	public void RightClickRefundsOnlyUnappliedStepsFromTheTipOfTheLine()
	{
		WindowWorld.Begin();
		mSkills skills = WindowWorld.Skills();
		Camera cam = new GameObject("GuiCamera").AddComponent<Camera>();
		cam.orthographic = true;
		msCamera.SetGameGUI(cam, null);
		EngineDriver.SetScreen(800, 600);
		EngineDriver.SetMousePosition(new Vector3(400, 300, 0));
		GameObject button = new GameObject("Sk_1");
		button.AddComponent<BoxCollider>();
		button.transform.position = new Vector3(0, 0, 5);
		mSkills.CountStar = 13;
		sWin.enabledSkills = true;
		mSkills.tInput = 0;
		mSkills.tInput = 1;
		mSkills.tInput = 32;
		mSkills.tInput = 2;
		mSkills.tInput = 3;
		mSkills.tInput = 34;
		Assert.Equal(2, mSkills.tempCountStar);

		RightClick();
		Assert.True(!skills.cells[3].UnLock && !skills.cells[4].Available && skills.cells[2].UnLock);
		RightClick();
		RightClick();
		Assert.True(!skills.cells[2].UnLock && !skills.cells[3].Available && skills.cells[1].UnLock);
		Assert.Equal(6, mSkills.tempCountStar);
		button.name = "Sk_34";
		RightClick();
		RightClick();
		Assert.Equal(9, mSkills.tempCountStar);
		mSkills.ApplySave = new int[39];
	}
}
