using Lorrorio.Core;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;

public class AndroidSocialImp : ISocialImp
{
    private Action<List<ScoreData>> _scoresOnSuccess;
    private Action _scoresOnFail;

    public void Init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableHidePopups().Build();

        // Activate the Google Play Games platform
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void Authenticate()
    {
        ((PlayGamesPlatform)UnityEngine.Social.Active).Authenticate((bool success) => { }, true);
    }

    public bool IsAvailable()
    {
        return UnityEngine.Social.localUser.authenticated;
    }

    public string GetUserName()
    {
        return UnityEngine.Social.localUser.userName;
    }

    public void CompleteAchievement(string id)
    {
        UnityEngine.Social.ReportProgress(id, 100.0, (bool done) => { });
    }

    public void ShowAchievements()
    {
        UnityEngine.Social.LoadAchievements((UnityEngine.SocialPlatforms.IAchievement[] achievements) =>
        {
            if (achievements.Length > 0)
            {
                UnityEngine.Debug.Log("Got " + achievements.Length + " achievement instances");
                string myAchievements = "My achievements:\n";
                foreach (UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
                    myAchievements += '\t' + achievement.id + " " + achievement.percentCompleted + " " + achievement.completed + " " + achievement.lastReportedDate + "\n";

                UnityEngine.Debug.Log(myAchievements);
            }
            else
            {
                UnityEngine.Debug.Log("No achievements returned");
            }
        });
    }

    public void SubmitScore(string id, int score, ulong meta)
    {
        UnityEngine.Social.ReportScore(score, id, (bool success) =>
        {
            UnityEngine.Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }

    public void ShowLeaderboards()
    {
        UnityEngine.Social.ShowLeaderboardUI();
    }

    public void FetchTopScoresData(string id, bool friendsOnly, ScoreData.TimeScope timeScope, Action<List<ScoreData>> onSuccess, Action onFail)
    {
        try
        {
            _scoresOnSuccess = onSuccess;
            _scoresOnFail = onFail;

            UnityEngine.SocialPlatforms.ILeaderboard leaderboard = UnityEngine.Social.CreateLeaderboard();
            leaderboard.id = id;
            leaderboard.userScope = friendsOnly ? UnityEngine.SocialPlatforms.UserScope.FriendsOnly : UnityEngine.SocialPlatforms.UserScope.Global;
            leaderboard.timeScope = GetTimeScope(timeScope);
            leaderboard.LoadScores((bool success) =>
            {
                if (leaderboard.scores.Length > 0)
                {
                    OnScoresLoaded(leaderboard.scores);
                }
                else
                {
                    OnRetrieveScoresFailed("empty list of scores");
                }
            });
        }
        catch (Exception e)
        {
            OnRetrieveScoresFailed(string.Format("Error retrieving scores. {0}", e.Message));
        }
    }

    private void OnScoresLoaded(UnityEngine.SocialPlatforms.IScore[] scores)
    {
        if (_scoresOnSuccess != null)
        {
            List<ScoreData> topScoresData = new List<ScoreData>();
            for (int i = 0; i < scores.Length; i++)
            {
                UnityEngine.SocialPlatforms.IScore value = scores[i];
                if (value != null)
                {
                    topScoresData.Add(new ScoreData
                    {
                        Alias = value.userID,
                        Rank = value.rank,
                        Value = value.value,
                        FormattedValue = value.formattedValue
                    });
                }
            }
            _scoresOnSuccess(topScoresData);
        }
    }

    private void OnRetrieveScoresFailed(string error)
    {
        if (_scoresOnFail != null)
        {
            _scoresOnFail();
        }
    }

    private UnityEngine.SocialPlatforms.TimeScope GetTimeScope(ScoreData.TimeScope timeScope)
    {
        switch (timeScope)
        {
            case ScoreData.TimeScope.allTime:
                return UnityEngine.SocialPlatforms.TimeScope.AllTime;
            case ScoreData.TimeScope.daily:
                return UnityEngine.SocialPlatforms.TimeScope.Today;
            case ScoreData.TimeScope.weekly:
                return UnityEngine.SocialPlatforms.TimeScope.Week;
            default:
                return UnityEngine.SocialPlatforms.TimeScope.AllTime;
        }
    }
}

public class SocialManager : IndestructibleSingletonBehaviour<SocialManager>
{
    private ISocialImp _imp;

    // Use this for intialization
    protected override void OnSingletonAwake()
    {
#if UNITY_EDITOR
        _imp = new UnitySocialImp();
#elif UNITY_ANDROID
        _imp = new AndroidSocialImp();
#else
        _imp = new UnitySocialImp();
#endif

        base.OnSingletonAwake();
        _imp.Init();
    }

    public void Init()
    {
        if (_imp != null)
        {
            _imp.Authenticate();
        }
    }

    public bool IsAvailable
    {
        get
        {
            return _imp != null && _imp.IsAvailable();
        }
    }

    public string UserName
    {
        get
        {
            if (IsAvailable)
            {
                return _imp.GetUserName();
            }
            return string.Empty;
        }
    }

    public void CompleteAchievement(string iosId, string androidId)
    {
        if (IsAvailable)
        {
#if UNITY_ANDROID
            _imp.CompleteAchievement(androidId);
#else
            _imp.CompleteAchievement(iosId);
#endif
        }
    }

    public void ShowAchievements()
    {
        if (IsAvailable)
        {
            _imp.ShowAchievements();
        }
    }

    public void SubmitScore(string iosId, string androidId, int score, ulong meta)
    {
        if (IsAvailable)
        {
#if UNITY_ANDROID
            _imp.SubmitScore(androidId, score, meta);
#else
            _imp.SubmitScore(iosId, score, meta);
#endif
        }
    }

    public void ShowLeaderboards()
    {
        if (IsAvailable)
        {
            _imp.ShowLeaderboards();
        }
    }

    public void FetchTopScoresData(string iosId, string androidId, bool friendsOnly, ScoreData.TimeScope timeScope, Action<List<ScoreData>> onSuccess, Action onFail)
    {
        if (IsAvailable)
        {
#if UNITY_ANDROID
            _imp.FetchTopScoresData(androidId, friendsOnly, timeScope, onSuccess, onFail);
#else
            _imp.FetchTopScoresData(iosId, friendsOnly, timeScope, onSuccess, onFail);
#endif
        }
    }
}

public class UnitySocialImp : ISocialImp
{
    private Action<List<ScoreData>> _scoresOnSuccess;
    private Action _scoresOnFail;

    public void Init()
    {
    }

    public void Authenticate()
    {
        UnityEngine.Social.localUser.Authenticate((bool success) => { });
    }

    public bool IsAvailable()
    {
        return UnityEngine.Social.localUser.authenticated;
    }

    public string GetUserName()
    {
        return UnityEngine.Social.localUser.userName;
    }

    public void CompleteAchievement(string id)
    {
        UnityEngine.Social.ReportProgress(id, 100.0, (bool done) => { });
    }

    public void ShowAchievements()
    {
        UnityEngine.Social.LoadAchievements((UnityEngine.SocialPlatforms.IAchievement[] achievements) =>
        {
            if (achievements.Length > 0)
            {
                UnityEngine.Debug.Log("Got " + achievements.Length + " achievement instances");
                string myAchievements = "My achievements:\n";
                foreach (UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
                    myAchievements += '\t' + achievement.id + " " + achievement.percentCompleted + " " + achievement.completed + " " + achievement.lastReportedDate + "\n";

                UnityEngine.Debug.Log(myAchievements);
            }
            else
            {
                UnityEngine.Debug.Log("No achievements returned");
            }
        });
    }

    public void SubmitScore(string id, int score, ulong meta)
    {
        UnityEngine.Social.ReportScore(score, id, (bool success) =>
        {
            UnityEngine.Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }

    public void ShowLeaderboards()
    {
        UnityEngine.Social.ShowLeaderboardUI();
    }

    public void FetchTopScoresData(string id, bool friendsOnly, ScoreData.TimeScope timeScope, Action<List<ScoreData>> onSuccess, Action onFail)
    {
        try
        {
            _scoresOnSuccess = onSuccess;
            _scoresOnFail = onFail;

            UnityEngine.SocialPlatforms.ILeaderboard leaderboard = UnityEngine.Social.CreateLeaderboard();
            leaderboard.id = id;
            leaderboard.userScope = friendsOnly ? UnityEngine.SocialPlatforms.UserScope.FriendsOnly : UnityEngine.SocialPlatforms.UserScope.Global;
            leaderboard.timeScope = GetTimeScope(timeScope);
            leaderboard.LoadScores((bool success) =>
            {
                if (leaderboard.scores.Length > 0)
                {
                    OnScoresLoaded(leaderboard.scores);
                }
                else
                {
                    OnRetrieveScoresFailed("empty list of scores");
                }
            });
        }
        catch (Exception e)
        {
            OnRetrieveScoresFailed(string.Format("Failed to retrieve scores {0}", e.Message));
        }
    }

    private void OnScoresLoaded(UnityEngine.SocialPlatforms.IScore[] scores)
    {
        if (_scoresOnSuccess != null)
        {
            List<ScoreData> topScoresData = new List<ScoreData>();
            for (int i = 0; i < scores.Length; i++)
            {
                UnityEngine.SocialPlatforms.IScore value = scores[i];
                if (value != null)
                {
                    topScoresData.Add(new ScoreData
                    {
                        Alias = value.userID,
                        Rank = value.rank,
                        Value = value.value,
                        FormattedValue = value.formattedValue
                    });
                }
            }
            _scoresOnSuccess(topScoresData);
        }
    }

    private void OnRetrieveScoresFailed(string error)
    {
        if (_scoresOnFail != null)
        {
            _scoresOnFail();
        }
    }

    private UnityEngine.SocialPlatforms.TimeScope GetTimeScope(ScoreData.TimeScope timeScope)
    {
        switch (timeScope)
        {
            case ScoreData.TimeScope.allTime:
                return UnityEngine.SocialPlatforms.TimeScope.AllTime;
            case ScoreData.TimeScope.daily:
                return UnityEngine.SocialPlatforms.TimeScope.Today;
            case ScoreData.TimeScope.weekly:
                return UnityEngine.SocialPlatforms.TimeScope.Week;
            default:
                return UnityEngine.SocialPlatforms.TimeScope.AllTime;
        }
    }
}
