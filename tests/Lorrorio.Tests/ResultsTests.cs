using UnityEngine;
using Xunit;

namespace Tests
{
	public class ResultsTests : GameTest
	{
		/// <summary>
		/// One shot on this board scores 2, and every test here relies on that.
		/// </summary>
		private void PlayAGameScoringTwo()
		{
			Play(GameModeType.Normal, Empty((2, 0), (6, 0)), 0, 1);
			Shoot();
			QuitGame();
		}

		private static bool Tag(string name) => Find<MenuResults>().transform.Find(name).gameObject.activeSelf;

		[Fact]
		public void ResultsCountUpAndTagTheScore()
		{
			// Before the game the average is 30 / 3 = 10 and the high score 1. After it the
			// average is (30 + 2) / 4 = 8 and the high score 2. LastRateGameCount 3 keeps the rate
			// prompt away.
			LaunchPlayed(3, d => { d.GameModeStates[0].ScoreSum = 30; d.GameModeStates[0].LifetimeHighScore = 1; d.LastRateGameCount = 3; });
			PlayAGameScoringTwo();
			Do("wait 2");
			string screen = Screen();
			Assert.Contains("menu: MenuResults", screen);
			Assert.Contains("_score: 2", screen);
			Assert.Contains("_highScore: 2", screen);
			Assert.Contains("_averageScore: 8", screen);
			Assert.Contains("_todayHighScore: 2", screen);
			Assert.True(Tag("_highScoreTag") && Tag("_todayHighScoreTag") && Tag("_averageScoreDownTag"));
			Assert.False(Tag("_averageScoreUpTag"));
			// The profile started at 0 XP, so the 2 points scored are the XP gained.
			Assert.Equal(2, Profile.XP);

			Do("call MenuResults.ShareHighScore");
			Assert.Contains("[share] Select sharing app (text/html): I just scored 2 points! Can you beat it? https://laps.examplestudio.example/highscore Lorrorio", Output.ToString());
			Do("call MenuResults.Restart", "wait 1");
			Assert.Contains("menu: GameHud", Screen());
			QuitGame();
			Do("call MenuResults.GoToMain", "wait 1");
			Assert.Contains("menu: MenuMain", Screen());
		}

		[Fact]
		public void XPHelpComesOnTheSetGame()
		{
			// Two games played, so this game is the third and brings the level-up help.
			LaunchPlayed(2);
			PlayAGameScoringTwo();
			Assert.Contains("_title: LEVEL UP", Screen());
			Do("press Prompt1", "wait 0.5");
			Assert.Contains("menu: MenuResults", Screen());
			Assert.DoesNotContain("popup:", Screen());
		}

		[Fact]
		public void RateNowOpensTheStoreAndEndsThePrompts()
		{
			LaunchPlayed(5);
			PlayAGameScoringTwo();
			Assert.Contains("_title: ENJOYING THE GAME?", Screen());
			Do("press Prompt1", "wait 0.5");
			Assert.Contains("[url] market://details?id=com.renmefen.laps", Output.ToString());
			Assert.True(Profile.isRatedGame());

			Restart();
			// The rating must hold even when the count would ask again.
			Profile.LastRateGameCount = 0;
			PlayAGameScoringTwo();
			Assert.DoesNotContain("popup:", Screen());
		}

		[Fact]
		public void RateLaterWaitsAnIntervalAndNeverStopsAsking()
		{
			// Nine played and last asked at game 1: game 10 brings no prompt, game 11 does.
			LaunchPlayed(9, d => d.LastRateGameCount = 1);
			PlayAGameScoringTwo();
			Assert.DoesNotContain("popup:", Screen());
			PlayAGameScoringTwo();
			Do("press Prompt2", "wait 0.5");
			Assert.Equal(11, Profile.LastRateGameCount);
			Assert.False(Profile.RatedGame);

			Profile.LastRateGameCount = 1;
			PlayAGameScoringTwo();
			// Prompt3 marks the game rated without opening the store.
			Do("press Prompt3", "wait 0.5");
			Assert.True(Profile.isRatedGame());
			Assert.DoesNotContain("[url]", Output.ToString());
		}
	}
}
