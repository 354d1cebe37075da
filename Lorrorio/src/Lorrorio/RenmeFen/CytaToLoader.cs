/*
 * Configures and starts the CytaTo SDK and keeps it in step with the player's wallet. Init sets
 * minimum version values and default game settings, then adds a handler that applies server
 * settings once they load. It starts the SDK in production or sandbox mode depending on the build,
 * and subscribes SyncWallet to the profile load and save events. SyncWallet parses the profile
 * JSON and passes it to CytaTo.
 */
namespace Lorrorio.RenmeFen {
using System;
using System.Collections.Generic;
using DRAVETIA;
using DRAVETIA.Core;
using DRAVETIA.Core.Extensions;
using DRAVETIA.MiniJSON;
using UnityEngine;

public static class CytaToLoader {
	public static void Init() {
		CytaTo.Instance.Settings.VersionShouldMin = "2.6.0";
		CytaTo.Instance.Settings.VersionMustMin = "2.6.0";
		// Defaults used until server settings load. The loaded handler reads the same keys through
		// GetValueOrDefault with the same fallbacks.
		CytaTo.Instance.Settings.Game = new Dictionary<string, object> {
			{ "GameModesOpened", false },
			{ "LeaderboardEnabled", false },
			{ "KeepPlayingMaxRetries", 1 },
			{ "ShareLinkURL", "https://laps.examplestudio.example/highscore" }
		};
		// Added before StartSDK, so the handler is in place before the SDK is started.
		CytaTo.Instance.Settings.OnSettingsLoaded += () => {
			bool openedGameModes =
				CytaTo.Instance.Settings.Game.GetValueOrDefault("GameModesOpened", false);
			// Game mode locking is changed only for existing profiles. A new profile keeps its own
			// locking.
			if (!Profile.Instance.IsNew) {
				LiveBalancingManager.Instance.Data.SetForceOpenGameModes(openedGameModes);
				Profile.Instance.Data.RefreshGameModeLocking(openedGameModes);
			}

			// Applied for every profile, new or not.
			LiveBalancingManager.Instance.Data.AdsData.KeepPlayingMaxRetries =
				CytaTo.Instance.Settings.Game.GetValueOrDefault("KeepPlayingMaxRetries", 1);
		};

		// Production is used only when this is neither a debug build nor the editor. Either one
		// selects the sandbox path.
		if (!Debug.isDebugBuild && !Application.isEditor) {
			CytaTo.Instance.StartSDK("YOUR_CYTATO_PRODUCTION_KEY", DRAVETIA.Environment.Production,
				"https://api.cytato.com");
		}
		else {
			CytaTo.Instance.SetLogLevel(DRAVETIA.Logger.Level.Debug);
			CytaTo.Instance.SetLogHandler(Debug.logger);
			CytaTo.Instance.Settings.DebugMode = true;
			// Events upload every 10 seconds in sandbox mode.
			CytaTo.Instance.Settings.BackgroundEventUploadRepeatRateSeconds = 10;
			CytaTo.Instance.StartSDK("YOUR_CYTATO_SANDBOX_KEY", DRAVETIA.Environment.Sandbox,
				"https://sandbox-api.cytato.com");
		}

		// Runs on both load and save, so the server receives the wallet after each of these
		// events.
		SystemEvents.OnLoadProfile += SyncWallet;
		SystemEvents.OnSaveProfile += SyncWallet;
	}

	private static void SyncWallet(string wallet) {
		try {
			// The as-cast yields null for JSON that is not an object, and that null is what
			// reaches Sync. Any exception is logged and not rethrown.
			CytaTo.Instance.Sync(Json.Deserialize(wallet) as IDictionary<string, object>);
		} catch (Exception ex) {
			Debug.LogError($"Error trying to sync Wallet to server: {ex.Message}");
		}
	}
}
}
