using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using MySaveData;
using static TestWorld;

public class MenuTests : IDisposable
{
	readonly Action restore = Keep();
	public void Dispose() { restore(); }

	// The static state of the game types these tests touch, put back after each test so later tests start as alone.
	internal static Action Keep()
	{
		List<(FieldInfo, object)> saved = new List<(FieldInfo, object)>();
		foreach (Type t in new[] { typeof(Manager), typeof(Player), typeof(DataGame), typeof(MainDataGame), typeof(mOptions), typeof(ScrMainMenu_GUI), typeof(sWin), typeof(SoundManager), typeof(smToggle), typeof(ShadowFon), typeof(mControl), typeof(IslandWorld) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) saved.Add((f, f.GetValue(null)));
		return () => { foreach ((FieldInfo f, object v) in saved) f.SetValue(null, v); };
	}

	// A name typed in the new-profile dialog, then OK.
	static void NewProfile(string name)
	{
		Manager.MainMenuGUI.uiEnterName.text = name;
		ClickMenu("OkEn");
	}

	static string[] Profiles()
	{
		DataGame.Load("Game", false, true);
		return DataGame.GetArray<string>("Profiles", true);
	}

	// First run: only the name dialog is open; OK on the proposed name adds the profile, makes it current, writes Game.dat and opens
	// the main window. Options: the fullscreen and cursor toggles and the sound slider apply at once; OK writes them to Game.dat and
	// the profile's file. Deleting the profile (with a second one made) asks, then removes its file and its Game.dat entry.
	[Fact]
	public void FirstRunProfileKeepsItsOptionsUntilDeleted()
	{
		Boot();
		ScrMainMenu_GUI menu = Manager.MainMenuGUI;
		Assert.Equal(new[] { menu.arWindows[1] }, menu.arWindows.Where(w => w.active));
		ClickMenu("OkEn");
		Assert.Equal(new[] { menu.arWindows[5] }, menu.arWindows.Where(w => w.active));
		Assert.Equal("Player", menu.lblCurPlayer.text);
		Assert.True(DataGame.Load("Game", false, true).isCorrect);
		Assert.Equal("Player", DataGame.GetString("Current", true));
		Assert.Equal(new[] { "Player" }, Profiles());

		Assert.True(Screen.fullScreen);
		ClickMenu("BtnOptions");
		ClickMenu("Ch");
		ClickMenu("ChCur");
		EngineDriver.Frames(20);
		Get<UISlider>(menu, "sliderSound").sliderValue = 0.25f;
		Assert.False(Screen.fullScreen || menu.togglesOptions[0].enabled || menu.togglesOptions[1].enabled);
		Assert.True(Screen.showCursor);
		Assert.Equal(0.25f, mOptions.volumeSound);
		ClickMenu("OkO");
		Assert.Equal(ScrMainMenu_GUI.eWindow.Main, ScrMainMenu_GUI.curWindow);
		DataGame.Load("Game", false, true);
		Assert.Equal("False", DataGame.GetString("FullScreen", true));
		string path = DataGame.PathFile("Player");
		Assert.StartsWith(string.Join(DataGame.NewLine, "FullScreen:False", "GameCursor:False", "Volume:25,50"), File.ReadAllText(path));

		ClickMenu("BtnCurPlayer");
		ClickMenu("BtnNP");
		NewProfile("Bob");
		ClickMenu("Line0");
		ClickMenu("BtnDel");
		Assert.Equal(ScrMainMenu_GUI.eWindow.Question, ScrMainMenu_GUI.curWindow);
		ClickMenu("OkQ");
		Assert.False(File.Exists(path));
		Assert.Equal(new[] { "Bob" }, Profiles());
	}

	// The last profile cannot go; a seventh, a repeated or an empty name is refused with a notice and not saved; the credits
	// open and close; Exit asks, then quits.
	[Fact]
	public void ProfileRefusalsCreditsAndExit()
	{
		Boot();
		ScrMainMenu_GUI menu = Manager.MainMenuGUI;
		NewProfile("A");
		ClickMenu("BtnCurPlayer");
		ClickMenu("BtnDel");
		Assert.Equal(ScrMainMenu_GUI.eWindow.Attention, ScrMainMenu_GUI.curWindow);
		ClickMenu("OkAt");
		foreach (string name in new[] { "B", "C", "D", "E", "F" })
		{
			ClickMenu("BtnNP");
			NewProfile(name);
		}
		foreach (string name in new[] { "G", "A", "" })
		{
			ClickMenu("BtnNP");
			NewProfile(name);
			Assert.Equal(ScrMainMenu_GUI.eWindow.Attention, ScrMainMenu_GUI.curWindow);
			ClickMenu("OkAt");
			ClickMenu("NoEn");
		}
		Assert.Equal(ScrMainMenu_GUI.eWindow.ChoisePlayer, ScrMainMenu_GUI.curWindow);
		Assert.Equal(new[] { "A", "B", "C", "D", "E", "F" }, Profiles());

		ClickMenu("BtnChoice");
		ClickMenu("BtnCredits");
		Assert.True(menu.arWindows[7].active);
		ClickMenu("CloseCredits");
		Assert.False(menu.arWindows[7].active);
		ClickMenu("BtnExit");
		Assert.False(EngineDriver.QuitRequested);
		ClickMenu("OkQ");
		Assert.True(EngineDriver.QuitRequested);
	}

	// Play with a new profile runs the intro comic: four frames, each left with Next; then the game starts with its opening story.
	[Fact]
	public void PlayRunsTheIntroComicAndStartsTheGame()
	{
		Boot();
		ScrMainMenu_GUI menu = Manager.MainMenuGUI;
		NewProfile("Ann");
		ClickMenu("BtnPlay");
		EngineDriver.DeltaTime = 0.1f;
		Assert.True(EngineDriver.RunUntil(() => menu.playStartStory, 1000));
		int clicks = 0;
		for (; menu.playStartStory && clicks < 10; clicks++)
		{
			EngineDriver.Frames(40);
			ClickMenu("Next_0");
			EngineDriver.Frames(5);
		}
		Assert.Equal(4, clicks);
		Assert.False(menu.arWindows[6].active);
		Assert.True(EngineDriver.RunUntil(() => Manager.isStartingGame && !Manager.isChange, 1000));
		Assert.True(sWin.isStarting && !Manager.isMainMenu && sWin.isActivePanel(23));
		Assert.Equal("Ann", Player.Name);
	}

	// Back to the menu from the game (the options' menu button, Op_1): the game stops, the menu comes back and the profile holds
	// the progress. Choosing another profile and then this one again clears what was loaded; Play loads it again.
	[Fact]
	public void GameToMenuAndBack()
	{
		Play();
		ClickGui("Ac_0");
		AudioSource music = Get<AudioSource[]>(Get<SoundManager>(typeof(SoundManager), "use"), "listAudioSources")[(int)SoundManager.typeAudioSource.Musik];
		Func<string, bool> plays = block => music.isPlaying && music.clip.name == block;
		Player.Money = 4321;
		mCollections.GetArtefact(mCollections.typeArtefactId.C1_1);
		ClickGui("Dp_3");
		Assert.True(sWin.isActivePanel(15) && Time.timeScale == 0f);
		EngineDriver.Frames(10);
		ClickGui("Op_1");
		Assert.True(EngineDriver.RunUntil(() => Manager.isMainMenu && !Manager.isChange, 1000));
		Assert.True(sWin.Stopped && Manager.MainMenuGUI.enabled && Manager.MainMenuGUI.arWindows[5].active && Time.timeScale == 1f);
		Assert.True(plays("MainMenu"));
		string profile = File.ReadAllText(DataGame.PathFile("Ann"));
		Assert.Contains("Resources:4321,", profile);
		Assert.Contains("Artefacts:1,", profile);

		ClickMenu("BtnCurPlayer");
		ClickMenu("BtnNP");
		NewProfile("Bob");
		ClickMenu("BtnChoice");
		ClickMenu("BtnCurPlayer");
		ClickMenu("Line0");
		ClickMenu("BtnChoice");
		PlayFromMenu();
		Assert.False(Manager.isMainMenu || sWin.Stopped || Manager.MainMenuGUI.enabled || Manager.MainMenuGUI.myCamera.enabled);
		Assert.Equal("Ann", Player.Name);
		Assert.Equal(4321, Player.Money);
		Assert.True(plays("Game"));
	}

	// In the menu, before the game GUI exists, a pause only freezes time.
	[Fact]
	public void PauseInMenuFreezesTime()
	{
		Boot();
		EngineDriver.Pause(true);
		Assert.Equal(0f, Time.timeScale);
		EngineDriver.Frames(10);
		EngineDriver.Pause(false);
		Assert.Equal(1f, Time.timeScale);
	}
}
