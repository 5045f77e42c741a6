using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// Campaign play from the start's scenes: new game or continue, a section cleared to its results and the next
	// section, the player's controls on the virtual pad and the keyboard.
	public class CampaignTests
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		[Fact]
		public void ANewGameStartsTheTutorialAndContinuingLoadsTheSavedSection()
		{
			CampaignPlay.BootToGame();
			General.ResetGameProgress();
			CCDirector.SharedDirector.ReplaceScene(new MenuScene());
			GameHarness.StepUntil(() => CampaignPlay.Scene != null && CampaignPlay.Scene.IsRunning && Settings.IsNewGame, 2);
			Assert.Equal(0, Settings.LevelNo);
			Assert.Equal(1, Settings.SectionNo);
			Assert.NotEmpty(CampaignPlay.Level.ScrollPoints);

			List<string> lines = CampaignPlay.CaptureOutput();
			CampaignPlay.StartSection(1, 2);
			GameHarness.Step(4);
			Assert.False(Settings.IsNewGame);
			Assert.Equal(1, Settings.LevelNo);
			Assert.Equal(2, Settings.SectionNo);
			Assert.Contains("Label: Level 1 - 2: The Forest Village", lines);
			Assert.Contains(Player, AI.Players);
			Assert.True(AI.Members.OfType<SoldierAI>().Any());
		}

		[Fact]
		public void ClearingASectionShowsItsResultsSavesTheNextSectionAndContinueLoadsIt()
		{
			using CampaignPad pad = CampaignPad.Install(false);
			CampaignPlay.StartSection(1, 2);
			List<string> lines = CampaignPlay.CaptureOutput();
			pad.StepUntil(() => AI.GetEnemyCount(true) > 0 && !Player.Paused, 10);
			CNEnemySpriteBase soldier = AI.Members.OfType<SoldierAI>().Single().Members.Cast<CNEnemySpriteBase>().Single();
			pad.TapLevelPoint(CampaignPlay.Level, soldier.RealPosition + new CCPoint(0, 8));
			Assert.True(pad.StepUntil(() => AI.GetEnemyCount(true) == 0, 30), "the soldier still stands");

			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(pad.StepUntil(() => results.Visible, 10));
			pad.Step(4);
			foreach (string label in new[] { "Hit Bonus", "Health Bonus", "Total Score", "Earned Power Gems" })
			{
				Assert.Contains("Label: " + label, lines);
			}
			Assert.NotEqual(0, CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsTorphyMedalLayer").ChildrenCount);
			Assert.Equal(1, Settings.LastLevelNo);
			Assert.Equal(3, Settings.LastSectionNo);

			CampaignPlay.Field<CCMenuItem>(CampaignPlay.Scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.True(pad.StepUntil(() => Settings.SectionNo == 3 && AI.Members.OfType<MidSamuraiAI>().Any(), 10));
			Assert.False(results.Visible);
			Assert.Contains("Label: Level 1 - 3: The Forest Village", lines);
		}

		[Fact]
		public void ThePadMovesJumpsAttacksChargesBlocksThrowsAndTumbles()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled, 10));
			CNPlayerSprite player = Player;
			AI.PauseEnemies(true, true);

			float x = player.RealPosition.X;
			pad.Stick(new Vector2(1, 0));
			pad.Step(0.3f);
			Assert.Equal(PlayerActions.Walk, player.CurrentPlayerAction);
			Assert.True(player.RealPosition.X > x + 10, "walked to " + player.RealPosition);
			pad.Stick(Vector2.Zero);
			pad.Step(0.2f);

			pad.Hold(Buttons.A);
			pad.Step(2 / 60f);
			Assert.Equal(PlayerActions.Jump, player.CurrentPlayerAction);
			pad.Release(Buttons.A);
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			pad.Hold(Buttons.X);
			pad.Step(2 / 60f);
			Assert.Equal(PlayerActions.Attack, player.CurrentPlayerAction);
			pad.Release(Buttons.X);
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			pad.Hold(Buttons.Y);
			Assert.True(pad.StepUntil(() => player.GetChargeAttackState() != ChargeAttackState.None, 0.5f));
			pad.Step(0.3f);
			pad.Release(Buttons.Y);
			pad.Step(2 / 60f);
			Assert.Equal(PlayerActions.Attack, player.CurrentPlayerAction);
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			pad.Hold(Buttons.RightShoulder);
			pad.Step(0.2f);
			Assert.Equal(PlayerActions.Block, player.CurrentPlayerAction);
			pad.Release(Buttons.RightShoulder);
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			int throwItems = player.GetPlayerThrowItemCount();
			pad.Hold(Buttons.B);
			pad.Step(2 / 60f);
			pad.Release(Buttons.B);
			pad.Step(2 / 60f);
			Assert.Equal(PlayerActions.Throw, player.CurrentPlayerAction);
			Assert.Equal(throwItems - 1, player.GetPlayerThrowItemCount());
			Assert.Single(player.ThrownItems);
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			pad.Hold(Buttons.B);
			Assert.True(pad.StepUntil(() => player.GetPlayerThrowItemCount() == throwItems - 2, 0.5f));
			Assert.Contains(player.ThrownItems, item => item.HasRope);
			pad.Release(Buttons.B);
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 3);

			x = player.RealPosition.X;
			pad.RightStick(new Vector2(-1, 0));
			pad.Step(3 / 60f);
			Assert.Equal(PlayerActions.Tumble, player.CurrentPlayerAction);
			pad.RightStick(Vector2.Zero);
			pad.Step(0.5f);
			Assert.True(player.RealPosition.X < x - 5, "tumbled to " + player.RealPosition);
			// The drag was the pad's right stick, not a tap: the hero stays where the tumble took him.
			CCPoint tumbledTo = player.RealPosition;
			pad.Step(1);
			Assert.Equal(PlayerActions.Idle, player.CurrentPlayerAction);
			Assert.Equal(tumbledTo, player.RealPosition);
		}
	
		// The keyboard's player is the pad's (General.KeyboardPlayerIndex): the untouched stick leaves D's walk be.
		[Fact]
		public void TheKeyboardWalksJumpsAttacksAndThrows()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled, 10));
			CNPlayerSprite player = Player;
			AI.PauseEnemies(true, true);

			float x = player.RealPosition.X;
			pad.Keys(Keys.D);
			pad.Step(0.3f);
			Assert.Equal(PlayerActions.Walk, player.CurrentPlayerAction);
			Assert.True(player.RealPosition.X > x + 10, "walked to " + player.RealPosition);
			pad.Keys();
			Assert.True(pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2));

			pad.Keys(Keys.O);
			pad.Step(2 / 60f);
			Assert.Equal(PlayerActions.Jump, player.CurrentPlayerAction);
			pad.Keys();
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			pad.Keys(Keys.L);
			pad.Step(2 / 60f);
			Assert.Equal(PlayerActions.Attack, player.CurrentPlayerAction);
			pad.Keys();
			pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 2);

			int throwItems = player.GetPlayerThrowItemCount();
			pad.Keys(Keys.P);
			pad.Step(2 / 60f);
			pad.Keys();
			pad.Step(2 / 60f);
			Assert.Equal(throwItems - 1, player.GetPlayerThrowItemCount());
		}
	}
}
