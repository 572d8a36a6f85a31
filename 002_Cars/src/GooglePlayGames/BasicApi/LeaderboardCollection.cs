/*
 * Which leaderboard collection to read, public or social, numbered from 1.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 0x1,
        Social = 0x2,
    }
}
