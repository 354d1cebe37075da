// Stand-in for the ironSource ads SDK: rewarded videos that "play" at once and raise the SDK's events.
// Test switches: IronSource.VideoAvailable = false makes isRewardedVideoAvailable false;
// IronSource.ShowFails = true makes showRewardedVideo raise onRewardedVideoAdShowFailedEvent, then closed.
// A video is available only after init with the rewarded-video unit.
using System;
using System.Linq;

public class IronSourceAdUnits
{
	public static string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourcePlacement { }

public class IronSourceError
{
	private readonly int _code;
	private readonly string _description;
	internal IronSourceError(int code, string description) { _code = code; _description = description; }
	public override string ToString() => _code + " : " + _description;
}

public static class IronSourceEvents
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

	internal static void RaiseAvailabilityChanged(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);

	internal static void RaiseShown(IronSourcePlacement placement)
	{
		onRewardedVideoAdOpenedEvent?.Invoke();
		onRewardedVideoAdStartedEvent?.Invoke();
		onRewardedVideoAdEndedEvent?.Invoke();
		onRewardedVideoAdRewardedEvent?.Invoke(placement);
		onRewardedVideoAdClosedEvent?.Invoke();
	}

	internal static void RaiseShowFailed(IronSourceError error)
	{
		onRewardedVideoAdShowFailedEvent?.Invoke(error);
		onRewardedVideoAdClosedEvent?.Invoke();
	}
}

public class IronSource
{
	public static IronSource Agent { get; } = new IronSource();

	/// <summary>Test switch: whether the network has a rewarded video to show (default true).</summary>
	public static bool VideoAvailable = true;
	/// <summary>Test switch: showing a video fails (default false).</summary>
	public static bool ShowFails;

	private bool _rewardedVideoInitialized;

	public void init(string appKey, params string[] adUnits)
	{
		_rewardedVideoInitialized = adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO);
		if (_rewardedVideoInitialized)
			IronSourceEvents.RaiseAvailabilityChanged(VideoAvailable);
	}

	public void shouldTrackNetworkState(bool track) { }

	public bool isRewardedVideoAvailable() => _rewardedVideoInitialized && VideoAvailable;

	public void showRewardedVideo(string placementName)
	{
		if (!isRewardedVideoAvailable() || ShowFails) {
			System.Console.WriteLine($"[ad] rewarded video '{placementName}' failed to show");
			IronSourceEvents.RaiseShowFailed(new IronSourceError(509, "Show Fail - No ads to show"));
			return;
		}
		System.Console.WriteLine($"[ad] rewarded video '{placementName}' played to the end");
		IronSourceEvents.RaiseShown(new IronSourcePlacement());
	}

	public void onApplicationPause(bool paused) { }
}
