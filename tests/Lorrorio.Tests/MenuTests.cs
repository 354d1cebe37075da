using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test starts from a seeded profile and drives the game only through commands, so the
	/// screen and output text are the only views of its state.
	/// </summary>
	public class MenuTests : GameTest
	{
		[Fact]
		public void MainMenuShowsProgressAndRoutesItsButtons()
		{
			// Three games already played, with 300 XP, shows as LVL 3.
			LaunchPlayed(3, d => { d.XP = 300; d.GameModeStates[0].LifetimeHighScore = 500; });
			Do("wait 2");
			string screen = Screen();
			Assert.Contains("menu: MenuMain", screen);
			Assert.Contains("_level: LVL 3", screen);
			Assert.Contains("_score: 500", screen);
			// Three games played: the push prompt comes once.
			Assert.Contains("[push] allow notifications? not allowed", Output.ToString());
			Assert.True(Profile.NotificationPrompted);

			// These run as one batch; only the store and the Facebook page open a URL, and
			// settings stays open as a popup.
			Do("call MenuMain.GoToStore", "call MenuMain.ShowFB", "call MenuMain.ShowLeaderboards", "call MenuMain.GoToSettings", "wait 1");
			Assert.Contains("[url] market://details?id=com.renmefen.laps", Output.ToString());
			Assert.Contains("[url] https://www.facebook.com/RenmeFen/", Output.ToString());
			Assert.Contains("popup: PopupSettings", Screen());

			// The first escape only closes the settings popup, so nothing may quit yet.
			Do("key escape", "wait 1", "call MenuMain.ClickPlayButton", "wait 1");
			Assert.DoesNotContain("[quit]", Output.ToString());
			Assert.Contains("menu: MenuGameModes", Screen());
			// Back on the main menu with no popup, escape quits the app.
			Do("call MenuGameModes.GoToMainClick", "wait 1", "key escape");
			Assert.Contains("[quit]", Output.ToString());
		}

		[Fact]
		public void PlaySkipsTheModesMenuForTheFirstGames()
		{
			// With two games played, Play goes straight into a Normal game; with three, it opens
			// the modes menu.
			LaunchPlayed(2);
			Do("call MenuMain.ClickPlayButton", "wait 1");
			Assert.Contains("menu: GameHud", Screen());
			Assert.Equal(GameModeType.Normal, Profile.GameInProgress.GameModeType);
		}

		[Fact]
		public void UnlockAllOfferComesEveryNthSession()
		{
			// The check runs as the menu first shows, before this session is counted.
			LaunchPlayed(3, d => d.SessionCount = 3);
			Do("wait 1");
			Assert.Contains("popup: PopupOfferIAP", Screen());
			Do("call PopupOfferIAP.OnClickButtonNo", "wait 1");
			Assert.DoesNotContain("popup:", Screen());

			// The first launch counts the session from 3 up to 4, and the restart counts it to 5.
			// The check saw 4 and brought no offer.
			Restart();
			Do("wait 1");
			Assert.Equal(5, Profile.SessionCount);
			Assert.DoesNotContain("popup:", Screen());
		}

		[Fact]
		public void UpdatePromptsFollowTheServersMinimumVersions()
		{
			// The app is 2.6.0, so a should-minimum of 2.7.0 asks for an update and a must-minimum
			// of 2.6.0 does not force it.
			CytaToServer server = UseServer("{\"VersionShouldMin\":\"2.7.0\",\"VersionMustMin\":\"2.6.0\",\"Game\":{}}");
			LaunchPlayed();
			// The settings must be fetched and kept before the restart, or the next launch has
			// none to apply.
			WaitFor(() => DRAVETIA.CytaTo.Instance.Settings.VersionShouldMin == "2.7.0");

			// The settings fetched last time apply from the next launch's start.
			Restart();
			Do("wait 1");
			Assert.Contains("_title: UPDATE AVAILABLE", Screen());
			// An optional update opens the store and then leaves the player on the main menu.
			Do("press Prompt1", "wait 1");
			Assert.Contains("[url] market://details?id=com.renmefen.laps", Output.ToString());
			Assert.Contains("menu: MenuMain", Screen());

			server.Stop();
			// A must-minimum of 3.0 is above 2.6.0. One restart fetches it and the next applies
			// it.
			server = UseServer("{\"VersionShouldMin\":\"2.7.0\",\"VersionMustMin\":\"3.0\",\"Game\":{}}");
			Restart();
			WaitFor(() => DRAVETIA.CytaTo.Instance.Settings.VersionMustMin == "3.0");
			Restart();
			Do("wait 1");
			Assert.Contains("_title: UPDATE REQUIRED", Screen());
			// Closing a required update only opens the store again.
			Do("press _closeBtn", "wait 1");
			Assert.Contains("popup: PopupPrompt", Screen());
			server.Stop();
		}
	}

	public class GameModesTests : GameTest
	{
		/// <summary>
		/// First throws when no button is named "Button" plus the mode.
		/// </summary>
		private static bool Shows(GameModeType type, string state) =>
			Object.FindObjectsOfType<ButtonGameMode>().First(b => b.name == "Button" + type).transform.Find(state).gameObject.activeSelf;

		[Fact]
		public void ModeButtonsShowEachModesState()
		{
			LaunchPlayed(3, d => d.XP = 300);
			Do("call MenuMain.ClickPlayButton", "wait 1");
			Assert.True(Shows(GameModeType.Normal, "_buttonUnlocked"));
			// Level 3 opens Endless (level index 2); Extreme still offers its free try.
			Assert.True(Shows(GameModeType.Endless, "_buttonUnlocked"));
			Assert.True(Shows(GameModeType.Extreme, "_buttonAd"));
			Assert.True(Shows(GameModeType.Extreme, "_buttonAdGroupFree"));

			// With the ad game used and a fresh free-game stamp, nothing is left to try, so the
			// button locks.
			State(GameModeType.Extreme).AdGameCount = 1;
			State(GameModeType.Extreme).FreeGameTimeStamp = System.DateTime.Now;
			FlowManager.Instance.Refresh();
			Assert.True(Shows(GameModeType.Extreme, "_buttonLocked"));
		}

		[Fact]
		public void LockedModeGivesAFreeTryThenAnAdThenACooldown()
		{
			// Asked to rate at the third game, so no rate prompt comes between these games.
			LaunchPlayed(3, d => d.LastRateGameCount = 3);
			Do("call MenuMain.ClickPlayButton", "wait 1", "call MenuGameModes.Play Extreme", "wait 1");
			string screen = Screen();
			Assert.Contains("_title: EXTREME MODE", screen);
			Assert.Contains("_msg: EXTREME opens at level 5. Try it now?", screen);
			Assert.Contains("_caption: PLAY FOR FREE", screen);
			Do("press Prompt2", "wait 1");
			Assert.Contains("menu: GameHud", Screen());
			Assert.Equal(GameModeType.Extreme, Profile.GameInProgress.GameModeType);

			QuitGame();
			Do("call MenuResults.Restart", "wait 1");
			Assert.Contains("_caption: WATCH A VIDEO", Screen());
			Do("press Prompt2", "wait 1");
			Assert.Contains("[ad] rewarded video 'rewarded_extreme'", Output.ToString());
			Assert.Contains("menu: GameHud", Screen());
			Assert.Equal(1, Profile.SpecialGameStartCount);

			QuitGame();
			Do("call MenuResults.Restart", "wait 1");
			Assert.Contains("_caption: COME BACK IN 60 MINUTES", Screen());
			Do("press Prompt2");
			Assert.Contains("no button: Prompt2", Output.ToString());
		}

		[Fact]
		public void GameStartsOfferBonusLapsThenAForcedAd()
		{
			// Asked to rate at the third game, so no rate prompt comes between these games.
			LaunchPlayed(3, d => d.LastRateGameCount = 3);
			Do("call MenuMain.ClickPlayButton", "wait 1", "call MenuGameModes.Play Normal", "wait 1");
			QuitGame();
			Do("call MenuResults.Restart", "wait 1");
			QuitGame();

			// The third game of the session offers bonus laps, free for the first special starts.
			Do("call MenuResults.Restart", "wait 1");
			Assert.Contains("_title: BONUS LAPS", Screen());
			Do("press Prompt2", "wait 1");
			Assert.Equal(8, Monitor.Laps);
			Assert.Equal(1, Profile.SpecialGameStartCount);

			QuitGame();
			Do("call MenuResults.Restart", "wait 1");
			Assert.DoesNotContain("[ad]", Output.ToString());
			QuitGame();
			Do("call MenuResults.Restart", "wait 1");
			// The fifth game must watch an ad first.
			Assert.Contains("[ad] rewarded video 'gamestart'", Output.ToString());
			Assert.Equal(5, Find<Game>().SessionGameCount);
		}

		[Fact]
		public void FirstGameUsesTheFirstTimeBoard()
		{
			Launch();
			Do("wait 1");
			Assert.Contains("board: 2 1 4 1 2 4 2 - - - - - - - - - - - -", Screen());
		}
	}
}
