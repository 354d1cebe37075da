// Stand-in for Google Play Games: a signed-in local "Player" (with no friends) whose scores and achievements are
// kept in memory; a leaderboard ranks each player's best score within its time scope.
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
			public DateTime date { get; set; }
		}

		private class Leaderboard : ILeaderboard
		{
			public PlayGamesPlatform Platform;
			public string id { get; set; }
			public UserScope userScope { get; set; }
			public TimeScope timeScope { get; set; }
			public IScore[] scores { get; private set; } = new IScore[0];

			public void LoadScores(Action<bool> callback)
			{
				DateTime since = timeScope == TimeScope.Today ? DateTime.Today : timeScope == TimeScope.Week ? DateTime.Now.AddDays(-7) : DateTime.MinValue;
				scores = Platform._localUser.authenticated && Platform._boards.TryGetValue(id, out var reports)
					? Best(reports.Where(s => s.date >= since && (userScope == UserScope.Global || s.userID == Platform._localUser.id))) : new Score[0];
				callback?.Invoke(Platform._localUser.authenticated);
			}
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
		// Every score reported, per leaderboard.
		private readonly Dictionary<string, List<Score>> _boards = new Dictionary<string, List<Score>>();
		private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();

		private PlayGamesPlatform() { _localUser = new LocalUser { Platform = this }; }

		/// <summary>
		/// The configuration is ignored here, whereas Play Games applies it to the client that
		/// Activate then uses.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate()
		{
			_instance ??= new PlayGamesPlatform();
			UnityEngine.Social.Active = _instance;
			return _instance;
		}

		public ILocalUser localUser => _localUser;

		/// <summary>
		/// Sign-in always succeeds at once, silent or not, as a local user named and identified
		/// "Player"; the real platform signs in a Google account and can fail.
		/// </summary>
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
				_boards[board] = scores = new List<Score>();
			scores.Add(new Score { value = score, userID = _localUser.id, date = DateTime.Now });
			callback?.Invoke(true);
		}

		public ILeaderboard CreateLeaderboard() => new Leaderboard { Platform = this };

		// Each player's best score, highest first, with its rank.
		private static Score[] Best(IEnumerable<Score> reports) => reports.GroupBy(s => s.userID)
			.Select(g => g.OrderByDescending(s => s.value).First()).OrderByDescending(s => s.value)
			.Select((s, i) => new Score { value = s.value, userID = s.userID, rank = i + 1 }).ToArray();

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

		/// <summary>
		/// No leaderboard screen opens, unlike Play Games; each board's ranking is printed to the
		/// console instead.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[play games] leaderboards: " + string.Join(", ",
				_boards.Select(b => b.Key + " " + string.Join(" ", Best(b.Value).Select(s => s.userID + "=" + s.value)))));
		}
	}
}
