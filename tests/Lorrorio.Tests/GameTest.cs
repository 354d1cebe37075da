using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Example;
using Lorrorio.RenmeFen;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test is one launch of the app (or several, sharing a save folder): the scene the example
	/// builds, the engine stand-in's frames, the server stand-in on 127.0.0.1.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected static readonly string Data = SceneBuilder.FindDataFolder();
		protected static readonly CytaToServer Server = StartServer(Path.Combine(Data, "..", "..", "stubs", "CytaToServer", "settings.json"));

		private readonly TextWriter _console = Console.Out;
		protected readonly StringWriter Output = new StringWriter();
		protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "lorrorio-" + Guid.NewGuid().ToString("N"));
		protected readonly Player Player;

		protected GameTest()
		{
			Directory.CreateDirectory(SaveFolder);
			EngineHost.SetDataPath(SaveFolder);
			Console.SetOut(Output);
			Player = new Player(Output);
			System.Environment.SetEnvironmentVariable("CYTATO_SERVER_URL", Server.Url);
			IronSource.VideoAvailable = true;
			IronSource.ShowFails = false;
			OneSignal.UserAcceptsPush = false;
			UnityEngine.Purchasing.StandardPurchasingModule.Instance().PayNextPurchase = false;
		}

		public void Dispose()
		{
			Quit();
			Console.SetOut(_console);
			Directory.Delete(SaveFolder, true);
		}

		private static CytaToServer StartServer(string settings)
		{
			CytaToServer server = new CytaToServer(settings);
			server.Start();
			return server;
		}

		/// <summary>
		/// Points the app at a server of its own that serves these remote settings and no leaderboards.
		/// </summary>
		protected CytaToServer UseServer(string settings)
		{
			string file = Path.Combine(SaveFolder, "settings.json");
			File.WriteAllText(file, "{\"settings\":" + settings + ",\"leaderboards\":[]}");
			CytaToServer server = StartServer(file);
			System.Environment.SetEnvironmentVariable("CYTATO_SERVER_URL", server.Url);
			return server;
		}

		/// <summary>
		/// Starts the app on this test's save folder and runs its first second.
		/// </summary>
		protected void Launch()
		{
			SceneBuilder.Load(Data);
			Do("wait 1");
		}

		/// <summary>
		/// The app goes to the background and is closed: everything is destroyed and the statics a new
		/// process would not have are cleared.
		/// </summary>
		protected void Quit()
		{
			EngineHost.ApplicationPause(true);
			EngineHost.Reset();
			foreach (Type type in new[] { typeof(DRAVETIA.CytaTo), typeof(LeaderboardManager) })
			{
				Type singleton = typeof(DRAVETIA.SingletonUnity<>).MakeGenericType(type);
				singleton.GetField("applicationIsQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
				singleton.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
			foreach (Type events in new[] { typeof(SystemEvents), typeof(GameEvents) })
			{
				foreach (FieldInfo field in events.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				{
					field.SetValue(null, null);
				}
			}
		}

		protected void Restart()
		{
			Quit();
			Launch();
		}

		/// <summary>
		/// Writes a save before the first launch, as an earlier session would have left it.
		/// </summary>
		protected void Seed(Action<ProfileData> edit)
		{
			ProfileData data = new ProfileData();
			edit(data);
			File.WriteAllText(Path.Combine(SaveFolder, "profile.json"), JsonUtility.ToJson(data));
		}

		/// <summary>
		/// A player with games behind them, who boots to the main menu.
		/// </summary>
		protected void LaunchPlayed(int games = 3, Action<ProfileData> edit = null)
		{
			Seed(d =>
			{
				d.GameModeStates[0].GameCount = games;
				edit?.Invoke(d);
			});
			Launch();
		}

		protected void Do(params string[] commands)
		{
			foreach (string command in commands)
			{
				Player.Execute(command);
			}
		}

		protected string Screen()
		{
			StringWriter screen = new StringWriter();
			new Player(screen).Execute("screen");
			return screen.ToString();
		}

		/// <summary>
		/// Runs frames, giving the server's answers real time to arrive, until the condition holds.
		/// </summary>
		protected void WaitFor(Func<bool> condition, float seconds = 60f)
		{
			for (float t = 0f; !condition(); t += EngineHost.FrameTime)
			{
				Assert.True(t < seconds, "timed out");
				EngineHost.Frame();
				Thread.Sleep(1);
			}
		}

		protected static T Find<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().First(x => x.gameObject.activeInHierarchy);
		}

		protected static ProfileData Profile => global::Profile.Instance.Data;

		protected static GameModeState State(GameModeType type) => Profile.GameModeStates.Find(x => x.GameModeType == type);

		/// <summary>
		/// Starts a game of that mode from a set board (ball tier by slot, -1 empty) and balls, through
		/// Game.Setup as the modes menu does, and waits until the launcher holds its first ball.
		/// </summary>
		protected Game Play(GameModeType type, int[] grid, int current, int next, int laps = 5)
		{
			GameModeData mode = LiveBalancingManager.Instance.Data.GetGameModeData(type);
			GameConfig gc = new GameConfig();
			gc.GameModeData = mode;
			gc.GameStats = new GameStats();
			gc.Endless = mode.Endless;
			gc.Laps = laps;
			gc.Multiplier = 1;
			gc.CurrentBallData = mode.GetBallData(current);
			gc.NextBallData = mode.GetBallData(next);
			gc.GridBallData = grid.Select(i => mode.GetBallData(i, true)).ToList();
			Profile.GameInProgress.Valid = true;
			if (State(type) == null)
			{
				Profile.RelockGameMode(type);
			}

			bool ready = false;
			GameEvents.OnLauncherReady += () => ready = true;
			Game game = Find<Game>();
			game.Setup(gc);
			WaitFor(() => ready, 5f);
			return game;
		}

		/// <summary>
		/// Taps as soon as input is free, so the launcher, still near its start above the board, aims at
		/// the top border slot; returns when the launcher is done with that ball, merges and rewind included.
		/// </summary>
		protected void Shoot()
		{
			bool over = false;
			GameEvents.OnLauncherOver += () => over = true;
			WaitFor(() => Find<GameHud>().UIState.IsShown && !UIManager.IsBlocked, 5f);
			Do("tap");
			WaitFor(() => over, 10f);
		}

		protected static int[] Board() => Find<Grid>().Slots.Select(s => s.Ball != null ? s.Ball.Data.Points : 0).ToArray();

		protected static int[] Empty(params (int slot, int tier)[] balls)
		{
			int[] grid = Enumerable.Repeat(-1, 19).ToArray();
			foreach ((int slot, int tier) in balls)
			{
				grid[slot] = tier;
			}

			return grid;
		}

		protected static ProgressMonitor Monitor => Find<ProgressMonitor>();

		/// <summary>
		/// Quits the running game from the pause popup, which leads to the results.
		/// </summary>
		protected void QuitGame()
		{
			Do("call GameHud.GoToPause", "wait 0.5", "call PopupPause.QuitGame", "wait 1");
		}
	}
}
