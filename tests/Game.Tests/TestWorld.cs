using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class TestWorld
{
	// The game's static state as it was before any test ran: each test starts from it, as a fresh start of the game would.
	static List<(FieldInfo field, object value)> pristine;
	static List<object> emptyCollections;

	static void Restore()
	{
		if (pristine == null)
		{
			pristine = new List<(FieldInfo, object)>(); emptyCollections = new List<object>();
			foreach (Type t in typeof(Manager).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t == typeof(msWindow)) continue; // one copy of the game holds its lock for its life
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					object v = f.GetValue(null);
					if (!f.IsInitOnly) pristine.Add((f, v is Array a ? a.Clone() : v));
					else if (v is ICollection c && c.Count == 0 && !(v is Array)) emptyCollections.Add(v);
				}
			}
		}
		foreach ((FieldInfo f, object v) in pristine) f.SetValue(null, v is Array a ? a.Clone() : v); // an array's items as they were
		foreach (object c in emptyCollections) c.GetType().GetMethod("Clear")?.Invoke(c, null);
	}

	public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	// A field of o, or a static one when o is a Type.
	public static FieldInfo Field(object o, string field)
	{
		for (Type t = o as Type ?? o.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
	}

	public static void Set(object o, string field, object value) { Field(o, field).SetValue(o is Type ? null : o, value); }

	public static T Get<T>(object o, string field) { return (T)Field(o, field).GetValue(o is Type ? null : o); }

	// What the game logs; the engine logs what a script throws.
	static StringWriter log;
	static int playing;

	// Fails with what scripts threw since Play started the game (the world camera's known throw in the menu stays before it).
	public static void NothingThrown()
	{
		string thrown = string.Join("\n", log.ToString().Substring(playing).Split('\n').Where(line => line.Contains("Exception")));
		Xunit.Assert.True(thrown == "", thrown);
	}

	// Empty scene and fresh game statics; Application.dataPath is a fresh empty temp folder (or the given one, kept), Resources.Load
	// reads the repo's Assets/Resources. Profiles outside the editor go to the user's application data: the test's own, in that folder.
	public static string Begin(string keep = null)
	{
		EngineDriver.Reset();
		Console.SetOut(log = new StringWriter());
		playing = 0;
		Restore();
		string resources = Path.Combine(EngineDriver.DataPath, "Resources");
		string dir = keep ?? Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		// (.NET gives the application data folder only when it exists.) The player prefs are kept there too.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(dir, "config")).FullName);
		EngineDriver.PlayerPrefsFile = Path.Combine(dir, "config", "prefs.txt");
		EngineDriver.DataPath = dir;
		EngineDriver.ResourcesPath = resources;
		return dir;
	}

	// Buttons are missing prefab content: one collider on the menu's or the game GUI's layer in front of its camera, named as the game's input routes it.
	static GameObject button;

	static void ClickButton(string name, Camera camera, int layer, int mouse = 0)
	{
		if (button == null) (button = new GameObject(name)).AddComponent<BoxCollider>().size = new Vector3(10000, 10000, 1);
		button.name = name;
		button.layer = layer;
		button.active = true;
		button.transform.position = camera.transform.position + camera.transform.forward * 5f;
		Click(new Vector3(Screen.width / 2, Screen.height / 2, 0), mouse);
		button.active = false;
	}

	// A key pressed and released in one frame.
	public static void Key(KeyCode key)
	{
		EngineDriver.PressKey(key);
		EngineDriver.ReleaseKey(key);
		EngineDriver.Frame();
	}

	// What is dragged (a spell, a consumable) dropped at a screen point: the mouse held two frames, released the next.
	public static void Drop(Vector3 screen)
	{
		EngineDriver.SetMousePosition(screen);
		EngineDriver.PressMouse(0);
		EngineDriver.Frames(2);
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	public static void ClickMenu(string name) { ClickButton(name, Manager.MainMenuGUI.myCamera, 14); }

	public static void ClickGui(string name, int mouse = 0) { ClickButton(name, Get<Camera>(sWin.use, "cGui"), BootScene.GuiLayer, mouse); }

	// A click at a screen point: pressed for one frame, released the next.
	public static void Click(Vector3 screen, int mouse = 0)
	{
		EngineDriver.SetMousePosition(screen);
		EngineDriver.PressMouse(mouse);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(mouse);
		EngineDriver.Frame();
	}

	// The game started (again, on the same machine when the data folder is kept) up to the main menu; with debug, its data
	// folder holds the debug tools' key file (debug.dat) that the game GUI reads.
	public static string Boot(string keep = null, bool debug = false)
	{
		string dir = Begin(keep);
		if (debug) File.WriteAllBytes(Path.Combine(dir, "debug.dat"), BitConverter.GetBytes(31415926));
		BootScene.Open();
		EngineDriver.DeltaTime = 0.1f;
		bool loaded = EngineDriver.RunUntil(() => Manager.isLoadingGame, 1000);
		EngineDriver.DeltaTime = 0.02f;
		if (!loaded) throw new Exception("the boot did not load");
		return dir;
	}

	// The script in sWin's window slot.
	public static T Window<T>(int slot) { return (T)Get<object>(((Array)Get<object>(sWin.use, "myWindowGameProcessing")).GetValue(slot), "myScript"); }

	// The opening story read to its end with its reply button, until no window is shown.
	public static void ReadStory() { for (int i = 0; i < 100 && sWin.ShowWindow; i++) ClickGui("Ac_0"); }

	// The game as a player starts it: the boot scene, a new profile, Play, the intro comic; returns in the game.
	public static sWin Play(bool debug = false)
	{
		Boot(debug: debug);
		Manager.MainMenuGUI.uiEnterName.text = "Ann";
		ClickMenu("OkEn");
		return PlayFromMenu();
	}

	// Play in the main menu; the intro comic shows while the story has not begun (Next on each frame).
	public static sWin PlayFromMenu()
	{
		ClickMenu("BtnPlay");
		int frame = 0;
		EngineDriver.DeltaTime = 0.1f;
		bool started = EngineDriver.RunUntil(() => { if (++frame % 5 == 0 && Manager.MainMenuGUI.playStartStory) ClickMenu("Next_0"); return Manager.isStartingGame && !Manager.isChange; }, 1000);
		EngineDriver.DeltaTime = 0.02f;
		if (!started) throw new Exception("Play did not start the game");
		playing = log.GetStringBuilder().Length;
		return sWin.use;
	}

	// An icon of the missing island scene (a world icon on layer 21 with its collider) in front of the world camera, clicked
	// through it and taken away again.
	public static void ClickIslandIcon(Action<mActiveWin> set)
	{
		Camera world = msCamera.world;
		GameObject icon = new GameObject("Icon") { layer = 21 };
		icon.AddComponent<BoxCollider>();
		set(icon.AddComponent<mActiveWin>());
		icon.transform.position = world.transform.position + world.transform.forward * 10f;
		Click(world.WorldToScreenPoint(icon.transform.position));
		UnityEngine.Object.DestroyImmediate(icon);
	}

	// A battle (1 unless asked) as a new player enters it: the story read, prepare (which sets up the player), the battle's island
	// teleport (its select-dragon icon) clicked, the dragon, start. A dragon other than 0 is clicked only once prepare found it.
	public static Battle ToBattle(int dragon = 0, Action prepare = null, bool debug = false, int battle = 1)
	{
		Play(debug);
		EngineDriver.DeltaTime = 0.1f;
		ReadStory();
		prepare?.Invoke();
		ClickIslandIcon(icon => { icon.openSelectDragon = true; icon.Value = battle - 1; });
		ClickGui("Tl_2" + dragon);
		ClickGui("Tl_40");
		return Battle.current;
	}
}
