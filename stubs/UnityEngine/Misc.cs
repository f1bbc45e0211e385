// Stand-in for Unity's player services: Time, Input, Screen, Debug, Application, PlayerPrefs, Resources,
// ScreenCapture, 2D physics, rendering/audio/animation components and inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.now;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { Escape = 27, Home = 278 }

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) => Engine.keysNow.Contains(key);
		/// <summary>
		/// Only button 0 can report a release in this stub, while Unity also tracks the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the size at 720 by 1280 whatever the window is, while Unity reports the
		/// real screen size.
		/// </summary>
		public static int width => 720;
		public static int height => 1280;
		public static bool fullScreen { get; set; } = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		/// <summary>
		/// This stub also adds the text to Engine.Errors, which the tests expect to stay empty;
		/// Unity's LogError only logs.
		/// </summary>
		public static void LogError(object message) { Engine.Errors.Add(message?.ToString()); Console.Error.WriteLine("[error] " + message); }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string persistentDataPath { get; set; } = "data";
		public static string identifier => "com.example.matgo";
		public static void Quit() => Engine.QuitRequested = true;
		public static void OpenURL(string url) => Engine.Print("[open] " + url);
	}

	// Kept as "key<TAB>i|s<TAB>value" lines in persistentDataPath/playerprefs.txt; written by Save and after each frame with changes.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static bool dirty;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
		internal static void Forget() { data = null; dirty = false; }
		internal static void Flush() { if (dirty) Save(); }
		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[0]), val = Unescape(p[2]);
						data[key] = p[1] == "i" ? (object)int.Parse(val) : val;
					}
				return data;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		static void Set(string key, object v) { Data[key] = v; dirty = true; }
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void Save()
		{
			dirty = false;
			var sb = new StringBuilder();
			foreach (var kv in Data)
			{
				sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object => Engine.LoadResource<T>(path);
		public static T[] LoadAll<T>(string path) where T : Object => Engine.LoadAllResources<T>(path);
	}

	public static class ScreenCapture
	{
		// Unity's Android player writes the file under persistentDataPath; here the picture is blank.
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
		}
	}

	public class Collider2D : Component { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics2D
	{
		/// <summary>
		/// The direction is ignored here: this stub returns the front collider at the origin point,
		/// while Unity casts a ray along the direction.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D { collider = Engine.FrontCollider(origin) };
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get { foreach (var g in Engine.Objects) if (g.activeInHierarchy && g.CompareTag("MainCamera")) { var c = g.GetComponent<Camera>(); if (c != null) return c; } return null; }
		}
		// Screen units are world units here.
		public Vector3 ScreenToWorldPoint(Vector3 p) => p;
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
	}

	public class Texture2D : Object { }

	public class Sprite : Object
	{
		public Rect rect;
		public Bounds bounds => new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0) };	// 100 pixels per unit
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture?.name };
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		/// <summary>
		/// This stub has an empty body, while Unity sets the named shader property.
		/// </summary>
		public void SetFloat(string name, float value) { }
	}

	public class Renderer : Component
	{
		[NonSerialized] Material mat;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	// Plays nothing; a clip "plays" for its length in game time.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		[NonSerialized] double endAt = -1;
		public bool isPlaying => endAt >= 0 && (loop || Engine.now < endAt);
		public void Play() => endAt = Engine.now + (clip != null ? clip.length : 0f);
		/// <summary>
		/// Ignored in this stub and leaves isPlaying unchanged, while Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void Stop() => endAt = -1;
		public void Pause() => endAt = -1;
	}

	public class Animator : Component
	{
		/// <summary>
		/// Both setters are empty in this stub, while Unity updates the animator parameter.
		/// </summary>
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// This stub has an empty body, while Unity starts emitting.
		/// </summary>
		public void Play() { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
