/*
 * Runs rewarded video ads through the IronSource SDK and reports each ad's outcome once to a
 * caller. ShowRewardedVideo pauses audio and game time, stores the callback and either starts the
 * ad or marks the ad as finished and failed at once. SDK event handlers set two flags: _closed
 * from the closed event, and _processed from the rewarded or show-failed event. CheckForCompletion
 * runs after each of these events, and only when both flags are set does it resume audio and time,
 * invoke the callback with _success and reset all state. Handlers are attached in OnEnable and
 * detached in OnDisable.
 */
namespace Lorrorio.RenmeFen {
using System;
using System.Collections;
using Lorrorio.Core;
using UnityEngine;

public class AdsManager : IndestructibleSingletonBehaviour<AdsManager> {
	/// <summary>
	/// Callback of the ad being shown. It is cleared after its single call, so later SDK events for
	/// the same ad cannot call it again.
	/// </summary>
	private Action<bool> _callback;
	private bool _closed;
	private bool _processed;
	private bool _success;

	/// <summary>
	/// Asked of the SDK on each read rather than cached, so it reflects the SDK's current state.
	/// </summary>
	public bool IsRewardedVideoAvailable => IronSource.Agent.isRewardedVideoAvailable();

	public void Init(string iOSAppKey, string androidAppKey) {
		IronSource.Agent.init(androidAppKey, IronSourceAdUnits.REWARDED_VIDEO);
		IronSource.Agent.shouldTrackNetworkState(true);
	}

	private void OnEnable() {
		// Ad Opened
		IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpened;
		// Ad Closed
		IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
		// Availability Check
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
		// Rewarded video
		IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStarted;
		IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoAdEnded;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailed;
	}

	private void OnDisable() {
		// Ad Opened
		IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpened;
		// Ad Closed
		IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
		// Availability Check
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
		// Rewarded video
		IronSourceEvents.onRewardedVideoAdStartedEvent -= OnRewardedVideoAdStarted;
		IronSourceEvents.onRewardedVideoAdEndedEvent -= OnRewardedVideoAdEnded;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoAdShowFailed;
	}

	private void OnRewardedVideoAdOpened() {
	}

	private void OnRewardedVideoAdClosed() {
		// Closing alone does not finish the ad. The reward or failure result must also have
		// arrived, and either of the two may come first.
		_closed = true;
		CheckForCompletion();
	}

	private void OnRewardedVideoAvailabilityChanged(bool available) {
	}

	private void OnRewardedVideoAdStarted() {
	}

	private void OnRewardedVideoAdEnded() {
		// Sets no flag, so this only completes the ad if both flags were already set by earlier
		// events.
		CheckForCompletion();
	}

	private void OnRewardedVideoAdRewarded(IronSourcePlacement placement) {
		// Counted when the reward event arrives, before the callback runs.
		Profile.Instance.Data.AdsWatched++;

		_success = true;
		_processed = true;
		CheckForCompletion();
	}

	private void OnRewardedVideoAdShowFailed(IronSourceError error) {
		Debug.LogError(error.ToString());

		_success = false;
		_processed = true;
		CheckForCompletion();
	}

	public void ShowRewardedVideo(string placement, Action<bool> callback) {
		try {
			// Audio and time stay paused until CheckForCompletion sees both flags set.
			AudioListener.pause = true;
			TimeManager.Instance.Pause();

			_callback = callback;

			if (IsRewardedVideoAvailable) {
				// Flags are cleared before showing so that values left from an earlier ad cannot
				// complete this one early.
				_closed = false;
				_processed = false;
				_success = false;
				IronSource.Agent.showRewardedVideo(placement);
			} else {
				// With no ad available, both flags are set and _success is false, so the
				// CheckForCompletion call below resumes play and passes false to the callback
				// straight away.
				_closed = true;
				_processed = true;
				_success = false;
				CheckForCompletion();
			}
		} catch (Exception ex) {
			Debug.LogError($"Error trying show a Rewarded Video Ad: {ex.Message}");
		}
	}

	private IEnumerator EditorSimCR() {
		yield return new WaitForSecondsRealtime(1f);

		_closed = true;

		yield return new WaitForSecondsRealtime(1f);

		_processed = true;
		_success = true;
		CheckForCompletion();
	}

	private void OnApplicationPause(bool paused) {
		// Forwards the app's pause state to the SDK.
		IronSource.Agent.onApplicationPause(paused);
	}

	private void CheckForCompletion() {
		try {
			if (_closed && _processed) {
				AudioListener.pause = false;
				TimeManager.Instance.UnPause();

				// A null callback is allowed. Pause and time are still restored and the flags are
				// still reset.
				if (_callback != null) {
					_callback(_success);
					_callback = null;
				}

				// Resetting here means the next ShowRewardedVideo starts from a clean state even
				// when it takes the unavailable branch.
				_closed = false;
				_processed = false;
				_success = false;
			}
		} catch (Exception ex) {
			Debug.LogError($"Error checking completition of the Rewarded Video Ad: {ex.Message}");
		}
	}
}
}
