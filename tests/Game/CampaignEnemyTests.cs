using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// What a level file creates and how the player meets it: enemies and hazards with their AI, barrels and
	// their pickups, taps that walk and attack, and each hero's special attack.
	public class CampaignEnemyTests
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		[Fact]
		public void EveryEnemyAndHazardOfALevelFileComesWithItsAI()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 9);
			Assert.True(pad.StepUntil(() => AI.GetEnemyCount(true) > 0, 10));
			Dictionary<Type, Type> expected = new Dictionary<Type, Type>
			{
				{ typeof(CNSoldierSprite), typeof(SoldierAI) }, { typeof(CNArcherSprite), typeof(ArcherAI) },
				{ typeof(CNClawNinjaSprite), typeof(ClawNinjaAI) }, { typeof(CNHorseSprite), typeof(HorseAI) },
				{ typeof(CNSpiderSprite), typeof(SpiderAI) }, { typeof(CNWolfSprite), typeof(WolfAI) },
				{ typeof(CNEnemyNinjaSprite), typeof(EnemyNinjaAI) }, { typeof(CNSorcererSprite), typeof(SorcererAI) },
				{ typeof(CNSkeletonSprite), typeof(SkeletonAI) }, { typeof(CNBruiserSprite), typeof(BruiserAI) },
				{ typeof(CNSmallSamuraiSprite), typeof(SmallSamuraiAI) }, { typeof(CNScareCrowSprite), typeof(ScareCrowAI) },
				{ typeof(CNTargetSprite), typeof(TargetAI) }, { typeof(CNRockSprite), typeof(RockAI) },
				{ typeof(CNCartSprite), typeof(CartAI) }, { typeof(CNSpikeSprite), typeof(SpikeAI) },
				{ typeof(CNCrossbowSprite), typeof(CrossbowAI) }, { typeof(CNGroundHoleSprite), typeof(GroundHoleAI) },
				{ typeof(CNManHoleSprite), typeof(ManHoleAI) }, { typeof(CNGalleyMasterSprite), typeof(GalleyMasterAI) },
				{ typeof(CNRatSprite), typeof(RatAI) }, { typeof(CNBirdSprite), typeof(BirdAI) },
				{ typeof(CNAnimalSprite), typeof(AnimalAI) }, { typeof(CNVillagerSprite), typeof(VillagerAI) },
				{ typeof(CNDoorSprite), typeof(DoorAI) }, { typeof(CNBarrelSprite), typeof(BarrelAI) },
			};
			foreach (KeyValuePair<Type, Type> pair in expected)
			{
				AIBase ai = AI.Members.FirstOrDefault(member => member.GetType() == pair.Value);
				Assert.True(ai != null, pair.Value.Name + " missing");
				Assert.Contains(ai.Members, item => item.GetType() == pair.Key);
			}
			Assert.Equal(3, AI.Members.OfType<ScareCrowAI>().Sum(ai => ai.Members.Count));
			Assert.Equal(3, AI.Members.OfType<CrossbowAI>().Sum(ai => ai.Members.Count));
			Assert.Equal(6, AI.Members.OfType<DoorAI>().Sum(ai => ai.Members.Count));

			// Their AIs run: the fighters come for the player and the level goes on around them.
			Dictionary<CNItemSpriteBase, CCPoint> positions = AI.Members.OfType<EnemyAIBase>().SelectMany(ai => ai.Members).ToDictionary(item => item, item => item.RealPosition);
			pad.Step(5);
			Assert.Contains(positions, pair => pair.Key.RealPosition != pair.Value);
			Assert.True(AI.GetEnemyCount(true) > 0);
		}
	}
}
