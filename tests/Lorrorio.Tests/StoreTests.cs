using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	public class PurchaseTests : GameTest
	{
		[Fact]
		public void UnlockAllOpensEveryModeAndRemovesAds()
		{
			LaunchPlayed();
			Do("call MenuMain.ClickPlayButton", "wait 1");
			// This must be set before the click; without it the purchase comes back unpaid.
			StandardPurchasingModule.Instance().PayNextPurchase = true;
			Do("call MenuGameModes.UnlockAllClick", "wait 1");

			// The UI block is released whether or not the purchase is paid.
			Assert.False(UIManager.IsBlocked);
			Assert.True(Profile.RemovedAds);
			Assert.Equal(1, Profile.IAPCount);
			Assert.True(Profile.IsGameModeUnlocked(GameModeType.Marathon));

			// The purchase is saved and outlasts the locking the modes menu redoes each time it shows.
			Restart();
			Do("call MenuMain.ClickPlayButton", "wait 1");
			Assert.True(Profile.IsGameModeUnlocked(GameModeType.Marathon));
			// The removed ads also survive the restart.
			Assert.True(Profile.AreRewardedAdsRemoved());
		}

		[Fact]
		public void UnpaidPurchaseChangesNothing()
		{
			LaunchPlayed();
			Do("call MenuMain.ClickPlayButton", "wait 1", "call MenuGameModes.UnlockAllClick", "wait 1");

			Assert.Contains("[store] purchase unlock_all: not paid", Output.ToString());
			Assert.False(UIManager.IsBlocked);
			Assert.False(Profile.RemovedAds);
			Assert.False(Profile.IsGameModeUnlocked(GameModeType.Marathon));
		}

		[Fact]
		public void OfferPopupBuysUnlockAll()
		{
			// As in the menu tests, a session count of 3 brings the offer as the menu shows.
			LaunchPlayed(3, d => d.SessionCount = 3);
			Do("wait 1");
			StandardPurchasingModule.Instance().PayNextPurchase = true;
			Do("call PopupOfferIAP.OnClickButtonYes", "wait 1");
			Assert.True(Profile.RemovedAds);
			Assert.DoesNotContain("popup:", Screen());
		}
	}

	public class AdsTests : GameTest
	{
		[Fact]
		public void RewardedAdPausesTimeAndAudioUntilRewarded()
		{
			LaunchPlayed();
			bool pausedDuringAd = false;
			bool? rewarded = null;
			// The handler checks the pause at the moment the ad starts, while the video is still
			// on.
			IronSourceEvents.onRewardedVideoAdStartedEvent += () => pausedDuringAd = UnityEngine.Time.timeScale == 0f && UnityEngine.AudioListener.pause;
			AdsManager.Instance.ShowRewardedVideo("test", success => rewarded = success);

			Assert.True(pausedDuringAd);
			// The reward callback has run by the time ShowRewardedVideo returns.
			Assert.True(rewarded);
			Assert.Equal(1, Profile.AdsWatched);
			Assert.Equal(1f, UnityEngine.Time.timeScale);
			Assert.False(UnityEngine.AudioListener.pause);
		}

		[Fact]
		public void FailedOrMissingAdStartsNoGame()
		{
			LaunchPlayed(3, d => d.GameModeStates.Add(new GameModeState { GameModeType = GameModeType.Extreme, AdGameCount = 1 }));
			IronSource.ShowFails = true;
			// Prompt2 asks for a rewarded video, and ShowFails makes it fail.
			Do("call MenuMain.ClickPlayButton", "wait 1", "call MenuGameModes.Play Extreme", "wait 1", "press Prompt2", "wait 1");
			Assert.Contains("_title: VIDEO UNAVAILABLE", Screen());
			// A failed ad releases the UI block and counts no ad watched.
			Assert.False(UIManager.IsBlocked);
			Assert.Equal(0, Profile.AdsWatched);

			IronSource.ShowFails = false;
			IronSource.VideoAvailable = false;
			bool? rewarded = null;
			AdsManager.Instance.ShowRewardedVideo("test", success => rewarded = success);
			// With no video available the callback gets false and time is never paused.
			Assert.False(rewarded);
			Assert.Equal(1f, UnityEngine.Time.timeScale);
		}
	}
}
