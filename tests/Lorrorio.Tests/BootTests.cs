/*
 * Boots a fresh app with the lowest graphics tier and French set, checks that the SDKs came up and
 * that the first-session profile is in place, then relaunches on the same save folder and checks
 * that only the session count moved.
 */
using System.Linq;
using DRAVETIA;
using Facebook.Unity;
using Lorrorio.Localization;
using Lorrorio.Localization.Culture;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void BootStartsEverySdkAndAFirstGame()
		{
			// Both are set before Launch because the boot reads them; with Tier1 the boot is
			// expected to cap the frame rate at 30.
			Graphics.activeTier = GraphicsTier.Tier1;
			LocalSettings.Language = SystemLanguage.French;
			Launch();
			string userId = CytaTo.Instance.GetCytaToUserId();

			Assert.Equal(30, Application.targetFrameRate);
			Assert.Equal(LanguageCode.FR, Localization.Culture.Language);
			Assert.Equal("ANNULER", "txt_cancel".Localize());
			Assert.Contains("[crashlytics] user id " + userId, Output.ToString());
			Assert.True(AdsManager.Instance.IsRewardedVideoAvailable);
			Assert.True(SocialManager.Instance.IsAvailable);
			Assert.True(FB.IsInitialized);
			Assert.Equal(100, Profile.Wallet.Get(Currency.soft));
			Assert.Equal(1, Profile.SessionCount);
			// A new profile goes straight into a first Normal game.
			Assert.Contains("menu: GameHud", Screen());
			WaitFor(() => Server.Events.Any(e => e.UserId == userId && e.Name == "lobbyLoaded"));

			// Restart quits and launches again on the same SaveFolder, so the profile is read back
			// from disk: the session count becomes 2 and the wallet still reads 100.
			Restart();
			Assert.Equal(2, Profile.SessionCount);
			Assert.Equal(100, Profile.Wallet.Get(Currency.soft));
		}
	}
}
