// Stand-in for the Unity engine: renderers, materials, meshes, colliders, cameras, animation, audio, particles, textures.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		Material shared;
		[NonSerialized] bool instanced;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		public Material material
		{
			get
			{
				if (shared == null) { shared = new Material((Shader)null); instanced = true; }
				else if (!instanced) { shared = new Material(shared); instanced = true; }
				return shared;
			}
			set => sharedMaterial = value;
		}
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		internal override Object CloneAsset() => new Material(this);
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => textures.TryGetValue("_MainTex", out var t) ? t : null; set => textures["_MainTex"] = value; }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
		public void SetColor(string n, Color c) => colors[n] = c;
		public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0;
		public void SetFloat(string n, float f) => floats[n] = f;
		public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out var v) ? v : Vector2.zero;
		public void SetTextureOffset(string n, Vector2 v) => offsets[n] = v;
		public void SetTextureScale(string n, Vector2 v) => scales[n] = v;
		/// <summary>
		/// Reports _Color and _MainTex as present for any shader, whereas Unity answers from the
		/// properties of the material's shader.
		/// </summary>
		public bool HasProperty(string n) => n == "_Color" || n == "_MainTex" || colors.ContainsKey(n) || floats.ContainsKey(n) || textures.ContainsKey(n);
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		[NonSerialized] bool instanced;
		public Mesh sharedMesh { get => shared; set { shared = value; instanced = false; } }
		public Mesh mesh
		{
			get
			{
				if (shared == null) { shared = new Mesh(); instanced = true; }
				else if (!instanced) { shared = (Mesh)shared.CloneAsset(); instanced = true; }
				return shared;
			}
			set => sharedMesh = value;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored here, while Unity creates the texture in the
		/// given format and with mipmaps if asked.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Only PNG data passes here, and only the width and height stored in its header are read,
		/// while Unity also accepts JPG and loads the pixels themselves.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		internal virtual Vector3 boxCenter => Vector3.zero;
		internal virtual Vector3 boxSize => Vector3.one;
		internal virtual bool Raycast(Ray ray, out float distance, out Vector3 point)
		{
			var t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin), e = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = boxCenter - boxSize * 0.5f, max = boxCenter + boxSize * 0.5f;
			float t0 = 0, t1 = float.PositiveInfinity;
			distance = 0; point = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(e[i]) < 1E-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float a = (min[i] - o[i]) / e[i], b = (max[i] - o[i]) / e[i];
				if (a > b) (a, b) = (b, a);
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			// A ray that starts inside the box keeps t0 at zero, so it hits at its own origin with
			// distance zero, while Unity raycasts miss colliders that contain the ray's origin.
			point = t.TransformPoint(o + e * t0);
			distance = Vector3.Distance(ray.origin, point);
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 boxCenter => center;
		internal override Vector3 boxSize => size;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override bool Raycast(Ray ray, out float distance, out Vector3 point)
		{
			var s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			distance = 0; point = Vector3.zero;
			if (disc < 0) return false;
			float sq = (float)Math.Sqrt(disc), d = -b - sq;
			if (d < 0) d = -b + sq;
			if (d < 0) return false;
			// A ray starting inside the sphere counts as a hit at distance zero here, while Unity
			// raycasts miss colliders that contain the origin.
			if (q < 0) d = 0;
			distance = d; point = ray.GetPoint(d);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public void WakeUp() { }
	}
	public class Collision { }

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		/// <summary>
		/// Read-only and taken from the whole screen here, whereas Unity's aspect can be set and
		/// otherwise follows the camera's pixel rectangle.
		/// </summary>
		public float aspect => (float)Screen.width / Screen.height;
		float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		Vector3 ToLocal(Vector3 screen, float z)
		{
			float vx = screen.x / Screen.width * 2 - 1, vy = screen.y / Screen.height * 2 - 1;
			return orthographic ? new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, z)
				: new Vector3(vx * TanHalf * aspect * z, vy * TanHalf * z, z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var t = transform;
			Vector3 p = t.position + t.rotation * ToLocal(position, nearClipPlane);
			return new Ray(p, orthographic ? t.forward : p - t.position);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * ToLocal(position, position.z);
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float sx = orthographic ? orthographicSize * aspect : TanHalf * aspect * l.z, sy = orthographic ? orthographicSize : TanHalf * l.z;
			return new Vector3((l.x / sx + 1) / 2 * Screen.width, (l.y / sy + 1) / 2 * Screen.height, l.z);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		internal double start;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float length => clip != null ? clip.length : 0;
		public float speed { get; set; } = 1;
		public float weight { get; set; } = 1;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		WrapMode mode => wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner != null ? owner.wrapMode : WrapMode.Default;
		internal bool isPlaying
		{
			get
			{
				if (!playing) return false;
				var m = mode;
				if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || speed == 0) return true;
				if (World.time - start >= length / Math.Abs(speed)) playing = false;
				return playing;
			}
		}
		internal void Play() { playing = true; start = World.time; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string name]
		{
			get
			{
				foreach (var s in states) if (s.name == name) return s;
				return null;
			}
		}
		public bool isPlaying { get { foreach (var s in states) if (s.isPlaying) return true; return false; } }
		public int GetClipCount() => states.Count;
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
		public void AddClip(AnimationClip clip, string newName)
		{
			var s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.owner = this; s.clip = clip;
			if (this.clip == null) this.clip = clip;
		}
		public bool IsPlaying(string name) => this[name]?.isPlaying ?? false;
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			var st = this[animation];
			if (st == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in states) if (s != st && s.layer == st.layer) s.playing = false;
			st.owner = this;
			st.Play();
			return true;
		}
		public void Stop() { foreach (var s in states) s.playing = false; }
		public void Stop(string name) { var s = this[name]; if (s != null) s.playing = false; }
		public void Blend(string animation) => Blend(animation, 1, 0.3f);
		/// <summary>
		/// The weight and fade length are ignored: the state just starts playing if it is idle,
		/// with no blending, unlike Unity, which fades its weight over fadeLength.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			var st = this[animation];
			if (st != null && !st.isPlaying) { st.owner = this; st.Play(); }
		}
		/// <summary>
		/// Returns the named state itself, ignores fadeLength and stops other states on its layer
		/// at once, only pushing its start time back, whereas Unity queues a duplicate state and
		/// lets the earlier animations finish.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			var st = this[animation];
			if (st == null) return null;
			double begin = World.time;
			if (queue == QueueMode.CompleteOthers)
				foreach (var s in states)
					if (s != st && s.isPlaying && s.speed != 0) begin = Math.Max(begin, s.start + s.length / Math.Abs(s.speed));
			foreach (var s in states) if (s != st && s.layer == st.layer) s.playing = false;
			st.owner = this;
			st.Play();
			st.start = begin;
			return st;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1;
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;
		[NonSerialized] double start;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || World.realtime - start >= clip.length)) playing = false;
				return playing;
			}
		}
		public void Play() { playing = true; start = World.realtime; }
		public void Stop() => playing = false;
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		[NonSerialized] double start;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5;
		public bool playOnAwake { get; set; } = true;
		public float startSize { get; set; } = 1;
		/// <summary>
		/// Stays true until Stop is called even when loop is false and duration has passed, while a
		/// non-looping Unity system stops on its own.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				return playing;
			}
		}
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Each(withChildren)) { p.playing = true; p.start = World.time; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Each(withChildren)) p.playing = false; }
		/// <summary>
		/// Does nothing here, while Unity emits that many particles at once.
		/// </summary>
		public void Emit(int count) { }
		IEnumerable<ParticleSystem> Each(bool withChildren) => withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	}
}
