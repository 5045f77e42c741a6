using System.Linq;
using Xunit;

namespace Tests.Game
{
	public class StartTests
	{
		[Fact]
		public void TheStartRunsFromMainActivityThroughSplashIntroAndMenuToLevelZero()
		{
			GameHarness.Boot();

			string[] scenes = GameHarness.Printed.Where(line => line.StartsWith("Scene: ")).Take(4).ToArray();
			Assert.Equal(new[] { "Scene: SplashScene", "Scene: IntroScene", "Scene: MenuScene", "Scene: GameScene" }, scenes);
			Assert.Equal("0-1", GameHarness.BootLevel);
		}

		// A "remove ads" that the billing already holds at the start is recognised.
		[Fact]
		public void AnAlreadyOwnedRemoveAdsIsRecognisedAtTheStart()
		{
			GameHarness.Boot();

			Assert.True(GameHarness.BootRemoveAds);
		}
	}
}
