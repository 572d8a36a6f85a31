/*
 * Leaderboard time window, daily, weekly or all time, numbered 1 to 3.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 0x1,
        Weekly = 0x2,
        AllTime = 0x3
    }
}
