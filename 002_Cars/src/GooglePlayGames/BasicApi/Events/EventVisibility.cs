/*
 * Whether a Play Games event is hidden or revealed; the values start at 1.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 0x01,
        Revealed = 0x02
    }
}
