// Stand-in for the Play Games plugin: the client configuration and its builder. The stand-in
// has no client options, so the built configuration holds nothing.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
