/*
 * Maps level numbers to leaderboard ids; LevelsManager.FinishedChoosenLevel uses the result to
 * decide whether a finished level reports its seconds left as a score.
 */
namespace Gameplay
{
    /// <summary>
    /// Leaderboards exist only for the level numbers GooglePlayConstants names.
    /// </summary>
    public static class RankingsIdentifiers
    {
        public static bool RankingsEnabledForLevelNo(int levelNo)
        {
            // Derived from the id lookup, so adding a case below is all it takes to enable a
            // level: level 3 gives an id and true, level 4 gives null and false.
            return RankingIdForLevelNo(levelNo) != null;
        }

        /// <summary>
        /// Null for a level without a leaderboard.
        /// </summary>
        public static string RankingIdForLevelNo(int levelNo)
        {
            // levelNo is the 1-based number LevelsManager assigns, so case 3 means the third level
            // in its list.
            switch (levelNo)
            {
                case 3: return GooglePlayConstants.leaderboard_level_3;
                case 9: return GooglePlayConstants.leaderboard_level_9;
                case 12: return GooglePlayConstants.leaderboard_level_12;
                case 16: return GooglePlayConstants.leaderboard_level_16;
                case 18: return GooglePlayConstants.leaderboard_level_18;
                case 20: return GooglePlayConstants.leaderboard_level_20;
                case 24: return GooglePlayConstants.leaderboard_level_24;
                case 27: return GooglePlayConstants.leaderboard_level_27;
                case 30: return GooglePlayConstants.leaderboard_level_30;
                case 31: return GooglePlayConstants.leaderboard_level_31;
                case 34: return GooglePlayConstants.leaderboard_level_34;
                case 36: return GooglePlayConstants.leaderboard_level_36;
                case 40: return GooglePlayConstants.leaderboard_level_40;
                default: return null;
            }
        }
    }
}
