/*
 * Wraps leaderboard requests as coroutines over CytaTo.Send and turns the untyped parsed JSON
 * reply into typed Response values. Each method returns the enumerator without running it, so
 * nothing is sent until the caller starts it with StartCoroutine. The callback then runs in the
 * player loop once the reply has arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVETIA.Core.Extensions;
using DRAVETIA.Leaderboard.Payload;

namespace DRAVETIA.Leaderboard
{
	/// <summary>
	/// Backend calls as coroutines: start them with StartCoroutine; the callback gets the reply.
	/// </summary>
	public static class LeaderboardAPI
	{
		public static IEnumerator GetAvailableLeaderboards(Action<Response<List<LeaderboardConfig>>> callback)
		{
			return CytaTo.Instance.Send("GET", "leaderboards", null, reply => {
				Response<List<LeaderboardConfig>> response = new Response<List<LeaderboardConfig>> { Code = reply.Code, Error = reply.Error };
				List<object> list = reply.Data as List<object>;
				// A successful reply whose body is not a JSON array becomes an error. An item that
				// is not an object reaches ToConfig as null and gives a config of defaults with
				// status Disable.
				if (!reply.IsError && list == null)
					response.Error = "leaderboards: not a list";
				else if (!reply.IsError)
					response.Data = list.ConvertAll(item => ToConfig(item as IDictionary<string, object>));
				callback(response);
			});
		}

		/// <summary>
		/// Data of the reply is the user's rank on that leaderboard (1 is the best).
		/// </summary>
		public static IEnumerator SaveScore(long leaderboardId, long score, LeaderboardUser user, Action<Response<long>> callback)
		{
			Dictionary<string, object> body = new Dictionary<string, object> {
				{ "score", score },
				{ "user", new Dictionary<string, object> { { "cytaToUserId", user.CytaToUserId }, { "level", user.Level }, { "nickname", user.Nickname } } }
			};
			// Rank falls back to 0 when the reply carries none, and also when it failed, so check
			// IsError before using Data.
			return CytaTo.Instance.Send("POST", "leaderboards/" + leaderboardId + "/scores", body, reply => callback(new Response<long> {
				Code = reply.Code,
				Error = reply.Error,
				Data = (reply.Data as IDictionary<string, object>).GetValueOrDefault<long>("rank")
			}));
		}

		private static LeaderboardConfig ToConfig(IDictionary<string, object> item)
		{
			LeaderboardStatus status;
			// A missing or unknown status leaves Disable, the enum's first value, because TryParse
			// sets the default on failure.
			Enum.TryParse(item.GetValueOrDefault<string>("status"), true, out status);
			return new LeaderboardConfig {
				Id = item.GetValueOrDefault<long>("id"),
				ConfigId = item.GetValueOrDefault<long>("configId"),
				Name = item.GetValueOrDefault<string>("name"),
				ScoreType = item.GetValueOrDefault<string>("scoreType"),
				Status = status,
				Data = item.GetValueOrDefault<IDictionary<string, object>>("data")
			};
		}
	}
}
