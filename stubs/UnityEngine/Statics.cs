// Stand-in for the Unity engine: Time, Input, Screen, PlayerPrefs, Application, Debug, Physics, Resources, GUI and settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)World.time;
		public static float deltaTime => World.deltaTime;
		public static float smoothDeltaTime => World.smoothDeltaTime;
		public static float realtimeSinceStartup => (float)World.realtime;
		public static float timeScale { get => World.timeScale; set => World.timeScale = value; }
	}

	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32, Alpha1 = 49, Alpha2, Alpha3,
		A = 97, D = 100, F = 102, G = 103, Q = 113, S = 115, W = 119, RightShift = 303, LeftShift = 304,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pendDown = new HashSet<KeyCode>(), pendUp = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse, lastMouse, mouseDelta;
		internal static string typed = "", pendTyped = "";
		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); pendDown.Clear(); pendUp.Clear(); axes.Clear();
			typed = pendTyped = "";
			mouse = lastMouse = mouseDelta = Vector3.zero;
		}
		internal static void BeginFrame()
		{
			(down, pendDown) = (pendDown, down); pendDown.Clear();
			(up, pendUp) = (pendUp, up); pendUp.Clear();
			(typed, pendTyped) = (pendTyped, "");
			mouseDelta = mouse - lastMouse; lastMouse = mouse;
		}
		public static Vector3 mousePosition => mouse;
		// The characters typed in this frame; a backspace is '\b'.
		public static string inputString => typed;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static float GetAxis(string axisName)
		{
			// An axis name that is not set up gives 0 in this stub, unlike Unity, which throws an
			// ArgumentException.
			if (axes.TryGetValue(axisName, out var v)) return v;
			if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
			return 0;
		}
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static Resolution currentResolution { get; internal set; }
		public static Resolution[] resolutions
		{
			// The list comes from fixed sizes up to the current resolution, each at 60 Hz, not
			// from the display as in Unity.
			get
			{
				var l = new List<Resolution>();
				foreach (var (w, h) in new[] { (800, 600), (1024, 768), (1280, 720), (1280, 1024), (1366, 768), (1600, 900), (1920, 1080) })
					if (w <= currentResolution.width && h <= currentResolution.height) l.Add(new Resolution { width = w, height = h, refreshRate = 60 });
				if (!l.Exists(r => r.width == currentResolution.width && r.height == currentResolution.height)) l.Add(currentResolution);
				return l.ToArray();
			}
		}
		/// <summary>
		/// The new size applies at once here, while Unity applies a resolution change at the end of
		/// the frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
		internal static void Reset()
		{
			EngineDriver.SetScreen(1024, 768);
			fullScreen = false; showCursor = true;
		}
		static Screen() { Reset(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		internal static void Reload()
		{
			values = new Dictionary<string, int>();
			string f = EngineDriver.PlayerPrefsFile;
			if (!File.Exists(f)) return;
			foreach (var line in File.ReadAllLines(f))
			{
				int i = line.LastIndexOf('\t');
				if (i > 0 && int.TryParse(line.Substring(i + 1), out var v)) values[line.Substring(0, i)] = v;
			}
		}
		static Dictionary<string, int> Values { get { if (values == null) Reload(); return values; } }
		static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(EngineDriver.PlayerPrefsFile, lines);
		}
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
		/// <summary>
		/// Each change is written to the file at once, while Unity keeps changes in memory until it
		/// quits or PlayerPrefs.Save is called.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Application
	{
		public static string dataPath => EngineDriver.DataPath;
		public static bool isEditor => EngineDriver.IsEditor;
		/// <summary>
		/// This is fixed at true, while in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		public static void Quit()
		{
			EngineDriver.QuitRequested = true;
			World.SendAll("OnApplicationQuit", null);
		}
		/// <summary>
		/// This only logs the address, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, float distance, int layerMask) => Cast(ray, distance, layerMask, out _);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Cast(ray, distance, DefaultRaycastLayers, out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) => Cast(ray, distance, layerMask, out hitInfo);
		internal static bool Cast(Ray ray, float max, int mask, out RaycastHit hit)
		{
			hit = default;
			bool found = false;
			foreach (var g in World.objects)
			{
				if (!g.isLive || !g.active || (mask & (1 << g.layer)) == 0) continue;
				foreach (var c in g.components)
					if (c is Collider col && col.enabled && !col.destroyed && col.Raycast(ray, out var d, out var p) && d <= max && (!found || d < hit.distance))
					{
						found = true;
						hit = new RaycastHit { collider = col, point = p, distance = d };
					}
			}
			return found;
		}
	}

	public static class Resources
	{
		static readonly string[] textExt = { "xml", "txt", "bytes", "json" };
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (World.assets.TryGetValue(path, out var a)) return Match(a, systemTypeInstance);
			return FromFile(Path.Combine(EngineDriver.ResourcesPath, path), systemTypeInstance, true);
		}
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			if (World.assets.TryGetValue(assetPath, out var a)) return Match(a, type);
			return FromFile(Path.Combine(Path.GetDirectoryName(EngineDriver.DataPath), assetPath), type, false);
		}
		static Object Match(Object a, Type type)
		{
			if (type == null || type.IsInstanceOfType(a)) return a;
			if (a is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			return null;
		}
		static Object FromFile(string file, Type type, bool addExt)
		{
			type ??= typeof(Object);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (var ext in textExt)
				{
					string f = addExt ? file + "." + ext : file;
					if ((addExt || f.EndsWith("." + ext)) && File.Exists(f))
						return new TextAsset { name = Path.GetFileNameWithoutExtension(f), data = File.ReadAllBytes(f) };
				}
			string png = addExt ? file + ".png" : file;
			if (type.IsAssignableFrom(typeof(Texture2D)) && png.EndsWith(".png") && File.Exists(png))
			{
				var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(png) };
				t.LoadImage(File.ReadAllBytes(png));
				return t;
			}
			return null;
		}
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		// A button or toggle answers a click of the mouse inside its rect, in GUI coordinates (y down from the top).
		static bool Clicked(Rect position) => Input.GetMouseButtonDown(0) && position.Contains(Event.current.mousePosition);
		/// <summary>
		/// This fires on the press of the mouse, while Unity's button fires on the release inside
		/// it, and the text is not used.
		/// </summary>
		public static bool Button(Rect position, string text) => Clicked(position);
		public static void Label(Rect position, string text) { }
		// The field takes the characters typed in its frame, as Unity's focused field does; a backspace removes the last one.
		public static string TextField(Rect position, string text)
		{
			foreach (char c in Input.inputString) text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			return text;
		}
		public static bool Toggle(Rect position, bool value, string text) => Clicked(position) ? !value : value;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class Event
	{
		public static Event current => new Event { mousePosition = new Vector2(Input.mouse.x, Screen.height - Input.mouse.y) };
		public Vector2 mousePosition { get; set; }
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These values are fixed here, while Unity reports those of the machine.
		/// </summary>
		public static int graphicsPixelFillrate => -1;
		public static int graphicsShaderLevel => 50;
		public static int systemMemorySize => 8192;
	}
}
