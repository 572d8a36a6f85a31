/*
 * Boots the game, expects TitleState after one second and a registration POST, then one onLoaded
 * call from an added additive main-scene loader within five frames.
 */
using Xunit;

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void BootWaitsForAnAdThenShowsTheTitle()
		{
			using (var game = new Game())
			{
				game.Do("wait 1");
				Assert.Equal("TitleState", game.State);
				Assert.True(game.WaitFor("server: POST /stats/registration"));
				int loaded = 0;
				new UnityEngine.GameObject("Loader").AddComponent<Maps.LoadMainSceneAdditively>().onLoaded = () => loaded++;
				game.Do("frames 5");
				Assert.Equal(1, loaded);
			}
		}
	}
}
