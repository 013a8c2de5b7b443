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
		Assert.True(EngineDriver.RunUntil(() => Manager.isLoadingGame, 3000));
		Assert.False(EngineDriver.QuitRequested);
		Assert.True(Manager.MainMenuGUI.enabled && Manager.MainMenuGUI.gameObject.active);
		Assert.Equal(ScrMainMenu_GUI.eWindow.Enter_name, ScrMainMenu_GUI.curWindow);
		Assert.True(MySaveData.MainDataGame.isFirstRun);
		Assert.Equal(0, PlayerPrefs.GetInt("LightQuality1", -1));
		Assert.Equal(listCursor.Main, mControl.cursor);
	}

	[Fact]
	public void PlayFromTheMenuRunsTheIntroComicAndStartsTheGame()
	{
		Play();
		Assert.True(sWin.isStarting && !Manager.isMainMenu && !Manager.MainMenuGUI.playStartStory);
	}

	// Minimising pauses the game; on restore it waits, muted, for the window to come back, then resumes with sound.
	[Fact]
	public void MinimisePausesTheGameAndRestoreResumesItWithSound()
	{
		Play();
		Program.Minimize(true);
		Assert.Equal(0f, Time.timeScale);
		EngineDriver.Frames(10);
		Program.Minimize(false);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
	}

	// Boots and plays from the main menu with a new profile, through the intro comic, into the game.
	internal static void Play()
	{
		TestWorld.Begin();
		BootScene.Open();
		Assert.True(EngineDriver.RunUntil(() => Manager.isLoadingGame, 3000));
		MySaveData.MainDataGame.Current = "Ann";
		Manager.MainMenu = false;
		Camera menu = Manager.MainMenuGUI.myCamera;
		GameObject next = new GameObject("Next_0");
		next.layer = 14;
		next.transform.position = menu.transform.position + menu.transform.forward * 5f;
		next.AddComponent<BoxCollider>().size = new Vector3(1000, 1000, 1);
		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		int frame = 0;
		Assert.True(EngineDriver.RunUntil(() => { if (++frame % 20 == 0) EngineDriver.PressMouse(0); else EngineDriver.ReleaseMouse(0); return Manager.isStartingGame; }, 1500));
		EngineDriver.ReleaseMouse(0);
		Object.Destroy(next);
		EngineDriver.Frame();
	}
}
