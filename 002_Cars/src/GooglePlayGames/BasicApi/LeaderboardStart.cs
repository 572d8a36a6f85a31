/*
 * Where leaderboard results begin: at the top scores or centred on the player.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 0x1,
        PlayerCentered = 0x2,
    }
}
