/*
 * Starts the game's services in a fixed order, one step per frame. Awake configures the device,
 * turns off multitouch, starts CytaTo and launches BootCR. BootCR then sets the crash reporting
 * user id, loads localization and culture, and initializes ads, social and other managers. It
 * waits up to a timeout for social and IAP readiness, then sets up push notifications, seeds the
 * wallet of a new profile and counts the session. Last of all it starts attribution and records a
 * lobby event.
 */
namespace Lorrorio.RenmeFen {
using System.Collections;
using System.Collections.Generic;
using Fabric.Crashlytics;
using DRAVETIA;
using DRAVETIA.Core;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Localization.Culture;
using UnityEngine;

public class Boot : MonoBehaviour {
	[SerializeField] private TextAsset _localizationFile;
	[SerializeField] private float     _timeout;

	/// <summary>
	/// CytaTo must start before BootCR, which reads its user id on the first frame.
	/// </summary>
	private void Awake() {
		Device.Configure();

		Input.multiTouchEnabled = false;

		CytaToLoader.Init();

		StartCoroutine(BootCR());
	}

	private IEnumerator BootCR() {
		// Runs before the first yield, on the same frame Awake starts the coroutine.
		Crashlytics.SetUserIdentifier(CytaTo.Instance.GetCytaToUserId());

		// Each yield null between steps moves the next step to a later frame.
		yield return null;

		// With no file assigned, localization data is not loaded but the culture is still set
		// below.
		if (_localizationFile != null) {
			Localization.Load(_localizationFile.bytes, "default");
		}

		// The language comes from LocalSettings, which uses the stored choice or the system
		// language. The country is then derived from that language.
		LanguageCode language = LocUtils.GetDefaultLanguageCode(LocalSettings.Language);
		CountryCode country = LocUtils.GetDefaultCountryCode(language);
		Localization.Culture = new CultureDefinition(language, country);

		yield return null;

		AdsManager.Instance.Init("YOUR_IRONSOURCE_IOS_APP_KEY", "YOUR_IRONSOURCE_ANDROID_APP_KEY");

		yield return null;

		SocialManager.Instance.Init();

		yield return null;

		FacebookManager.Instance.Init();

		yield return null;

		Duration timeout = new Duration(_timeout, true);
		// Exits once the timeout is done or once both social and IAP report ready, whichever comes
		// first. Boot goes on either way.
		while (!timeout.IsDone() && (!SocialManager.Instance.IsAvailable || !IAPManager.Instance.IsInitialized)) {
			yield return null;
		}

		yield return null;
		yield return null;

		RemoteNotificationsManager.Instance.Init("YOUR_PUSH_NOTIFICATIONS_APP_ID");

		yield return null;

		// Start values are added only for a new profile, and nothing is added when the list is
		// null.
		if (Profile.Instance.IsNew) {
			CurrencyAmount[] values = LiveBalancingManager.Instance.Data.WalletStartValues;
			if (values != null) {
				for (int i = 0; i < values.Length; i++) {
					Profile.Instance.Data.Wallet.Add(values[i]);
				}
			}
		}

		// Incremented on every boot, for new and existing profiles alike.
		Profile.Instance.Data.SessionCount++;

		yield return null;

		AttributionLoader.Init();

		yield return null;

		// Sent with an empty parameter dictionary once all earlier steps have run.
		CytaTo.Instance.RecordEvent("lobbyLoaded", new Dictionary<string, object>());
	}
}
}
