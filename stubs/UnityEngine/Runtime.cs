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
		public static float realtimeSinceStartup => (float)_unscaledTime;
		public static float deltaTime { get; private set; } = EngineHost.FrameTime;
		public static float unscaledDeltaTime { get; private set; } = EngineHost.FrameTime;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			_unscaledTime += dt;
			_time += (double)dt * timeScale;
		}
		internal static void Reset()
		{
			_time = _unscaledTime = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
			deltaTime = unscaledDeltaTime = EngineHost.FrameTime;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
		internal static void Reset() { width = 1080; height = 1920; }
	}


	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isFocused { get; internal set; } = true;
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0";
		public static string productName { get; set; } = "Lorrorio";
		public static string identifier { get; set; } = "com.lorrorio.game";
		public static string persistentDataPath => PlayerPrefs.Folder;
		public static void OpenURL(string url) => Console.Out.WriteLine("[url] " + url);
		public static void Quit() => Console.Out.WriteLine("[quit]");
		internal static void Reset() { targetFrameRate = -1; isFocused = true; systemLanguage = SystemLanguage.English; }
	}


	public enum LogType { Error, Assert, Warning, Log, Exception }

	public interface ILogHandler
	{
		void LogFormat(LogType logType, Object context, string format, params object[] args);
		void LogException(Exception exception, Object context);
	}

	public interface ILogger : ILogHandler
	{
		ILogHandler logHandler { get; set; }
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		bool IsLogTypeAllowed(LogType logType);
		void Log(LogType logType, object message);
		void Log(LogType logType, object message, Object context);
		void Log(LogType logType, string tag, object message);
		void Log(object message);
		void Log(string tag, object message);
		void LogWarning(string tag, object message);
		void LogError(string tag, object message);
		void LogFormat(LogType logType, string format, params object[] args);
		void LogException(Exception exception);
	}

	/// <summary>Prints one line per message: "[log] …", "[warning] …", "[error] …".</summary>
	public class Logger : ILogger
	{
		public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }
		public ILogHandler logHandler { get; set; }
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;
		public bool IsLogTypeAllowed(LogType logType) => logEnabled && (logType == LogType.Exception || logType <= filterLogType);
		public void Log(LogType logType, object message) => Log(logType, message, (Object)null);
		public void Log(LogType logType, object message, Object context) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, "{0}", message); }
		public void Log(LogType logType, string tag, object message) => Log(logType, (object)(tag + ": " + message), (Object)null);
		public void Log(object message) => Log(LogType.Log, message);
		public void Log(string tag, object message) => Log(LogType.Log, tag, message);
		public void LogWarning(string tag, object message) => Log(LogType.Warning, tag, message);
		public void LogError(string tag, object message) => Log(LogType.Error, tag, message);
		public void LogFormat(LogType logType, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, format, args); }
		public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args); }
		public void LogException(Exception exception) => LogException(exception, null);
		public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
	}

	class ConsoleLogHandler : ILogHandler
	{
		public void LogFormat(LogType logType, Object context, string format, params object[] args)
		{
			string kind = logType == LogType.Warning ? "warning" : logType == LogType.Log ? "log" : "error";
			Console.Out.WriteLine("[" + kind + "] " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
		}
		public void LogException(Exception exception, Object context) => Console.Out.WriteLine("[error] " + exception);
	}

	public static class Debug
	{
		public static ILogger unityLogger { get; } = new Logger(new ConsoleLogHandler());
		public static ILogger logger => unityLogger;
		public static bool isDebugBuild => false;
		public static void Log(object message) => unityLogger.Log(LogType.Log, message);
		public static void Log(object message, Object context) => unityLogger.Log(LogType.Log, message, context);
		public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => unityLogger.Log(LogType.Warning, message, context);
		public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
		public static void LogError(object message, Object context) => unityLogger.Log(LogType.Error, message, context);
		public static void LogException(Exception exception) => unityLogger.LogException(exception);
		public static void LogException(Exception exception, Object context) => unityLogger.LogException(exception, context);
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
