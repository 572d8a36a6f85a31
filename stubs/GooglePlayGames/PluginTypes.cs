// Stand-in for the Play Games plugin: declarations of plugin types that the game's copy of the
// plugin names in signatures it never calls here (events, multiplayer, nearby, native config).
namespace GooglePlayGames.Native.PInvoke
{
	internal class PlatformConfiguration
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}
