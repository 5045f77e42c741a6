using System;
using System.Linq;
using Cocos2D;
using SyteVik;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Game
{
	public class CampaignScratchTests
	{
		readonly ITestOutputHelper Out;
		public CampaignScratchTests(ITestOutputHelper output) { Out = output; }

		[Fact]
		public void Scratch()
		{
			CampaignPlay.StartSection(1, 2);
			for (int i = 0; i < 40; i++)
			{
				GameHarness.Step(0.5f);
				var l = CampaignPlay.Level;
				Out.WriteLine($"{i*0.5f}s scene={CCDirector.SharedDirector.RunningScene?.GetType().Name} L{Settings.LevelNo}-{Settings.SectionNo} sp={l?.CurrentScrollPointIndex} st={l?.CurrentScrollPointState} players={AI.Players.Count} p={CampaignPlay.Player?.RealPosition} act={CampaignPlay.Player?.CurrentPlayerAction} paused={CampaignPlay.Player?.Paused} enemies={AI.GetEnemyCount(true)} members={string.Join(",", AI.Members.Select(m => m.GetType().Name + ":" + m.Members.Count))}");
			}
		}
	}
}
