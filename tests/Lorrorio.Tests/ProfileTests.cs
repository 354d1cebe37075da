using System;
using System.IO;
using Xunit;

namespace Tests
{
	public class ProfileTests : GameTest
	{
		[Fact]
		public void ProfileSurvivesARestart()
		{
			Launch();
			Assert.True(global::Profile.Instance.IsNew);
			// A stamp with seconds checks that the time survives to the second.
			DateTime stamp = new DateTime(2026, 1, 2, 3, 4, 5);
			Profile.XP = 1234;
			Profile.Wallet.Add(new CurrencyAmount(Currency.hard, 3));
			Profile.GameModeStates[0].FreeGameTimeStamp = stamp;
			global::Profile.Instance.SaveLocal();

			Restart();
			Assert.False(global::Profile.Instance.IsNew);
			Assert.Equal(1234, Profile.XP);
			// 8 rather than 3: the hard currency the profile held before the addition is saved
			// too.
			Assert.Equal(8, Profile.Wallet.Get(Currency.hard));
			Assert.Equal(stamp, Profile.GameModeStates[0].FreeGameTimeStamp);
			// Loading replaces the new profile's mode states rather than adding to them.
			Assert.Single(Profile.GameModeStates, s => s.GameModeType == GameModeType.Normal);
		}

		[Fact]
		public void VersionOneSaveIsRebuilt()
		{
			// A save without SaveVersion is read as version one, and its flat fields go into
			// per-mode states.
			File.WriteAllText(Path.Combine(SaveFolder, "profile.json"), "{\"XP\":99999,\"RemovedAds\":true,\"GameCount\":7,\"LifetimeHighScore\":300,"
				+ "\"ScoreSum\":700,\"UnlockedEndless\":true,\"EndlessGameCount\":2,\"EndlessLifetimeHighScore\":40,\"AdEndlessGameCount\":1}");
			Launch();

			Assert.Equal(4, Profile.SaveVersion);
			// XP is capped at the last level's.
			Assert.Equal(16500, Profile.XP);
			Assert.Equal(7, State(GameModeType.Normal).GameCount);
			Assert.Equal(300, State(GameModeType.Normal).LifetimeHighScore);
			// 700 over 7 games gives 100.
			Assert.Equal(100, State(GameModeType.Normal).GetAverageScore());
			Assert.Equal(40, State(GameModeType.Endless).LifetimeHighScore);
			Assert.Equal(1, State(GameModeType.Endless).AdGameCount);
			// Bought modes come back with the purchase.
			Assert.True(State(GameModeType.Marathon).Unlocked);
		}

		[Theory]
		[InlineData(2)]
		[InlineData(3)]
		public void VersionTwoAndThreeSavesDropTheGameInProgressAndTheRating(int version)
		{
			// Seed writes the save before Launch reads it.
			Seed(d =>
			{
				d.SaveVersion = version;
				d.RatedGame = true;
				d.GameModeStates[0].GameCount = 3;
				d.GameInProgress.Valid = true;
			});
			Launch();

			Assert.Equal(4, Profile.SaveVersion);
			Assert.False(Profile.RatedGame);
			Assert.False(Profile.GameInProgress.Valid);
			// The dropped game is not resumed, so the main menu shows.
			Assert.Contains("menu: MenuMain", Screen());
		}
	}
}
