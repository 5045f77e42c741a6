using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// Past the demo (each test sets DemoMode off itself): the sections of levels 2-7 and what their bosses do, the
	// results' Continue into the next section.
	public class CampaignLevelTests : IDisposable
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		public void Dispose()
		{
			Settings.DemoMode = true;
		}

		[Fact]
		public void TheSnakeBurrowsOutCrawlsBurrowsInSpikesAndFallsAndContinueLoadsTheNextLevel()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignEnemyTests.Fight fight = new CampaignEnemyTests.Fight(pad);
			CampaignPlay.StartSection(4, 8, false);
			Assert.True(pad.StepUntil(() => AI.Members.OfType<SnakeAI>().Any(ai => ai.Members.Count > 1), 10));
			List<CNSnakeSprite> parts = AI.Members.OfType<SnakeAI>().Single().Members.Cast<CNSnakeSprite>().ToList();
			CNSnakeSprite head = parts[0];
			Assert.All(parts, part => Assert.Equal(SnakeMoveType.UnderGround, part.SnakeMoveState.MoveType));

			// One full cycle, the head's states in order, the tail following it out and back under the ground.
			List<SnakeMoveType> states = new List<SnakeMoveType>();
			bool tailCrawled = false;
			for (float time = 0; time < 60 && (states.Count < 6 || states.Last() != SnakeMoveType.UnderGround); time += 1 / 60f)
			{
				if (states.Count == 0 || states.Last() != head.SnakeMoveState.MoveType)
				{
					states.Add(head.SnakeMoveState.MoveType);
				}
				tailCrawled |= parts.Last().SnakeMoveState.MoveType == SnakeMoveType.Crawl;
				fight.Frame();
			}
			Assert.Equal(new[] { SnakeMoveType.UnderGround, SnakeMoveType.BurrowOut, SnakeMoveType.Crawl, SnakeMoveType.BurrowIn, SnakeMoveType.RunningSpikeAttack, SnakeMoveType.UnderGround }, states.Where(state => state != SnakeMoveType.PrepareSpikeAttack && state != SnakeMoveType.PostSpikeAttack));
			Assert.True(tailCrawled, "the tail stayed under the ground");

			// The pad's attacks land on the parts above the ground until it dies; the section ends in its results.
			for (float time = 0; time < 600 && head.Energy > 0; time += 1 / 60f)
			{
				CNSnakeSprite target = parts.FirstOrDefault(part => part.Visible && part.SnakeMoveState.MoveType == SnakeMoveType.Crawl);
				if (target != null && !Player.Paused)
				{
					fight.Approach(target);
					fight.Strike(target, false);
				}
				fight.Frame();
			}
			Assert.True(head.Energy <= 0, "the snake stands with " + head.Energy);
			// Its parts go under the ground before they are taken away.
			List<SnakeMoveType> lastStates = null;
			Assert.True(pad.StepUntil(() =>
			{
				lastStates = parts.Count(part => part.Parent != null) > 1 ? parts.Select(part => part.SnakeMoveState.MoveType).ToList() : lastStates;
				return parts.Count(part => part.Parent != null) == 1;
			}, 30));
			Assert.DoesNotContain(lastStates, state => state == SnakeMoveType.BurrowOut || state == SnakeMoveType.Crawl || state == SnakeMoveType.BurrowIn);
			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(pad.StepUntil(() => results.Visible, 30), "no results");
			Assert.Single(AI.Members.OfType<SnakeAI>().Single().Members);

			List<string> lines = CampaignPlay.CaptureOutput();
			pad.Step(4);
			CampaignPlay.Field<CCMenuItem>(CampaignPlay.Scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.True(pad.StepUntil(() => Settings.LevelNo == 5 && Settings.SectionNo == 1 && AI.Members.OfType<SoldierAI>().Any(), 20));
			Assert.Contains("Label: Level 5 - 1: The Pirate Ship", lines);
		}

		[Fact]
		public void TheWereWolfHowlsAndItsWolvesRunInFromTheLevelsWolfPoints()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignEnemyTests.Fight fight = new CampaignEnemyTests.Fight(pad);
			CampaignPlay.StartSection(3, 12, false);
			CCPoint[] starts = { new CCPoint(-24, 20), new CCPoint(280, 60) };
			List<CNEnemySpriteBase> wolves = new List<CNEnemySpriteBase>();
			for (float time = 0; time < 120 && wolves.Count == 0; time += 1 / 60f)
			{
				fight.Frame();
				wolves = AI.Members.OfType<WolfAI>().SelectMany(ai => ai.Members).Cast<CNEnemySpriteBase>().ToList();
			}
			Assert.True(wolves.Count > 0, "no howl called the wolves");
			Assert.All(wolves, wolf => Assert.Contains(starts, start => CCPoint.Distance(start, wolf.RealPosition) < 2));
			pad.Step(3);
			Assert.All(wolves, wolf => Assert.True(wolf.RealPosition.X > 0 && wolf.RealPosition.X < 256, "a wolf stays out at " + wolf.RealPosition));
		}
	}
}
