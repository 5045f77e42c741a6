using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework.Input;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// Past the demo (each test sets DemoMode off itself): the bosses of levels 1 to 7 come in through their level
	// entry commands, hit the player, fall to its pad swings and throws, and the section ends; after level 7 the end
	// scene, its credits and the way back to the menu.
	public class CampaignBossTests : IDisposable
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		public void Dispose()
		{
			Settings.DemoMode = true;
		}

		// The player fights the enemies on the level with the pad, the boss's company first (the boss once none of them
		// is on its way off the level); it lets the boss hit it (for up to 20 s) before it strikes the boss, and a strike
		// that hurts no one turns it to the next enemy. Until the boss's energy is gone.
		static bool DefeatBoss(CampaignEnemyTests.Fight fight, CNEnemySpriteBase boss, float maxSeconds)
		{
			string kind = boss.GetType().Name;
			for (int strike = 0, miss = 0, waits = 0; fight.Frames < maxSeconds * 60 && boss.Energy > 0; strike++)
			{
				List<CNEnemySpriteBase> others = CampaignEnemyTests.Fight.Enemies.Where(enemy => enemy.ItemAI != boss.ItemAI).ToList();
				List<CNEnemySpriteBase> enemies = others.Where(enemy => enemy.Energy > 0 && enemy.Parent != null && !enemy.Paused).ToList();
				if (Player.Paused || enemies.Count == 0 && others.Any(enemy => enemy.Parent == null))
				{
					fight.Frame();
					continue;
				}
				if (enemies.Count == 0)
				{
					enemies = boss.ItemAI.Members.Cast<CNEnemySpriteBase>().Where(enemy => enemy.Parent != null).ToList();
				}
				CNEnemySpriteBase target = enemies.OrderBy(enemy => CCPoint.Distance(enemy.RealPosition, Player.RealPosition)).ElementAt(miss % enemies.Count);
				bool throwIt = strike % 4 == 3;
				if (!throwIt)
				{
					fight.Approach(target);
				}
				if (target.ItemAI == boss.ItemAI && !fight.HitBy.Contains(kind) && waits++ < 20)
				{
					fight.Until(() => fight.HitBy.Contains(kind), 1);
					continue;
				}
				miss = fight.Strike(target, throwIt) ? 0 : miss + 1;
			}
			return boss.Energy <= 0;
		}

		static string Left()
		{
			return string.Join(",", AI.Members.Select(ai => ai.GetType().Name + ":" + ai.Members.Count + ":" + ai.HasFinished())) + " " +
				string.Join(",", CampaignEnemyTests.Fight.Enemies.Select(enemy => enemy.GetType().Name + ":" + enemy.Energy + ":" + enemy.CurrentAction));
		}

		// The player strikes what is left until the results show; after a boss, the boss's clones, then a boss that
		// still stands with no energy (the MansionSamurai falls only to a hit it takes when no clone of it is left).
		internal static bool ClearSection(CampaignEnemyTests.Fight fight, CCLayer results)
		{
			for (int time = fight.Frames; !results.Visible && fight.Frames < time + 60 * 60; )
			{
				CNEnemySpriteBase enemy = CampaignEnemyTests.Fight.Enemies.Where(other => other.Parent != null && !other.Paused).OrderBy(other => other.Energy <= 0).ThenBy(other => CCPoint.Distance(other.RealPosition, Player.RealPosition)).FirstOrDefault();
				if (enemy == null || Player.Paused)
				{
					fight.Frame();
					continue;
				}
				fight.Approach(enemy);
				fight.Strike(enemy, false);
			}
			return results.Visible;
		}

		[Theory]
		[InlineData(1, 3, "MidSamuraiAI")]
		[InlineData(1, 11, "GiantSpiderAI")]
		[InlineData(2, 8, "GiantDragonAI")]
		[InlineData(3, 12, "WereWolfAI")]
		[InlineData(4, 4, "HammerManAI")]
		[InlineData(4, 8, "SnakeAI")]
		[InlineData(5, 8, "CaptainAI")]
		[InlineData(6, 4, "ShinobiAI")]
		[InlineData(6, 8, "MansionSamuraiAI")]
		public void TheBossComesInFallsToTheHitsAndTheSectionIsCleared(int level, int section, string bossAI)
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignEnemyTests.Fight fight = new CampaignEnemyTests.Fight(pad);
			CampaignPlay.StartSection(level, section, false);
			Assert.False(Settings.DemoMode);
			Assert.True(pad.StepUntil(() => AI.Members.Any(ai => ai.GetType().Name == bossAI && ai.Members.Count > 0), 10), bossAI + " missing");
			CNEnemySpriteBase boss = (CNEnemySpriteBase)AI.Members.First(ai => ai.GetType().Name == bossAI).Members[0];
			pad.StepUntil(() => CampaignPlay.Level.PauseScroll, 4);
			Assert.True(pad.StepUntil(() => !Player.Paused && !boss.Paused && !CampaignPlay.Level.PauseScroll, 30), "the entry goes on");

			Assert.True(DefeatBoss(fight, boss, 1200), "the boss stands with " + boss.Energy);
			Assert.Contains(boss.GetType().Name, fight.HitBy);
			Assert.Contains(boss.GetType().Name, fight.Swung);
			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(ClearSection(fight, results), "no results: " + Left());
		}
	
		[Fact]
		public void AfterLevelSevensMasterTheEndingLeadsToTheEndSceneWhoseCreditsEnterLeavesForTheMenu()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignEnemyTests.Fight fight = new CampaignEnemyTests.Fight(pad);
			CampaignPlay.StartSection(7, 7, false);
			List<string> lines = CampaignPlay.CaptureOutput();
			Assert.True(pad.StepUntil(() => AI.Members.Any(ai => ai.GetType().Name == "EvilMasterAI" && ai.Members.Count > 0), 10));
			CNEnemySpriteBase master = (CNEnemySpriteBase)AI.Members.First(ai => ai.GetType().Name == "EvilMasterAI").Members[0];
			Assert.True(pad.StepUntil(() => CampaignPlay.Level.PauseScroll, 4));
			Assert.True(pad.StepUntil(() => !Player.Paused, 20));
			Assert.True(DefeatBoss(fight, master, 3000), "the master stands with " + master.Energy);
			Assert.Contains(master.GetType().Name, fight.HitBy);
			Assert.Contains(master.GetType().Name, fight.Swung);

			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(ClearSection(fight, results), "no results: " + Left());
			pad.Step(4);
			CampaignPlay.Field<CCMenuItem>(CampaignPlay.Scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.True(pad.StepUntil(() => CCDirector.SharedDirector.RunningScene is EndScene, 20));
			Assert.Contains("Scene: EndScene", lines);
			Assert.True(pad.StepUntil(() => lines.Any(line => line.StartsWith("Label: ") && Translation.CreditsText.Contains(line.Substring(7)) && line.Length > 8), 90), "no credits");

			// Enter on the keyboard leaves the credits for the menu.
			pad.Keys(Keys.Enter);
			pad.Step(2 / 60f);
			pad.Keys();
			Assert.True(pad.StepUntil(() => CCDirector.SharedDirector.RunningScene is MenuScene, 5), "the end scene stays");
		}
	}
}
