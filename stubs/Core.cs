// Stand-in for Unity's runtime services: Debug, Time, Application, Screen, SystemInfo, QualitySettings, Input,
// Cursor, Caching, PlayerPrefs, Resources, coroutine yield instructions and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(string line)
		{
			EngineHost.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Time
	{
		internal static double now;
		static double levelLoadTime, realtime;
		static float frameDelta;
		public static float timeScale = 1f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return EngineHost.inFixedStep ? EngineHost.FixedStep * timeScale : frameDelta; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		internal static void Advance(float dt)
		{
			frameDelta = dt * timeScale;
			now += frameDelta;
			realtime += dt;
		}
		internal static void LevelLoaded() { levelLoadTime = now; }
		internal static void Reset() { now = levelLoadTime = realtime = 0; frameDelta = 0f; timeScale = 1f; }
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Unknown = 42 }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Application
	{
		public static SystemLanguage systemLanguage;
		public static int targetFrameRate;
		public static NetworkReachability internetReachability;
		static string dataPath;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Settable here and clears the loaded PlayerPrefs; Unity's persistentDataPath is
		/// read-only.
		/// </summary>
		public static string persistentDataPath
		{
			get { return dataPath; }
			set { dataPath = value; PlayerPrefs.Reset(); }
		}
		/// <summary>
		/// Only records and prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}
		public static void Quit() { EngineHost.Quit(); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

		internal static void Reset()
		{
			switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "de": systemLanguage = SystemLanguage.German; break;
				case "fr": systemLanguage = SystemLanguage.French; break;
				case "es": systemLanguage = SystemLanguage.Spanish; break;
				case "it": systemLanguage = SystemLanguage.Italian; break;
				case "en": case "iv": systemLanguage = SystemLanguage.English; break;
				default: systemLanguage = SystemLanguage.Unknown; break;
			}
			targetFrameRate = -1;
			// Always NotReachable after Reset, where Unity reports the device's connection.
			internetReachability = NetworkReachability.NotReachable;
			persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Program", "Nelly");
		}
		static Application() { Reset(); }
	}

	public static class Screen
	{
		public static int width, height;
		public static float dpi;
		/// <summary>
		/// Fixed at 1920×1080, where Unity reports the actual screen or window size.
		/// </summary>
		internal static void Reset() { width = 1920; height = 1080; dpi = 0f; }
		static Screen() { Reset(); }
	}

	public static class SystemInfo
	{
		public static int graphicsMemorySize, systemMemorySize;
		/// <summary>
		/// Fixed values, where Unity reports the machine's memory.
		/// </summary>
		internal static void Reset() { graphicsMemorySize = 1024; systemMemorySize = 4096; }
		static SystemInfo() { Reset(); }
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// The second argument is ignored, and nothing is applied beyond storing the index.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		internal static void Reset() { level = 0; }
	}

	public enum KeyCode { None = 0, Escape = 27, Mouse0 = 323, JoystickButton0 = 330 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetButtonUp(string buttonName) { return EngineHost.buttonsUp.Contains(buttonName); }
		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		public static string[] GetJoystickNames() { return (string[])EngineHost.Joysticks.Clone(); }
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static bool visible = true;
		/// <summary>
		/// Only the texture is kept: the hotspot and cursor mode are ignored, and no cursor is
		/// drawn.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { EngineHost.CursorTexture = texture; }
	}

	public static class Caching
	{
		/// <summary>
		/// Removes nothing and reports success; Unity deletes the cached asset bundles.
		/// </summary>
		public static bool CleanCache() { return true; }
	}

	// Kept in memory; Save writes them to PlayerPrefs.json in Application.persistentDataPath,
	// and the first use after a start (EngineHost.Reset) reads them back from there.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;

		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (prefs == null)
				{
					string file = FilePath();
					prefs = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
						: new Dictionary<string, JsonElement>();
				}
				return prefs;
			}
		}
		static string FilePath() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		internal static void Reset() { prefs = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && IsNumber(v, false) ? v.GetInt32() : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue)
		{
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && IsNumber(v, true) ? v.GetSingle() : defaultValue;
		}
		static bool IsNumber(JsonElement v, bool withFraction)
		{
			return v.ValueKind == JsonValueKind.Number && v.GetRawText().Contains(".") == withFraction;
		}
		public static string GetString(string key, string defaultValue)
		{
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		// ints are stored as JSON integers, floats always with a fraction, so that each reads back as its own type
		public static void SetInt(string key, int value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetFloat(string key, float value)
		{
			Prefs[key] = JsonDocument.Parse(value.ToString("0.0#######", CultureInfo.InvariantCulture)).RootElement.Clone();
		}
		public static void SetString(string key, string value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath(), JsonSerializer.Serialize(Prefs));
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	// Resources folders are copied beside the build as Resources/. The game's prefabs are engine assets that do
	// not ship: loading one gives a blank placeholder GameObject named after the path.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static void Reset() { loaded.Clear(); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset)) return asset;
			if (type == typeof(GameObject))
			{
				asset = new GameObject(Path.GetFileName(path), true);
			}
			else
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
				string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
				// Only text assets load from disk. Asking for any other type, such as a Texture2D,
				// gives null even when the file exists, where Unity would load it.
				if (files.Length == 0 || !type.IsAssignableFrom(typeof(TextAsset))) return null;
				asset = new TextAsset(File.ReadAllBytes(files[0]));
				asset.name = Path.GetFileName(path);
			}
			loaded[key] = asset;
			return asset;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until - 1e-6f; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}
}
