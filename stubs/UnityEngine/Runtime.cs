// Stand-in for the Unity engine: Time, Screen, Application, Debug and its logger, device and quality settings.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public static class Time
	{
		static double _time, _unscaledTime;
		public static float time => (float)_time;
		public static float unscaledTime => (float)_unscaledTime;
		/// <summary>
		/// Advances only with the host's frames, so it follows simulated time; in Unity it is
		/// wall-clock time since startup.
		/// </summary>
		internal static float realtimeSinceStartup => (float)_unscaledTime;
		public static float deltaTime { get; private set; } = EngineHost.FrameTime;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			_unscaledTime += dt;
			_time += (double)dt * timeScale;
		}
		internal static void Reset()
		{
			_time = _unscaledTime = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
			deltaTime = EngineHost.FrameTime;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
		internal static void Reset() { width = 1080; height = 1920; }
	}


	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
		Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	public static class Application
	{
		/// <summary>
		/// Fixed to Android, English and not the editor on any machine; Unity reports the real
		/// platform and language.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0";
		public static string productName { get; set; } = "Lorrorio";
		public static string identifier { get; set; } = "com.lorrorio.game";
		public static string persistentDataPath => PlayerPrefs.Folder;
		/// <summary>
		/// Prints the URL instead of opening it, and Quit below only prints and leaves the process
		/// running, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) => Console.Out.WriteLine("[url] " + url);
		public static void Quit() => Console.Out.WriteLine("[quit]");
		internal static void Reset() => targetFrameRate = -1;
	}


	public enum LogType { Error = 0, Warning = 2, Log = 3 }

	public interface ILogger
	{
		void Log(LogType logType, object message);
	}

	/// <summary>Prints one line per message: "[log] …", "[warning] …", "[error] …".</summary>
	class Logger : ILogger
	{
		public void Log(LogType logType, object message)
		{
			string kind = logType == LogType.Warning ? "warning" : logType == LogType.Log ? "log" : "error";
			Console.Out.WriteLine("[" + kind + "] " + string.Format("{0}", message));
		}
		public void LogException(Exception exception) => Console.Out.WriteLine("[error] " + exception);
	}

	public static class Debug
	{
		static readonly Logger _logger = new Logger();
		public static ILogger logger => _logger;
		public static bool isDebugBuild => false;
		public static void Log(object message) => _logger.Log(LogType.Log, message);
		public static void LogWarning(object message) => _logger.Log(LogType.Warning, message);
		public static void LogError(object message) => _logger.Log(LogType.Error, message);
		internal static void LogException(Exception exception) => _logger.LogException(exception);
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Graphics
	{
		public static GraphicsTier activeTier { get; set; } = GraphicsTier.Tier3;
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.Out.WriteLine("[vibrate]");
	}

}

namespace UnityEngine.Rendering
{
	public enum GraphicsTier { Tier1 = 0, Tier2 = 1, Tier3 = 2 }
}
