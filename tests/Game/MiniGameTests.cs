using System;
using System.Diagnostics;
using Cocos2D;
using SyteVik;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Game
{
	public class MiniGameTests
	{
		readonly ITestOutputHelper MyOutput;

		public MiniGameTests(ITestOutputHelper output)
		{
			MyOutput = output;
		}

		void PlayToEnd(MiniGameRun run, GameType gameType, string aiType)
		{
			Stopwatch watch = Stopwatch.StartNew();
			Settings.HighScores[gameType] = -1;
			float t = 0;
			Assert.True(GameHarness.StepUntil(() => { t += 1 / 60f; return MiniGameRun.MiniGame != null && MiniGameRun.MiniGame.GetType().Name == aiType; }, 60), "not started " + aiType);
			MyOutput.WriteLine(aiType + " started at " + t + " " + General.GameType);
			MiniGameAIBase game = MiniGameRun.MiniGame;
			float next = 0;
			bool ok = GameHarness.StepUntil(() => { t += 1 / 60f; if (t > next) { next += 5; Dump(game, t); } return game.HasFinished() || (aiType == "WallJumpMiniGameAI" && run.Printed("Mini Game Bonus")); }, 300);
			CNPlayerSprite p = AI.Players[0];
			MyOutput.WriteLine(aiType + " finished=" + ok + " at " + t + " wall " + watch.Elapsed + " type " + General.GameType + " energy " + p.Energy + " lives " + p.GetPlayerLifeCount() + " hs " + Settings.HighScores[gameType]);
			Assert.True(ok);
		}

		static string MyLevelLayerRect()
		{
			return ((CNLevel)AI.Players[0].LevelLayer).GetVisibleScreenRect().ToString();
		}

		public static string[] MyFields;

		void Dump(object game, float t)
		{
			string text = "t=" + t;
			foreach (var f in game.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
				if (f.FieldType.IsPrimitive && (MyFields == null || Array.IndexOf(MyFields, f.Name) >= 0)) text += " " + f.Name + "=" + f.GetValue(game);
			var st = game.GetType().GetProperty("State", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			if (st != null) text += " State=" + st.GetValue(game);
			text += " enemies=" + AI.GetEnemyCount(true) + " members=" + AI.Members.Count;
			CNPlayerSprite p = AI.Players[0];
			foreach (string n in new[] { "MyCliffJumpState" })
			{
				var fi = typeof(CNPlayerSprite).GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (fi != null) text += " " + n + "=" + fi.GetValue(p);
			}
			text += " actions=" + p.NumberOfRunningActions() + " bb=" + p.BoundingBox.MinY + "/" + p.BoundingBox.MaxY + " vis=" + MyLevelLayerRect();
			text += " player " + p.RealPosition + " " + p.CurrentPlayerAction + " e" + p.Energy + " paused " + p.Paused;
			MyOutput.WriteLine(text);
			if (t > 100 && t < 111)
				foreach (AIBase ai in AI.Members)
					foreach (var m in ai.Members)
						if (m is CNEnemySpriteBase e)
							MyOutput.WriteLine("  " + ai.GetType().Name + " " + e.GetType().Name + " " + e.RealPosition + " " + e.CurrentAction + " paused " + e.Paused + " vis " + e.Visible + " parent " + (e.Parent != null) + " e" + e.Energy);
		}

		[Fact]
		public void WallCrushAndWallJump()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 5))
			{
				PlayToEnd(run, GameType.WallCrush, "WallCrushMiniGameAI");
				PlayToEnd(run, GameType.WallJump, "WallJumpMiniGameAI");
				GameHarness.StepUntil(() => run.Printed("Bonus"), 20);
				foreach (string l in run.Lines) MyOutput.WriteLine(l);
			}
		}

		[Fact]
		public void FlappyDragon()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 6))
			{
				PlayToEnd(run, GameType.FlappyDragon, "FlappyDragonMiniGameAI");
				GameHarness.StepUntil(() => run.Printed("Bonus"), 20);
				foreach (string l in run.Lines) MyOutput.WriteLine(l);
			}
		}

		[Fact]
		public void CliffJump()
		{
			MyFields = new[] { "MyJumpItemsY", "MyScrollTopY", "MyGameTimer" };
			using (MiniGameRun run = MiniGameRun.Start(1, 7))
			{
				PlayToEnd(run, GameType.CliffJump, "CliffJumpMiniGameAI");
				GameHarness.StepUntil(() => run.Printed("Bonus"), 20);
				foreach (string l in run.Lines) MyOutput.WriteLine(l);
			}
		}

		[Fact]
		public void BridgeRunner()
		{
			MyFields = new[] { "MyGameTimer", "MyPlayersRunning", "CanRollTheRock" };
			using (MiniGameRun run = MiniGameRun.Start(1, 8))
			{
				PlayToEnd(run, GameType.BridgeRunner, "BridgeRunnerMiniGameAI");
				GameHarness.StepUntil(() => run.Printed("Bonus"), 20);
				foreach (string l in run.Lines) MyOutput.WriteLine(l);
			}
		}

		[Fact]
		public void RockAvoidAndDojoFight()
		{
			using (MiniGameRun run = MiniGameRun.Start(1, 4))
			{
				PlayToEnd(run, GameType.RockAvoid, "RockAvoidMiniGameAI");
				PlayToEnd(run, GameType.DojoFight, "DojoFightMiniGameAI");
				GameHarness.StepUntil(() => run.Printed("Bonus"), 20);
				foreach (string l in run.Lines) MyOutput.WriteLine(l);
			}
		}
	}
}
