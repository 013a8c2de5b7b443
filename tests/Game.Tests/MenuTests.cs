using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using MySaveData;

public class MenuTests : IDisposable
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	static GameObject button;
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

	// Temp Assets/ with saves in Assets/_Profiles (editor path); menu loaded, in the main menu, profiles as given.
	internal static void Begin(params string[] profiles)
	{
		TestWorld.Begin();
		EngineDriver.IsEditor = true;
		typeof(DataGame).GetField("_PathDirectory", All).SetValue(null, "");
		Manager.isLoadingGame = Manager.isMainMenu = true;
		Manager.isStartingGame = Manager.isChange = false;
		Manager.FullScreenResolution = new Resolution { width = 1024, height = 768 };
		Manager.WindowedModeResolution = new Resolution { width = 800, height = 600 };
		MainDataGame.Default("SQ002");
		MainDataGame.Profiles = profiles;
		MainDataGame.Current = profiles.Length > 0 ? profiles[0] : null;
		MainDataGame.isFirstRun = profiles.Length == 0;
		MainDataGame.isCorruptedData = Player.isCorruptedData = false;
		ScrMainMenu_GUI.curWindow = ScrMainMenu_GUI.eWindow.Main;
	}

	// The menu as its prefab gives it: blank widgets and windows, a camera, and one button on layer 14 under the mouse.
	internal static ScrMainMenu_GUI Menu()
	{
		ScrMainMenu_GUI menu = new GameObject("MainMenu_GUI").AddComponent<ScrMainMenu_GUI>();
		foreach (FieldInfo f in typeof(ScrMainMenu_GUI).GetFields(All | BindingFlags.DeclaredOnly))
		{
			Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (f.IsStatic || e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e)) continue;
			Array a = Array.CreateInstance(e, f.FieldType.IsArray ? 23 : 1);
			for (int i = 0; i < a.Length; i++)
			{
				GameObject g = new GameObject(f.Name + i);
				g.active = false;
				g.transform.parent = menu.transform;
				a.SetValue(e == typeof(GameObject) ? g : g.AddComponent(e == typeof(Collider) ? typeof(BoxCollider) : e), i);
			}
			f.SetValue(menu, f.FieldType.IsArray ? a : a.GetValue(0));
		}
		typeof(ScrMainMenu_GUI).GetField("storyKadr", All).SetValue(menu, new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) });
		menu.myInputName.label = menu.uiEnterName;
		menu.myCamera.gameObject.active = true;
		button = new GameObject("Button");
		button.layer = 14;
		button.AddComponent<BoxCollider>();
		button.transform.position = new Vector3(0, 0, 10);
		return menu;
	}

	internal static void Click(string name)
	{
		button.name = name;
		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		EngineDriver.PressMouse(0);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	// First run: the name dialog opens; OK adds the profile, makes it current and writes Game.dat.
	[Fact]
	public void FirstRunNewProfileBecomesCurrentInGameDat()
	{
		Begin();
		ScrMainMenu_GUI menu = Menu();
		menu.FirstInitialization();
		Assert.Equal(ScrMainMenu_GUI.eWindow.Enter_name, ScrMainMenu_GUI.curWindow);
		menu.uiEnterName.text = "Ann";
		Click("OkEn");

		Assert.Equal("Ann", menu.lblCurPlayer.text);
		Assert.True(DataGame.Load("Game", false, true).isCorrect);
		MainDataGame.Update();
		Assert.Equal(new[] { "Ann" }, MainDataGame.Profiles);
		Assert.Equal("Ann", MainDataGame.Current);
	}

	// Deleting a chosen profile removes its file and its Game.dat entry; the last profile cannot go; Exit asks, then quits.
	[Fact]
	public void DeleteProfileThenExit()
	{
		Begin("Ann", "Bob");
		DataGame.Save("Bob", false, "Volume:50,50");
		ScrMainMenu_GUI menu = Menu();
		menu.FirstInitialization();
		Click("BtnCurPlayer");
		Click("Line1");
		Click("BtnDel");
		Assert.Equal(ScrMainMenu_GUI.eWindow.Question, ScrMainMenu_GUI.curWindow);
		Click("OkQ");
		Assert.False(File.Exists(DataGame.PathFile("Bob")));
		DataGame.Load("Game", false, true);
		Assert.Equal(new[] { "Ann" }, DataGame.GetArray<string>("Profiles", true));

		Click("BtnDel");
		Assert.Equal(ScrMainMenu_GUI.eWindow.Attention, ScrMainMenu_GUI.curWindow);
		Click("OkAt");
		Click("BtnChoice");
		Click("BtnExit");
		Assert.False(EngineDriver.QuitRequested);
		Click("OkQ");
		Assert.True(EngineDriver.QuitRequested);
	}

	// The intro comic shows four frames, each left with Next; then its window closes and the game GUI exists.
	[Fact]
	public void IntroComicRunsFourFramesOnNext()
	{
		Begin("Ann");
		EngineDriver.DeltaTime = 0.1f;
		EngineDriver.NewPrefab("Prefabs/GUI/MainGUI", "MainGUI");
		typeof(Manager).GetField("isInstantMainGUI", All).SetValue(null, false);
		ScrMainMenu_GUI menu = Menu();
		menu.FirstInitialization();
		menu.DeActivAll(true);
		int clicks = 0;
		while (menu.playStartStory && clicks < 10)
		{
			EngineDriver.Frames(40);
			Click("Next_0");
			EngineDriver.Frames(5);
			clicks++;
		}
		Assert.Equal(4, clicks);
		Assert.False(menu.playStartStory || menu.arWindows[6].active);
		Assert.NotNull(GameObject.Find("MainGUI(Clone)"));
	}

	// Options: the fullscreen and cursor toggles apply at once; OK writes them to Game.dat and the profile file.
	[Fact]
	public void OptionsTogglesApplyAndOkSavesThem()
	{
		Begin("Ann");
		ScrMainMenu_GUI menu = Menu();
		menu.FirstInitialization();
		Assert.True(Screen.fullScreen);
		Click("BtnOptions");
		Click("Ch");
		Click("ChCur");
		Assert.False(Screen.fullScreen || menu.togglesOptions[0].enabled || menu.togglesOptions[1].enabled);
		Assert.True(Screen.showCursor);
		Click("OkO");

		Assert.Equal(ScrMainMenu_GUI.eWindow.Main, ScrMainMenu_GUI.curWindow);
		DataGame.Load("Game", false, true);
		Assert.Equal("False", DataGame.GetString("FullScreen", true));
		mOptions.isFullScreen = mOptions.isGameCursor = true;
		Player.Update();
		Assert.False(mOptions.isFullScreen || mOptions.isGameCursor);
	}

	// Back to the menu from the game (the options' menu button, Op_1): the game stops, the menu comes back and the profile holds
	// the progress; Play returns to the same game.
	[Fact]
	public void GameToMenuAndBack()
	{
		TestWorld.Play();
		TestWorld.ClickGui("Ac_0");
		// The sound manager's first two blocks are the menu's and the game's music (prefab content).
		SoundManager sound = TestWorld.Get<SoundManager>(typeof(SoundManager), "use");
		Array blocks = TestWorld.Get<Array>(sound, "listInfoPlayedAudio");
		TestWorld.Set(blocks.GetValue(0), "name", "MainMenu");
		TestWorld.Set(blocks.GetValue(1), "name", "Game");
		AudioSource music = TestWorld.Get<AudioSource[]>(sound, "listAudioSources")[(int)SoundManager.typeAudioSource.Musik];
		Func<int, bool> plays = b => music.isPlaying && TestWorld.Get<Array>(blocks.GetValue(b), "listAudioClip").Cast<object>().Any(c => TestWorld.Get<AudioClip>(c, "clip") == music.clip);
		Player.Money = 4321;
		mCollections.GetArtefact(mCollections.typeArtefactId.C1_1);
		TestWorld.ClickGui("Dp_3");
		Assert.True(sWin.isActivePanel(15) && Time.timeScale == 0f);
		EngineDriver.Frames(10);
		TestWorld.ClickGui("Op_1");
		Assert.True(EngineDriver.RunUntil(() => Manager.isMainMenu && !Manager.isChange, 1000));
		Assert.True(sWin.Stopped && Manager.MainMenuGUI.enabled && Manager.MainMenuGUI.arWindows[5].active && Time.timeScale == 1f);
		Assert.True(plays(0));
		string profile = File.ReadAllText(DataGame.PathFile("Ann"));
		Assert.Contains("Resources:4321,", profile);
		Assert.Contains("Artefacts:1,", profile);

		TestWorld.PlayFromMenu();
		Assert.False(Manager.isMainMenu || sWin.Stopped || Manager.MainMenuGUI.enabled || Manager.MainMenuGUI.myCamera.enabled);
		Assert.Equal(4321, Player.Money);
		Assert.True(plays(1));
	}

	// A seventh, a repeated or an empty name is refused with a notice and nothing is saved.
	[Fact]
	public void NewProfileNameRefusals()
	{
		Begin("A", "B", "C", "D", "E", "F");
		ScrMainMenu_GUI menu = Menu();
		menu.FirstInitialization();
		Click("BtnCurPlayer");
		foreach (string name in new[] { "G", "A", "" })
		{
			Click("BtnNP");
			menu.uiEnterName.text = name;
			Click("OkEn");
			Assert.Equal(ScrMainMenu_GUI.eWindow.Attention, ScrMainMenu_GUI.curWindow);
			Click("OkAt");
			Click("NoEn");
		}
		Assert.Equal(ScrMainMenu_GUI.eWindow.ChoisePlayer, ScrMainMenu_GUI.curWindow);
		Assert.False(File.Exists(DataGame.PathFile("Game")));
	}

	// Before the main GUI exists a pause only freezes time; a pause before loading ends is ignored.
	[Fact]
	public void PauseInMenuFreezesTime()
	{
		Begin("Ann");
		sWin.use = null;
		new GameObject("Manager").AddComponent<Manager>().enabled = false;
		EngineDriver.Pause(true);
		Assert.Equal(0f, Time.timeScale);
		EngineDriver.Frames(10);
		EngineDriver.Pause(false);
		Assert.Equal(1f, Time.timeScale);
		Manager.isLoadingGame = false;
		EngineDriver.Pause(true);
		Assert.Equal(1f, Time.timeScale);
	}

	// Back from a game with Ann, choosing Bob and then Ann again clears what was loaded, so the next Play must load Ann again.
	[Fact]
	public void ProfileChosenAgainIsLoadedAgain()
	{
		Begin("Ann", "Bob");
		Player.PreviousNameEnterGame = "Ann";
		ScrMainMenu_GUI menu = Menu();
		menu.FirstInitialization();
		foreach (string row in new[] { "Line1", "Line0" })
		{
			Click("BtnCurPlayer");
			Click(row);
			Click("BtnChoice");
		}
		Assert.Equal("Ann", Player.Name);
		Assert.NotEqual(Player.Name, Player.PreviousNameEnterGame);
	}
}
