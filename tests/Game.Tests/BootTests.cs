using UnityEngine;
using Xunit;

public class BootTests : System.IDisposable
{
	readonly System.Action restore = MenuTests.Keep();
	public void Dispose() { restore(); }

	[Fact]
	public void FirstRunBootsToTheMainMenuWithTheNewProfileDialog()
	{
		TestWorld.Begin();
		BootScene.Open();
		// A pause before loading ends is ignored.
		EngineDriver.Pause(true);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(EngineDriver.RunUntil(() => Manager.isLoadingGame, 3000));
		Assert.False(EngineDriver.QuitRequested);
		Assert.True(Manager.MainMenuGUI.enabled && Manager.MainMenuGUI.gameObject.active);
		Assert.Equal(ScrMainMenu_GUI.eWindow.Enter_name, ScrMainMenu_GUI.curWindow);
		Assert.True(MySaveData.MainDataGame.isFirstRun);
		Assert.Equal(0, PlayerPrefs.GetInt("LightQuality1", -1));
		Assert.Equal(listCursor.Main, mControl.cursor);
	}

	// Minimising pauses the game; on restore it waits, muted, for the window to come back, then resumes with sound.
	[Fact]
	public void MinimisePausesTheGameAndRestoreResumesItWithSound()
	{
		TestWorld.Play();
		Program.Minimize(true);
		Assert.Equal(0f, Time.timeScale);
		EngineDriver.Frames(10);
		Program.Minimize(false);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
	}
}
