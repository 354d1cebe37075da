using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LiveBalancingData : ScriptableObject
{
	public List<GameModeData> GameModes;
	public AdsData AdsData;
	public XPData XPData;

	[Header("FTUE")]
	public int FtueGameCountGameSimplified;
	public int FtueXPHelpPopupGameCount;
	public int FtueCurrentBallDataIdx;
	public int FtueNextBallDataIdx;
	public List<int> FtueGridBallDataIdx;

	[Header("PROMPTS")]
	public int RateMinGames;
	public int RateGameInterval;
	public int NotificationsPromptMinGames;

	[Header("WALLET")]
	public CurrencyAmount[] WalletStartValues;
	public Sprite[] CurrencySprites;

	/// <summary>
	/// Set from remote settings; while true every mode opens whatever the player's level.
	/// </summary>
	public bool ForceOpenGameModes { get; private set; }

	public void SetForceOpenGameModes(bool open)
	{
		ForceOpenGameModes = open;
	}

	public GameModeData GetGameModeData(GameModeType type)
	{
		return GameModes.Find(x => x.Type == type);
	}

	/// <summary>
	/// A mode opens at its zero-based LevelUnlock; the unlock-all purchase, which also removes ads,
	/// keeps every mode open.
	/// </summary>
	public bool IsGameModeUnlocked(GameModeType type, int xp)
	{
		GameModeData data = GetGameModeData(type);
		return data != null && (Profile.Instance.Data.RemovedAds || XPData.GetLevel(xp) >= data.LevelUnlock);
	}
}
