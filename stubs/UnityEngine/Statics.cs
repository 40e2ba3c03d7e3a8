// Stand-in for UnityEngine's static services (engine host, not rebuilt): Time, Application, Screen, Resources, Debug, Gizmos, Input, PlayerPrefs; enums and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Frame time: scaled time stops when timeScale is 0.</summary>
	public static class Time
	{
		static float scale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f; frameCount = 0; scale = 1f; }
	}

	/// <summary>Player platforms (values as in Unity 4).</summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, LinuxPlayer = 13, WP8Player = 20, BB10Player = 21
	}

	/// <summary>Levels, platform, URL opening and quitting.</summary>
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		/// <summary>Loads the level at the end of the current frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => Engine.QuitRequested = true;
	}

	/// <summary>Fixed screen size.</summary>
	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	/// <summary>Returns the assets the host registered with Engine.RegisterResource.</summary>
	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) ? o : null;
	}

	/// <summary>Console logging.</summary>
	public static class Debug
	{
		static string Text(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Console.WriteLine(Text(message));
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
		public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
	}

	/// <summary>Editor gizmos: nothing is drawn here.</summary>
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	/// <summary>Input state set by the host (SetAxis, SetKey); no joysticks.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

		public static string[] GetJoystickNames() => new string[0];
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out int f) && f == Time.frameCount;

		/// <summary>Host setter: the value GetAxis returns from now on.</summary>
		public static void SetAxis(string name, float value) => axes[name] = value;
		/// <summary>Host setter: press (GetKeyDown true during the next frame only) or release a key.</summary>
		public static void SetKey(KeyCode key, bool down) => Set(keys, key, down);
		static void Set<K>(Dictionary<K, int> state, K k, bool down)
		{
			if (!down) state.Remove(k);
			else if (!state.ContainsKey(k)) state[k] = Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
		}
		internal static void Reset() { axes.Clear(); keys.Clear(); }
	}

	/// <summary>Saved preferences: kept in memory, written by Save() to the file named by UNITY_PLAYERPREFS_PATH
	/// (default: the user's local data folder, unity-game/playerprefs.txt), read on first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static Dictionary<string, object> Data { get { if (data == null) Load(); return data; } }
		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
				return !string.IsNullOrEmpty(p) ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game", "playerprefs.txt");
			}
		}
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static void Load()
		{
			data = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") data[key] = int.Parse(v, Inv);
				else if (p[0] == "f") data[key] = float.Parse(v, Inv);
				else data[key] = v;
			}
		}
		public static void Save()
		{
			string path = FilePath, dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Data)
			{
				string tag = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", Inv) : Convert.ToString(kv.Value, Inv);
				sb.Append(tag).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}
		/// <summary>Forgets the keys in memory: the next access reads the file again (Engine.Reset).</summary>
		internal static void Unload() => data = null;

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) => Data.Remove(key);
		public static void DeleteAll() => Data.Clear();
		public static void SetInt(string key, int value) => Data[key] = value;
		public static void SetFloat(string key, float value) => Data[key] = value;
		public static void SetString(string key, string value) => Data[key] = value ?? "";
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}

	/// <summary>Whether SendMessage logs an error when nothing receives it.</summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>Coordinate space for Rotate.</summary>
	public enum Space { World = 0, Self = 1 }

	/// <summary>Keyboard keys (Unity's values).</summary>
	public enum KeyCode
	{
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51
	}

	/// <summary>AddComponent adds the named components first when the object lacks them.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>Marks a non-public field as copied by Instantiate.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
