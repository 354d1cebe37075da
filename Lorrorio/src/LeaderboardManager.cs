/*
 * Fetches leaderboard configurations once on Start when the "LeaderboardEnabled" game setting is
 * on, converts each one into a ConfigData and keeps them in a list. SaveScore walks that list and
 * starts an upload coroutine for each enabled board whose score type matches, sending the CytaTo
 * user id, level and nickname. The fetch is asynchronous, so a score saved before its response
 * arrives meets an empty list and is not sent anywhere. When the setting is off, both the fetch
 * and SaveScore return at once. Upload responses are only logged.
 */
using DRAVETIA.Leaderboard.Payload;
using System.Collections.Generic;
using UnityEngine;
using DRAVETIA.Leaderboard;
using DRAVETIA;
using DRAVETIA.Core.Extensions;

/// <summary>
/// Persistent singleton that keeps the leaderboard configs fetched from the CytaTo backend and
/// posts scores to the matching ones.
/// </summary>
public class LeaderboardManager : DRAVETIA.Core.IndestructibleSingletonBehaviour<LeaderboardManager> {

    /// <summary>
    /// SaveScore selects boards by scoreType and status and posts the score to id; the remaining
    /// fields are copied from the backend config.
    /// </summary>
    [System.Serializable]
    public class ConfigData {
        public string   name;
        public long     configId;
        public long     id;
        public GameModeType gameModeType;
        public ScoreType scoreType;
        public LeaderboardStatus status;
    }

    public enum ScoreType {
        /// <summary>
        /// Any backend score type other than "score" maps here, so those boards receive scores only
        /// from a SaveScore call made with Undefined.
        /// </summary>
        Undefined,

        Score
    }

    public class Entry {
        public string userName;
        public int level;
        public double  score;
        public int position;
    }

    private List<ConfigData> AvailableLeaderboards = new List<ConfigData>();

    /// <summary>
    /// Read once in Start, so a SaveScore call made before Start runs is ignored.
    /// </summary>
    private bool isEnabled = false;

    // Use this for initialization
    void Start () {
       isEnabled = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault<bool>("LeaderboardEnabled");

        GetAvailableLeaderboards();
    }

    /// <summary>
    /// Gets available leaderboards
    /// </summary>
    private void GetAvailableLeaderboards() {
        if(!isEnabled) {
            return;
        }

        StartCoroutine(LeaderboardAPI.GetAvailableLeaderboards((response) => {
            if(!response.IsError) {
                // Cleared only on success, so a failed fetch leaves the list as it was, which is
                // empty on the first fetch.
                AvailableLeaderboards.Clear();

                for (int i = 0; i < response.Data.Count; i++) {
                    LeaderboardConfig leaderboardConfig = response.Data[i];
                    // The new entry is filled through index i, which matches the appended element
                    // only because the list was cleared just before the loop.
                    AvailableLeaderboards.Add (new ConfigData());

                    AvailableLeaderboards[i].name = leaderboardConfig.Name;
                    AvailableLeaderboards[i].configId = leaderboardConfig.ConfigId;
                    AvailableLeaderboards[i].scoreType = ConvertToScoreType(leaderboardConfig.ScoreType);
                    AvailableLeaderboards[i].id = leaderboardConfig.Id;
                    AvailableLeaderboards[i].status = leaderboardConfig.Status;

                    // Without Data, gameModeType keeps its default enum value.
                    if(leaderboardConfig.Data != null) {
                        AvailableLeaderboards[i].gameModeType = ConvertGameModeType(leaderboardConfig.Data.GetValueOrDefault<string>("gameModeType"));
                    }
                }
            } else {
                Debug.LogError(response.Error);
            }
        }));
    }

    /// <summary>
    /// Saves the score.
    /// </summary>
    /// <param name="scoreType">Score type.</param>
    /// <param name="scoreValue">Score value.</param>
    /// <param name="nickname">Nickname.</param>
    /// <param name="playerLevel">Player level.</param>
    public void SaveScore(ScoreType scoreType, long scoreValue, string nickname, int playerLevel) {
        if (!isEnabled) {
            return;
        }

        // Every matching enabled board receives the score, each with its own coroutine and a
        // freshly built LeaderboardUser.
        for (int i = 0; i < AvailableLeaderboards.Count; i++) {
            if(AvailableLeaderboards[i].scoreType != scoreType) {
                continue;
            }

            if(AvailableLeaderboards[i].status != LeaderboardStatus.Enable) {
                continue;
            }

            LeaderboardUser user = new LeaderboardUser();
            user.CytaToUserId = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.GetCytaToUserId();
            user.Level = playerLevel;
            user.Nickname = nickname;

            // The board id is read when the call is made, so the callback does not depend on i.
            StartCoroutine(LeaderboardAPI.SaveScore(AvailableLeaderboards[i].id, scoreValue, user, (response) => {
                Debug.Log(string.Format("Code{0} \nData: {1}\nError: {2}\nIsError:{3}", response.Code, response.Data, response.Error, response.IsError));
            })); 
        }
    }

    private ScoreType ConvertToScoreType(string scoreTypeString) {
        // Exact, case-sensitive match; "Score" or null maps to Undefined.
        switch (scoreTypeString) {
            case "score":
                return ScoreType.Score;

            default:
                return ScoreType.Undefined;
        }
    }

    private GameModeType ConvertGameModeType(string gameModeTypeString) {
        // Unknown strings and null map to Normal, the same as "normal".
        switch (gameModeTypeString) {
            case "normal":
                return GameModeType.Normal;
            case "endless":
                return GameModeType.Endless;
            case "furious":
                return GameModeType.Furious;
            case "extreme":
                return GameModeType.Extreme;
            case "marathon":
                return GameModeType.Marathon;
            default:
                return GameModeType.Normal;
        }
    }

}
