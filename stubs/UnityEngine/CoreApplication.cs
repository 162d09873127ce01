// Stand-in for the Unity engine: Application, Time, Screen, PlayerPrefs, Resources, Debug, Random and ScriptableObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		static string dataDir;

		internal static string DataDir
		{
			get
			{
				if (dataDir == null)
					dataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data");
				Directory.CreateDirectory(dataDir);
				return dataDir;
			}
			set { dataDir = value == null ? null : Path.GetFullPath(value); PlayerPrefs.Load(); }
		}

		internal static int EnvInt(string name, int fallback)
		{
			int v;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : fallback;
		}

		public static int loadedLevel { get; internal set; } = -1;

		public static string loadedLevelName { get; internal set; } = "";

		public static bool isEditor { get { return false; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>
		/// Always reports LinuxPlayer whatever the host is, unlike Unity, which reports the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// Points at GAME_DATA_DIR or ./data, created if absent, not the player's own data folder
		/// as in Unity.
		/// </summary>
		public static string dataPath { get { return DataDir; } }

		public static void LoadLevel(string name) { Engine.RequestLevel(name, false); }

		public static void LoadLevel(int index)
		{
			var name = Engine.Scenes.Keys.ElementAtOrDefault(index);
			if (name == null)
				Debug.LogError("Level '' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
			else
				Engine.RequestLevel(name, false);
		}

		public static void LoadLevelAdditive(string name) { Engine.RequestLevel(name, true); }

		public static void Quit() { Engine.quit = true; }

		/// <summary>
		/// Only prints the URL, unlike Unity, which opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void CaptureScreenshot(string filename, int superSize = 0)
		{
			Camera.WriteScreenshot(Path.IsPathRooted(filename) ? filename : Path.Combine(DataDir, filename), superSize);
		}
	}

	public static class Time
	{
		const float frame = 1f / 60f;
		static double now, real;
		internal static float levelStart;

		public static float timeScale { get; set; } = 1f;

		/// <summary>
		/// A fixed 1/60 s scaled by timeScale, unlike Unity, where it is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return frame * timeScale; } }

		public static float fixedDeltaTime { get; set; } = frame;

		public static float time { get { return (float)now; } }

		public static float timeSinceLevelLoad { get { return (float)now - levelStart; } }

		/// <summary>
		/// Grows by a fixed 1/60 s per frame rather than by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)real; } }

		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			now += deltaTime;
			real += frame;
			frameCount++;
		}

		internal static void Reset()
		{
			now = real = 0;
			levelStart = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = frame;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		public static bool fullScreen { get; set; }

		public static bool showCursor { get; set; } = true;

		public static bool lockCursor { get; set; }

		/// <summary>
		/// Always 1920x1080, unlike Unity, which reports the real display.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

		public static Resolution[] resolutions
		{
			get { return new[] { new Resolution { width = 1280, height = 720 }, currentResolution }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.DataDir, "PlayerPrefs.txt"); } }

		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unesc(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var p = line.Split('\t');
				if (p.Length != 3)
					continue;
				var v = Unesc(p[2]);
				prefs[Unesc(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		internal static Dictionary<string, object> All { get { if (prefs == null) Load(); return prefs; } }

		public static void Save()
		{
			File.WriteAllLines(FilePath, All.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Esc(kv.Key) + "\t"
				+ Esc(Convert.ToString(kv.Value, CultureInfo.InvariantCulture) ?? "")).ToArray());
		}

		static void Set(string key, object value)
		{
			All[key] = value;
			// Every Set writes the whole file at once, unlike Unity, which writes on Save or on
			// quit.
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return All.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }

		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }

		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

		public static bool HasKey(string key) { return All.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (All.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			All.Clear();
			Save();
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Type[] art = { typeof(AudioClip), typeof(Texture), typeof(Sprite), typeof(Mesh), typeof(Material) };

		internal static void Register(string path, Object asset) { registry[path] = Engine.Prefab(asset); }

		static Object Match(Object o, Type type)
		{
			if (!Object.Alive(o))
				return null;
			if (type.IsInstanceOfType(o))
				return o;
			var go = o as GameObject ?? (o as Component)?.gameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (registry.TryGetValue(path, out o) && (o = Match(o, systemTypeInstance)) != null)
				return o;
			// An unknown path gives a placeholder asset for the art types, unlike Unity, which
			// returns null.
			return Placeholder(path, systemTypeInstance);
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			return registry.Where(kv => path == "" || string.Equals(kv.Key, path, StringComparison.OrdinalIgnoreCase)
					|| kv.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
				.Select(kv => Match(kv.Value, systemTypeInstance)).Where(o => o != null).ToArray();
		}

		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Texture))
				type = typeof(Texture2D);
			if (type.IsAbstract || !art.Any(a => a.IsAssignableFrom(type)))
				return null;
			var ctor = type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
				.OrderBy(c => c.GetParameters().Length).First();
			var o = (Object)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)4 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.FillDefaults(o);
			return o;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception exception)
		{
			var at = (exception.StackTrace ?? "").Split('\n').FirstOrDefault(l => l.Trim().Length > 0);
			Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + (at == null ? "" : "\n  " + at.Trim()));
		}

		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded from GAME_SEED or 0, so every run gives the same sequence, unlike Unity, which
		/// seeds differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(Application.EnvInt("GAME_SEED", 0));

		public static int seed { set { rng = new System.Random(value); } }

		public static float value { get { return (float)rng.NextDouble(); } }

		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return max <= min ? min : min + rng.Next(max - min); }

		public static float RandomRange(float min, float max) { return Range(min, max); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					var v = insideUnitSphere;
					if (v.sqrMagnitude > 1e-4f)
						return v.normalized;
				}
			}
		}

		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * Math.PI, u3 = rng.NextDouble() * 2 * Math.PI;
				double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
