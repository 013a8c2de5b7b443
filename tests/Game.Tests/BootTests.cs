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

	// A new profile plays: the intro comic, then the game with its opening story.
	[Fact]
	public void PlayFromTheMenuRunsTheIntroComicAndStartsTheGame()
	{
		TestWorld.Play();
		Assert.True(sWin.isStarting && !Manager.isMainMenu && !Manager.MainMenuGUI.playStartStory);
		Assert.True(sWin.isActivePanel(23));
		Assert.Equal("Ann", Player.Name);
	}
}
