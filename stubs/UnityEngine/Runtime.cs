// Engine stand-in (UnityEngine): Time on a fixed virtual step, Debug to the console, Application, PlayerPrefs in a file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 30f;
		static float s_time, s_unscaled, s_delta = Step;
		internal static float levelLoadTime;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime => s_delta;
		public static float unscaledDeltaTime => Step;
		public static float smoothDeltaTime => s_delta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float time => s_time;
		public static float unscaledTime => s_unscaled;
		public static float realtimeSinceStartup => s_unscaled;
		public static float timeSinceLevelLoad => s_time - levelLoadTime;
		public static float fixedTime => s_time;
		public static int frameCount { get; internal set; }
		public static int captureFramerate { get; set; }
		internal static void Advance()
		{
			s_delta = Step * timeScale;
			s_time += s_delta;
			s_unscaled += Step;
		}
		internal static void ResetClock() { s_time = s_unscaled = levelLoadTime = 0; s_delta = Step; timeScale = 1f; frameCount = 0; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static bool developerConsoleVisible { get; set; }
		static void Write(LogType type, string text, string stack = "")
		{
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ") + text);
			Application.Raise(text, stack, type);
		}
		static string Str(object o) => o?.ToString() ?? "Null";
		public static void Log(object message) => Write(LogType.Log, Str(message));
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write(LogType.Error, Str(message));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString(), exception.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
		Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
		Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Raise(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

		public static void Quit() { Engine.quit = true; }
		public static bool isQuitting => Engine.quit;
		public static void OpenURL(string url) { Debug.Log("[Engine] OpenURL " + url); }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = 30;
		public static string version { get; set; } = "1.0.0";
		public static string bundleIdentifier { get; set; } = "com.game.client";
		public static string identifier => bundleIdentifier;
		public static string unityVersion => "5.6.0f1";
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "Company";

		static string s_persistent;
		public static string persistentDataPath
		{
			get
			{
				if (s_persistent == null)
				{
					string p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-persistent");
					Directory.CreateDirectory(p);
					s_persistent = p;
				}
				return s_persistent;
			}
		}
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

		public static int levelCount => EngineHost.Scenes.Count;
		public static string loadedLevelName => Engine.loadedLevel;
		public static int loadedLevel => IndexOf(Engine.loadedLevel);
		public static bool isLoadingLevel => Engine.pendingLevel != null;
		static int IndexOf(string name) { int i = 0; foreach (var k in EngineHost.Scenes.Keys) { if (k == name) return i; i++; } return -1; }
		static string NameOf(int index) { int i = 0; foreach (var k in EngineHost.Scenes.Keys) { if (i++ == index) return k; } return "#" + index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingLevelOp = null; }
		public static void LoadLevel(int index) => LoadLevel(NameOf(index));
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.pendingLevel = name; Engine.pendingLevelOp = op;
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(NameOf(index));
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					try
					{
						if (File.Exists(FilePath))
						{
							var raw = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
							foreach (var kv in raw)
								s_values[kv.Key] = kv.Value is long l ? (object)(int)l : kv.Value is double d ? (object)(float)d : kv.Value;
						}
					}
					catch (Exception ex) { Debug.LogWarning("PlayerPrefs: " + ex.Message); }
				}
				return s_values;
			}
		}
		internal static void Forget() { s_values = null; }
		public static void Save()
		{
			try { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
			catch (Exception ex) { Debug.LogWarning("PlayerPrefs: " + ex.Message); }
		}
		static void Set(string key, object v) { Values[key] = v; Save(); }
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
