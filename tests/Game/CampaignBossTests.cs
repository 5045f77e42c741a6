using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// Past the demo (each test sets DemoMode off itself): the bosses of levels 1 to 7 come in through their level
	// entry commands, fall to the player's hits, and the section ends; after level 7 the end scene and credits.
	public class CampaignBossTests : IDisposable
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		public void Dispose()
		{
			Settings.DemoMode = true;
		}

		// Hits the enemies on the level (the player's hit, as a landed attack deals it), the boss's company first
		// (the boss once none of them is on its way off the level), until the boss's energy is gone.
		static bool DefeatBoss(CampaignPad pad, CNEnemySpriteBase boss, float maxSeconds, int hit = 40)
		{
			for (float time = 0; time < maxSeconds && boss.Energy > 0; time += 0.25f)
			{
				List<CNEnemySpriteBase> others = AI.Members.OfType<EnemyAIBase>().SelectMany(ai => ai.Members).Cast<CNEnemySpriteBase>().Where(enemy => enemy != boss).ToList();
				List<CNEnemySpriteBase> enemies = others.Where(enemy => enemy.Energy > 0 && enemy.Parent != null && !enemy.Paused).ToList();
				if (!Player.Paused && (enemies.Count > 0 || others.All(enemy => enemy.Parent != null)))
				{
					foreach (CNEnemySpriteBase enemy in enemies.Count > 0 ? enemies : new List<CNEnemySpriteBase> { boss })
					{
						enemy.AnimatePlayerHit(Player, hit, true, false);
					}
				}
				Player.Energy = 200;
				pad.Step(0.25f);
			}
			return boss.Energy <= 0;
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
			CampaignPlay.StartSection(level, section, false);
			Assert.False(Settings.DemoMode);
			Assert.True(pad.StepUntil(() => AI.Members.Any(ai => ai.GetType().Name == bossAI && ai.Members.Count > 0), 10), bossAI + " missing");
			CNEnemySpriteBase boss = (CNEnemySpriteBase)AI.Members.First(ai => ai.GetType().Name == bossAI).Members[0];
			pad.StepUntil(() => CampaignPlay.Level.PauseScroll, 4);
			Assert.True(pad.StepUntil(() => !Player.Paused && !boss.Paused && !CampaignPlay.Level.PauseScroll, 30), "the entry goes on");

			Assert.True(DefeatBoss(pad, boss, 120), "the boss stands with " + boss.Energy);
			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(pad.StepUntil(() => results.Visible, 60), "no results: " + string.Join(",", AI.Members.Select(ai => ai.GetType().Name + ":" + ai.Members.Count + ":" + ai.HasFinished())));
		}
	
		[Fact]
		public void AfterLevelSevensMasterTheEndingLeadsToTheEndSceneAndItsCredits()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(7, 7, false);
			List<string> lines = CampaignPlay.CaptureOutput();
			Assert.True(pad.StepUntil(() => AI.Members.Any(ai => ai.GetType().Name == "EvilMasterAI" && ai.Members.Count > 0), 10));
			CNEnemySpriteBase master = (CNEnemySpriteBase)AI.Members.First(ai => ai.GetType().Name == "EvilMasterAI").Members[0];
			Assert.True(pad.StepUntil(() => CampaignPlay.Level.PauseScroll, 4));
			Assert.True(pad.StepUntil(() => !Player.Paused, 20));
			Assert.True(DefeatBoss(pad, master, 600, 200), "the master stands with " + master.Energy);

			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(pad.StepUntil(() => results.Visible, 60), "no results: " + string.Join(",", AI.Members.Select(ai => ai.GetType().Name + ":" + ai.Members.Count + ":" + ai.HasFinished())));
			pad.Step(4);
			CampaignPlay.Field<CCMenuItem>(CampaignPlay.Scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.True(pad.StepUntil(() => CCDirector.SharedDirector.RunningScene is EndScene, 20));
			Assert.Contains("Scene: EndScene", lines);
			Assert.True(pad.StepUntil(() => lines.Any(line => line.StartsWith("Label: ") && Translation.CreditsText.Contains(line.Substring(7)) && line.Length > 8), 90), "no credits");
		}
	}
}
