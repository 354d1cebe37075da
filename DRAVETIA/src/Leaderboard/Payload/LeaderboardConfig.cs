/*
 * One leaderboard as LeaderboardAPI builds it from a reply. Its setters are internal, so only the
 * SDK fills it.
 */
using System.Collections.Generic;

namespace DRAVETIA.Leaderboard.Payload
{
	public class LeaderboardConfig
	{
		public long Id { get; internal set; }
		public long ConfigId { get; internal set; }
		public string Name { get; internal set; }
		/// <summary>
		/// What the scores count, e.g. "score".
		/// </summary>
		public string ScoreType { get; internal set; }
		public LeaderboardStatus Status { get; internal set; }
		/// <summary>
		/// Null unless the item's data is a JSON object.
		/// </summary>
		public IDictionary<string, object> Data { get; internal set; }
	}
}
