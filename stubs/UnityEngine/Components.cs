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
		public Material[] materials { get => new[] { material }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
		public Material[] sharedMaterials { get => new[] { shared }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
		public bool isVisible => m_Enabled && gameObject.active;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		public int maximumLOD { get; set; }
		public static Shader Find(string name) => new Shader { name = name };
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
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
		public void SetColor(string n, Color c) => colors[n] = c;
		public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0;
		public void SetFloat(string n, float f) => floats[n] = f;
		public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
		public void SetTexture(string n, Texture t) => textures[n] = t;
		public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out var v) ? v : Vector2.zero;
		public void SetTextureOffset(string n, Vector2 v) => offsets[n] = v;
		public Vector2 GetTextureScale(string n) => scales.TryGetValue(n, out var v) ? v : Vector2.one;
		public void SetTextureScale(string n, Vector2 v) => scales[n] = v;
		public bool HasProperty(string n) => n == "_Color" || n == "_MainTex" || colors.ContainsKey(n) || floats.ContainsKey(n) || textures.ContainsKey(n);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		internal override Object CloneAsset()
		{
			var m = (Mesh)base.CloneAsset();
			m.vertices = (Vector3[])vertices.Clone(); m.uv = (Vector2[])uv.Clone(); m.colors = (Color[])colors.Clone(); m.triangles = (int[])triangles.Clone();
			return m;
		}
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
		public WrapMode wrapMode { get; set; }
	}
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		public void Apply() { }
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
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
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
	public class MeshCollider : Collider { }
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
			if (q < 0) d = 0;
			distance = d; point = ray.GetPoint(d);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public void WakeUp() { }
		public void Sleep() { }
	}
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main
		{
			get
			{
				foreach (var c in World.Cameras()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras => World.Cameras().ToArray();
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
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(WorldToScreenPoint(p));
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 60;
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
		public bool enabled { get => isPlaying; set { if (value) Play(); else playing = false; } }
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
		public float time
		{
			get => playing ? (float)(World.time - start) * speed : 0;
			set { start = World.time - (speed != 0 ? value / speed : 0); }
		}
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
		public bool playAutomatically { get; set; } = true;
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
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public void AddClip(AnimationClip clip, string newName)
		{
			var s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.owner = this; s.clip = clip;
			if (this.clip == null) this.clip = clip;
		}
		public void RemoveClip(string name) => states.RemoveAll(s => s.name == name);
		public bool IsPlaying(string name) => this[name]?.isPlaying ?? false;
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		public bool Play(string animation, PlayMode mode)
		{
			var st = this[animation];
			if (st == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in states) if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.playing = false;
			st.owner = this;
			st.Play();
			return true;
		}
		public void Stop() { foreach (var s in states) s.playing = false; }
		public void Stop(string name) { var s = this[name]; if (s != null) s.playing = false; }
		public void Blend(string animation) => Blend(animation, 1, 0.3f);
		public void Blend(string animation, float targetWeight) => Blend(animation, targetWeight, 0.3f);
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			var st = this[animation];
			if (st != null && !st.isPlaying) { st.owner = this; st.Play(); }
		}
		public void CrossFade(string animation) => Play(animation);
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public AnimationState CrossFadeQueued(string animation) => CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers);
		public AnimationState CrossFadeQueued(string animation, float fadeLength) => CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers);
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
		public AnimationState PlayQueued(string animation) => CrossFadeQueued(animation, 0, QueueMode.CompleteOthers);
		public AnimationState PlayQueued(string animation, QueueMode queue) => CrossFadeQueued(animation, 0, queue);
		public void Sample() { }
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
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || World.realtime - start >= clip.length)) playing = false;
				return playing;
			}
		}
		public float time => playing ? (float)(World.realtime - start) : 0;
		public void Play() { playing = true; start = World.realtime; }
		public void Play(ulong delay) => Play();
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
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
		public float startSpeed { get; set; } = 5;
		public float startLifetime { get; set; } = 5;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1;
		public int particleCount { get; private set; }
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && World.time - start >= duration + startLifetime) playing = false;
				return playing;
			}
		}
		public bool isStopped => !isPlaying;
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Each(withChildren)) { p.playing = true; p.start = World.time; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Each(withChildren)) p.playing = false; }
		public void Pause() => Stop(true);
		public void Clear() { particleCount = 0; }
		public void Clear(bool withChildren) { foreach (var p in Each(withChildren)) p.particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
		IEnumerable<ParticleSystem> Each(bool withChildren) => withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	}
}
