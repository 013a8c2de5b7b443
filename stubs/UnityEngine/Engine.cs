// Stand-in for the Unity engine: the scene, frame loop, messages, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class World
	{
		internal class Invocation { public MonoBehaviour target; public string method; public double at; public float repeat; }
		internal static int nextId, frame;
		internal static double time, realtime;
		internal static float deltaTime, smoothDeltaTime, timeScale = 1;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Camera> cameras = new List<Camera>();
		internal static List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static GameObject mouseOver, mouseDown;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); cameras.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); assets.Clear();
			mouseOver = mouseDown = null;
			frame = 0; time = realtime = 0; deltaTime = smoothDeltaTime = 0; timeScale = 1;
		}

		internal static MethodInfo[] Methods(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			var l = new List<MethodInfo>();
			for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
				foreach (var mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && !l.Exists(o => o.GetBaseDefinition() == mi.GetBaseDefinition())) l.Add(mi);
			return methods[(t, name)] = l.ToArray();
		}
		internal static MethodInfo FindMethod(Type t, string name, bool withArg)
		{
			MethodInfo best = null;
			foreach (var m in Methods(t, name))
			{
				int n = m.GetParameters().Length;
				if (n == (withArg ? 1 : 0)) return m;
				if (n <= 1 && best == null) best = m;
			}
			return best;
		}
		static void Invoke(MonoBehaviour b, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				if (m.Invoke(b, args) is IEnumerator e) StartCoroutine(b, e, null);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
		}
		internal static void Call(Behaviour b, string name) => Call(b, name, null);
		internal static bool Call(Behaviour b, string name, object arg)
		{
			if (b is not MonoBehaviour mb) return false;
			var m = FindMethod(b.GetType(), name, arg != null);
			if (m == null) return false;
			Invoke(mb, m, arg);
			return true;
		}
		internal static bool Send(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) any |= Call(b, name, value);
			return any;
		}
		static void SendRunning(GameObject g, string name)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b && b.runs) Call(b, name, null);
		}
		internal static void LogException(Exception ex) => Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);

		internal static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (var t in g.transform.children.ToArray())
				foreach (var x in Subtree(t.gameObject)) yield return x;
		}
		internal static void MakeAsset(GameObject g) { foreach (var x in Subtree(g)) x.isAsset = true; }
		internal static List<Camera> Cameras()
		{
			cameras.RemoveAll(c => c.destroyed);
			var l = cameras.FindAll(c => c.isLive && c.gameObject.active && c.enabled);
			l.Sort((a, b) => b.depth.CompareTo(a.depth));
			return l;
		}

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.isLive || !owner.gameObject.active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (var c in coroutines)
				if (c.owner == (object)owner && (name == null || c.methodName == name)) c.done = true;
		}
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); c.done = true; return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				c.resumeFrame = frame + 1; c.waitUntil = 0; c.waitFor = null;
				switch (top.Current)
				{
					case IEnumerator e: c.stack.Push(e); continue;
					case Coroutine inner: if (inner.done) continue; c.waitFor = inner; return;
					case WaitForSeconds w: c.waitUntil = time + w.seconds; return;
					default: return;
				}
			}
		}
		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner.isLive || !c.owner.gameObject.active) { c.done = true; continue; }
				if (frame < c.resumeFrame || time + 1E-4 < c.waitUntil || (c.waitFor != null && !c.waitFor.done)) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.at > time + 1E-4 || !invokes.Contains(i)) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (!Call(i.target, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// frame
		internal static void Frame()
		{
			frame++;
			// Each frame advances by the fixed EngineDriver.DeltaTime scaled by timeScale, not by
			// measured frame time as in Unity; with DeltaTime 0.02 and timeScale 0.5, time grows
			// by 0.01 a frame.
			deltaTime = EngineDriver.DeltaTime * timeScale;
			smoothDeltaTime = frame == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
			Input.BeginFrame();
			MouseEvents();
			for (int pass = 0; pass < 10; pass++)
			{
				var todo = behaviours.FindAll(b => b.runs && !b.started);
				if (todo.Count == 0) break;
				foreach (var b in todo) if (b.runs && !b.started) { b.started = true; Call(b, "Start"); }
			}
			// Only Update, LateUpdate and OnGUI run as phases: FixedUpdate is never called, and
			// OnGUI runs once per frame, whereas Unity calls FixedUpdate on its physics step and
			// OnGUI once per GUI event.
			Phase("Update");
			RunCoroutines();
			RunInvokes();
			Phase("LateUpdate");
			Phase("OnGUI");
			var due = pendingDestroy.FindAll(p => p.at <= time + 1E-4);
			pendingDestroy.RemoveAll(p => p.at <= time + 1E-4);
			foreach (var p in due) if (p.obj) DestroyNow(p.obj);
			objects.RemoveAll(g => g.destroyed || g.isAsset);
			behaviours.RemoveAll(b => b.destroyed || !b.isLive);
			time += deltaTime;
			// realtime also steps by the fixed DeltaTime, ignoring timeScale, instead of following
			// the wall clock as Unity's real time does.
			realtime += EngineDriver.DeltaTime;
		}
		static void Phase(string name)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && b.runs) Call(b, name);
		}
		static void MouseEvents()
		{
			GameObject hit = null;
			foreach (var cam in Cameras())
				if (Physics.Cast(cam.ScreenPointToRay(Input.mousePosition), cam.farClipPlane, cam.cullingMask & ~4, out var h))
				{ hit = h.collider.gameObject; break; }
			if (mouseOver != hit)
			{
				if (mouseOver) SendRunning(mouseOver, "OnMouseExit");
				mouseOver = hit;
				if (hit) SendRunning(hit, "OnMouseEnter");
			}
			if (hit) SendRunning(hit, "OnMouseOver");
			if (hit && Input.GetMouseButtonDown(0)) { mouseDown = hit; SendRunning(hit, "OnMouseDown"); }
			if (mouseDown && Input.GetMouseButton(0)) SendRunning(mouseDown, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && mouseDown)
			{
				var d = mouseDown; mouseDown = null;
				SendRunning(d, "OnMouseUp");
				if (d == hit) SendRunning(d, "OnMouseUpAsButton");
			}
		}
		internal static void SendAll(string name, object arg)
		{
			foreach (var b in behaviours.ToArray()) if (b.isLive) Call(b, name, arg);
		}

		// destroy
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				for (int i = g.components.Count - 1; i > 0; i--) DestroyComponent(g.components[i]);
				g.transform.par?.children.Remove(g.transform);
				g.transform.par = null;
				g.transform.destroyed = g.destroyed = true;
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) DestroyComponent(c);
			else { o.destroyed = true; o.OnDestroyed(); }
		}
		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (b.enabledSent) { b.enabledSent = false; Call(b, "OnDisable"); }
				StopCoroutines(b, null);
				invokes.RemoveAll(i => i.target == (object)b);
				if (b.awoken && !c.gameObject.isAsset) Call(b, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		// instantiate
		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is not GameObject && original is not Component)
			{
				var o = original.CloneAsset();
				o.destroyed = false;
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(GameObject s, GameObject d)>();
			var src = original as GameObject ?? ((Component)original).gameObject;
			var root = Copy(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			if (pos.HasValue) { root.transform.localPosition = pos.Value; root.transform.localRotation = rot.Value; }
			foreach (var (s, d) in pairs)
				for (int i = 1; i < s.components.Count; i++) CopyFields(s.components[i], d.components[i], map, 0);
			foreach (var (s, d) in pairs)
				if (d.active && !d.destroyed)
					foreach (var c in d.components.ToArray()) if (c is Behaviour b && !b.destroyed) b.Wake();
			return original is GameObject ? root : (Object)map[original];
		}
		static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<(GameObject, GameObject)> pairs)
		{
			var d = new GameObject(s.name);
			d.active = s.active; d.layer = s.layer; d.tagName = s.tagName;
			map[s] = d; map[s.transform] = d.transform;
			d.transform.CopyLocal(s.transform);
			if (parent != null) { d.transform.par = parent; parent.children.Add(d.transform); }
			foreach (var c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d; d.components.Add(n); map[c] = n;
			}
			pairs.Add((s, d));
			foreach (var t in s.transform.children.ToArray()) Copy(t.gameObject, d.transform, map, pairs);
			return d;
		}
		static readonly Assembly engine = typeof(Object).Assembly;
		static bool Serialized(FieldInfo f) =>
			!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
			(f.DeclaringType.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && Clone(f.GetValue(src), f.FieldType, map, depth, f.DeclaringType.Assembly == engine, out var v))
						f.SetValue(dst, v);
		}
		static bool SerializableClass(Type t) => !t.IsAbstract && !t.IsInterface && (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType || t.Assembly == engine && t.IsClass && !typeof(Object).IsAssignableFrom(t));
		static bool Clone(object v, Type declared, Dictionary<object, object> map, int depth, bool engineField, out object result)
		{
			result = v;
			if (v == null)
			{
				if (engineField || depth > 7) return true;
				if (declared == typeof(string)) result = "";
				else if (declared.IsArray && declared.GetArrayRank() == 1) result = Array.CreateInstance(declared.GetElementType(), 0);
				else if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>)) result = Activator.CreateInstance(declared);
				else if (!declared.IsValueType && !typeof(Object).IsAssignableFrom(declared) && SerializableClass(declared) && declared.Assembly != engine)
				{
					result = New(declared);
					CopyFields(result, result, map, depth + 1);
				}
				return true;
			}
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
			if (t.IsArray)
			{
				if (t.GetArrayRank() != 1) return false;
				var a = (Array)v;
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (Clone(a.GetValue(i), t.GetElementType(), map, depth, engineField, out var e)) n.SetValue(e, i);
				result = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				var et = t.GetGenericArguments()[0];
				foreach (var x in (IList)v) l.Add(Clone(x, et, map, depth, engineField, out var e) ? e : null);
				result = l;
				return true;
			}
			if (t.IsValueType)
			{
				if (t.Assembly == engine) return true;
				if (!t.IsDefined(typeof(SerializableAttribute), false) || depth > 7) return false;
				result = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, result, map, depth + 1);
				return true;
			}
			if (!SerializableClass(t) || depth > 7) return false;
			result = New(t);
			CopyFields(v, result, map, depth + 1);
			return true;
		}
		static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
	}

	public static class EngineDriver
	{
		public static float DeltaTime = 0.02f;
		public static bool QuitRequested;
		public static bool IsEditor;
		static string dataPath, resourcesPath, prefsFile;
		public static string DataPath { get => dataPath ??= DefaultDataPath(); set => dataPath = value; }
		public static string ResourcesPath { get => resourcesPath ?? System.IO.Path.Combine(DataPath, "Resources"); set => resourcesPath = value; }
		public static string PlayerPrefsFile
		{
			get => prefsFile ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-playerprefs.txt");
			set { prefsFile = value; PlayerPrefs.Reload(); }
		}
		static string DefaultDataPath()
		{
			foreach (var start in new[] { System.IO.Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new System.IO.DirectoryInfo(start); d != null; d = d.Parent)
					if (System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "Assets")) && System.IO.File.Exists(System.IO.Path.Combine(d.FullName, "Game.csproj")))
						return System.IO.Path.Combine(d.FullName, "Assets");
			return System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Assets");
		}

		public static void Reset()
		{
			World.Reset();
			Input.Reset();
			Screen.Reset();
			DeltaTime = 0.02f;
			QuitRequested = IsEditor = false;
			dataPath = resourcesPath = null;
			AudioListener.pause = false; AudioListener.volume = 1;
			Shader.globalMaximumLOD = int.MaxValue;
			Random.rng = new System.Random(1); // a fresh scene replays the same random numbers
			prefsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-playerprefs-" + Environment.ProcessId + ".txt");
			System.IO.File.Delete(prefsFile);
			PlayerPrefs.Reload();
		}
		public static void Frame() => World.Frame();
		public static void Frames(int n) { for (int i = 0; i < n; i++) World.Frame(); }
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				World.Frame();
			}
			return condition();
		}
		public static void SetMousePosition(Vector3 screenPos) => Input.mouse = screenPos;
		public static void PressMouse(int button) => PressKey(KeyCode.Mouse0 + button);
		public static void ReleaseMouse(int button) => ReleaseKey(KeyCode.Mouse0 + button);
		public static void PressKey(KeyCode k) { if (Input.held.Add(k)) Input.pendDown.Add(k); }
		public static void ReleaseKey(KeyCode k) { if (Input.held.Remove(k)) Input.pendUp.Add(k); }
		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static void TypeText(string text) => Input.pendTyped += text;
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; Screen.currentResolution = new Resolution { width = width, height = height, refreshRate = 60 }; }
		public static void Pause(bool paused) => World.SendAll("OnApplicationPause", paused);
		public static GameObject NewPrefab(string path, string name)
		{
			var g = new GameObject(name, true);
			World.assets[path] = g;
			return g;
		}
		public static void RegisterPrefab(string path, Object asset)
		{
			if (asset is GameObject g) World.MakeAsset(g);
			World.assets[path] = asset;
		}
	}
}
