// Stand-in for the Unity engine (UnityEngine): time, input set by the host, saved preferences,
// resources, the log, the application, and the device and network (which do nothing here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		internal static float fixedDeltaTime { get { return Engine.FixedStep; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
		/// <summary>Frame time that timeScale does not change.</summary>
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { Alpha1, Alpha2, Alpha3, P, T }

	/// <summary>Set by the host: a key is down for one frame; the pointer is in screen pixels.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool button;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int index) { return index == 0 && button; }

		public static void PressKey(KeyCode key) { down.Add(key); }
		public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void SetMouseButton(bool held) { button = held; }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { down.Clear(); button = false; mousePosition = Vector3.zero; }
	}

	/// <summary>Kept in a JSON file named by the environment variable PLAYERPREFS_FILE (default
	/// PlayerPrefs.json in the current folder); read on first use, written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (KeyValuePair<string, JsonElement> p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
					values[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		/// <summary>Forgets what is in memory, so the next use reads the file again (a new start).</summary>
		public static void Unload() { values = null; }
	}

	public class TextAsset : Object { public string text; }

	/// <summary>Loads src/Resources/&lt;path&gt; (copied beside the built program) as a text asset, or an
	/// object the host registered under that path; else null.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		public static void Register(string path, Object obj) { registered[path] = obj; }
		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object obj)) return obj;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				string[] matches = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
				if (matches.Length == 0) return null;
				file = matches[0];
			}
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Output("Error: " + message); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.SceneIndex; } }
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
		/// <summary>There is no browser or store here: the address goes to the log.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>OnApplicationQuit to every script, preferences saved, then the host ends.</summary>
		public static void Quit()
		{
			foreach (Object o in Engine.FindAll(typeof(MonoBehaviour))) Engine.Send((MonoBehaviour)o, "OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "host-" + Environment.MachineName.ToLowerInvariant(); } }
	}

	/// <summary>There is no network here: a request completes at once with an error and leaves a
	/// texture as it was.</summary>
	public class WWW
	{
		public readonly string error;
		public WWW(string url) { error = "no network: " + url; }
		public void LoadImageIntoTexture(Texture2D texture) { }
		public void Dispose() { }
	}

	/// <summary>The Android device: calls do nothing and return empty objects.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) { }
		public void Dispose() { }
		protected static T Empty<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string fieldName) { return Empty<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Empty<T>(); }
	}
}
