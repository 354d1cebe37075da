namespace Lorrorio.RenmeFen
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Static events of a game round. Each Trigger method does nothing when there are no subscribers.
	/// </summary>
	public static class GameEvents
	{
		/// <summary>
		/// The events are static, so subscribers must remove their handlers or they stay referenced
		/// for the whole app run.
		/// </summary>
		public static event Action<GameConfig>             OnGameStart;
		public static event Action<GameResults>            OnGameOver;
		public static event Action                         OnKeepPlaying;
		public static event Action                         OnGameSkip;
		public static event Action                         OnLauncherReady;
		public static event Action                         OnLauncherStart;
		public static event Action                         OnLauncherOver;
		public static event Action<bool>                   OnLauncherLap;
		public static event Action<Slot, List<Slot>, int>  OnSlotsMatch;

		/// <summary>
		/// If one handler throws, the handlers after it in the invocation list do not run.
		/// </summary>
		public static void TriggerOnGameStart(GameConfig gc)                                { if (OnGameStart != null) OnGameStart(gc); }
		public static void TriggerOnGameOver(GameResults gr)                                { if (OnGameOver != null) OnGameOver(gr); }
		public static void TriggerOnKeepPlaying()                                           { if (OnKeepPlaying != null) OnKeepPlaying(); }
		public static void TriggerOnGameSkip()                                              { if (OnGameSkip != null) OnGameSkip(); }
		public static void TriggerOnLauncherReady()                                         { if (OnLauncherReady != null) OnLauncherReady(); }
		public static void TriggerOnLauncherStart()                                         { if (OnLauncherStart != null) OnLauncherStart(); }
		public static void TriggerOnLauncherOver()                                          { if (OnLauncherOver != null) OnLauncherOver(); }
		/// <summary>
		/// The flag tells which way the lap went.
		/// </summary>
		public static void TriggerOnLauncherLap(bool clockwise)                             { if (OnLauncherLap != null) OnLauncherLap(clockwise); }
		public static void TriggerOnSlotsMatch(Slot source, List<Slot> slots, int combo)    { if (OnSlotsMatch != null) OnSlotsMatch(source, slots, combo); }
	}
}
