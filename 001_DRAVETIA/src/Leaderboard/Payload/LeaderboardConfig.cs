using System.Collections.Generic;

namespace DRAVETIA.Leaderboard.Payload
{
	public class LeaderboardConfig
	{
		public long Id { get; set; }
		public long ConfigId { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// What the scores count, e.g. "score".
		/// </summary>
		public string ScoreType { get; set; }
		public LeaderboardStatus Status { get; set; }
		public IDictionary<string, object> Data { get; set; }
	}
}
