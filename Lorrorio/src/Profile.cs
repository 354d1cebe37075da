/*
 * Persists player progress: on awake a fresh ProfileData is built, and if a local save exists its
 * JSON is laid over it and passed through migration before load and change events fire. SaveLocal
 * writes Data back to the same file and raises save and change events, and it also runs whenever
 * the app is paused. ProfileData holds counters, a wallet, per-mode records and a snapshot of an
 * unfinished game, with unlock and score queries that combine saved values with live balancing
 * data.
 */
using Lorrorio.GMF.Persistence.Saves;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's ProfileData: loaded and migrated at awake, saved locally as JSON.
/// </summary>
public class Profile : IndestructibleSingletonBehaviour<Profile>
{
	private const string _saveName = "profile.json";

	public ProfileData Data { get; private set; }

	/// <summary>
	/// True when no save was found at start, so this session began with a fresh ProfileData.
	/// </summary>
	public bool IsNew { get; private set; }

	protected override void OnSingletonAwake()
	{
		// FromJsonOverwrite keeps the constructor's defaults for any field that is missing from
		// the JSON.
		Data = new ProfileData();
		IsNew = !LocalSave.Exists(_saveName);

		if (!IsNew)
		{
			string json = LocalSave.Read(_saveName);
			JsonUtility.FromJsonOverwrite(json, Data);
			// Migration also gets the raw text, because fields that ProfileData no longer declares
			// can only be read from the JSON.
			ProfileMigrationManager.UpdateSave(Data, json);

			SystemEvents.TriggerOnLoadProfile(json);
		}

		// Fires for new and loaded profiles alike.
		SystemEvents.TriggerOnProfileDataChange();
	}

	public void SaveLocal()
	{
		string json = JsonUtility.ToJson(Data);
		LocalSave.Write(_saveName, json);

		SystemEvents.TriggerOnSaveProfile(json);
		SystemEvents.TriggerOnProfileDataChange();
	}

	/// <summary>
	/// The app can be closed from the background without warning, so going there saves.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveLocal();
		}
	}
}

[Serializable]
public class ProfileData
{
	public int SaveVersion;

	public int IAPCount;
	public bool RemovedAds;
	public bool RatedGame;
	public int LastRateGameCount;
	public string RateGameVersion;
	public bool NotificationEnabled;
	public bool NotificationPrompted;
	public bool FacebookFlag;
	public bool TwitterFlag;
	public bool EasterEggFlag;
	public int SessionCount;
	public int AdsWatched;
	public int PlayTime;

	public Wallet Wallet;

	public List<GameModeState> GameModeStates;

	public ProfileData()
	{
		// New profiles start at version 4, so migration skips them; a loaded save overwrites this
		// value only if its JSON has the key.
		SaveVersion = 4;
		Wallet = new Wallet();

		GameInProgress = new GameInProgress();
		GameModeStates = new List<GameModeState>();
		// A new profile starts with only Normal, unlocked.
		GameModeState state = new GameModeState();
		state.Unlocked = true;
        state.GameModeType = GameModeType.Normal;
		GameModeStates.Add(state);
	}

	public int KeepPlayingCount;

	public int SpecialGameStartCount;

	public int XP;

    public int TotalGameCount
	{
        get
        {
            int totalGameCount = 0;
            // Sums the counts over every mode; for example, GameCounts of 5 and 3 give 8, and an
            // empty list gives 0.
            GameModeStates.ForEach(x => totalGameCount += x.GameCount);
            return totalGameCount;
        }
    }

    public int MaxHighScore
	{
        get
        {
            int maxHighScore = 0;
            // Takes the largest lifetime score and never returns less than 0.
            GameModeStates.ForEach(x => maxHighScore = maxHighScore > x.LifetimeHighScore ? maxHighScore : x.LifetimeHighScore);
            return maxHighScore;
        }
    }

	public GameInProgress GameInProgress;

	public void UnlockAllGameModeIAP()
	{
		foreach (GameModeData data in LiveBalancingManager.Instance.Data.GameModes)
		{
			UnlockGameMode(data.Type);
		}
	}

