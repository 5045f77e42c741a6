/*
 * Steers the first player from touch input by sending it simulated game-pad input. Each frame, the
 * first touch is turned into level coordinates. A touch on an enemy sets a target, while a touch
 * elsewhere sets a destination, snapped onto a collectable barrel when the touch lands on one. The
 * player's current action then decides what happens. Idle or walking players step toward the next
 * path-finding node or attack a target within range. Attacking players may fire a timed follow-up
 * press during an uppercut, or tumble toward the touch. The fields carry the target, the
 * destination and the last action from one frame to the next.
 */
using System;
using Cocos2D;
using SyteVik.PathFinding;

namespace SyteVik
{
	public class TouchPlayerAI : NonEnemyAIBase
	{
		/// <summary>
		/// CCPoint.Zero means "no destination", so a destination exactly at the level origin is
		/// treated as none.
		/// </summary>
		CCPoint MyFinalWalkPoint = CCPoint.Zero;
		CCPoint MyLastWalkPoint = CCPoint.Zero;
		/// <summary>
		/// For example, a SizeConstant of 64 gives 24 units.
		/// </summary>
		float MyAttackDistance = General.SizeConstant * 3.0f / 8.0f;
		CNEnemySpriteBase MyTargetEnemy = null;
		PlayerActions MyLastPlayerAction = PlayerActions.Idle;
		bool MyShouldRun = false;
        /// <summary>
        /// The timer has three states. 0 means idle, a positive value counts down during a hitting
        /// uppercut, and -1 means a simulated button press was sent and must be released on the
        /// next attack frame.
        /// </summary>
        float MyAirAttackTimer = 0.0f;

		public TouchPlayerAI (CNLevel levelLayer) : base(levelLayer)
		{

		}

