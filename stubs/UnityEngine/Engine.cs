// Stand-in for Unity's engine (UnityEngine): time, debug output, application, input, screen,
// camera and renderer, 2D colliders, audio, particles, resources, IMGUI and the plain rest.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		/// <summary>
		/// Fixed at one frame of targetFrameRate (60 gives about 0.0167 s), unlike Unity, which
		/// measures each frame.
		/// </summary>
		public static float deltaTime { get { return 1f / Application.targetFrameRate; } }
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get { return Host.frameCount; } }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Host.Log.Add(line);
			if (Host.Echo) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
	public enum SystemLanguage { English, Swedish }
	public enum ScreenOrientation { Portrait }
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Ended }
	public enum AndroidActivityIndicatorStyle { Small = 2 }

	public static class Application
	{
		static int _targetFrameRate = 60;
		/// <summary>
		/// Zero or negative values fall back to 60, so deltaTime never divides by zero; Unity
		/// treats -1 as the platform default.
		/// </summary>
		public static int targetFrameRate { get { return _targetFrameRate; } set { _targetFrameRate = value > 0 ? value : 60; } }
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Always Android in this stub.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				// A value starting with "sv" gives Swedish; any other value, or none, gives
				// English.
				string lang = Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("sv") ? SystemLanguage.Swedish : SystemLanguage.English;
			}
		}
		public static void Quit() { Debug.Log("Application.Quit"); Host.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void LoadLevel(int index) { Host.LoadScene(index); }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public static class Input
	{
		public static int touchCount { get { return Host.touches.Length; } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080×1920 in this stub.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static ScreenOrientation orientation { get; set; }
	}

	public class Display
	{
		public static Display[] displays = { new Display() };
		public int systemWidth { get { return Screen.width; } }
		public int systemHeight { get { return Screen.height; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public float aspect = 1080f / 1920f;
		public static Camera main { get { return (Camera)Host.FindObjectOfType(typeof(Camera)); } }

		internal bool Sees(Vector3 p)
		{
			Vector3 c = transform.position;
			return Math.Abs(p.x - c.x) <= orthographicSize * aspect && Math.Abs(p.y - c.y) <= orthographicSize;
		}
	}

	// Visible while the object lies inside Camera.main's orthographic view.
	public class Renderer : Component
	{
		internal bool wasVisible;
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				// Only the object's position is tested, not its bounds, and only against
				// Camera.main: with orthographicSize 1 and aspect 0.5625, a point 0.6 to the right
				// of the camera counts as not visible.
				return !destroyed && gameObject.activeInHierarchy && cam != null && cam.Sees(transform.position);
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual Vector2 Extents { get { return Vector2.zero; } }
		internal bool Bounds(out Vector2 center, out Vector2 half)
		{
			Vector3 s = transform.lossyScale;
			center = transform.position + transform.rotation * Vector3.Scale(s, offset);
			Vector2 e = Extents;
			half = new Vector2(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y));
			return half.x > 0 && half.y > 0;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Extents { get { return size * 0.5f; } }
	}

	// No physics runs here: sleeping and waking change nothing.
	public class Rigidbody2D : Component
	{
		public void Sleep() { }
		public void WakeUp() { }
	}

	public static class Physics2D
	{
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			// This only records the pair for the host; no physics runs.
			if (collider1 != null && collider2 != null) Host.ignored.Add((collider1, collider2));
		}
	}

	public class AudioClip : Object
	{
		// A blank placeholder clip: only its name.
		public static AudioClip Create(string name) { return new AudioClip { name = name }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Debug.Log("[sound] " + (clip != null ? clip.name : name)); }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Debug.Log("[sound] " + clip.name); }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	// Particles live while the system plays and die out within `lifetime` after Stop.
	public class ParticleSystem : Component
	{
		public float lifetime = 0.5f;
		public int maxParticles = 20;
		bool playing;
		double playStart, stopTime;
		int atStop;

		public bool isPlaying { get { return playing; } }
		public int particleCount
		{
			get
			{
				// While playing, the count grows by 30 a second from 1 up to maxParticles (0.2 s
				// after Play gives 7); after Stop it falls linearly to 0 over lifetime (10 at Stop
				// with lifetime 0.5 gives 5 after 0.25 s).
				if (playing) return Math.Min(maxParticles, 1 + (int)((Host.time - playStart) * 30));
				double left = 1 - (Host.time - stopTime) / lifetime;
				return left > 0 ? (int)Math.Ceiling(atStop * left) : 0;
			}
		}
		IEnumerable<ParticleSystem> All(bool withChildren)
		{
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in All(withChildren))
				if (!p.playing) { p.playing = true; p.playStart = Host.time; }
		}
		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in All(withChildren))
				if (p.playing) { p.atStop = p.particleCount; p.playing = false; p.stopTime = Host.time; }
		}
		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem p in All(withChildren)) p.atStop = 0;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Texture : Object { }

	public static class Resources
	{
		/// <summary>A prefab the host registered under path, or a text file from the Resources folder next to the program.</summary>
		public static Object Load(string path)
		{
			GameObject prefab = Host.LoadPrefab(path);
			if (prefab != null) return prefab;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return null;
		}
		public static Object[] FindObjectsOfTypeAll(Type type) { return Host.FindAll(type, true); }
	}

	// Kept in a file so progress survives a restart; the host may point it elsewhere (tests do).
	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rockets-playerprefs");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\n", "\\n"));
			File.WriteAllLines(FilePath, lines);
		}
		/// <summary>
		/// Each set writes the whole file at once, while Unity writes on Save or on quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
	}

	// Immediate-mode GUI for the debug panel: records what was drawn; the host presses buttons and sets the slider.
	public class GUI
	{
		public static void Label(Rect position, string text) { Host.GuiDrawn.Add("Label: " + text); }
		public static bool Button(Rect position, string text)
		{
			Host.GuiDrawn.Add("Button: " + text);
			// Only a button whose text matches the host's pending press returns true, and only
			// once.
			if (Host.guiPress != text) return false;
			Host.guiPress = null;
			return true;
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (Host.guiSlider.HasValue) { value = Mathf.Clamp(Host.guiSlider.Value, leftValue, rightValue); Host.guiSlider = null; }
			Host.GuiDrawn.Add("Slider: " + value + " (" + leftValue + ".." + rightValue + ")");
			return value;
		}
	}

	// Remote config service: nothing is configured here.
	public static class RemoteSettings
	{
		/// <summary>
		/// Always false here, whatever the key.
		/// </summary>
		public static bool GetBool(string key) { return false; }
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { Debug.Log("[activity indicator on]"); }
		public static void StopActivityIndicator() { Debug.Log("[activity indicator off]"); }
	}

	// Android's Java bridge: compiles, not reached here.
	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	// Editor-only drawing: no-ops.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
