using UnityEngine;

namespace DRAVETIA
{
	/// <summary>
	/// The SDK's log: messages below Level are dropped, the rest go to the handler (Unity's logger by default).
	/// </summary>
	public static class Logger
	{
		public enum Level
		{
			Debug,
			Info,
			Warning
		}

		internal static Level MinLevel = Level.Warning;
		internal static ILogger Handler;

		internal static void Log(Level level, string message)
		{
			if (level < MinLevel)
				return;
			LogType type = level == Level.Warning ? LogType.Warning : LogType.Log;
			(Handler ?? Debug.logger).Log(type, "[CytaTo] " + message);
		}
	}
}
