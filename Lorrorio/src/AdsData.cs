using System;
using UnityEngine;

[Serializable]
public class AdsData
{
	public int KeepPlayingMaxRetries = 1;
	public int KeepPlayingExtraLaps;
	public bool RemoveAdsRemoveRewardedAds;

	[Header("GAME MODES")]
	public int FreeGameModeTry;
	public int GameModeMinSecondsDelay;

	[Header("OFFER IAP")]
	public int SessionMinimumPopupIAP;
	public int SessionFrequencyPopupIAP;

	[Header("GAME START")]
	public int FreeSpecialGameStartGames;
	public GameStartAdData[] GameStartAds;

	/// <summary>
	/// The first entry whose turn has come for the games played this session, or null. A forced ad
	/// (no rewarded laps) is dropped once ads are removed; skip drops every entry.
	/// </summary>
	public GameStartAdData GetGameStartAd(int sessionGameCount, bool removedAds, bool skip)
	{
		if (!skip)
		{
			for (int i = 0; i < GameStartAds.Length; i++)
			{
				GameStartAdData data = GameStartAds[i];
				if (sessionGameCount >= data.MinSessionGames && (sessionGameCount - data.MinSessionGames) % Mathf.Max(data.Frequency, 1) == 0
					&& !(removedAds && data.RewardedLaps <= 0))
				{
					return data;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Offered when this session's game count reaches MinSessionGames, then every Frequency games.
	/// </summary>
	[Serializable]
	public class GameStartAdData
	{
		public int MinSessionGames;
		public int Frequency = 1;
		public int RewardedLaps;
		public string Placement;
	}
}
