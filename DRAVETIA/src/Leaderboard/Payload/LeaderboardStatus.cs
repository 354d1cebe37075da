/*
 * Parsed case-insensitively from a leaderboard's status; any other value gives Disable.
 */
namespace DRAVETIA.Leaderboard.Payload
{
	public enum LeaderboardStatus
	{
		Disable,
		Enable
	}
}