		public
		override void Update (float time)
		{
			if (AI.Players.Count <= 0)
				return;
			
			CNPlayerSprite player = AI.Players[0];
			CCPoint playerLocation = CCPoint.Zero;
			
			if (player.Paused)
				return;
			
			if (General.VirtualGamePad.TouchPoints.Count > 0)
			{
				playerLocation = ConvertLocationToScreenPoint(General.VirtualGamePad.TouchPoints[0]);
				
				bool targetSet = false;
				MyShouldRun = false;
				// A barrel match does not set targetSet, so the loop keeps going and a later enemy
				// hit can still win. Otherwise the snapped barrel position becomes the
				// destination.
				foreach (AIBase aiBase in AI.Members)
				{
					if (aiBase is BarrelAI)
					{
						foreach (CNBarrelSprite barrel in aiBase.Members)
						{
							if (barrel.CurrentAnimation == ItemAnimations.Collect)
							{
								// The hit box is padded by SizeConstant/8 on every side. With a
								// SizeConstant of 64, that is 8 units per side and 16 extra in
								// width and height.
								CCRect barrelRect = new CCRect(barrel.BoundingBox.Origin.X - General.SizeConstant / 8.0f, barrel.BoundingBox.Origin.Y - General.SizeConstant / 8.0f, barrel.BoundingBox.Size.Width + General.SizeConstant / 4.0f, barrel.BoundingBox.Size.Height + General.SizeConstant / 4.0f);
								if (barrelRect.ContainsPoint(playerLocation))
								{
									playerLocation = barrel.RealPosition;
								}
							}
						}
					}
					else if (aiBase is EnemyAIBase)
					{
						foreach (CNEnemySpriteBase enemy in aiBase.Members)
						{
							CCRect enemyRect = new CCRect(enemy.BoundingBox.Origin.X - General.SizeConstant / 8.0f, enemy.BoundingBox.Origin.Y - General.SizeConstant / 8.0f, enemy.BoundingBox.Size.Width + General.SizeConstant / 4.0f, enemy.BoundingBox.Size.Height + General.SizeConstant / 4.0f);
							if (enemyRect.ContainsPoint(playerLocation))
							{
								MyTargetEnemy = enemy;
								targetSet = true;
								break;
							}
						}
					}
					
					if (targetSet)
						break;
				}
				
				if (!targetSet)
				{
					MyTargetEnemy = null;
					MyFinalWalkPoint = playerLocation;
				}
				
				// CCRandom.Next(100) > 85 is true for 86 through 99, a 14% chance. The chance is
				// re-rolled on every frame a touch is held, because MyShouldRun is cleared above.
				if (CCPoint.Distance(player.RealPosition, playerLocation) > General.SizeConstant * 2.0f)
				{
					if (CCRandom.Next(100) > 85)
						MyShouldRun = true;
				}
			}

			// Any frame outside Attack cancels a pending uppercut follow-up.
			if (player.CurrentPlayerAction != PlayerActions.Attack)
				MyAirAttackTimer = 0.0f;
			
			switch (player.CurrentPlayerAction)
			{
				case PlayerActions.Idle:
				case PlayerActions.Walk:
				{
					CCRect levelRect = MyLevelLayer.GetVisibleScreenRect();

					if (MyTargetEnemy != null)
					{
						// When the target died from the last attack, the code switches to the most
						// recently hit enemy that is still alive, scanning HitItems from the end.
						if (MyTargetEnemy.CurrentAction == EnemyActions.Death && MyLastPlayerAction == PlayerActions.Attack && player.HitItems.Count > 0)
						{
							for (int i = player.HitItems.Count - 1; i >= 0; --i)
							{
								if (player.HitItems[i] is CNEnemySpriteBase && player.HitItems[i] != MyTargetEnemy &&
								    ((CNEnemySpriteBase)player.HitItems[i]).CurrentAction != EnemyActions.Death)
								{
									MyTargetEnemy = (CNEnemySpriteBase)player.HitItems[i];
									break;
								}
							}
						}

						MyShouldRun = false;

						// A dead target also clears the destination and stops movement, so the
						// player stands still rather than walking to an old point.
						if (MyTargetEnemy.CurrentAction == EnemyActions.Death)
						{
							MyTargetEnemy = null;
							MyFinalWalkPoint = CCPoint.Zero;
							player.MoveRatio = CCPoint.Zero;
						}
						else if (CCPoint.Distance(player.RealPosition, MyTargetEnemy.RealPosition) > MyAttackDistance && MyLastPlayerAction != PlayerActions.Attack)
						{
							StackList<int> path = AI.PathFinding.calculatePath(player.RealPosition, MyTargetEnemy.RealPosition, levelRect);
							// path[0] is the start node, so path[1] is the next waypoint. With one
							// node or none, the player heads straight for the enemy.
							CCPoint location = (path.Count > 1) ? AI.PathFinding.walkgraph.nodes[path[1]].pos : MyTargetEnemy.RealPosition;
							
							// A tumble replaces this frame's walk step when CheckPlayerTumble
							// starts one.
							if (CheckPlayerTumble(player, location) == false)
								WalkPlayerToLocation(player, location);
						}
						else
						{
							if (player.CurrentPlayerAction == PlayerActions.Walk)
								player.MoveRatio = CCPoint.Zero;
							
							CCPoint direction = MyTargetEnemy.RealPosition - player.RealPosition;
								ItemDirections playerDirection = player.GetDirectionFromRatio(direction, false);
								if (player.Direction != playerDirection)
									player.SetDirection(playerDirection);
								
								if (player.CanDoChargeAttack())
								{
									player.BeginChargeAttack();
									player.DoChargeAttack(-1);
								}
                                else
								    player.AttackPlayer((CCRandom.Next(100) > 85) ? AttackType.KICK : AttackType.PUNCH, -1);
                                // An uppercut arms the follow-up timer at half the jump time.
                                if (player.PlayerAnimation == ItemAnimations.UpperCut)
                                {
                                    MyAirAttackTimer = General.JumpTimer / 2;
                                }
						}
					}
					else if (MyFinalWalkPoint != CCPoint.Zero)
					{
						StackList<int> path = AI.PathFinding.calculatePath(player.RealPosition, MyFinalWalkPoint, levelRect);
						MyLastWalkPoint = (path.Count > 1) ? AI.PathFinding.walkgraph.nodes[path[1]].pos : MyFinalWalkPoint;
						WalkPlayerToLocation(player, MyLastWalkPoint);
						// This exact equality works because WalkPlayerToLocation snaps the
						// position onto the waypoint once it is reached or passed. When the final
						// point is the next waypoint, arrival clears the destination.
						if (player.RealPosition == MyFinalWalkPoint)
						{
							MyFinalWalkPoint = CCPoint.Zero;
							player.MoveRatio = CCPoint.Zero;
							MyShouldRun = false;
						}
					}
					break;
				}
				case PlayerActions.Attack:
				{
					// This releases the button pressed when the timer ran out, so the press lasts
					// exactly one attack frame.
					if (MyAirAttackTimer == -1)
					{
						MyAirAttackTimer = 0;
                        player.ProcessGamePadButtonUpdate(CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released);
					}
                    else if (player.PlayerAnimation == ItemAnimations.UpperCut && MyAirAttackTimer > 0 && player.HitItems.Count > 0)
                    {
                        MyAirAttackTimer -= time;
                        if (MyAirAttackTimer <= 0)
                        {
                            MyAirAttackTimer = -1;
                            player.ProcessGamePadButtonUpdate(CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Pressed, CCGamePadButtonStatus.Released, CCGamePadButtonStatus.Released);
                        }


                    }
					else
						CheckPlayerTumble(player, playerLocation);

					break;
				}
			}
			
			MyLastPlayerAction = player.CurrentPlayerAction;
            
		}
		
