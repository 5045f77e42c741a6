using System;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using SyteVik;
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

		[Fact]
		public void ATouchOnTheVirtualStickMovesThePlayer()
		{
			CampaignPlay.StartSection(0, 1);
			VirtualGamePadComponent gamePad = General.VirtualGamePad;
			var pad = VirtualGamePadTests.CreatePad();
			General.VirtualGamePad = pad;
			try
			{
				Assert.True(GameHarness.StepUntil(() => AI.Players.Count > 0 && !AI.Players[0].Paused && AI.Players[0].CurrentPlayerAction == PlayerActions.Idle, 30));
				CNPlayerSprite player = AI.Players[0];
				float startX = player.RealPosition.X;

				Vector2 start = new Vector2(Android.Views.Display.ScreenWidth / 10, Android.Views.Display.ScreenHeight / 2);
				pad.Touch(new TouchLocation(1, TouchLocationState.Pressed, start));
				for (int frame = 0; frame < 30; frame++)
				{
					pad.Touch(new TouchLocation(1, TouchLocationState.Moved, start + new Vector2(100, 0)));
					GameHarness.Frame();
				}
				pad.Touch();

				Assert.True(player.RealPosition.X > startX + 10, $"{startX} -> {player.RealPosition.X}");
			}
			finally
			{
				General.VirtualGamePad = gamePad;
			}
		}
	}
}
