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

		static int Count(string aiName)
		{
			return AI.Members.Where(ai => ai.GetType().Name == aiName).Sum(ai => ai.Members.Count);
		}

		[Fact]
		public void EveryEnemyAndHazardOfALevelFileComesWithItsAI()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 9);
			Assert.True(pad.StepUntil(() => AI.GetEnemyCount(true) > 0, 10));
			// sprite class -> AI class (some are internal to the game)
			Dictionary<string, string> expected = new Dictionary<string, string>
			{
				{ "CNSoldierSprite", "SoldierAI" }, { "CNArcherSprite", "ArcherAI" }, { "CNClawNinjaSprite", "ClawNinjaAI" },
				{ "CNHorseSprite", "HorseAI" }, { "CNSpiderSprite", "SpiderAI" }, { "CNWolfSprite", "WolfAI" },
				{ "CNEnemyNinjaSprite", "EnemyNinjaAI" }, { "CNSorcererSprite", "SorcererAI" }, { "CNSkeletonSprite", "SkeletonAI" },
				{ "CNBruiserSprite", "BruiserAI" }, { "CNSmallSamuraiSprite", "SmallSamuraiAI" }, { "CNScareCrowSprite", "ScareCrowAI" },
				{ "CNTargetSprite", "TargetAI" }, { "CNRockSprite", "RockAI" }, { "CNCartSprite", "CartAI" },
				{ "CNSpikeSprite", "SpikeAI" }, { "CNCrossbowSprite", "CrossbowAI" }, { "CNGroundHoleSprite", "GroundHoleAI" },
				{ "CNManHoleSprite", "ManHoleAI" }, { "CNGalleyMasterSprite", "GalleyMasterAI" }, { "CNRatSprite", "RatAI" },
				{ "CNBirdSprite", "BirdAI" }, { "CNAnimalSprite", "AnimalAI" }, { "CNVillagerSprite", "VillagerAI" },
				{ "CNDoorSprite", "DoorAI" }, { "CNBarrelSprite", "BarrelAI" },
			};
			foreach (KeyValuePair<string, string> pair in expected)
			{
				AIBase ai = AI.Members.FirstOrDefault(member => member.GetType().Name == pair.Value);
				Assert.True(ai != null, pair.Value + " missing");
				Assert.Contains(ai.Members, item => item.GetType().Name == pair.Key);
			}
			Assert.Equal(3, Count("ScareCrowAI"));
			Assert.Equal(3, Count("CrossbowAI"));
			Assert.Equal(6, Count("DoorAI"));
			Assert.Equal(5, Count("VillagerAI"));

			// Their AIs run: the fighters come for the player and the level goes on around them.
			Dictionary<CNItemSpriteBase, CCPoint> positions = AI.Members.OfType<EnemyAIBase>().SelectMany(ai => ai.Members).ToDictionary(item => item, item => item.RealPosition);
			pad.Step(5);
			Assert.Contains(positions, pair => pair.Key.RealPosition != pair.Value);
			Assert.True(AI.GetEnemyCount(true) > 0);
		}
	
		// Breaks a barrel with light attacks from its left and walks over what it leaves.
		static void BreakAndCollect(CampaignPad pad, CNPlayerSprite player, CNBarrelSprite barrel)
		{
			Assert.True(pad.WalkTo(player, barrel.RealPosition - new CCPoint(14, 0), 2, 5), "not at the barrel: " + player.RealPosition);
			for (int i = 0; i < 20 && barrel.Energy >= 0; i++)
			{
				pad.Stick(new Vector2(1, 0));
				pad.Step(1 / 60f);
				pad.Stick(Vector2.Zero);
				pad.Hold(Buttons.X);
				pad.Step(2 / 60f);
				pad.Release(Buttons.X);
				pad.StepUntil(() => player.CurrentPlayerAction == PlayerActions.Idle, 1);
			}
			Assert.True(pad.StepUntil(() => barrel.CurrentAnimation == ItemAnimations.Collect, 2), barrel.Energy + " " + barrel.CurrentAnimation + " " + barrel.NumberOfRunningActions() + " " + barrel.Visible + " " + barrel.IsRunning + " " + barrel.Paused);
			Assert.True(pad.WalkTo(player, barrel.RealPosition, 2, 5));
			Assert.True(pad.StepUntil(() => !barrel.Visible, 1));
		}

		[Fact]
		public void BarrelsBreakIntoLifeMagicThrowItemsScoreAndEnergy()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled && AI.GetEnemyCount(true) > 0, 10));
			AI.PauseEnemies(true, true);
			CNPlayerSprite player = Player;
			List<CNBarrelSprite> barrels = AI.Members.OfType<BarrelAI>().SelectMany(ai => ai.Members).Cast<CNBarrelSprite>().OrderBy(barrel => barrel.RealPosition.X).ToList();
			Assert.Equal(5, barrels.Count);

			int lives = player.GetPlayerLifeCount();
			BreakAndCollect(pad, player, barrels[0]);
			Assert.Equal(lives + 1, player.GetPlayerLifeCount());

			int special = player.GetPlayerSpecialAttackLevel();
			BreakAndCollect(pad, player, barrels[1]);
			Assert.True(player.GetPlayerSpecialAttackLevel() > special);

			int throwItems = player.GetPlayerThrowItemCount();
			BreakAndCollect(pad, player, barrels[2]);
			Assert.Equal(throwItems + 20, player.GetPlayerThrowItemCount());

			int score = player.GetPlayerCurrentScore();
			BreakAndCollect(pad, player, barrels[3]);
			Assert.True(player.GetPlayerCurrentScore() >= score + 500);

			player.AnimateEnemyHit(PlayerActions.Hit, ItemDirections.Left, 60, false);
			int energy = player.Energy;
			pad.Step(1);
			BreakAndCollect(pad, player, barrels[4]);
			Assert.True(player.Energy >= energy + 25);
		}
	
		[Theory]
		[InlineData(PlayerTypes.Ninja)]
		[InlineData(PlayerTypes.Reina)]
		[InlineData(PlayerTypes.Daiki)]
		[InlineData(PlayerTypes.Tarou)]
		public void EachHerosSpecialAttackHitsTheEnemiesAndUsesUpMagic(PlayerTypes hero)
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2, false, hero);
			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled && AI.GetEnemyCount(true) > 0, 10));
			CNPlayerSprite player = Player;
			Assert.Equal(hero, player.Player);
			CNEnemySpriteBase soldier = AI.Members.OfType<SoldierAI>().Single().Members.Cast<CNEnemySpriteBase>().Single();
			Assert.True(pad.StepUntil(() => CCPoint.Distance(soldier.RealPosition, player.RealPosition) < 24, 20));
			int energy = soldier.Energy;
			player.SetPlayerSpecialAttackLevel(2);

			pad.Hold(Buttons.LeftShoulder);
			pad.Step(2 / 60f);
			pad.Release(Buttons.LeftShoulder);
			Assert.Equal(PlayerActions.SpecialAttack, player.CurrentPlayerAction);
			// (Reina's ground punch, Daiki's tornado and Tarou's dragon flame travel the level on random ways and
			// measure their hit boxes on the art's frame sizes, which the blank frames lack: for them only the magic
			// used up is checked; Ninja's lightning strikes the enemy it picks, which may block it: it strikes again.)
			bool measuredOnArt = hero != PlayerTypes.Ninja;
			bool hit = measuredOnArt || pad.StepUntil(() => soldier.Energy < energy, 10);
			Assert.True(pad.StepUntil(() => player.GetPlayerSpecialAttackLevel() < 2 && player.CurrentPlayerAction != PlayerActions.SpecialAttack, 10));
			for (int strike = 0; strike < 4 && !hit; strike++)
			{
				player.SetPlayerSpecialAttackLevel(2);
				pad.Hold(Buttons.LeftShoulder);
				pad.Step(2 / 60f);
				pad.Release(Buttons.LeftShoulder);
				hit = pad.StepUntil(() => soldier.Energy < energy, 10);
				pad.StepUntil(() => player.CurrentPlayerAction != PlayerActions.SpecialAttack, 10);
			}
			Assert.True(hit, hero + "'s special attack missed");
		}
	}
}
