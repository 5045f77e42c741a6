/*
 * Keeps the game's shared AI state in static fields: one controller per sprite type, the living
 * and dead players, a state record per player, and a path-finding map. AddItemToAI finds or
 * creates the controller for a sprite's exact runtime type and hands the sprite to it. Each Update
 * runs every controller, then, only when Settings.IsAIDecider() is true, rebalances which player
 * enemies target, moves enemies between target rings 1 and 2, spreads their angles around the
 * player and starts attacks. When play is not local, each enemy change made here is sent out
 * through SendWalkMoveDataToEnemy. A player must be registered with AddPlayerToAI before Update
 * runs, because Update looks up PlayerAIStates by player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;
using Cocos2D;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using Microsoft.Xna.Framework;
using SyteVik.PathFinding;

namespace SyteVik
{
	public class AI
	{
		/// <summary>
		/// Countdown for the forced ring swap, shared by all players; UpdateRingState subtracts dt
		/// once per player, so with two players it runs down twice per frame, and it is reset to a
		/// random 5 to 10.
		/// </summary>
		private static float MyEnemyRingSwapCounter = 0.0f;
		/// <summary>
		/// Countdown until CheckPlayerEnemies runs again; it starts at 0, so the first decider
		/// update runs the check, which then sets it to the per-player enemy quota.
		/// </summary>
		private static float MyEnemyTargetShuffleCounter = 0.0f;
		/// <summary>
		/// Ring 1 is topped up from ring 2 while it holds fewer than this many enemies, and trimmed
		/// into ring 2 while it holds more.
		/// </summary>
		private static int MyMaxInnerRingEnemyCount = 3;

		private static List<CNPlayerSprite> PPlayers;

        public static List<CNPlayerSprite> Players 
		{ 
			get { return PPlayers; }
		}

		private static List<CNPlayerSprite> PDeadPlayers;

        public static List<CNPlayerSprite> DeadPlayers
		{
			get { return PDeadPlayers; }
		}

		private static List<AIBase> PMembers;

		public static List<AIBase> Members
		{
			get { return PMembers; }
		}

		/// <summary>
		/// One state per registered player, filled only by AddPlayerToAI; Update indexes it
		/// directly, so a player in Players without an entry throws KeyNotFoundException.
		/// </summary>
		private static Dictionary<CNPlayerSprite, PlayerAIState> PPlayerAIStates;

		public static Dictionary<CNPlayerSprite, PlayerAIState> PlayerAIStates
		{
			get { return PPlayerAIStates; }
		}

		private static PolygonMap PPathFinding;

		public static PolygonMap PathFinding
		{
			get { return PPathFinding; }
		}

		/// <summary>
		/// Runs once before any AI member is first used.
		/// </summary>
		static AI()
		{
            PMembers = new List<AIBase>();

			PPlayers = new List<CNPlayerSprite>();
            PDeadPlayers = new List<CNPlayerSprite>();

            PPlayerAIStates = new Dictionary<CNPlayerSprite, PlayerAIState>();

            PPathFinding = new PolygonMap(0.0f, 0.0f);
        }

        /// <summary>
        /// Matching uses exact runtime types, so a subclass of a listed sprite type matches neither
        /// the search nor the creation chain; the sprite's type must be one of those listed, or
        /// itemAI stays null and the code below throws.
        /// </summary>
        public static void AddItemToAI(CNItemSpriteBase itemSprite, CNLevel level)
        {
            var itemType = itemSprite.GetType();

            AIBase itemAI = null;
			// All sprites of one type share one controller: the first member whose type pairs with
			// the sprite's type is reused.
			foreach (var member in Members)
			{
				var aiType = member.GetType();

				if ((itemType == typeof(CNSoldierSprite) && aiType == typeof(SoldierAI)) ||
					(itemType == typeof(CNMidSamuraiSprite) && aiType == typeof(MidSamuraiAI)) ||
                    (itemType == typeof(CNArcherSprite) && aiType == typeof(ArcherAI)) ||
					(itemType == typeof(CNClawNinjaSprite) && aiType == typeof(ClawNinjaAI)) ||
                    (itemType == typeof(CNBirdSprite) && aiType == typeof(BirdAI)) ||
					(itemType == typeof(CNBarrelSprite) && aiType == typeof(BarrelAI)) ||
                    (itemType == typeof(CNHorseSprite) && aiType == typeof(HorseAI)) ||
					(itemType == typeof(CNSpiderSprite) && aiType == typeof(SpiderAI)) ||
                    (itemType == typeof(CNRockSprite) && aiType == typeof(RockAI)) ||
					(itemType == typeof(CNWolfSprite) && aiType == typeof(WolfAI)) ||
                    (itemType == typeof(CNGiantSpiderSprite) && aiType ==  typeof(GiantSpiderAI)) ||
					(itemType == typeof(CNEnemyNinjaSprite) && aiType == typeof(EnemyNinjaAI)) ||
                    (itemType == typeof(CNGalleyMasterSprite) && aiType == typeof(GalleyMasterAI)) ||
					(itemType == typeof(CNRatSprite) && aiType == typeof(RatAI)) ||
                    (itemType == typeof(CNSorcererSprite) && aiType == typeof(SorcererAI)) ||
					(itemType == typeof(CNHammerManSprite) && aiType == typeof(HammerManAI)) ||
                    (itemType == typeof(CNCartSprite) && aiType == typeof(CartAI)) ||
					(itemType == typeof(CNSpikeSprite) && aiType == typeof(SpikeAI)) ||
					(itemType == typeof(CNSkeletonSprite) && aiType == typeof(SkeletonAI)) ||
                    (itemType == typeof(CNVillagerSprite) && aiType == typeof(VillagerAI)) ||
                    (itemType == typeof(CNGroundHoleSprite) && aiType == typeof(GroundHoleAI)) ||
					(itemType == typeof(CNDoorSprite) && aiType == typeof(DoorAI)) ||
                    (itemType == typeof(CNBruiserSprite) && aiType == typeof(BruiserAI)) ||
                    (itemType == typeof(CNShopSprite) && aiType == typeof(ShopAI)) ||
					(itemType == typeof(CNAnimalSprite) && aiType == typeof(AnimalAI)) ||
                    (itemType == typeof(CNSmallSamuraiSprite) && aiType == typeof(SmallSamuraiAI)) ||
                    (itemType == typeof(CNScareCrowSprite) && aiType == typeof(ScareCrowAI)) ||
					(itemType == typeof(CNCrossbowSprite) && aiType == typeof(CrossbowAI)) ||
                    (itemType == typeof(CNGiantDragonSprite) && aiType == typeof(GiantDragonAI)) ||
					(itemType == typeof(CNWereWolfSprite) && aiType == typeof(WereWolfAI)) ||
					(itemType == typeof(CNCaptainSprite) && aiType == typeof(CaptainAI)) ||
					(itemType == typeof(CNSnakeSprite) && aiType == typeof(SnakeAI)) ||
					(itemType == typeof(CNEvilMasterSprite) && aiType == typeof(EvilMasterAI)) ||
					(itemType == typeof(CNMansionSamuraiSprite) && aiType == typeof(MansionSamuraiAI)) ||
					(itemType == typeof(CNShinobiSprite) && aiType == typeof(ShinobiAI)) ||
					(itemType == typeof(CNManHoleSprite) && aiType == typeof(ManHoleAI)) ||
					(itemType == typeof(CNTargetSprite) && aiType == typeof(TargetAI))
				)
				{
					itemAI = member;
					break;
				}
            }

            // No controller exists yet for this type, so one is built for the level and
            // registered.
            if (itemAI == null)
            {
                if (itemType == typeof(CNSoldierSprite))
                {
                    itemAI = new SoldierAI(level);
				}
				else if (itemType == typeof(CNMidSamuraiSprite))
				{
					itemAI = new MidSamuraiAI(level);
				}
                else if (itemType == typeof(CNArcherSprite))
                {
                    itemAI = new ArcherAI(level);
				}
				else if (itemType == typeof(CNClawNinjaSprite))
				{
					itemAI = new ClawNinjaAI(level);
				}
                else if (itemType == typeof(CNBirdSprite))
                {
                    itemAI = new BirdAI(level);
				}
                else if (itemType == typeof(CNBarrelSprite))
                {
                    itemAI = new BarrelAI(level);
				}
                else if (itemType == typeof(CNHorseSprite))
                {
                    itemAI = new HorseAI(level);
				}
				else if (itemType == typeof(CNSpiderSprite))
				{
					itemAI = new SpiderAI(level);
				}
                else if (itemType == typeof(CNRockSprite))
				{
					itemAI = new RockAI(level);
                }
                else if (itemType == typeof(CNWolfSprite))
				{
					itemAI = new WolfAI(level);
                }
                else if (itemType == typeof(CNGiantSpiderSprite))
                {
                    itemAI = new GiantSpiderAI(level);
				}
                else if (itemType == typeof(CNEnemyNinjaSprite))
                {
                    itemAI = new EnemyNinjaAI(level);
				}
				else if (itemType == typeof(CNGalleyMasterSprite))
                {
					itemAI = new GalleyMasterAI(level);
				}
				else if (itemType == typeof(CNRatSprite))
				{
					itemAI = new RatAI(level);
				}
				else if (itemType == typeof(CNSorcererSprite))
				{
					itemAI = new SorcererAI(level);
				}
				else if (itemType == typeof(CNHammerManSprite))
				{
					itemAI = new HammerManAI(level);
				}
                else if (itemType == typeof(CNCartSprite))
                {
                    itemAI = new CartAI(level);
				}
                else if (itemType == typeof(CNSpikeSprite))
                {
                    itemAI = new SpikeAI(level);
                }
				else if (itemType == typeof(CNSkeletonSprite))
				{
					itemAI = new SkeletonAI(level);
                }
                else if (itemType == typeof(CNVillagerSprite))
                {
                    itemAI = new VillagerAI(level);
				}
				else if (itemType == typeof(CNGroundHoleSprite))
				{
					itemAI = new GroundHoleAI(level);
				}
				else if (itemType == typeof(CNDoorSprite))
				{
					itemAI = new DoorAI(level);
                }
                else if (itemType == typeof(CNBruiserSprite))
                {
                    itemAI = new BruiserAI(level);
				}
				else if (itemType == typeof(CNShopSprite))
				{
					itemAI = new ShopAI(level);
				}
				else if (itemType == typeof(CNAnimalSprite))
				{
					itemAI = new AnimalAI(level);
				}
                else if (itemType == typeof(CNSmallSamuraiSprite))
                {
                    itemAI = new SmallSamuraiAI(level);
				}
                else if (itemType == typeof(CNScareCrowSprite))
                {
                    itemAI = new ScareCrowAI(level);
				}
                else if (itemType == typeof(CNCrossbowSprite))
                {
                    itemAI = new CrossbowAI(level);
				}
                else if (itemType == typeof(CNGiantDragonSprite))
                {
                    itemAI = new GiantDragonAI(level);
				}
				else if (itemType == typeof(CNWereWolfSprite))
				{
					itemAI = new WereWolfAI(level);
				}
				else if (itemType == typeof(CNCaptainSprite))
				{
					itemAI = new CaptainAI(level);
				}
				else if (itemType == typeof(CNSnakeSprite))
				{
					itemAI = new SnakeAI(level);
				}
				else if (itemType == typeof(CNEvilMasterSprite))
				{
					itemAI = new EvilMasterAI(level);
				}
				else if (itemType == typeof(CNMansionSamuraiSprite))
				{
					itemAI = new MansionSamuraiAI(level);
				}
				else if (itemType == typeof(CNShinobiSprite))
				{
					itemAI = new ShinobiAI(level);
				}
				else if (itemType == typeof(CNManHoleSprite))
				{
					itemAI = new ManHoleAI(level);
				}
				else if (itemType == typeof(CNTargetSprite))
				{
					itemAI = new TargetAI(level);
				}
				// The scroll point index is taken only when the controller is created; sprites
				// added later to a reused controller leave it unchanged.
				itemAI.ScrollPointIndex = level.CurrentScrollPointIndex;

                Members.Add(itemAI);  
			}

            // AddMember also sets the sprite's ItemAI back to this controller.
            itemAI.AddMember(itemSprite);
        }

        /// <summary>
        /// The order of the steps matters: player states are reset, controllers update, and only
        /// then are the rings, angles and attacks worked on.
        /// </summary>
        public static void Update(float dt)
        {
            if (Settings.IsAIDecider())
            {
                for (int i = 0; i < PPlayers.Count; i++)
                {
                    PlayerAIStates[PPlayers[i]].Reset(false);
                }
            }

            // Count is read on every pass, so controllers added during an update are updated in
            // the same frame.
            for (int i = 0; i < Members.Count; i++)
            {
                Members[i].Update(dt);
            }

            if (Settings.IsAIDecider())
			{
				MyEnemyTargetShuffleCounter -= dt;

				if (MyEnemyTargetShuffleCounter <= 0.0f)
				{
					CheckPlayerEnemies();
				}
            }

            if (Settings.IsAIDecider())
			{
				for (int i = 0; i < PPlayers.Count; i++)
                {
                    var player = PPlayers[i];
                    var playerAIState = PlayerAIStates[player];

                    // Reads EnemyTargetRings[1] and [2], so the state must hold at least three
                    // rings even when no enemy is targeting this player.
                    UpdateRingState(player, playerAIState, dt);
                    if (playerAIState.EnemyTargetRings.Count > 0)
                    {
                        UpdateEnemyTargetAngles(player, playerAIState);
					}
                    UpdateAttacks(player, playerAIState);
                }
			}
        }

        /// <summary>
        /// The player is added to the list before the state; adding the same player twice throws
        /// from Dictionary.Add, leaving the player in the list a second time.
        /// </summary>
        public static void AddPlayerToAI(CNPlayerSprite player)
        {
            PPlayers.Add(player);
            PPlayerAIStates.Add(player, new PlayerAIState());
        }

		/// <summary>
		/// Sums over enemy controllers only and leaves out scroll-point-independent ones; the
		/// active flag is passed through unchanged to each controller's count.
		/// </summary>
		public static int GetEnemyCount(bool active = true)
		{
			int ret = 0;
			foreach (var member in Members)
			{
				if ((member is EnemyAIBase) == true && member.IsScrollPointIndependent() == false)
				{
					EnemyAIBase enemyAI = (EnemyAIBase)member;
					ret += enemyAI.GetEnemyCount(active);
				}
			}

			return ret;
		}

		public static void AttachPlayersToLevel()
		{
			foreach (var player in Players)
			{
				player.AttachToLevel();
                // Each player's enemy count restarts at zero whenever the players are attached to
                // a level.
                PlayerAIStates[player].CurrentEnemyCount = 0;
			}
		}

		public static void DetachPlayersFromLevel()
		{
			foreach (var player in Players)
			{
				player.DetachFromLevel();
			}
		}

        public static void PausePlayers(bool pause = true, bool idle = false)
        {
            foreach (var player in Players)
            {
                // With idle set, the player's action is reset unless it is waiting for user input
                // to continue.
                if (idle == true && player.IsWaitingUserInputToContinue() == false)
                {
                    player.ResetPlayerAction();
                }
                player.Paused = pause;
            }
        }

        public static void PauseEnemies(bool pause, bool idle = false)
		{
			foreach (var member in Members)
            {
                if ((member is EnemyAIBase) == false)
                {
                    continue;
                }

                // The foreach casts each member to CNEnemySpriteBase, so an enemy controller
                // holding any other sprite type throws InvalidCastException here.
                foreach (CNEnemySpriteBase enemy in member.Members)
                {
                    if (idle == true)
                    {
                        enemy.IdleItem();
                    }
                    enemy.Paused = pause;

                    // Commands queued while paused are run only on unpause, and only when the
                    // queue is not empty.
                    if (pause == false && enemy.Commands.Count > 0)
                    {
                        enemy.ProcessCommands();
                    }
                }
			}
		}

		/// <summary>
		/// Exact type match, first hit wins; returns null if no controller of that type exists.
		/// </summary>
		public static AIBase GetAIFromType(Type aIType)
		{
			foreach (var member in PMembers)
			{
				if (member.GetType() ==  aIType)
				{
					return member;
				}
			}
			return null;
		}

		/// <summary>
		/// Example: ring 1 holds 2 and ring 2 holds 1, so one outer enemy is promoted; ring 1 holds
		/// 4, so one inner enemy is demoted; if the swap timer has expired and both rings are
		/// non-empty, one enemy moves each way and the timer becomes 5 to 10.
		/// </summary>
		private static void UpdateRingState(CNPlayerSprite player, PlayerAIState playerAIState, float dt)
		{
			var random = new CCFastRandom((int)General.GetRandomSeed());

			bool shouldSwapInnerToOuter = false;
            bool shouldSwapOuterToInner = false;

            if (playerAIState.EnemyTargetRings[1].Count < MyMaxInnerRingEnemyCount && playerAIState.EnemyTargetRings[2].Count > 0)
			{
				shouldSwapOuterToInner = true;
			}
			else if (playerAIState.EnemyTargetRings[1].Count > MyMaxInnerRingEnemyCount)
			{
				shouldSwapInnerToOuter = true;
			}

			MyEnemyRingSwapCounter -= dt;
			if (MyEnemyRingSwapCounter < 0.0f && playerAIState.EnemyTargetRings[1].Count > 0 && playerAIState.EnemyTargetRings[2].Count > 0)
			{
				shouldSwapOuterToInner = true;
				shouldSwapInnerToOuter = true;
				MyEnemyRingSwapCounter = 5.0f + (float)random.NextDouble() * 5.0f;
			}

			if (shouldSwapOuterToInner == true)
			{
				// random.Next(count) yields an index from 0 to count-1; the guards above make sure
				// the ring is not empty here.
				var enemyToChangeRing = playerAIState.EnemyTargetRings[2][random.Next(playerAIState.EnemyTargetRings[2].Count)];
				byte targetRing = 1;
                WalkDestinations walkDestination = WalkDestinations.Close;

                // The distance compared is that of the enemy's current ring, read before
                // TargetRingNo is changed: farther than that gives Close, otherwise Away.
                if (CCPoint.Distance(player.RealPosition, enemyToChangeRing.RealPosition) > enemyToChangeRing.GetTargetRingDistance(enemyToChangeRing.TargetRingNo))
                {
                    walkDestination = WalkDestinations.Close;
                }
                else
                {
                    walkDestination = WalkDestinations.Away;
                }

                enemyToChangeRing.TargetRingNo = targetRing;
                enemyToChangeRing.WalkDestination = walkDestination;
                // ActionPauseTimer is set to zero so the enemy has no pause left before it acts on
                // the new ring.
                enemyToChangeRing.ActionPauseTimer = 0.0f;
			    if (Settings.IsLocalPlay() == false)
                {
                    SendWalkMoveDataToEnemy(enemyToChangeRing);
				}
			}

			if (shouldSwapInnerToOuter == true)
			{
				// The ring lists are not changed here, only TargetRingNo, so this pick draws from
				// ring 1 as it stood at the start of the call.
				var enemyToChangeRing = playerAIState.EnemyTargetRings[1][random.Next(playerAIState.EnemyTargetRings[1].Count)];
				byte targetRing = 2;
                WalkDestinations walkDestination = WalkDestinations.Close;

                if (CCPoint.Distance(player.RealPosition, enemyToChangeRing.RealPosition) > enemyToChangeRing.GetTargetRingDistance(enemyToChangeRing.TargetRingNo))
                {
                    walkDestination = WalkDestinations.Close;
                }
                else
                {
                    walkDestination = WalkDestinations.Away;
                }

                enemyToChangeRing.TargetRingNo = targetRing;
                enemyToChangeRing.WalkDestination = walkDestination;
                enemyToChangeRing.ActionPauseTimer = 0.0f;
                if (Settings.IsLocalPlay() == false)
                {
                    SendWalkMoveDataToEnemy(enemyToChangeRing);
				}
			}
		}

		//After Walk Destination and target ring decided, updates Target angles from enemy on the ring
		private static void UpdateEnemyTargetAngles(CNPlayerSprite player, PlayerAIState playerAIState)
		{
            var random = new CCFastRandom((int)General.GetRandomSeed());
            
            for (int i = 0; i < playerAIState.EnemiesToChangeTargetAngle.Count; i++)
			{
				var enemy = playerAIState.EnemiesToChangeTargetAngle[i];


                var desiredAngle = enemy.TargetAngle;
				// Up to five tries, each adding random.Next(90) * loopCount - 45 to the running
				// angle, so the spread grows: the first try adds -45 to 44, the third -45 to 222;
				// e.g. angle 100 and a draw of 60 on try one gives 115.
				for (int loopCount = 1; loopCount <= 5; loopCount++)
				{
					bool ok = true;
					desiredAngle += random.Next(90) * loopCount - 45;

					var ringEnemies = playerAIState.EnemyTargetRings[enemy.TargetRingNo];
					for (int j = 0; j < ringEnemies.Count; j++)
					{
						var otherEnemy = ringEnemies[j];
						// A try is rejected if GetDeltaAngle to any other enemy on the same ring
						// is below 30; after five rejected tries, the last angle is kept anyway.
						if (otherEnemy != enemy && GetDeltaAngle(desiredAngle, otherEnemy.TargetAngle) < 30.0f)
						{
							ok = false;
							break;
						}
					}

					if (ok == true)
					{
						break;
					}
				}

				// The angle is not wrapped back into any range, so it can drift past 360 or below
				// 0.
				enemy.TargetAngle = desiredAngle;
				enemy.TargetLastPosition = CCPoint.Zero;
				enemy.WalkItem(0.0f, 0.0f, 1.0f, enemy.Direction, false, false);
				if (Settings.IsLocalPlay() == false)
				{
					SendWalkMoveDataToEnemy(enemy);
				}
			}
		}

		private static void UpdateAttacks(CNPlayerSprite player, PlayerAIState playerAIState)
		{
			if (player.CurrentPlayerAction == PlayerActions.Fall || player.CurrentPlayerAction == PlayerActions.Hit || player.CurrentPlayerAction == PlayerActions.Death)
			{
				return;
			}

			// On mobile, this random check skips the attack step for roughly half of all frames.
			if (General.IsMobileGame && CCRandom.Next(100) <= 50)
			{
				return;
			}

			var random = new CCFastRandom((int)General.GetRandomSeed());

			// No new attack once two or more enemies are already attacking this player.
			if (playerAIState.EnemiesCanAttack.Count > 0 && playerAIState.EnemiesCurrentlyAttack.Count <= 1)
			{
				int chance = random.Next(100);
				// random.Next(100) gives 0 to 99: with nobody attacking, 74 of 100 draws start an
				// attack; with one attacking, 14 of 100.
				if ((playerAIState.EnemiesCurrentlyAttack.Count == 0 && chance > 25) || (playerAIState.EnemiesCurrentlyAttack.Count == 1 && chance > 85))
				{
					playerAIState.EnemiesCanAttack[random.Next(playerAIState.EnemiesCanAttack.Count)].AttackItem();
				}
			}
		}

		/// <summary>
		/// With one player or none there is nothing to balance, and the counter is not reset, so
		/// the check is tried again on every decider update.
		/// </summary>
		public static void CheckPlayerEnemies()
		{
			if (Players.Count <= 1)
			{
				return;
			}

			// Quota rounds up: 7 active enemies over 2 players gives ceil(3.5) = 4.
			int enemyCountPerPlayer = (int)Math.Ceiling((double)GetEnemyCount(true) / Players.Count);

			for (int i = 0; i < Players.Count; i++)
			{
				var player = Players[i];

				// Example: quota 4, player A has 2 and B has 5, so B is crowded and the living
				// enemy targeting B that is nearest to A is moved to A; at most one enemy moves
				// per under-served player per call.
				if (PlayerAIStates[player].CurrentEnemyCount < enemyCountPerPlayer && player.CurrentPlayerAction != PlayerActions.Death)
				{
					var crowdedPlayers = new List<CNPlayerSprite>();
					for (int j = 0; j < Players.Count; j++)
					{
						var otherPlayer = Players[j];
						// Only players strictly over the quota give up enemies; a player at
						// exactly the quota keeps all of them.
						if (player != otherPlayer && PlayerAIStates[otherPlayer].CurrentEnemyCount > enemyCountPerPlayer)
						{
							crowdedPlayers.Add(otherPlayer);
						}
					}

					CNEnemySpriteBase closestEnemy = null;
					float closestDistance = float.MaxValue;
					foreach (var member in Members)
					{
						if ((member is EnemyAIBase) == false)
						{
							continue;
						}

						// This scan covers every enemy controller, scroll-point-independent ones
						// included, although the quota above leaves those out.
						foreach (CNEnemySpriteBase enemy in member.Members)
						{
							if (enemy.CurrentAction != EnemyActions.Death && crowdedPlayers.Contains(enemy.TargetPlayer))
							{
								float distance = CCPoint.Distance(player.RealPosition, enemy.RealPosition);
								if (distance < closestDistance)
								{
									closestEnemy = enemy;
									closestDistance = distance;
								}
							}
						}
					}

					if (closestEnemy != null)
					{
						// CurrentEnemyCount is not changed here, so the counts stay as they were
						// until the player states are next updated.
						closestEnemy.TargetPlayer = player;
						if (Settings.IsLocalPlay() == false)
						{
							SendWalkMoveDataToEnemy(closestEnemy);
						}
					}
				}
			}

			// The wait until the next check equals the quota, 4 in the example above; with no
			// active enemies it is 0, so the check runs again on the next decider update.
			MyEnemyTargetShuffleCounter = enemyCountPerPlayer;
		}

		/// <summary>
		/// Signed difference from the first angle to the second, folded into -180..180: first 350
		/// and second 10 gives -340, then 20; first 10 and second 350 gives -20.
		/// </summary>
		private static float GetDeltaAngle(float firstAngle, float secondAngle)
		{
			float delta = secondAngle - firstAngle;
			while (delta < -180.0f)
			{
				delta += 360.0f;
			}
			while (delta > 180.0f)
			{
				delta -= 360.0f;
			}
			return delta;
		}

		public static CNPlayerSprite GetMultiPlayerPlayer(int playerNo)
		{
			foreach (var player in Players)
			{
				if (player.MultiPlayerNo == playerNo)
				{
					return player;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the sprites of every controller, enemy or not, and returns the first whose
		/// ItemId matches, or null.
		/// </summary>
		public static CNItemSpriteBase GetMultiPlayerItem(int itemId)
		{
			foreach (var member in Members)
			{
				foreach (var item in member.Members)
				{
					if (item.ItemId == itemId)
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The ring, walk destination and angle are added to the enemy's multiplayer data before
		/// SendMultiPlayerData is called with the Walk code.
		/// </summary>
		public static void SendWalkMoveDataToEnemy(CNEnemySpriteBase enemy)
		{
			enemy.MultiplayerData.Add(CNEnemySpriteBase.MultiPlayerDataCode.TargetPlayerRing, enemy.TargetRingNo);
			enemy.MultiplayerData.Add(CNEnemySpriteBase.MultiPlayerDataCode.WalkDestination, (int)enemy.WalkDestination);
			enemy.MultiplayerData.Add(CNEnemySpriteBase.MultiPlayerDataCode.TargetPlayerAngle, enemy.TargetAngle);
			enemy.SendMultiPlayerData(CNEnemySpriteBase.MultiPlayerDataCode.Walk, false, false);
		}

		public static MiniGameAIBase GetMiniGameAI()
		{
			foreach (var member in Members)
			{
				if (member is MiniGameAIBase)
				{
					return (MiniGameAIBase)member;
				}
			}
			return null;
		}

		/// <summary>
		/// Living players are searched before dead ones, so a living local human player is returned
		/// ahead of a dead one; null if neither list holds one.
		/// </summary>
		public static CNPlayerSprite GetLocalPlayer()
		{
			foreach (var player in PPlayers)
			{
				if (player.PlayerManager == PlayerManagers.Human && player.PlayerIndex <= General.VirtualGamePadPlayerIndex)
				{
					return player;
				}
			}

			foreach (var player in PDeadPlayers)
			{
				if (player.PlayerManager == PlayerManagers.Human && player.PlayerIndex <= General.VirtualGamePadPlayerIndex)
				{
					return player;
				}
			}
			return null;
		}
	}
}
