/*
 * Turns each in-game achievement kind into its achievement id constant from GooglePlayConstants,
 * so gameplay code can name an achievement by enum value and get the string id to report.
 */
namespace Gameplay
{
    public static class AchievementsIdentifiers
    {
        public enum AchievementType
        {
            FINISHED_FIRST_LEVEL,
            FINISHED_THIRD_LEVELS,
            FINISHED_HALF_LEVELS,
            FINISHED_ALL_LEVELS,
            LAST_SECOND_SUCCESS,
            DESTROYED_PLAYER_CAR,
            DESTROYED_FIVE_NPCS_CARS,
            UPGRADED_CAR_MAX
        }

        public static string AchievementIdForType(AchievementType type)
        {
            // Each of the eight enum members has its own case, so the default null is reached only
            // by a value cast from an integer outside the enum; a caller should check for null
            // before reporting.
            switch (type)
            {
                case AchievementType.FINISHED_FIRST_LEVEL: return GooglePlayConstants.achievement_sunday_driver;
                case AchievementType.FINISHED_THIRD_LEVELS: return GooglePlayConstants.achievement_heart_attack;
                case AchievementType.FINISHED_HALF_LEVELS: return GooglePlayConstants.achievement_half_man_half_game;
                case AchievementType.FINISHED_ALL_LEVELS: return GooglePlayConstants.achievement_thank_you_please_come_again;
                case AchievementType.LAST_SECOND_SUCCESS: return GooglePlayConstants.achievement_right_on_time;
                case AchievementType.DESTROYED_PLAYER_CAR: return GooglePlayConstants.achievement_master_of_disaster;
                case AchievementType.DESTROYED_FIVE_NPCS_CARS: return GooglePlayConstants.achievement_carmageddon;
                case AchievementType.UPGRADED_CAR_MAX: return GooglePlayConstants.achievement_pimp_my_ride;
                default: return null;
            }
        }
    }
}
