// Stand-in for UnityEngine.Application, Time, Debug and the SceneManagement namespace (Unity engine, not here): paths
// under the stand-in's data folder, scene loading through PlayerLoop's scene list, a simulated clock, logging to a list.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer = 13 }
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback callbacks;
		public static void RegisterLogCallback(LogCallback handler) { callbacks = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { callbacks = handler; }

		public static string persistentDataPath { get { return PlayerLoop.DataPath; } }
		public static string temporaryCachePath { get { string p = Path.Combine(PlayerLoop.DataPath, "TemporaryCache"); Directory.CreateDirectory(p); return p; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Always false here, unlike Unity, which reports the license in use.
		/// </summary>
		public static bool HasProLicense() { return false; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static string loadedLevelName { get { return PlayerLoop.SceneName; } }
		public static void LoadLevel(int index) { PlayerLoop.RequestLoad(index); }
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(PlayerLoop.SceneIndexOf(name)); }
		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestLoad(PlayerLoop.SceneIndexOf(name)); }
	}

	public sealed class Time
	{
		public const float Step = 1f / 30f;
		internal static float now, levelLoaded;
		internal static int frames;
		public static float time { get { return now; } }
		/// <summary>
		/// Fixed at one thirtieth of a second here, unlike Unity, where it is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return Step; } }
		public static float timeSinceLevelLoad { get { return now - levelLoaded; } }
		public static int frameCount { get { return frames; } }
	}

	public sealed class Debug
	{
		public static readonly List<string> Lines = new List<string>();
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (Lines.Count > 5000) Lines.RemoveRange(0, 1000);
			Lines.Add(type + ": " + text);
			Application.callbacks?.Invoke(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}
}

namespace UnityEngine.SceneManagement
{
	// Named in a using only: an empty namespace does not reach the compiled assembly, so one internal type keeps it.
	internal static class NamespaceMarker { }
}
