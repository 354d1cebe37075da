using System.IO;
using System.Linq;
using DRAVETIA;
using DRAVETIA.Core.Extensions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LeaderboardTests : GameTest
	{
		/// <summary>
		/// Reads the private field AvailableLeaderboards, so renaming it breaks this helper.
		/// </summary>
		private static int Available() => ((System.Collections.IList)typeof(LeaderboardManager)
			.GetField("AvailableLeaderboards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LeaderboardManager.Instance)).Count;

		[Fact]
		public void ScoresGoToTheServersLeaderboardsAndTheSocialPlatform()
		{
			LaunchPlayed();
			string id = CytaTo.Instance.GetCytaToUserId();
			// The settings must be kept in PlayerPrefs before the restart can use them.
			WaitFor(() => PlayerPrefs.HasKey("CytaToSettings"));
			// The server's settings enable the leaderboards from the next launch's start.
			Restart();
			WaitFor(() => Available() == 5);
			Play(GameModeType.Normal, Empty((2, 0), (6, 0)), 0, 1);
			Shoot();
			QuitGame();

			// The one game gives one score of 2 to each of the five leaderboards.
			WaitFor(() => Server.Scores.Count(s => s.UserId == id) == 5);
			Assert.All(Server.Scores.Where(s => s.UserId == id), s => Assert.Equal(2, s.Value));

			// The social platform keeps every test's scores and achievements: this test uses its own.
			Assert.Contains("Reported score successfully", Output.ToString());
			ScoreData top = null;
			SocialManager.Instance.SubmitScore("lb_ios_" + id, "lb_" + id, 7, 0);
			SocialManager.Instance.FetchTopScoresData("lb_ios_" + id, "lb_" + id, false, ScoreData.TimeScope.allTime, scores => top = scores[0], null);
			Assert.Equal(7, top.Value);
			SocialManager.Instance.CompleteAchievement("ach_ios", "ach_" + id);
			SocialManager.Instance.ShowAchievements();
			SocialManager.Instance.ShowLeaderboards();
			Assert.Contains("\tach_" + id + " 100 True", Output.ToString());
			Assert.Contains("lb_" + id + " Player=7", Output.ToString());
		}

		[Fact]
		public void LeaderboardsStayOffWithTheDefaultSettings()
		{
			LaunchPlayed();
			string id = CytaTo.Instance.GetCytaToUserId();
			Play(GameModeType.Normal, Empty((2, 0), (6, 0)), 0, 1);
			Shoot();
			QuitGame();
			Do("wait 2");
			Assert.DoesNotContain(Server.Scores, s => s.UserId == id);
		}
	}

	public class RemoteSettingsTests : GameTest
	{
		[Fact]
		public void LoadedSettingsOpenTheModesAndSetTheRetries()
		{
			CytaToServer server = UseServer("{\"Game\":{\"GameModesOpened\":true,\"KeepPlayingMaxRetries\":2}}");
			Seed(d => d.GameModeStates[0].GameCount = 3);
			// The scene is loaded directly so the defaults can be checked before the fetch ends.
			Example.SceneBuilder.Load(Data);
			// Until the server answers, the defaults apply.
			Assert.False(CytaTo.Instance.Settings.Game.GetValueOrDefault<bool>("GameModesOpened"));
			Assert.Equal(1, LiveBalancingManager.Instance.Data.AdsData.KeepPlayingMaxRetries);

			WaitFor(() => LiveBalancingManager.Instance.Data.AdsData.KeepPlayingMaxRetries == 2);
			Assert.True(LiveBalancingManager.Instance.Data.ForceOpenGameModes);
			// Three seeded games make the profile not new, so the server's opening applies.
			Assert.True(Profile.IsGameModeUnlocked(GameModeType.Marathon));
			server.Stop();
		}

		[Fact]
		public void ANewProfileKeepsItsLocking()
		{
			CytaToServer server = UseServer("{\"Game\":{\"GameModesOpened\":true}}");
			Launch();
			// A server without the setting gives the default of one retry.
			WaitFor(() => PlayerPrefs.HasKey("CytaToSettings"));
			Assert.False(LiveBalancingManager.Instance.Data.ForceOpenGameModes);
			Assert.False(Profile.IsGameModeUnlocked(GameModeType.Marathon));
			Assert.Equal(1, LiveBalancingManager.Instance.Data.AdsData.KeepPlayingMaxRetries);
			server.Stop();
		}

		[Fact]
		public void WalletSyncsOnLoadAndSaveAndGamesAreRecorded()
		{
			LaunchPlayed(3, d => d.Wallet.Add(new CurrencyAmount(Currency.hard, 7)));
			string id = CytaTo.Instance.GetCytaToUserId();
			WaitFor(() => Server.Syncs.Any(s => s.UserId == id));
			// The sync at load carries the seeded 7 hard.
			Assert.Contains("\"hard\":7", Server.Syncs.First(s => s.UserId == id).Data.ToJsonString());

			Play(GameModeType.Normal, Empty((2, 0), (6, 0)), 0, 1);
			Shoot();
			QuitGame();
			WaitFor(() => Server.Events.Any(e => e.UserId == id && e.Name == "gameOver"));
			Assert.Equal(1, (int)Server.Events.First(e => e.UserId == id && e.Name == "gameOver").Data["merge"]["count_3"]);
			// The sync at load and those saved after the game give more than two.
			Assert.True(Server.Syncs.Count(s => s.UserId == id) > 2);
		}
	}
}
