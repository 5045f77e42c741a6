using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

		// The pad player fighting, from a fresh shape cache (only what the section loads, as in a game just started).
		// Each frame it notes which kinds of enemy lost energy while its last button was X (Swung) or B (Thrown)
		// and which kinds hit it (HitBy); it stays on its feet.
		internal sealed class Fight
		{
			readonly CampaignPad MyPad;
			HashSet<string> MyHurt;
			public readonly HashSet<string> Swung = new HashSet<string>(), Thrown = new HashSet<string>(), HitBy = new HashSet<string>();
			public int Frames;

			public Fight(CampaignPad pad)
			{
				MyPad = pad;
				MyHurt = Swung;
				typeof(CNShapeCache).GetField("PSharedShapeCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new CNShapeCache());
			}

			public static List<CNEnemySpriteBase> Enemies
			{
				get { return AI.Members.OfType<EnemyAIBase>().SelectMany(ai => ai.Members).Cast<CNEnemySpriteBase>().ToList(); }
			}

			public void Frame()
			{
				List<CNEnemySpriteBase> enemies = Enemies;
				// what may hit it: the enemies and the hazards (spikes, rocks), which run in AIs of their own
				List<CNEnemySpriteBase> hitters = AI.Members.SelectMany(ai => ai.Members).OfType<CNEnemySpriteBase>().ToList();
				Dictionary<CNEnemySpriteBase, int> energies = enemies.ToDictionary(enemy => enemy, enemy => enemy.Energy);
				Dictionary<CNEnemySpriteBase, List<CNThrowItem>> thrown = hitters.ToDictionary(enemy => enemy, enemy => enemy.ThrownItems.Where(item => CCPoint.Distance(item.Position, Player.Position) < 48).ToList());
				List<CNEnemySpriteBase> struck = hitters.Where(enemy => enemy.HitItems.Contains(Player)).ToList();
				int energy = Player.Energy;
				MyPad.Step(1 / 60f);
				Frames++;
				MyHurt.UnionWith(energies.Where(pair => pair.Key.Energy < pair.Value).Select(pair => pair.Key.GetType().Name));
				if (Player.Energy < energy)
				{
					// who hit it: an attack that landed now, or a thrown item of its that was near and is gone
					HitBy.UnionWith(hitters.Where(enemy => !struck.Contains(enemy) && enemy.HitItems.Contains(Player) || thrown[enemy].Any(item => !enemy.ThrownItems.Contains(item))).Select(enemy => enemy.GetType().Name));
					Player.Energy = 200;
				}
			}

			public bool Until(Func<bool> condition, float seconds)
			{
				for (float time = 0; time < seconds && !condition(); time += 1 / 60f)
				{
					Frame();
				}
				return condition();
			}

			// Where the player must not walk (a man hole): it jumps off it, and stops short of it.
			public CCRect KeepOff;

			// Walks to a step beside the enemy and a little below it (where the blank frames' boxes meet).
			public void Approach(CNEnemySpriteBase enemy)
			{
				WalkTo(() => enemy.AttackPosition + new CCPoint(Player.RealPosition.X < enemy.AttackPosition.X ? -12 : 12, -10), 1);
			}

			public void WalkTo(Func<CCPoint> spot, float seconds)
			{
				if (KeepOff.ContainsPoint(Player.RealPosition))
				{
					CCPoint away = Player.RealPosition - KeepOff.Center;
					MyPad.Stick(new Vector2(away.X, away.Y) / Math.Max(away.Length, 1));
					MyPad.Hold(Buttons.A);
					Until(() => Player.CurrentPlayerAction == PlayerActions.Jump, 1);
					MyPad.Release(Buttons.A);
					Until(() => Player.CurrentPlayerAction != PlayerActions.Jump, 2);
				}
				Until(() =>
				{
					CCPoint way = spot() - Player.RealPosition;
					bool there = way.Length < 3 || KeepOff.ContainsPoint(Player.RealPosition + way / way.Length * 4);
					MyPad.Stick(there ? Vector2.Zero : new Vector2(way.X, way.Y) / way.Length);
					return there;
				}, seconds);
				MyPad.Stick(Vector2.Zero);
			}

			// A combo of four swings (X) once the enemy is within reach (a swing turns to the closest enemy), or a throw
			// (B: it flies at the closest enemy); true when some enemy lost energy by it.
			public bool Strike(CNEnemySpriteBase enemy, bool throwIt)
			{
				Until(() => Player.CurrentPlayerAction == PlayerActions.Idle, 3);
				int energy = Enemies.Sum(other => Math.Max(other.Energy, 0));
				if (throwIt || Until(() => CCPoint.Distance(enemy.AttackPosition, Player.RealPosition) < General.SizeConstant * 1.2f, 0.5f))
				{
					Buttons button = throwIt ? Buttons.B : Buttons.X;
					MyHurt = throwIt ? Thrown : Swung;
					for (int press = 0; press < (throwIt ? 1 : 4); press++)
					{
						MyPad.Hold(button);
						Frame();
						Frame();
						MyPad.Release(button);
						Until(() => false, 0.15f);
					}
					Until(() => Player.CurrentPlayerAction == PlayerActions.Idle, 1.5f);
				}
				return Enemies.Sum(other => Math.Max(other.Energy, 0)) < energy;
			}
		}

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
			// Each special strikes the enemy it picks, which may block it: it strikes again.
			bool hit = pad.StepUntil(() => soldier.Energy < energy, 10);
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

		[Fact]
		public void TheEnemiesOfALevelFileFallToPadAttacksAndThrowsAndHitBack()
		{
			using CampaignPad pad = CampaignPad.Install();
			Fight fight = new Fight(pad);
			CampaignPlay.StartSection(1, 9, false);
			Assert.True(fight.Until(() => AI.GetEnemyCount(true) > 0, 10));
			AI.PauseEnemies(true);
			List<CNEnemySpriteBase> section = Fight.Enemies;
			List<CNEnemySpriteBase> fighters = section.Where(enemy => enemy.Energy > 0 && !(enemy is CNCartSprite)).GroupBy(enemy => enemy.GetType()).Select(kind => kind.First()).ToList();
			// The ground hole opens and a spider climbs out of it (then it waits, paused, with the rest).
			CNItemSpriteBase groundHole = AI.Members.OfType<GroundHoleAI>().Single().Members[0];
			CNEnemySpriteBase climbed = null;
			Assert.True(fight.Until(() => (climbed = Fight.Enemies.Except(section).FirstOrDefault(enemy => !enemy.Paused)) != null, 10));
			AI.PauseEnemies(true);
			Assert.True(groundHole.Visible);
			Assert.IsType<CNSpiderSprite>(climbed);
			Assert.True(CCPoint.Distance(climbed.RealPosition, groundHole.Position) < 8, climbed.RealPosition + " is not at the hole " + groundHole.Position);
			Assert.True(fight.Until(() => !Player.Paused, 10));
			// the player keeps off the man hole (a walk on it may drop it in)
			CNItemSpriteBase hole = AI.Members.OfType<ManHoleAI>().Single().Members[0];
			fight.KeepOff = new CCRect(hole.PositionX - hole.ContentSize.Height / 2 - 8, hole.PositionY - 8, hole.ContentSize.Height + 16, hole.ContentSize.Height + 16);
			// In the top right corner (reached round the man hole, along the top) the spikes come up under the player and the
			// rocks rolling out of the dark run it down.
			fight.WalkTo(() => new CCPoint(24, 76), 3);
			fight.WalkTo(() => new CCPoint(248, 79), 6);
			Assert.True(fight.Until(() => fight.HitBy.Contains("CNSpikeSprite"), 10));
			Assert.True(fight.Until(() => fight.HitBy.Contains("CNRockSprite"), 10));
			// One fighter of each kind at a time (the scarecrows and the target only take hits, the cart only drives)
			// comes to the player and hits it, then falls to its swings and throws.
			foreach (CNEnemySpriteBase enemy in fighters)
			{
				fight.WalkTo(() => new CCPoint(120, 40), 3);
				enemy.Paused = false;
				fight.Until(() => fight.HitBy.Contains(enemy.GetType().Name), 20);
				for (int strike = 0, miss = 0; strike < 150 && enemy.Energy > 0; strike++)
				{
					// an enemy that keeps out of reach (the ninja under the ground) is drawn out by a walk across the field
					if (miss > 4)
					{
						fight.WalkTo(() => new CCPoint(Player.RealPosition.X < 160 ? 220 : 120, 40), 3);
						miss = 0;
					}
					fight.Approach(enemy);
					miss = fight.Strike(enemy, strike % 4 == 3) ? 0 : miss + 1;
				}
				Assert.True(enemy.Energy <= 0, enemy.GetType().Name + " stands with " + enemy.Energy);
			}
			HashSet<string> kinds = new HashSet<string>(fighters.Select(enemy => enemy.GetType().Name));
			Assert.Subset(fight.HitBy, kinds);
			Assert.Subset(new HashSet<string>(fight.Swung.Union(fight.Thrown)), kinds);
			Assert.NotEmpty(fight.Thrown);
		}

		// The hero walked back and forth on 1-9's man hole falls in when its AI's roll says so (the fall pauses him), climbs
		// out, and the pad moves him again.
		[Fact]
		public void TheHeroWhoFallsIntoTheManHoleClimbsOutAndWalksOn()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 9);
			CampaignPlay.WaitForPlay();
			AI.PauseEnemies(true);
			CNPlayerSprite player = Player;
			CNItemSpriteBase hole = AI.Members.OfType<ManHoleAI>().Single().Members[0];
			CCPoint middle = hole.Position + new CCPoint(0, hole.ContentSize.Height / 2);
			for (int walk = 0; walk < 40 && !player.Paused; walk++)
			{
				pad.WalkTo(player, middle + new CCPoint(walk % 2 == 0 ? hole.ContentSize.Height / 4 : -hole.ContentSize.Height / 4, 0), 2, 1);
			}
			Assert.True(player.Paused, "never fell in");
			Assert.Equal(middle, player.RealPosition);
			Assert.True(pad.StepUntil(() => !player.Paused && player.CurrentPlayerAction == PlayerActions.Idle, 5), "still " + player.CurrentPlayerAction + " paused " + player.Paused);
			Assert.True(player.RealPosition.Y < middle.Y);
			CCPoint climbedOut = player.RealPosition;
			Assert.True(pad.WalkTo(player, climbedOut + new CCPoint(40, 0), 2, 3), "the pad no longer moves him from " + climbedOut);
		}

		// Section 4-7 names one Soldier, which the loader makes a Soldier2 (loading the Soldier2 shapes) and the factory
		// gives colour 2, 4, 6 or 8 as the game's random numbers fall; colours 4, 6 and 8 read the Soldier1 shapes. Played
		// from a save at 4-7 under a seed for each colour, the soldier hits the player, falls to the pad's swings and
		// the section ends in its results.
		[Theory]
		[InlineData(3, 2)]
		[InlineData(1, 4)]
		[InlineData(2, 6)]
		[InlineData(0, 8)]
		public void LevelFoursSoldierOfEachColourFallsToPadSwingsAndTheSectionEnds(int seed, int colour)
		{
			using CampaignPad pad = CampaignPad.Install();
			Fight fight = new Fight(pad);
			CampaignPlay.StartSection(4, 7, true, PlayerTypes.Ninja, seed);
			Assert.True(fight.Until(() => AI.Members.OfType<SoldierAI>().Any(ai => ai.Members.Count > 0), 10));
			CNSoldierSprite soldier = AI.Members.OfType<SoldierAI>().Single().Members.Cast<CNSoldierSprite>().Single();
			Assert.Equal(colour, soldier.SoldierNo);
			Assert.True(fight.Until(() => fight.HitBy.Contains(soldier.GetType().Name), 30), "the soldier never hit the player");
			CCLayer results = CampaignPlay.Field<CCLayer>(CampaignPlay.Scene, "MyMobileResultsLayer");
			Assert.True(CampaignBossTests.ClearSection(fight, results), "no results: the soldier stands with " + soldier.Energy);
			Assert.True(soldier.Energy <= 0);
			Assert.Contains(soldier.GetType().Name, fight.Swung);
		}

		// A new game's tutorial section 0-2 lists no barrel: an item its soldier drops (one in ten does; the section is
		// played until one does) lies there to be collected, with the barrel shapes the section loads itself.
		[Fact]
		public void TheTutorialSoldiersDroppedItemLiesThereToBeCollected()
		{
			using CampaignPad pad = CampaignPad.Install();
			Fight fight = new Fight(pad);
			bool dropped = false;
			for (int play = 0; play < 60 && !dropped; play++)
			{
				CampaignPlay.StartSection(0, 2);
				CCRandom.Seed(play);
				pad.Stick(new Vector2(1, 0));
				Assert.True(fight.Until(() => Fight.Enemies.Count > 0, 15));
				pad.Stick(Vector2.Zero);
				CNEnemySpriteBase soldier = Fight.Enemies.Single();
				for (int strike = 0; strike < 40 && soldier.Energy > 0; strike++)
				{
					fight.Approach(soldier);
					fight.Strike(soldier, false);
				}
				Assert.True(soldier.Energy <= 0);
				dropped = fight.Until(() => AI.Members.OfType<BarrelAI>().Any(ai => ai.Members.Count > 0), 3);
			}
			Assert.True(dropped, "no item dropped");
		}
	}
}