		CCPoint ConvertLocationToScreenPoint(CCPoint location)
		{
            // The x value is scaled from window width to game-area width. The y value is flipped
            // (window height minus y) and scaled. The level's scroll position is subtracted from
            // both. For example, with a window 800 wide and a game area 400 wide, a touch at x=200
            // gives 100 - ScrollPosition.X.
            return new CCPoint((location.X / CCDirector.SharedDirector.WinSize.Width) * General.GameAreaSize.Width - MyLevelLayer.ScrollPosition.X, ((CCDirector.SharedDirector.WinSize.Height - location.Y) / CCDirector.SharedDirector.WinSize.Height) * General.GameAreaSize.Height - MyLevelLayer.ScrollPosition.Y);
		}
		
		void WalkPlayerToLocation(CNPlayerSprite player, CCPoint location)
		{
			CCPoint dir = location - player.RealPosition;
			// dir is a unit vector from the position before the stick update.
			dir /= dir.Length;
			
			CCGameStickStatus moveStatus = new CCGameStickStatus();
			moveStatus.IsDown = false;
			moveStatus.Magnitude = 0.0f;
			
			// The jump stick is never pressed, so walking never jumps.
			CCGameStickStatus jumpStatus = new CCGameStickStatus();
			jumpStatus.IsDown = false;
			jumpStatus.Magnitude = 0.0f;
			
			if (MyShouldRun)
				moveStatus.IsDown = true;
			
			moveStatus.Direction = dir;
			player.ProcessGamePadStickUpdate(moveStatus, jumpStatus);
			
			// On each axis, "passed" means the location now lies behind the player along dir, or
			// exactly on the same coordinate.
			bool passedX = false;
			bool passedY = false;
			if (dir.X > 0.0f && location.X < player.RealPosition.X)
				passedX = true;
			else if (dir.X < 0.0f && location.X > player.RealPosition.X)
				passedX = true;
			else if (location.X == player.RealPosition.X)
				passedX = true;

			if (dir.Y > 0.0f && location.Y < player.RealPosition.Y)
				passedY = true;
			else if (dir.Y < 0.0f && location.Y > player.RealPosition.Y)
				passedY = true;
			else if (location.Y == player.RealPosition.Y)
				passedY = true;
			
			// Snapping onto the waypoint when it is passed on both axes, or within 2 units, keeps
			// the player from overshooting or hovering around it.
			if ((passedX && passedY) || CCPoint.Distance(player.RealPosition, location) <= 2.0f)
				player.RealPosition = location;
		}
		
		bool CheckPlayerTumble(CNPlayerSprite player, CCPoint location)
		{
			// Returns true only when it puts the player into a tumble toward location. Idle or
			// walking players tumble with a 14% chance when more than 2*SizeConstant away.
			// Attacking players always tumble when they are on the ground, not in an active
			// charge, and a touch is held.
			switch (player.CurrentPlayerAction)
			{
				case PlayerActions.Idle:
				case PlayerActions.Walk:
				{
					if (CCPoint.Distance(player.RealPosition, location) > General.SizeConstant * 2.0f)
					{
						if (CCRandom.Next(100) > 85)
						{
							// The player is idled first, then given a unit TumbleRatio pointing at
							// location.
							player.IdlePlayer(ItemDirections.None);
							player.TumbleRatio = location - player.RealPosition;
							player.TumbleRatio /= player.TumbleRatio.Length;
							return true;
						}
					}
					break;
				}
				case PlayerActions.Attack:
				{
					if (player.JumpOffset == 0.0f && player.GetChargeAttackState() != ChargeAttackState.Active && General.VirtualGamePad.TouchPoints.Count > 0)
					{
						player.IdlePlayer(ItemDirections.None);
						player.TumbleRatio = location - player.RealPosition;
						player.TumbleRatio /= player.TumbleRatio.Length;
						return true;
					}
					break;
				}
			}
			
			return false;
		}

		public
		override bool IsScrollPointIndependent ()
		{
			return true;
		}

		public
		override bool IsStaticAI ()
		{
			return true;
		}
	}
}
