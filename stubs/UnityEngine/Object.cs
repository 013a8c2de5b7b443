// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string objName = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] readonly int id = ++World.nextId;
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => id;
		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool na = IsNull(a), nb = IsNull(b);
			if (na || nb) return na && nb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			World.pendingDestroy.Add((obj, World.time + Math.Max(t, 0)));
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) World.DestroyNow(obj); }
		public static Object Instantiate(Object original) => World.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => World.Instantiate(original, position, rotation);
		internal virtual Object CloneAsset() => (Object)MemberwiseClone();
		internal virtual void OnDestroyed() { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset;
		[NonSerialized] bool act = true;
		[NonSerialized] internal string tagName = "Untagged";
		[NonSerialized] int lay;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			var t = new Transform();
			t.go = this;
			components.Add(t);
			if (!asset) World.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		/// <summary>
		/// Any int is taken here, while Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get => lay; set => lay = value; }
		/// <summary>
		/// Any string is taken as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined.
		/// </summary>
		public string tag { get => tagName; set => tagName = value; }
		internal bool isLive => !isAsset && !destroyed;

		public bool active
		{
			get => act;
			set
			{
				if (act == value) return;
				act = value;
				Notify(value);
			}
		}
		void Notify(bool value)
		{
			if (!isLive || act != value) return;
			foreach (var c in components.ToArray())
				if (c is Behaviour b && !b.destroyed)
				{
					if (value) b.Wake();
					else b.Sleep();
				}
		}
		// The whole subtree takes the state first, then its scripts hear of it, parents first.
		public void SetActiveRecursively(bool state)
		{
			var changed = new List<GameObject>();
			Collect(changed, state);
			foreach (var g in changed) g.act = state;
			foreach (var g in changed) g.Notify(state);
		}
		void Collect(List<GameObject> changed, bool state)
		{
			if (act != state) changed.Add(this);
			foreach (var t in transform.children) t.gameObject.Collect(changed, state);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (isLive && active && c is Behaviour b) b.Wake();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> l)
		{
			if (inactive || g.active)
				foreach (var c in g.components) if (!c.destroyed && c is T t) l.Add(t);
			foreach (var ch in g.transform.children) Collect(ch.gameObject, inactive, l);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!World.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var g in World.Subtree(this)) if (g.active) any |= World.Send(g, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var g in World.objects)
					if (g.isLive && g.active && g.transform.parent == null && g.name == parts[0])
					{
						var t = g.transform.Find(parts[1]);
						if (t != null && t.gameObject.active) return t.gameObject;
					}
				return null;
			}
			foreach (var g in World.objects) if (g.isLive && g.active && g.name == name) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (var g in World.objects) if (g.isLive && g.active && g.tagName == tag) l.Add(g);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public Animation animation => go.animation;
		public Camera camera => go.camera;
		public Rigidbody rigidbody => go.rigidbody;
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => go.BroadcastMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		[NonSerialized] internal bool awoken, enabledSent, started;
		internal bool isLive => go != null && go.isLive && !destroyed;
		internal bool runs => isLive && go.active && m_Enabled && awoken;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!isLive || !go.active) return;
				if (value) Wake(); else if (enabledSent) { enabledSent = false; World.Call(this, "OnDisable"); }
			}
		}
		internal void Wake()
		{
			if (this is not MonoBehaviour)
			{
				if (!awoken && this is Camera c) World.cameras.Add(c);
				if (m_Enabled && !enabledSent && this is AudioSource a && a.playOnAwake && a.clip != null) a.Play();
				awoken = true; enabledSent = m_Enabled;
				return;
			}
			if (!awoken) { awoken = true; World.behaviours.Add((MonoBehaviour)this); World.Call(this, "Awake"); }
			if (m_Enabled && !enabledSent && isLive && go.active) { enabledSent = true; World.Call(this, "OnEnable"); }
		}
		internal void Sleep()
		{
			if (this is MonoBehaviour m) World.StopCoroutines(m, null);
			if (enabledSent) { enabledSent = false; World.Call(this, "OnDisable"); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);
		public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = World.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
			return e == null ? null : World.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => World.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => World.StopCoroutines(this, null);
		public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invocation { target = this, method = methodName, at = World.time + Math.Max(time, 0), repeat = -1 });
		public void CancelInvoke() => World.invokes.RemoveAll(i => i.target == (object)this);
		public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal double waitUntil;
		internal int resumeFrame;
		internal Coroutine waitFor;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The menu name is dropped in this stub, while Unity's attribute keeps it in menuItem.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
