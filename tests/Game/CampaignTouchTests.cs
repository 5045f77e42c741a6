using System.IO;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SlashYourWay;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// Touch play without the drawn pad (taps walk over the level's path points and attack), the pad's
	// customization from the pause menu, and the tutorial's touch animations.
	public class CampaignTouchTests
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		[Fact]
		public void ATapOnAnEnemyAttacksItAndTheHitsTakeItsEnergyAndGiveScore()
		{
			using CampaignPad pad = CampaignPad.Install(false);
			CampaignPlay.StartSection(1, 2);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled && AI.GetEnemyCount(true) > 0, 10));
			CNPlayerSprite player = Player;

			CNEnemySpriteBase soldier = AI.Members.OfType<SoldierAI>().Single().Members.Cast<CNEnemySpriteBase>().Single();
			int energy = soldier.Energy, score = player.GetPlayerCurrentScore();
			// The player sometimes tumbles towards a far tap instead (at random): tap again then.
			for (int tap = 0; tap < 5 && soldier.Energy >= energy; tap++)
			{
				pad.TapLevelPoint(CampaignPlay.Level, soldier.RealPosition + new CCPoint(0, 8));
				pad.StepUntil(() => soldier.Energy < energy, 3);
			}
			Assert.True(soldier.Energy < energy, "no hit");
			Assert.True(player.GetPlayerCurrentScore() > score);
			Assert.True(pad.StepUntil(() => soldier.Energy <= 0, 20));
		}

		[Fact]
		public void ATapOnTheGroundWalksThePlayerThere()
		{
			using CampaignPad pad = CampaignPad.Install(false);
			CampaignPlay.StartSection(1, 2);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled, 10));
			CCPoint target = Player.RealPosition + new CCPoint(40, 10);
			pad.TapLevelPoint(CampaignPlay.Level, target);
			Assert.True(pad.StepUntil(() => Player.RealPosition == target, 5), "the player stands at " + Player.RealPosition);
			Assert.Equal(CCPoint.Zero, Player.MoveRatio);
		}

		[Fact]
		public void ThePadIsCustomizedFromThePauseMenuAndSaved()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			GameScene scene = CampaignPlay.Scene;
			Assert.True(pad.StepUntil(() => !CampaignPlay.Field<CCLayer>(scene, "MyTopBlackLayer").Visible, 10));
			scene.ProcessPauseRequest();
			pad.Step(1);
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobilePauseCustomizeGamePadMenuItem").Activate();
			Assert.True(pad.StepUntil(() => pad.EditMode, 2));
			pad.Step(1);

			// Scale: the slider's plus button, saved at once.
			int scale = pad.GamePadScale;
			CCNode slider = CampaignPlay.Field<CCSprite>(scene, "MyPauseGamePadScaleBackground");
			CCMenu sliderMenu = slider.Children.OfType<CCMenu>().Single();
			((CCMenuItem)sliderMenu.Children[1]).Activate();
			Assert.Equal(scale + 1, pad.GamePadScale);
			string settings = General.XORDecrypt(File.ReadAllText(General.GetSavePath() + "Settings.svf"), General.SortString("Settings"));
			Assert.Contains("GamePadScale:" + (scale + 1) + "#", settings);

			// Fixed stick, and a button dragged to the middle of the screen.
			bool fixedStick = pad.FixedStick;
			CampaignPlay.Field<CCMenuItem>(scene, fixedStick ? "MyMobileCustomizeGamePadFixJoystickYesMenuItem" : "MyMobileCustomizeGamePadFixJoystickNoMenuItem").Activate();
			Assert.Equal(!fixedStick, pad.FixedStick);
			pad.Drag(pad.ButtonCenter(Buttons.B), new Vector2(640, 360));
			Assert.True(Vector2.Distance(pad.ButtonCenter(Buttons.B), new Vector2(640, 360)) < 2);
			Assert.True(pad.GetCustomizationData().Contains("|B=0."), pad.GetCustomizationData());

			// Back to the pause menu; Continue saves what was customized.
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobileCustomizeGamePadBackMenuItem").Activate();
			Assert.True(pad.StepUntil(() => !pad.EditMode, 1));
			pad.Step(2);
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobilePauseBackMenuItem").Activate();
			pad.Step(1);
			settings = General.XORDecrypt(File.ReadAllText(General.GetSavePath() + "Settings.svf"), General.SortString("Settings"));
			Assert.Contains("GamePadFixedStick:" + !fixedStick + "#", settings);
			Assert.Contains("|B=0.", settings);

			// Reset brings the layout back.
			scene.ProcessPauseRequest();
			pad.Step(1);
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobilePauseCustomizeGamePadMenuItem").Activate();
			pad.Step(1);
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobileCustomizeGamePadResetMenuItem").Activate();
			Assert.DoesNotContain("B=", pad.GetCustomizationData());
		}

		[Fact]
		public void TheTutorialShowsWhereToTapUntilThePlayerTaps()
		{
			using CampaignPad pad = CampaignPad.Install(false);
			CampaignPlay.BootToGame();
			General.ResetGameProgress();
			CCDirector.SharedDirector.ReplaceScene(new MenuScene());
			Assert.True(pad.StepUntil(() => CampaignPlay.Scene != null && CampaignPlay.Scene.IsRunning && Settings.LevelNo == 0 && Player != null, 2));
			Assert.True(pad.StepUntil(() => pad.IsTutorialAnimationRunning, 10));
			pad.TapLevelPoint(CampaignPlay.Level, Player.RealPosition + new CCPoint(40, 0));
			Assert.True(pad.StepUntil(() => !pad.IsTutorialAnimationRunning, 3));
		}
	}
}
