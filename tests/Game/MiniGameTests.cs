using System;
using System.IO;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework.Input;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// The seven mini-games, each started from its scroll point in a campaign section played from its start
	// (Level1-4 … Level1-8) and played to its end by the game's own AI; then the unlock rule and the
	// stand-alone mini-game (MiniGame{n}.xml).
	public class MiniGameTests
	{
		// Plays the running section until the named mini-game starts from its scroll point and then until it
		// has ended (its GameEnded ran, or for WallJump, which ends the section itself, until it has unlocked).
		static void PlayMiniGame(GameType gameType, string aiType)
		{
			Settings.HighScores[gameType] = -1;
			Assert.True(GameHarness.StepUntil(() => MiniGameRun.Runs(aiType), 30), aiType + " did not start");
			MiniGameAIBase miniGame = MiniGameRun.MiniGame;
			Assert.Equal(gameType, General.GameType);
			// the pad's stick and buttons still work, unseen (the dojo fight keeps it shown)
			Assert.Equal(gameType == GameType.DojoFight, General.VirtualGamePad.GamePadVisible);
			Assert.True(General.VirtualGamePad.GamePadEnabled);

			Assert.True(GameHarness.StepUntil(() => miniGame.HasFinished() || Settings.HighScores[gameType] == 0, 200), aiType + " did not end");
			Assert.Equal(0, Settings.HighScores[gameType]);
		}

		// The section ends after its last mini-game: the results screen counts the mini-game bonus.
		static void AssertResultsWithMiniGameBonus(MiniGameRun run)
		{
			Assert.True(GameHarness.StepUntil(() => run.Printed("Mini Game Bonus"), 30), "no results screen with the mini-game bonus");
			Assert.False(run.Printed("Hit Bonus"));
		}

		[Fact]
		public void RockAvoidIsPlayedFromLevel1Section4()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 4))
			{
				PlayMiniGame(GameType.RockAvoid, "RockAvoidMiniGameAI");
				// back to the level: its next scroll point, the dojo, follows
				Assert.True(GameHarness.StepUntil(() => MiniGameRun.MiniGame is DojoFightMiniGameAI, 5));
			}
		}

		[Fact]
		public void DojoFightFollowsRockAvoidAndEndsLevel1Section4()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 4))
			{
				PlayMiniGame(GameType.RockAvoid, "RockAvoidMiniGameAI");
				PlayMiniGame(GameType.DojoFight, "DojoFightMiniGameAI");
				Assert.Equal(GameType.Main, General.GameType);
				Assert.True(General.VirtualGamePad.GamePadVisible);
				Assert.Equal(0, AI.GetEnemyCount(true));
				AssertResultsWithMiniGameBonus(run);
			}
		}

		[Fact]
		public void WallCrushIsPlayedFromLevel1Section5()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 5))
			{
				PlayMiniGame(GameType.WallCrush, "WallCrushMiniGameAI");
				Assert.True(GameHarness.StepUntil(() => MiniGameRun.MiniGame is WallJumpMiniGameAI, 5));
			}
		}

		[Fact]
		public void WallJumpFollowsWallCrushAndEndsLevel1Section5()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 5))
			{
				PlayMiniGame(GameType.WallCrush, "WallCrushMiniGameAI");
				PlayMiniGame(GameType.WallJump, "WallJumpMiniGameAI");
				AssertResultsWithMiniGameBonus(run);
			}
		}

		[Fact]
		public void FlappyDragonIsPlayedFromLevel1Section6()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 6))
			{
				PlayMiniGame(GameType.FlappyDragon, "FlappyDragonMiniGameAI");
				Assert.Equal(GameType.Main, General.GameType);
				AssertResultsWithMiniGameBonus(run);
			}
		}

		[Fact]
		public void CliffJumpIsPlayedFromLevel1Section7()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 7))
			{
				PlayMiniGame(GameType.CliffJump, "CliffJumpMiniGameAI");
				Assert.Equal(GameType.Main, General.GameType);
				AssertResultsWithMiniGameBonus(run);
			}
		}

		[Fact]
		public void BridgeRunnerIsPlayedFromLevel1Section8()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 8))
			{
				PlayMiniGame(GameType.BridgeRunner, "BridgeRunnerMiniGameAI");
				Assert.Equal(GameType.Main, General.GameType);
				AssertResultsWithMiniGameBonus(run);
			}
		}

		[Fact]
		public void EndingAMiniGameUnlocksItOnceAndSavesIt()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 4))
			{
				Settings.HighScores[GameType.DojoFight] = 1234;
				Settings.HighScores[GameType.WallCrush] = -1;
				PlayMiniGame(GameType.RockAvoid, "RockAvoidMiniGameAI");
				Assert.Equal(-1, Settings.HighScores[GameType.WallCrush]);

				string saved = General.XORDecrypt(File.ReadAllText(General.GetSavePath() + "Settings.svf"), General.SortString("Settings"));
				string[] scores = saved.Substring(saved.IndexOf("HighScores:") + "HighScores:".Length).Split('#')[0].Split(',');
				Assert.Equal("0", scores[Array.IndexOf(scores, ((int)GameType.RockAvoid).ToString()) + 1]);

				// an unlocked mini-game keeps its high score
				Assert.True(GameHarness.StepUntil(() => MiniGameRun.MiniGame is DojoFightMiniGameAI && MiniGameRun.MiniGame.HasFinished(), 200));
				Assert.Equal(1234, Settings.HighScores[GameType.DojoFight]);
			}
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
			using (MiniGameRun run = MiniGameRun.StartStandAlone(gameType, true))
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
