using DRAVETIA;
using Lorrorio.Localization;
using Lorrorio.Localization.Culture;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class HudAndPopupTests : GameTest
	{
		/// <summary>
		/// The page shows when its child under _tabView is active.
		/// </summary>
		private static bool Page(int page) => Find<PopupHelp>().transform.Find("_tabView/Page" + page).gameObject.activeSelf;

		[Fact]
		public void PauseHelpAndBackKeyOverTheGame()
		{
			LaunchPlayed();
			Do("call MenuMain.ClickPlayButton", "wait 1", "call MenuGameModes.Play Normal", "wait 1", "call GameHud.GoToPause", "wait 0.5");
			Assert.Contains("popup: PopupPause", Screen());
			// The pause popup stops time and swaps to the pause audio snapshot.
			Assert.Equal(0f, Time.timeScale);
			Assert.Same(AudioManager.Instance.PauseSnapshot, AudioManager.Instance.Snapshot);

			// Both toggles start on, so one call turns each off.
			Do("call PopupPause.ToggleSFX", "call PopupPause.ToggleMusic");
			Assert.False(LocalSettings.UseSFX);
			Assert.False(LocalSettings.UseMusic);

			Do("call PopupPause.Tutorial", "wait 0.5");
			Assert.Contains("popup: PopupHelp", Screen());
			Assert.True(Page(1));
			Do("call PopupHelp.OnClickNext");
			Assert.True(Page(2) && !Page(1));
			Do("call PopupHelp.OnClickClose", "wait 0.5");
			Assert.DoesNotContain("popup:", Screen());
			// Closing help from pause closes both popups, so time and audio resume.
			Assert.Equal(1f, Time.timeScale);
			Assert.NotSame(AudioManager.Instance.PauseSnapshot, AudioManager.Instance.Snapshot);

			// The back key pauses the game and closes the popup on top; so does leaving the app.
			Do("key escape", "wait 0.5");
			Assert.Contains("popup: PopupPause", Screen());
			Do("key escape", "wait 0.5");
			Assert.DoesNotContain("popup:", Screen());
			// "pause" and "resume" mimic leaving and returning to the app.
			Do("pause", "resume", "wait 0.5");
			Assert.Contains("popup: PopupPause", Screen());
			Do("call PopupPause.ResumeGame", "wait 0.5");
			Assert.Contains("menu: GameHud", Screen());
			Assert.DoesNotContain("popup:", Screen());
		}
	}

	public class SettingsTests : GameTest
	{
		[Fact]
		public void SettingsKeepTogglesAndLanguageAndOpenLinks()
		{
			LaunchPlayed();
			// The id is read first so the version line and the support mail can be matched with
			// it.
			string id = CytaTo.Instance.GetCytaToUserId();
			Do("call MenuMain.GoToSettings", "wait 0.5");
			Assert.Contains("_version: v2.6.0 - " + id, Screen());

			Do("call PopupSettings.ToggleSFX", "call PopupSettings.ToggleMusic", "press _french");
			Assert.Equal(LanguageCode.FR, Localization.Culture.Language);
			// The chosen language's button is white and the others are tinted.
			Assert.Equal(Color.white, GameObjectNamed("_french").GetComponent<Image>().color);
			Assert.NotEqual(Color.white, GameObjectNamed("_english").GetComponent<Image>().color);

			Do("call PopupSettings.RateGame", "call PopupSettings.Support", "call PopupSettings.ShowTermsOfService",
				"call PopupSettings.ShowPrivacyPolicy", "call PopupSettings.ShowWebsite");
			string output = Output.ToString();
			Assert.Contains("[url] market://details?id=com.renmefen.laps", output);
			Assert.Contains("[url] mailto:support@sample-studio.example?subject=Lorrorio-2.6.0-" + id, output);
			Assert.Contains("[url] http://sample-studio.example/en/terms-of-service.html", output);
			Assert.Contains("[url] http://sample-studio.example/en/privacy-policy.html", output);
			Assert.Contains("[url] http://sample-studio.example/", output);
			Assert.True(Profile.RatedGame);

			Restart();
			// The toggles and the language outlive a restart.
			Assert.False(LocalSettings.UseSFX);
			Assert.False(LocalSettings.UseMusic);
			Assert.Equal(LanguageCode.FR, Localization.Culture.Language);
		}

		private static GameObject GameObjectNamed(string name) => Find<PopupSettings>().transform.Find(name).gameObject;
	}

	public class StringsTests : GameTest
	{
		[Fact]
		public void StringsFallBackToTheFirstLanguageThenToTheKey()
		{
			Launch();
			// The header names the key column, then EN and FR. The FR cell of txt_only_en is
			// empty.
			Localization.Load(System.Text.Encoding.UTF8.GetBytes("key\tEN\tFR\ntxt_only_en\tOnly English\t\n"), "extra");
			Localization.Culture = new CultureDefinition(LanguageCode.FR, CountryCode.FR);

			// txt_highscore comes from the tables loaded at launch, not from this extra one.
			Assert.Equal("RECORD 5", "txt_highscore".Localize(5));
			Assert.Equal("Only English", "txt_only_en".Localize());
			Assert.Equal("txt_missing", "txt_missing".Localize());
		}
	}
}
