// Stand-in for UnityEngine's engine components and services that the scripts call: rendering state
// (nothing is drawn), Animation (plays any clip name), AudioSource (state only, no sound), Camera, GUI,
// Resources (the copied Resources folder, blank placeholders for missing art and sound), PlayerPrefs
// (a JSON file the host names) and Input (set by the host). Art that has a file (a blank image) comes back as a blank texture. Written from the callers, not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Returns a shader for any name, made once and reused, while Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (name == null)
				return null;
			if (!s_shaders.TryGetValue(name, out s))
				s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			m_pixels = new Color[width * height];
			name = string.Empty;
		}

		/// <summary>
		/// Out-of-range coordinates are always clamped here, so GetPixelBilinear clamps at the
		/// edges too, while Unity clamps or repeats according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_pixels[y * width + x] = c;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != m_pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			m_pixels = (Color[])colors.Clone();
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}

		// Nothing is drawn, so the screen read back is blank (black).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		/// <summary>
		/// Does nothing here, while in Unity it uploads the pixels to the graphics card.
		/// </summary>
		public void Apply() { }

		internal override void OnObjectCloned() { m_pixels = (Color[])m_pixels.Clone(); }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader) { this.shader = shader; name = string.Empty; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			name = source.name;
		}

		/// <summary>
		/// Only _MainTex is honoured and other property names are ignored, while Unity sets any
		/// texture property the shader has.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { if (propertyName == "_MainTex") mainTextureScale = scale; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_shared;
		Material m_instance;

		public Material sharedMaterial
		{
			get { return m_instance ?? m_shared; }
			set { m_shared = value; m_instance = null; }
		}

		public Material material
		{
			get
			{
				if ((object)m_instance == null)
				{
					m_instance = (object)m_shared == null ? new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } : new Material(m_shared);
					m_instance.name = m_instance.name + " (Instance)";
				}
				return m_instance;
			}
			set { m_instance = value; }
		}

		/// <summary>
		/// Holds just the one material from material, and the setter keeps only the first, while
		/// Unity returns instances of all of the renderer's materials.
		/// </summary>
		public Material[] materials
		{
			get { return new Material[] { material }; }
			set { material = value.Length > 0 ? value[0] : null; }
		}

		// The mesh is a unit cube around the object's position, in its frame.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Quaternion r = t.rotation;
				Vector3 s = t.lossyScale * 0.5f;
				Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
				Vector3 ext = new Vector3(
					Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.position, ext * 2f);
			}
		}

		internal override void OnCloned()
		{
			if ((object)m_instance != null)
				m_instance = new Material(m_instance);
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
	}

	public class AnimationState
	{
		internal Animation m_owner;
		internal bool m_playing;
		double m_startTime;
		float m_baseTime;
		public string name;
		public WrapMode wrapMode;
		public float speed = 1f;
		public float length = 1f;

		bool Looping { get { WrapMode w = wrapMode == WrapMode.Default ? m_owner.wrapMode : wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }

		public float time
		{
			get { return m_playing ? m_baseTime + (float)(EngineLoop.s_time - m_startTime) * speed : m_baseTime; }
			set { m_baseTime = value; m_startTime = EngineLoop.s_time; }
		}

		public float normalizedTime { get { return time / length; } set { time = value * length; } }

		public bool enabled
		{
			get { return m_playing && (Looping || time < length); }
			set { if (value) Start(); else m_playing = false; }
		}

		internal void Start()
		{
			m_playing = true;
			m_baseTime = 0;
			m_startTime = EngineLoop.s_time;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_queued;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		/// <summary>
		/// Makes a state for any name, one second long unless set, while Unity gives null for a
		/// clip the Animation does not have.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_states.TryGetValue(name, out s))
					m_states[name] = s = new AnimationState { name = name, m_owner = this };
				return s;
			}
		}

		public bool isPlaying { get { Resolve(); foreach (AnimationState s in m_states.Values) if (s.enabled) return true; return false; } }

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state.enabled)
				return true;
			foreach (AnimationState s in m_states.Values)
				s.m_playing = false;
			m_queued = null;
			state.Start();
			return true;
		}

		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the clip switches at once, while Unity blends over
		/// fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public AnimationState PlayQueued(string name, QueueMode mode)
		{
			if (mode == QueueMode.PlayNow || !isPlaying)
				Play(name);
			else
				m_queued = name;
			return this[name];
		}

		void Resolve()
		{
			if (m_queued == null)
				return;
			foreach (AnimationState s in m_states.Values)
				if (s.enabled)
					return;
			string next = m_queued;
			m_queued = null;
			Play(next);
		}

		public void Stop() { foreach (AnimationState s in m_states.Values) s.m_playing = false; m_queued = null; }
		public int GetClipCount() { return m_states.Count; }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states.Values).GetEnumerator(); }

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in m_states.Values)
				states[s.name] = new AnimationState { name = s.name, m_owner = this, wrapMode = s.wrapMode, speed = s.speed, length = s.length };
			m_states = states;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		double m_startTime;
		float m_baseTime;
		bool m_playing;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public bool isPlaying { get { return m_playing && (loop || (object)clip == null || time < clip.length); } }

		public float time
		{
			get { return m_playing ? m_baseTime + (float)(EngineLoop.s_time - m_startTime) : m_baseTime; }
			set { m_baseTime = value; m_startTime = EngineLoop.s_time; }
		}

		public void Play()
		{
			if (!m_playing && (object)clip != null && m_baseTime >= clip.length)
				m_baseTime = 0;
			m_startTime = EngineLoop.s_time;
			m_playing = true;
		}

		public void Stop() { m_playing = false; m_baseTime = 0; }
		public void Pause() { if (m_playing) { m_baseTime = time; m_playing = false; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Scene.ActiveObjects())
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		float UnitsPerPixel(float z)
		{
			if (orthographic)
				return 2f * orthographicSize / Screen.height;
			return 2f * z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / Screen.height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel(p.z);
			Vector3 local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = UnitsPerPixel(local.z);
			if (k == 0)
				return new Vector3(Screen.width / 2f, Screen.height / 2f, local.z);
			return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIStyle
	{
	}

	// Nothing is drawn.
	public static class GUI
	{
		public static Color color = Color.white;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawRay(Ray r) { }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogEndDistance = 300f;
	}

	public class TextAsset : Object
	{
		string m_text;
		internal TextAsset(string name, string text) { this.name = name; m_text = text; }
		public string text { get { return m_text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_text); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".xml", ".txt", ".json", ".bytes" };
		static readonly string[] s_imageExtensions = { ".png", ".jpg" };

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance;
			Object asset;
			if (!s_cache.TryGetValue(key, out asset))
				s_cache[key] = asset = Find(path, systemTypeInstance);
			return asset;
		}

		static Object Find(string path, Type type)
		{
			string name = Path.GetFileName(path);
			foreach (string ext in s_textExtensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file) && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
					return new TextAsset(name, File.ReadAllText(file));
			}
			foreach (string ext in s_imageExtensions)
				if (File.Exists(Path.Combine(Root, path + ext)) && (type == null || type.IsAssignableFrom(typeof(Texture2D))))
					return new Texture2D(4, 4) { name = name };
			if (type == null || type == typeof(GameObject) || type == typeof(Object))
				return Placeholder(name);
			if (typeof(Texture).IsAssignableFrom(type))
				return new Texture2D(4, 4) { name = name };
			if (type == typeof(AudioClip))
				return new AudioClip { name = name };
			if (type == typeof(Material))
				return new Material(Shader.Find("Diffuse")) { name = name };
			return null;
		}

		// Missing models and effects: a prefab named after them, with a unit-size MeshRenderer, an Animation and a ParticleEmitter.
		static GameObject Placeholder(string name)
		{
			GameObject go = new GameObject(name, false);
			MeshRenderer r = (MeshRenderer)go.AddComponent(typeof(MeshRenderer));
			r.sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = name };
			go.AddComponent(typeof(Animation));
			go.AddComponent(typeof(ParticleEmitter));
			return go;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		// The host names the file.
		public static string FilePath = "playerprefs.json";

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
							foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							{
								JsonElement v = p.Value;
								s_values[p.Name] = v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetInt32();
							}
				}
				return s_values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// The file changes only here, while Unity also writes the values when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			Dictionary<string, object> values = Values;
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }

	public class Event
	{
		/// <summary>
		/// One shared event whose type stays Layout, while Unity gives each GUI call the event
		/// being processed.
		/// </summary>
		static readonly Event s_current = new Event { type = EventType.Layout };
		public EventType type;
		public static Event current { get { return s_current; } }
	}

	public static class Input
	{
		internal static Vector3 s_acceleration;

		public static Vector3 acceleration { get { return s_acceleration; } }
		public static bool GetKeyDown(KeyCode key) { return EngineLoop.s_keysDown.Contains(key); }
		/// <summary>
		/// Axes, touches and the mouse are fixed at zero here, and only keys and acceleration come
		/// from the host.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}
}
