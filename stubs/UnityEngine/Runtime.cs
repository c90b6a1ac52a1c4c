// Stand-in for the Unity engine (Time, Debug, Application, Screen, Input and their enums): values driven by Engine.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Time reads Engine's frame clock, scaling deltaTime but not unscaledDeltaTime. Input reports
	/// no touches and at most one key down, and only during the frame Engine recorded it. Screen's
	/// size is held in plain fields that the host may overwrite.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameDelta * Engine.timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameDelta; } }
		public static float time { get { return Engine.time; } }
		public static float realtimeSinceStartup { get { return Engine.realtime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Application
	{
		/// <summary>The device language; the host or a test may set it (default English).</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static string loadedLevelName { get { return Engine.sceneName; } }
		public static void LoadLevelAdditive(string name) { Engine.LoadScene(-1, name, true, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(index, null, false, true); }

		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public enum RuntimePlatform { Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Chinese, English, ChineseSimplified, ChineseTraditional
	}

	public static class Screen
	{
		public static int width = 1136;
		public static int height = 640;
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get { return new Touch[0]; } }
		internal static KeyCode keyDown;
		internal static int keyDownFrame = -1;
		public static bool GetKeyDown(KeyCode key) { return key == keyDown && keyDownFrame == Engine.frameCount; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

	public enum KeyCode { Escape = 27 }
}
