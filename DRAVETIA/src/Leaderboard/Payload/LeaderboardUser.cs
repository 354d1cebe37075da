/*
 * The player that SaveScore sends with a score: cytaToUserId, level and nickname.
 */
namespace DRAVETIA.Leaderboard.Payload
{
	public class LeaderboardUser
	{
		public string CytaToUserId { get; set; }
		public int Level { get; set; }
		public string Nickname { get; set; }
	}
}
