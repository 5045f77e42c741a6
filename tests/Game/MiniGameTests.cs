using System;
using System.IO;
using System.Linq;
using Android.Views;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// The seven mini-games, each started from its scroll point in a campaign section played from its start
	// (Level1-4 … Level1-8) and played to its end by the player that the program creates, on the virtual pad:
	// the dojo on the drawn pad, the others on the hidden one (the stick's half of the screen holds the stick and
	// presses A, the other half the single button X). Then the stand-alone mini-games (MiniGame{n}.xml).
	public class MiniGameTests
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		// Steps the section until the named mini-game starts from its scroll point and its player may move.
		static MiniGameAIBase StartMiniGame(CampaignPad pad, GameType gameType, string aiType)
		{
			Assert.True(pad.StepUntil(() => MiniGameRun.Runs(aiType), 30), aiType + " did not start");
			Assert.Equal(gameType, General.GameType);
			Assert.Equal(General.VirtualGamePadPlayerIndex, Player.PlayerIndex);
			// the pad's stick and buttons still work, unseen (the dojo fight keeps it shown)
			Assert.Equal(gameType == GameType.DojoFight, General.VirtualGamePad.GamePadVisible);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled, 20), aiType + " did not begin");
			return MiniGameRun.MiniGame;
		}

		// A tap on the stick's half of the screen: A, where the drawn pad is hidden.
		static void TapStickSide(CampaignPad pad)
		{
			Vector2 point = new Vector2(Display.ScreenWidth / 5, Display.ScreenHeight * 3 / 5);
			pad.Drag(point, point);
		}

		// Holds the stick one way until the player has moved, then lets it go.
		static void MoveOnTheStick(CampaignPad pad, Vector2 direction)
		{
			CCPoint start = Player.RealPosition;
			pad.Stick(direction);
			Assert.True(pad.StepUntil(() => Player.RealPosition != start, 1), General.GameType + ": the stick did not move the player");
			pad.Stick(Vector2.Zero);
		}

		// The section ends after its last mini-game: the results screen counts the mini-game bonus.
		static void AssertResultsWithMiniGameBonus(CampaignPad pad, MiniGameRun run, int nextSection)
		{
			Assert.True(pad.StepUntil(() => run.Printed("Mini Game Bonus"), 120), "no results screen with the mini-game bonus");
			Assert.False(run.Printed("Hit Bonus"));
			Assert.Equal(nextSection, Settings.LastSectionNo);
		}

		// The dojo fight as a player plays it: walk on the stick to the nearest enemy, then attack it with X.
		static void FightInTheDojo(CampaignPad pad, MiniGameAIBase dojo)
		{
			for (float time = 0; time < 200 && !dojo.HasFinished(); time += 1 / 30f)
			{
				CNEnemySpriteBase enemy = AI.Members.OfType<EnemyAIBase>().SelectMany(ai => ai.Members).OfType<CNEnemySpriteBase>()
					.Where(item => item.Energy > 0).OrderBy(item => CCPoint.Distance(item.RealPosition, Player.RealPosition)).FirstOrDefault();
				CCPoint way = enemy == null ? CCPoint.Zero : enemy.RealPosition - Player.RealPosition;
				if (enemy != null && way.Length <= General.SizeConstant / 4)
				{
					pad.Stick(Vector2.Zero);
					pad.Hold(Buttons.X);
					pad.Step(1 / 60f);
					pad.Release(Buttons.X);
					pad.Step(1 / 60f);
				}
				else
				{
					pad.Stick(enemy == null ? Vector2.Zero : new Vector2(way.X, way.Y) / way.Length);
					pad.Step(2 / 60f);
				}
			}
			pad.Stick(Vector2.Zero);
			Assert.True(dojo.HasFinished(), "the dojo fight did not end");
		}

		[Fact]
		public void RockAvoidAndTheDojoFightArePlayedOnThePadAndUnlockOnce()
		{
			using CampaignPad pad = CampaignPad.Install();
			using MiniGameRun run = MiniGameRun.Start(1, 4);
			Settings.HighScores[GameType.RockAvoid] = -1;
			Settings.HighScores[GameType.DojoFight] = 1234;
			Settings.HighScores[GameType.WallCrush] = -1;

			// the stick rolls the player from cell to cell while the rocks roll by
			MiniGameAIBase rockAvoid = StartMiniGame(pad, GameType.RockAvoid, "RockAvoidMiniGameAI");
			MoveOnTheStick(pad, new Vector2(0, 1));
			Assert.True(pad.StepUntil(rockAvoid.HasFinished, 120), "RockAvoid did not end");
			// ending it unlocks it (high score 0, saved), and only it
			Assert.Equal(0, Settings.HighScores[GameType.RockAvoid]);
			Assert.Equal(-1, Settings.HighScores[GameType.WallCrush]);
			string saved = General.XORDecrypt(File.ReadAllText(General.GetSavePath() + "Settings.svf"), General.SortString("Settings"));
			string[] scores = saved.Substring(saved.IndexOf("HighScores:") + "HighScores:".Length).Split('#')[0].Split(',');
			Assert.Equal("0", scores[Array.IndexOf(scores, ((int)GameType.RockAvoid).ToString()) + 1]);

			// the section's next scroll point, the dojo, on the drawn pad; an unlocked mini-game keeps its high score
			FightInTheDojo(pad, StartMiniGame(pad, GameType.DojoFight, "DojoFightMiniGameAI"));
			Assert.Equal(1234, Settings.HighScores[GameType.DojoFight]);
			Assert.Equal(GameType.Main, General.GameType);
			Assert.True(General.VirtualGamePad.GamePadVisible);
			AssertResultsWithMiniGameBonus(pad, run, 5);
		}

		[Fact]
		public void WallCrushAndWallJumpArePlayedOnThePadAndContinueLeadsToTheFlappyDragon()
		{
			using CampaignPad pad = CampaignPad.Install();
			using MiniGameRun run = MiniGameRun.Start(1, 5);

			// the stick jumps the player from wall section to wall section
			MiniGameAIBase wallCrush = StartMiniGame(pad, GameType.WallCrush, "WallCrushMiniGameAI");
			MoveOnTheStick(pad, new Vector2(1, 0));
			Assert.True(pad.StepUntil(wallCrush.HasFinished, 150), "WallCrush did not end");

			// a tap jumps the player across to the other wall; the climb ends the section
			StartMiniGame(pad, GameType.WallJump, "WallJumpMiniGameAI");
			float x = Player.RealPosition.X;
			TapStickSide(pad);
			Assert.True(pad.StepUntil(() => Math.Abs(Player.RealPosition.X - x) > General.SizeConstant, 1), "no wall jump");
			AssertResultsWithMiniGameBonus(pad, run, 6);

			// Continue: Level1-6, whose dragon flaps at a tap and flies to the section's end
			CampaignPlay.Field<CCMenuItem>(CampaignPlay.Scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.True(pad.StepUntil(() => run.Printed("Label: Level 1 - 6: The Forest Village"), 10));
			MiniGameAIBase flappyDragon = StartMiniGame(pad, GameType.FlappyDragon, "FlappyDragonMiniGameAI");
			float y = Player.PositionY;
			TapStickSide(pad);
			Assert.True(Player.PositionY > y, "no flap");
			Assert.True(pad.StepUntil(flappyDragon.HasFinished, 120), "FlappyDragon did not end");
			AssertResultsWithMiniGameBonus(pad, run, 7);
		}

		[Fact]
		public void CliffJumpIsPlayedOnTheStickFromLevel1Section7()
		{
			using CampaignPad pad = CampaignPad.Install();
			using MiniGameRun run = MiniGameRun.Start(1, 7);
			MiniGameAIBase cliffJump = StartMiniGame(pad, GameType.CliffJump, "CliffJumpMiniGameAI");
			MoveOnTheStick(pad, new Vector2(1, 0));
			Assert.True(pad.StepUntil(cliffJump.HasFinished, 150), "CliffJump did not end");
			Assert.Equal(GameType.Main, General.GameType);
			AssertResultsWithMiniGameBonus(pad, run, 8);
		}

		// The run to the right is the mini-game's own: the pad's player reaches the bridge's end jump and the next section.
		[Fact]
		public void BridgeRunnerRunsThePadsPlayerToItsEndAndTheNextSection()
		{
			using CampaignPad pad = CampaignPad.Install();
			using MiniGameRun run = MiniGameRun.Start(1, 8);
			MiniGameAIBase bridgeRunner = StartMiniGame(pad, GameType.BridgeRunner, "BridgeRunnerMiniGameAI");
			// a touch on the stick's side jumps; held down, the stick slides the runner on its lane once it lands
			float lane = Player.RealPosition.Y;
			pad.Stick(new Vector2(0, -1));
			Assert.Equal(PlayerActions.Jump, Player.CurrentPlayerAction);
			Assert.True(pad.StepUntil(() => Player.CurrentPlayerAction == PlayerActions.Fall, 2), "no slide");
			Assert.True(Math.Abs(Player.RealPosition.Y - lane) < 1, "slid off the lane to " + Player.RealPosition);
			pad.Stick(Vector2.Zero);
			Assert.True(pad.StepUntil(bridgeRunner.HasFinished, 150), "the run stopped at " + Player.RealPosition);
			Assert.True(Player.PositionX > CampaignPlay.Field<float>(bridgeRunner, "MyBridgeEndJumpPositionX"));
			Assert.Equal(GameType.Main, General.GameType);
			AssertResultsWithMiniGameBonus(pad, run, 9);

			CampaignPlay.Field<CCMenuItem>(CampaignPlay.Scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.True(pad.StepUntil(() => run.Printed("Label: Level 1 - 9: "), 10));
		}

		[Theory]
		[InlineData(GameType.RockAvoid, "RockAvoidMiniGameAI")]
		[InlineData(GameType.WallCrush, "WallCrushMiniGameAI")]
		[InlineData(GameType.BridgeRunner, "BridgeRunnerMiniGameAI")]
		[InlineData(GameType.FlappyDragon, "FlappyDragonMiniGameAI")]
		[InlineData(GameType.CliffJump, "CliffJumpMiniGameAI")]
		[InlineData(GameType.DojoFight, "DojoFightMiniGameAI")]
		[InlineData(GameType.WallJump, "WallJumpMiniGameAI")]
		public void EachStandAloneMiniGameLoadsItsFileAndPlays(GameType gameType, string aiType)
		{
			using (MiniGameRun run = MiniGameRun.StartStandAlone(gameType))
			{
				// MiniGame{n}.xml, n = the GameType number; past the Ready logo the mini-game is under way
				Assert.True(GameHarness.StepUntil(() => MiniGameRun.Runs(aiType), 10), aiType + " did not start");
				GameHarness.Step(20);
				Assert.True(MiniGameRun.Runs(aiType));
				Assert.Equal(gameType, General.GameType);
				Assert.False(MiniGameRun.MiniGame.HasFinished());
			}
		}

		[Fact]
		public void StandAloneMiniGameEndsWithMedalsThenPlaysAgainOrGoesBack()
		{
			Settings.HighScores[GameType.FlappyDragon] = 0;
			using (MiniGameRun run = MiniGameRun.StartStandAlone(GameType.FlappyDragon))
			{
				// MiniGame4.xml: the dragons wait; nobody flaps, so the dragon hits the pillars until it falls
				Assert.True(GameHarness.StepUntil(() => MiniGameRun.MiniGame is FlappyDragonMiniGameAI, 10));
				CNLevel level = AI.Players[0].LevelLayer;
				Assert.True(GameHarness.StepUntil(() => run.Printed("Play Again"), 300), "no game over");
				Assert.True(level.IsGameOver());
				// one player: the gold medal, and the trophy for the new high score
				Assert.Contains(level.UILayer.Children, node => node is CNThrowItem medal && medal.DisplayFrame.FrameKey == "GoldMedal.png");
				Assert.Contains(level.UILayer.Children, node => node is CNThrowItem trophy && trophy.DisplayFrame.FrameKey == "Trophy.png");
				Assert.True(Settings.HighScores[GameType.FlappyDragon] > 0);

				// Enter plays again
				run.Scene.KeyPressed(Keys.Enter);
				Assert.True(GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene scene && scene != run.Scene, 5));
				GameScene again = (GameScene)CCDirector.SharedDirector.RunningScene;
				int lines = run.Lines.Count;
				Assert.True(GameHarness.StepUntil(() => MiniGameRun.MiniGame is FlappyDragonMiniGameAI, 10));
				Assert.True(GameHarness.StepUntil(() => run.Lines.Skip(lines).Any(line => line.Contains("Play Again")), 300), "no second game over");

				// Back leaves for the menu
				again.KeyPressed(Keys.Back);
				Assert.True(GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is MenuScene, 5));
			}
		}
	}
}
