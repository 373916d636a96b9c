// Stand-in for UnityEngine.Application, Time, Debug and SceneManagement (Unity engine, not here): paths under the
// stand-in's data folder, scene loading through PlayerLoop's scene list, a simulated clock, logging to a list.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback callbacks;
		public static event LogCallback logMessageReceived { add { callbacks += value; } remove { callbacks -= value; } }
		public static void RegisterLogCallback(LogCallback handler) { callbacks = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { callbacks = handler; }

		public static string persistentDataPath { get { return PlayerLoop.DataPath; } }
		public static string temporaryCachePath { get { string p = Path.Combine(PlayerLoop.DataPath, "TemporaryCache"); Directory.CreateDirectory(p); return p; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool HasProLicense() { return false; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { PlayerLoop.Quit(); }

		public static string loadedLevelName { get { return PlayerLoop.SceneName; } }
		public static int loadedLevel { get { return PlayerLoop.SceneIndex; } }
		public static int levelCount { get { return PlayerLoop.SceneCount; } }
		public static void LoadLevel(int index) { PlayerLoop.RequestLoad(index); }
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(PlayerLoop.SceneIndexOf(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return PlayerLoop.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestLoad(PlayerLoop.SceneIndexOf(name)); }
	}

	public sealed class Time
	{
		public const float Step = 1f / 30f;
		internal static float now, levelLoaded;
		internal static int frames;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return now; } }
		public static float deltaTime { get { return Step * timeScale; } }
		public static float unscaledDeltaTime { get { return Step; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return now; } }
		public static float unscaledTime { get { return now; } }
		public static float timeSinceLevelLoad { get { return now - levelLoaded; } }
		public static int frameCount { get { return frames; } }
	}

	public sealed class Debug
	{
		public static readonly List<string> Lines = new List<string>();
		public static bool Echo;
		public static bool isDebugBuild { get { return true; } }
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (Lines.Count > 5000) Lines.RemoveRange(0, 1000);
			Lines.Add(type + ": " + text);
			if (Echo) Console.Error.WriteLine("[" + type + "] " + text);
			Application.callbacks?.Invoke(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void Assert(bool condition, string message = "") { if (!condition) Write(LogType.Assert, message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
		public static void Break() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; public int buildIndex; }
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = PlayerLoop.SceneName, buildIndex = PlayerLoop.SceneIndex }; }
		public static void LoadScene(int index) { PlayerLoop.RequestLoad(index); }
		public static void LoadScene(string name) { PlayerLoop.RequestLoad(PlayerLoop.SceneIndexOf(name)); }
	}
}
