/*
 * Leaderboard time spans numbered 1 through 3, so zero names no member.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime
	}
}
