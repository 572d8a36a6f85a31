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
			}
		}
	}
}
