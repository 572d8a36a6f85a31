/// <summary>
/// Google play constants. See the setup guide for instructions on how to fill these fields.
/// https://github.com/playgameservices/play-games-plugin-for-unity/blob/master/SETUPGUIDE.md
/// </summary>
public static class GooglePlayConstants
{
    /// <summary>
    /// Leaderboard ids are defined for 13 levels only (3, 9, 12, 16, 18, 20, 24, 27, 30, 31, 34, 36
    /// and 40), and they are listed out of level order.
    /// </summary>
    public const string leaderboard_level_16 = "YOUR_LEADERBOARD_ID_LEVEL_16";

    /// <summary>
    /// Eight achievement ids are mixed in among the leaderboard ids; the prefix of each name tells
    /// which kind it is.
    /// </summary>
    public const string achievement_master_of_disaster = "YOUR_ACHIEVEMENT_ID_MASTER_OF_DISASTER";

    public const string leaderboard_level_18 = "YOUR_LEADERBOARD_ID_LEVEL_18";

    public const string achievement_carmageddon = "YOUR_ACHIEVEMENT_ID_CARMAGEDDON";

    public const string achievement_thank_you_please_come_again = "YOUR_ACHIEVEMENT_ID_THANK_YOU_PLEASE_COME_AGAIN";

    /// <summary>
    /// Because these are const, each value is compiled into the code that reads it, so changing one
    /// means rebuilding those callers, not only this class.
    /// </summary>
    public const string leaderboard_level_3 = "YOUR_LEADERBOARD_ID_LEVEL_3";

    public const string achievement_heart_attack = "YOUR_ACHIEVEMENT_ID_HEART_ATTACK";

    /// <summary>
    /// Level 40 is the highest level number that has a leaderboard id here.
    /// </summary>
    public const string leaderboard_level_40 = "YOUR_LEADERBOARD_ID_LEVEL_40";

    public const string leaderboard_level_9 = "YOUR_LEADERBOARD_ID_LEVEL_9";

    public const string leaderboard_level_36 = "YOUR_LEADERBOARD_ID_LEVEL_36";

    public const string leaderboard_level_30 = "YOUR_LEADERBOARD_ID_LEVEL_30";

    public const string leaderboard_level_31 = "YOUR_LEADERBOARD_ID_LEVEL_31";

    public const string achievement_pimp_my_ride = "YOUR_ACHIEVEMENT_ID_PIMP_MY_RIDE";

    public const string leaderboard_level_34 = "YOUR_LEADERBOARD_ID_LEVEL_34";

    public const string leaderboard_level_20 = "YOUR_LEADERBOARD_ID_LEVEL_20";

    public const string achievement_sunday_driver = "YOUR_ACHIEVEMENT_ID_SUNDAY_DRIVER";

    public const string achievement_right_on_time = "YOUR_ACHIEVEMENT_ID_RIGHT_ON_TIME";

    public const string achievement_half_man_half_game = "YOUR_ACHIEVEMENT_ID_HALF_MAN_HALF_GAME";

    public const string leaderboard_level_24 = "YOUR_LEADERBOARD_ID_LEVEL_24";

    public const string leaderboard_level_27 = "YOUR_LEADERBOARD_ID_LEVEL_27";

    public const string leaderboard_level_12 = "YOUR_LEADERBOARD_ID_LEVEL_12";
}