	/// <summary>
	/// With open set to true every configured mode is unlocked; with false each mode's lock is
	/// recomputed from XP.
	/// </summary>
	public void RefreshGameModeLocking(bool open)
	{
		foreach (GameModeData data in LiveBalancingManager.Instance.Data.GameModes)
		{
			if (open)
			{
                UnlockGameMode(data.Type);
            }
			else
			{
                RelockGameMode(data.Type);
			}
		}
	}

	public void RelockGameMode(GameModeType type)
	{
		// Adds a missing record, then recomputes Unlocked from XP, so a mode opened by
		// UnlockGameMode can become locked again.
		GameModeState state = GameModeStates.Find(x => x.GameModeType == type);
		{
			if (state == null)
			{
				state = new GameModeState();
				state.GameModeType = type;
				GameModeStates.Add(state);
			}

			state.Unlocked = LiveBalancingManager.Instance.Data.IsGameModeUnlocked(type, XP);
		}
	}

	public void UnlockGameMode(GameModeType type)
	{
		GameModeState state = GameModeStates.Find(x => x.GameModeType == type);
		{
			if (state == null)
			{
				state = new GameModeState();
				state.GameModeType = type;
				GameModeStates.Add(state);
			}

			state.Unlocked = true;
		}
	}

	public bool AreRewardedAdsRemoved()
	{
		// Both the purchase flag and the balancing switch must be set.
		return RemovedAds && LiveBalancingManager.Instance.Data.AdsData.RemoveAdsRemoveRewardedAds;
	}

	public bool IsGameModeUnlocked(GameModeType type)
	{
		GameModeState state = GameModeStates.Find(x => x.GameModeType == type);
		if (state != null)
		{
			return state.Unlocked;
		}
		// Modes without a record count as locked.
		return false;
	}

	public bool isRatedGame()
	{
		// The rating counts only for the current app version, so a new version makes this false
		// again.
		return RatedGame && RateGameVersion != null && RateGameVersion == UnityEngine.Application.version;
	}
}

[Serializable]
public class GameInProgress
{
	public bool Valid;
	public GameModeType GameModeType;
	public GameStats GameStats;
	public bool Endless;
	public bool UsedKeepPlaying;
	public int UsedKeepPlayingAmount;
	public int Score;
	public int Laps;
	public int Multiplier;
	public float MultiplierTimer;
	public int CurrentBallDataIdx;
	public int NextBallDataIdx;
	public List<int> GridBallDataIdx;

	public GameInProgress()
	{
		GridBallDataIdx = new List<int>();
		GameStats = new GameStats();
	}
}

[Serializable]
public class GameModeState
{
    public GameModeType GameModeType;
    public bool Unlocked;

    public DateTime TodayTimeStamp;
    public DateTime FreeGameTimeStamp;

    public int AdGameCount;
	public int GameCount;
	public int LifetimeHighScore;
	public int TodayHighScore;
	public int ScoreSum;

	public bool IsFreeTryAvailable()
	{
		// AdGameCount is compared against the balancing limit; with a limit of 2, the counts 0 and
		// 1 still allow a free try.
		return AdGameCount < LiveBalancingManager.Instance.Data.AdsData.FreeGameModeTry;
	}

	public bool IsInteractable()
	{
		// Once the free tries are used up, the mode opens again GameModeMinSecondsDelay seconds
		// after FreeGameTimeStamp, in local time; a delay of 3600 with a stamp of 10:00 opens it
		// from 11:00.
		return IsFreeTryAvailable() || FreeGameTimeStamp.AddSeconds(LiveBalancingManager.Instance.Data.AdsData.GameModeMinSecondsDelay) <= DateTime.Now;
	}

	public int GetAverageScore()
	{
		// Max stops a division by zero: a ScoreSum of 25 over 4 games gives 6.25, which rounds to
		// 6, while 0 games divide by 1.
		return UnityEngine.Mathf.RoundToInt((float)ScoreSum / UnityEngine.Mathf.Max(GameCount, 1));
	}
}
