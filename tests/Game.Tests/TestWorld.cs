using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

static class TestWorld
{
	// Profiles outside the editor go to the user's application data: keep the tests' in a temp folder.
	static TestWorld()
	{
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "game-test-config-" + Path.GetRandomFileName()));
	}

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
					if (!f.IsInitOnly) pristine.Add((f, v));
					else if (v is ICollection c && c.Count == 0 && !(v is Array)) emptyCollections.Add(v);
				}
			}
		}
		foreach ((FieldInfo f, object v) in pristine) f.SetValue(null, v);
		foreach (object c in emptyCollections) c.GetType().GetMethod("Clear")?.Invoke(c, null);
	}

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

	// Empty scene and fresh game statics; Application.dataPath is a fresh empty temp folder, Resources.Load reads the repo's Assets/Resources.
	public static string Begin()
	{
		EngineDriver.Reset();
		Restore();
		string resources = Path.Combine(EngineDriver.DataPath, "Resources");
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		EngineDriver.DataPath = dir;
		EngineDriver.ResourcesPath = resources;
		return dir;
	}

	// Buttons are missing prefab content: one collider on the buttons' layer in front of their camera, named as clicked.
	static GameObject button;

	static void ClickButton(Camera camera, int layer, string name)
	{
		if (button == null) button = new GameObject(name);
		if (button.GetComponent<BoxCollider>() == null) button.AddComponent<BoxCollider>().size = new Vector3(10000, 10000, 1);
		button.name = name;
		button.layer = layer;
		button.active = true;
		button.transform.position = camera.transform.position + camera.transform.forward * 5f;
		Click(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		button.active = false;
	}

	public static void ClickMenu(string name) { ClickButton(Manager.MainMenuGUI.myCamera, 14, name); }

	// A button of the game's GUI, routed by InputControl.
	public static void ClickGui(string name) { ClickButton(Get<Camera>(sWin.use, "cGui"), BootScene.GuiLayer, name); }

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

	// A click at a screen point: pressed for one frame, released the next.
	public static void Click(Vector3 screen)
	{
		EngineDriver.SetMousePosition(screen);
		EngineDriver.PressMouse(0);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	// The game as a player starts it: the boot scene, a new profile, Play, the intro comic; returns in the game.
	public static sWin Play()
	{
		Begin();
		BootScene.Open();
		if (!EngineDriver.RunUntil(() => Manager.isLoadingGame, 3000)) throw new Exception("the boot did not load");
		Manager.MainMenuGUI.uiEnterName.text = "Ann";
		ClickMenu("OkEn");
		ClickMenu("BtnPlay");
		int frame = 0;
		if (!EngineDriver.RunUntil(() => { if (++frame % 20 == 0 && Manager.MainMenuGUI.playStartStory) ClickMenu("Next_0"); return Manager.isStartingGame && !Manager.isChange; }, 3000))
			throw new Exception("Play did not start the game");
		return sWin.use;
	}

	// Battle 1 as a player enters it from the game: the story read, the teleport (as the world's teleport icon opens
	// it), battle 1, the dragon, start; prepare sets up the player before.
	public static Battle ToBattle(int dragon = 0, Action prepare = null)
	{
		Play();
		prepare?.Invoke();
		EngineDriver.DeltaTime = 0.1f;
		for (int i = 0; i < 100 && sWin.ShowWindow; i++) ClickGui("Ac_0");
		sWin.enabledTeleport = true;
		ClickGui("Tl_0");
		ClickGui("Tl_2" + dragon);
		ClickGui("Tl_40");
		return Battle.current;
	}
}
