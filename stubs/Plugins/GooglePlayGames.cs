// Stand-in for Google Play Games: a signed-in local "Player" whose scores and achievements are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableHidePopups() => this;
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private class LocalUser : ILocalUser
		{
			public PlayGamesPlatform Platform;
			public bool authenticated { get; set; }
			public string userName { get; set; } = "";
			public string id { get; set; } = "";
			public void Authenticate(Action<bool> callback) => Platform.Authenticate(callback, false);
		}

		private class Score : IScore
		{
			public long value { get; set; }
			public string formattedValue => value.ToString();
			public string userID { get; set; }
			public int rank { get; set; }
		}

		private class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed => percentCompleted >= 100.0;
			public DateTime lastReportedDate { get; set; }
		}

		private static PlayGamesPlatform _instance;

		private readonly LocalUser _localUser;
		// Each player's best score, per leaderboard.
		private readonly Dictionary<string, Dictionary<string, Score>> _boards = new Dictionary<string, Dictionary<string, Score>>();
		private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();

		private PlayGamesPlatform() { _localUser = new LocalUser { Platform = this }; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate()
		{
			_instance ??= new PlayGamesPlatform();
			UnityEngine.Social.Active = _instance;
			return _instance;
		}

		public ILocalUser localUser => _localUser;

		public void Authenticate(Action<bool> callback, bool silent)
		{
			_localUser.authenticated = true;
			_localUser.userName = _localUser.id = "Player";
			callback?.Invoke(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!_localUser.authenticated) { callback?.Invoke(false); return; }
			if (!_boards.TryGetValue(board, out var scores))
				_boards[board] = scores = new Dictionary<string, Score>();
			if (!scores.TryGetValue(_localUser.id, out var best) || score > best.value)
				scores[_localUser.id] = new Score { value = score, userID = _localUser.id };
			callback?.Invoke(true);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			var ranked = _localUser.authenticated && _boards.TryGetValue(leaderboardID, out var scores)
				? scores.Values.OrderByDescending(s => s.value).ToArray() : new Score[0];
			for (int i = 0; i < ranked.Length; i++)
				ranked[i].rank = i + 1;
			callback?.Invoke(ranked);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!_localUser.authenticated) { callback?.Invoke(false); return; }
			if (!_achievements.TryGetValue(achievementID, out var achievement))
				_achievements[achievementID] = achievement = new Achievement { id = achievementID };
			achievement.percentCompleted = Math.Max(achievement.percentCompleted, Math.Min(progress, 100.0));
			achievement.lastReportedDate = DateTime.Now;
			callback?.Invoke(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback?.Invoke(_localUser.authenticated ? _achievements.Values.ToArray() : new IAchievement[0]);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[play games] leaderboards: " + string.Join(", ",
				_boards.Select(b => b.Key + " " + string.Join(" ", b.Value.Values.OrderByDescending(s => s.value).Select(s => s.userID + "=" + s.value)))));
		}
	}
}
