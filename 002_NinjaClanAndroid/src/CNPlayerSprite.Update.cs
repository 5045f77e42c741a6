/*
 * Advances a player sprite by one frame across several mini-game modes. For the player bound to
 * the virtual game pad it first turns stick and button input into MoveRatio and button states,
 * including auto-fired air and charge attacks. It then handles thrown items and at most one queued
 * multiplayer event, runs the movement, charge, rope and fall logic for the current GameType, and
 * steps any jump arc through to its landing. LastPosition is recorded last. The cliff jump, rock
 * avoid and wall crush helpers below are called from that mode switch, and in network play they
 * report their moves through MyMPData and SendMultiPlayerData.
 */
using Cocos2D;
using CocosDenshion;
using ExitGames.Client.Photon;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;

namespace SyteVik
{
	public partial class CNPlayerSprite : CNItemSpriteBase
	{
		#region Title Related Functions

		/// <summary>
		/// The order of steps matters: input sets MoveRatio before the mode switch reads it, and
		/// LastPosition is written at the very end. Two early returns (a game-over fall and an
		/// air-attack landing) skip UpdateUIOpacity and the LastPosition write for that frame.
		/// </summary>
		public override void Update (float time)
		{
			// The base update runs before this method reads or changes any position.
			base.Update (time);
			
			// Only the player tied to the virtual pad reads it here. Every other player skips this
			// block and keeps whatever MoveRatio it already holds.
			if (PlayerIndex == General.VirtualGamePadPlayerIndex)
			{
				GamePadState aCurrentState = General.VirtualGamePad.GetGamePadState();
									
				// Only allow walk on left thumb stick if user is not pressing the attack buttons
				if (!aCurrentState.IsButtonDown(Buttons.X) && !aCurrentState.IsButtonDown(Buttons.Y) && GetPlayerActionAvailability(PlayerActions.Walk) && General.VirtualGamePad.UseLeftStick())
				{
					// XNA thumbstick axes are in the range -1 to 1, so MoveRatio carries both
					// direction and strength. Holding X or Y freezes the last walk ratio instead
					// of updating it.
					MoveRatio = new CCPoint(aCurrentState.ThumbSticks.Left.X, aCurrentState.ThumbSticks.Left.Y);
				}
				
				// New stick statuses are built every frame, and only Direction is filled in.
				CCGameStickStatus aLeftStickStatus;
				aLeftStickStatus = new CCGameStickStatus();
				CCGameStickStatus aRightStickStatus;
				aRightStickStatus = new CCGameStickStatus();
				
				aLeftStickStatus.Direction = new CCPoint(aCurrentState.ThumbSticks.Left.X, aCurrentState.ThumbSticks.Left.Y);
				aRightStickStatus.Direction = new CCPoint(aCurrentState.ThumbSticks.Right.X, aCurrentState.ThumbSticks.Right.Y);
													
				ProcessGamePadStickUpdate(aLeftStickStatus, aRightStickStatus);

				bool aFiredAutoMobileAirAttack = false;
				
				// Use Y to jump on mobile device
				if (General.GameType == GameType.Main && MyMobileAutoAirAttackTimer > 0)
				{
					// The timer counts down by frame time and fires once. Setting it to -1 keeps
					// it from firing again, since only values above zero are ticked.
					MyMobileAutoAirAttackTimer -= time;
					
					if (MyMobileAutoAirAttackTimer <= 0)
					{
						MyMobileAutoAirAttackTimer = -1;
						aFiredAutoMobileAirAttack = true;
						
						// Y is written straight into MyButtonStates as pressed. Because
						// aFiredAutoMobileAirAttack is now true, the button update below reports
						// both X and Y as released for this frame.
						MyButtonStates[Buttons.Y] = CCGamePadButtonStatus.Pressed;
						MyButtonStates[Buttons.X] = CCGamePadButtonStatus.Released;
					}
				}
				
				// A charge attack can fire only when the countdown is used up and the meter is
				// falling. Holding X then starts and performs the charge at once, and the flag
				// turns the X press into a Y press further down.
				bool aFiredAutoChargeAttack = false;
				// Use X to charge up attack
				if (General.GameType == GameType.Main && !aFiredAutoMobileAirAttack && MyChargeAttackCountDown <= 0 && MyChargeMeterState == ChargeMeterState.Fall)
				{
					if (aCurrentState.Buttons.X == ButtonState.Pressed)
					{
						BeginChargeAttack();
						DoChargeAttack(-1);
						aFiredAutoChargeAttack = true;
					}
				}				
				
				// trigger an automatic button activity in the basic layout
				if (!aFiredAutoChargeAttack && !aFiredAutoMobileAirAttack && MyJumpTimer == -1 && General.VirtualGamePad.TraditionalGamePad && General.VirtualGamePad.TraditionalGamePadBasicLayout)
				{
					// This works only outside a jump (MyJumpTimer of -1) in the traditional basic
					// layout. The random draw must beat 90 - MyHitCount / 4: with MyHitCount 0 it
					// must exceed 90, and with MyHitCount 40 it only has to exceed 80. Higher hit
					// counts therefore make the switch from X to Y more likely.
					if (aCurrentState.Buttons.X == ButtonState.Pressed && CCRandom.Next(100) > 90 - (MyHitCount / 4))
					{
						aFiredAutoChargeAttack = true;
					}
				}
				
				// Analog triggers count as pressed at half travel or more.
				MyButtonStates[Buttons.LeftTrigger] = (aCurrentState.Triggers.Left >= 0.5f) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released;
				MyButtonStates[Buttons.RightTrigger] = (aCurrentState.Triggers.Right >= 0.5f) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released;
				
				// X is reported only when neither auto action fired. Y is reported when really
				// pressed or when the auto charge fired, but never in the frame of an auto air
				// attack.
				ProcessGamePadButtonUpdate((aCurrentState.Buttons.Back == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // Back = Back
										   (aCurrentState.Buttons.Start == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // Start = Start
										   (aCurrentState.Buttons.BigButton == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // BigButton = Guide
										   
										   (aCurrentState.Buttons.A == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // A
										   (aCurrentState.Buttons.B == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // B
										   (aCurrentState.Buttons.X == ButtonState.Pressed && !aFiredAutoChargeAttack && !aFiredAutoMobileAirAttack) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // X
										   ((aCurrentState.Buttons.Y == ButtonState.Pressed || aFiredAutoChargeAttack) && !aFiredAutoMobileAirAttack) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // Y
										   (aCurrentState.Buttons.LeftShoulder == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released, // LeftShoulder
										   (aCurrentState.Buttons.RightShoulder == ButtonState.Pressed) ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released // RightShoulder
										   );
			}	
			
			// Thrown items are updated only when at least one exists.
			if (ThrownItems.Count > 0)
			{
				UpdateThrownItems();
			}
			
			// At most one network event is handled each frame. The head event is removed and
			// disposed only when PreProcessMultiPlayerCommand returns true. Otherwise it stays at
			// the front and is tried again next frame.
			if (!Settings.IsLocalPlay() && MultiPlayerEventDatas.Count > 0)
			{
				CNMultiplayerEventData aMultiplayerEventData = MultiPlayerEventDatas [0];
				
				if (PreProcessMultiPlayerCommand(aMultiplayerEventData))
				{
					// remove first event
					if (MultiPlayerEventDatas.Count > 0)
					{
						MultiPlayerEventDatas.RemoveAt(0);
					}	
					
					aMultiplayerEventData.Dispose();
				}
			}
			
			// Pausing skips mode movement, idle timing and scoring. The jump code further down
			// does not check Paused; it is held back only by MyJumpPaused.
			if (!Paused)
			{
				switch (General.GameType)
				{
					case GameType.Main:
						
						// While collecting, all movement, charge and rope handling in the main
						// mode stops.
						if (CurrentPlayerAction != PlayerActions.Collect)
						{
							// Walking starts only once this delay has run down to zero or below.
							if (MyPlayerWalkDelayCounter > 0)
							{
								MyPlayerWalkDelayCounter -= time;
							}
							
							// A tumble already under way counts as movement, so
							// MyLastWalkPositionDiff is kept.
							bool aPlayerMoved = (CurrentPlayerAction == PlayerActions.Tumble);
							bool aProcessNetworkWalkState = false;
							
							// Only one branch wins, in this order: attack, block turning, charge
							// aim, tumble, walk, and finally a return to idle. Block turning gives
							// way to a tumble when the virtual-pad player also has a tumble ratio.
							if (CurrentPlayerAction == PlayerActions.Attack || CurrentPlayerAction == PlayerActions.JumpAttack)
							{
								UpdateAttackState(time);
							}
							else
							{
								if (MoveRatio != CCPoint.Zero && CurrentPlayerAction == PlayerActions.Block && !(PlayerIndex == General.VirtualGamePadPlayerIndex && TumbleRatio != CCPoint.Zero))
								{
									UpdateBlockDirection(MoveRatio);
								}
								else if (MoveRatio != CCPoint.Zero && MyChargeAttackState != ChargeAttackState.None && CurrentPlayerAction == PlayerActions.Idle)
								{
									UpdateChargeAttackDirection(MoveRatio);
								}
								else if (TumbleRatio != CCPoint.Zero && GetPlayerActionAvailability(PlayerActions.Tumble))
								{
									TumblePlayer(TumbleRatio.X, TumbleRatio.Y, true);
									aPlayerMoved = true;
								}
								else if (MoveRatio != CCPoint.Zero && GetPlayerActionAvailability(PlayerActions.Walk))
								{
									if (MyPlayerWalkDelayCounter <= 0)
									{
										// Only send multi player position update if ratio is changed
										if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
										{
											// A walk update is sent only when the ratio changes or
											// a run starts or stops. Holding the stick steady
											// sends nothing.
											if (MyLastMultiplayerWalkRatio != MoveRatio || PlayerMoveState == PlayerMoveState.BeginRun || PlayerMoveState == PlayerMoveState.StopRun)
											{
												MyLastMultiplayerWalkRatio = MoveRatio;
												aProcessNetworkWalkState = true;
											}
										}
										
										// Running moves 1.5 times as fast as walking. With
										// MoveSpeed 100 and time 0.016, each unit of ratio gives
										// 1.6 when walking and 2.4 when running. The third
										// WalkPlayer argument is the larger axis strength, so a
										// ratio of (0.3, -0.8) gives 0.8.
										float offsetRatio = (MoveSpeed * time * ((PlayerMoveState == PlayerMoveState.Walk) ? 1 : 1.5f));
										WalkPlayer(MoveRatio.X * offsetRatio, MoveRatio.Y * offsetRatio, 
												Math.Abs(MoveRatio.X) > Math.Abs(MoveRatio.Y) ? Math.Abs(MoveRatio.X) : Math.Abs(MoveRatio.Y), false, false, false);
										
										aPlayerMoved = true;
									}
								}
								else
								{
									// Letting go of the stick while walking returns the player to
									// idle. It also resets the move state to Walk, so the next
									// walk starts at walk speed, and a zero ratio is sent to other
									// players.
									if (CurrentPlayerAction == PlayerActions.Walk)
									{
										IdlePlayer(ItemDirections.None);
										
										PlayerMoveState = PlayerMoveState.Walk;
										
										if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
										{
											aProcessNetworkWalkState = true;
											MyLastMultiplayerWalkRatio = CCPoint.Zero;
										}
									}
								}
							}
							
							// This catches a stop that the walk branch missed, such as the stick
							// being released during an attack. It sends the zero ratio once and
							// then clears the last sent value, so it does not fire again.
							if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local && MoveRatio == CCPoint.Zero && MyLastMultiplayerWalkRatio != CCPoint.Zero)
							{
								MyLastMultiplayerWalkRatio = MoveRatio;
								aProcessNetworkWalkState = true;
							}
							
							if (aProcessNetworkWalkState)
							{
								UpdateMultiplayerWalkState();
							}
							
							// Reset walk position to zero if no movement since the relative position maybe changes (eg. being attacked)
							if (!aPlayerMoved)
							{
								MyLastWalkPositionDiff = CCPoint.Zero;
							}

							switch (MyChargeMeterState)
							{
								case ChargeMeterState.Raise:
								
									// Raising drains the countdown at 1.5 × (0.75 + 0.05 × Charge
									// ability) per second. With Charge 5 that is 1.5 per second,
									// so a full countdown of 1 runs out in about 0.67 s and starts
									// the charge attack.
									MyChargeAttackCountDown -= time * 3 / 2 * (0.75f + (MyPlayerAbilities[PlayerAbilities.Charge] * 0.05f));
								
									UpdateChargeAttackMeter();

									if (MyChargeAttackCountDown <= 0)
									{
										BeginChargeAttack();
									}
									break;

								case ChargeMeterState.Fall:
									// Falling first waits for MyChargeAttackFallCountDown to drop
									// below zero. It then refills the countdown toward 1, at 1 per
									// second, or 4 per second while a charge attack is Active.
									if (MyChargeAttackFallCountDown >= 0)
									{
										MyChargeAttackFallCountDown -= time;
									}

									if (MyChargeAttackFallCountDown < 0 && MyChargeAttackCountDown < 1)
									{
										MyChargeAttackCountDown += time * ((MyChargeAttackState == ChargeAttackState.Active) ? 4 : 1);

										// The value is capped at 1. Once it reaches 1, the `< 1`
										// test above stops any further refill.
										if (MyChargeAttackCountDown > 1)
										{
											MyChargeAttackCountDown = 1;
											UpdateChargeAttackMeter();
										}
										else if (MyChargeAttackCountDown < 1)
										{
											UpdateChargeAttackMeter();
										}
									}
								
									break;
							}
							
							// This is the rope pull. Each frame the enemy moves time × RopeSpeed
							// along the unit offset stored in the rope's UserData, which must hold
							// a CCPoint, and the rope's ScaleX shrinks by the same amount.
							if (CurrentPlayerAction == PlayerActions.Throw && MyRopeAttachedEnemy != null)
							{
								bool aCompleted = false;
								CCPoint aUnitOffset = (CCPoint)MyEnemyAttachedRope.UserData;
								
								float aOffsetRatio = time * RopeSpeed;
								
								float aNewRopeScaleX = MyEnemyAttachedRope.ScaleX;
								
								aNewRopeScaleX -= aOffsetRatio;
								
								MyRopeAttachedEnemy.Position += aUnitOffset * aOffsetRatio;
								
								MyEnemyAttachedRope.ScaleX = aNewRopeScaleX;
								
								MyRopeAttachedEnemy.UpdateDust(1);
								
								// Reaches stop in next frame, reset so that it stays still
								if ((aNewRopeScaleX - aOffsetRatio) < General.SizeConstant)
								{
									aOffsetRatio = (aNewRopeScaleX - (General.SizeConstant / 4));
									aNewRopeScaleX = General.SizeConstant / 4;
									aCompleted = true;
								}
								
								if (aCompleted)
								{
									// After the eased fly-off, the enemy's ActionEnded runs with
									// Hit, and the rope is reset straight away rather than after
									// the move.
									CNEaseSineOut aEnemyFly = new CNEaseSineOut(new CNMoveBy(aOffsetRatio / RopeSpeed, aUnitOffset * aOffsetRatio, LevelLayer, false, int.MinValue));
									CCCallFuncND aCompletedCall = new CCCallFuncND(MyRopeAttachedEnemy.ActionEnded, ItemAnimations.Hit);
									
									MyRopeAttachedEnemy.RunAction(new CCSequence(aEnemyFly, aCompletedCall));
									
									ResetThrownItemRope(MyEnemyAttachedRope);
								}
							}
						}
										
						break;
					
					case GameType.RockAvoid:
						// Only the local player turns MoveRatio into grid moves. Remote copies do
						// not move from MoveRatio here.
						if (PlayerManager == PlayerManagers.Local)
						{
							UpdateRockAvoidMove(MoveRatio);
						}
						break;
						
					case GameType.WallCrush:
						// New input is taken only while a jump is available, so a second wall jump
						// cannot start in the middle of one. A slide shadow is checked on every
						// frame of the jump.
						if (PlayerManager == PlayerManagers.Local && GetPlayerActionAvailability(PlayerActions.Jump))
						{
							UpdateWallCrushMove(MoveRatio);
						}
						
						if (CurrentPlayerAction == PlayerActions.Jump)
						{
							CheckAndCreateSlideShadow(false);
						}						
						break;
						
					// This is a simpler form of the main-mode walk, with no block, charge aim,
					// tumble, walk delay or run speed-up. Network walk updates are sent only when
					// the ratio changes.
					case GameType.DojoFight:
						
						bool aPlayerMoveDojo = false;
						bool aProcessNetworkWalkStateDojo = false;
						
						if (CurrentPlayerAction == PlayerActions.Attack || CurrentPlayerAction == PlayerActions.JumpAttack)
						{
							UpdateAttackState(time);
						}
						else
						{
							if (MoveRatio != CCPoint.Zero && GetPlayerActionAvailability(PlayerActions.Walk))
							{
								if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
								{
									 if (MyLastMultiplayerWalkRatio != MoveRatio)
									 {
										MyLastMultiplayerWalkRatio = MoveRatio;
										aProcessNetworkWalkStateDojo = true;
									 }	
								}
									
								WalkPlayer(MoveRatio.X * MoveSpeed * time, MoveRatio.Y * MoveSpeed * time, 
										Math.Abs(MoveRatio.X) > Math.Abs(MoveRatio.Y) ? Math.Abs(MoveRatio.X) : Math.Abs(MoveRatio.Y), false, false, false);
								
								aPlayerMoveDojo = true;
								
							}
							else
							{
								if (CurrentPlayerAction == PlayerActions.Walk)
								{
									IdlePlayer(ItemDirections.None);
										
									if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
									{
										aProcessNetworkWalkStateDojo = true;
										MyLastMultiplayerWalkRatio = CCPoint.Zero;
									}
								}
							}
						}
						
						if (aProcessNetworkWalkStateDojo)
						{
							UpdateMultiplayerWalkState();
						}
							
						// Reset walk position to zero if no movement since the relative position maybe changes (eg. being attacked)
						if (!aPlayerMoveDojo)
						{
							MyLastWalkPositionDiff = CCPoint.Zero;
						}
						
						break;
						
					case GameType.FlappyDragon:
						
						CCRect aFlappyMaxRect = LevelLayer.GetVisibleScreenRect();
						CCRect aFlappyPlayerRect = BoundingBox;
						
						// Rising past the top of the visible screen cuts the flap short, shows the
						// third fly frame and restarts the fall from a fresh ratio.
						if (MyIsDragonFlapping)
						{
							if (aFlappyPlayerRect.MidY > aFlappyMaxRect.MaxY)
							{
								StopAllActions();
								DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(GetDragonColorPrefix() + "Dragon_Fly_3.png");
								
								ResetDragonFallRatio();
								MyIsDragonFlapping = false;
							}
						}
						else
						{
							// The fall speeds up because the ratio grows by 2 per second. Starting
							// from a ratio of 0, after 0.5 s the ratio is 1, so with MoveSpeed 100
							// and time 0.016 that frame drops 1.6.
							MyDragonFallRatio += time * 2;
							float aFallY = time * MoveSpeed * MyDragonFallRatio;
							
							// Stop falling at the bottom
							if (aFlappyPlayerRect.MidY - aFallY < aFlappyMaxRect.MinY && CurrentPlayerAction != PlayerActions.Fall)
							{
								PositionY = aFlappyMaxRect.MinY - aFlappyPlayerRect.Size.Height / 2;
							}
							else
							{
								PositionY -= aFallY;
							}
							

							if (CurrentPlayerAction == PlayerActions.Fall && PositionY + ContentSize.Height < aFlappyMaxRect.MinY)
							{
								ShowGameOverText();
								
								// The return skips the jump, UI and LastPosition steps for this
								// frame.
								return;
							}
						}
						break;
						
					case GameType.CliffJump:
						// The cast expects the CliffJumpMiniGameAI to be registered. The `>=` test
						// depends on Playing and any later states coming after the waiting states
						// in the enum.
						CliffJumpMiniGameAI aCliffJumpAI = (CliffJumpMiniGameAI)AI.GetAIFromType(typeof(CliffJumpMiniGameAI));
						CCRect aCliffJumpMaxRect = LevelLayer.GetVisibleScreenRect();
						
						// Only allow movement after everyone is ready
						if (aCliffJumpAI.State >= CliffJumpMiniGameState.Playing && CanContinueCliffJump())
						{
							// Only a change in horizontal ratio is sent, because this mode moves
							// on X alone.
							if (!Settings.IsLocalPlay() && MyLastMultiplayerWalkRatio.X != MoveRatio.X && PlayerManager == PlayerManagers.Local)
							{
								MyLastMultiplayerWalkRatio = MoveRatio;
								UpdateMultiplayerWalkState();
							}
						
							if (MoveRatio.X != 0)
							{
								// The new X is kept between the left and right edges of the
								// visible screen.
								float aNewPositionX = RealPosition.X + MoveRatio.X * MoveSpeed * time;
							
								if (aNewPositionX < aCliffJumpMaxRect.MinX)
								{
									aNewPositionX = aCliffJumpMaxRect.MinX;
								}
								else if (aNewPositionX > aCliffJumpMaxRect.MaxX)
								{
									aNewPositionX = aCliffJumpMaxRect.MaxX;
								}
								
								RealPosition = new CCPoint(aNewPositionX, RealPosition.Y);
								
								// With FlipX true the sprite faces left. Moving right while
								// flipped, or left while not flipped, turns it around.
								if ((MoveRatio.X > 0 && FlipX) || (MoveRatio.X < 0 && !FlipX))
								{
									FlipX = !FlipX;
								}
								
								LastMoveRatio = MoveRatio;
							}
						}
	
						if (MyCliffJumpState == CliffJumpState.FreeFall)
						{
							// Free fall speeds up at 4 per second. The ground is the bottom of the
							// screen, raised by the water level when that level is positive.
							MyCliffJumpFallRatio += time * 4;
							float aFallY = time * MoveSpeed * MyCliffJumpFallRatio;
							
							float aWaterLevelRaise = aCliffJumpAI.GetRaisingWaterLevel();
							float aMinY = aCliffJumpMaxRect.MinY + ((aWaterLevelRaise > 0) ? aWaterLevelRaise : 0);

                            // Lose player if not campaign and zero energy
                            if (!Settings.IsCampaignPlay() && Energy <= 0)
                            {
                                // Moving the floor two screen heights down lets a player out of
                                // energy drop off the screen instead of landing.
                                aMinY -= aCliffJumpMaxRect.Size.Height * 2;
                            }

							// Full opacity here means the player is not inside the 2-second hit
							// window set by ProcessCliffJumpHit. Only a fully opaque player
							// reports the landing to others and takes a hit. Any player that can
							// still continue bounces up again.
							if (RealPosition.Y - aFallY < aMinY)
							{
								RealPosition = new CCPoint(RealPosition.X, aMinY);

                                if (PlayerManager == PlayerManagers.Local)
                                {
                                    if (Opacity == 255 && !Settings.IsLocalPlay())
                                    {
                                        MyMPData.Add(MultiPlayerData.CliffLanded, true);
                                    }
									
									if (Settings.IsCampaignPlay() || (!Settings.IsCampaignPlay() && Energy > 0))
									{
										CliffJumpPlayer(General.SizeConstant * 4);
									}
									
                                    if (Opacity == 255)
                                    {
                                        ProcessCliffJumpHit();
                                    }
                                }
                            }
							else
							{
								PositionY -= aFallY;
							}

                            // Lose player if not campaign and zero energy
                            if (!Settings.IsCampaignPlay() && Energy <= 0)
                            {
                                // The game ends once the sprite is fully below the bottom of the
                                // screen.
                                if (PositionY + ContentSize.Height < aCliffJumpMaxRect.MinY)
                                {
                                    if (MyCliffJumpState == CliffJumpState.Jump)
                                    {
                                        StopAllActions();
                                        MyCliffJumpState = CliffJumpState.FreeFall;
                                    }

                                    ShowGameOverText();

                                    return;
                                }
                            }
						}
						break;
						
					case GameType.BridgeRunner:
						
						// While falling, the player is moved directly without walk handling.
						// Otherwise it walks with the same 1.5 times run speed-up as the main
						// mode.
						if (MoveRatio != CCPoint.Zero)
						{
							float aBridgeOffsetRatio = (MoveSpeed * time * ((PlayerMoveState == PlayerMoveState.Walk) ? 1 : 1.5f));
							
							if (CurrentPlayerAction == PlayerActions.Fall)
							{
								Position += new CCPoint(MoveRatio.X * aBridgeOffsetRatio, MoveRatio.Y * aBridgeOffsetRatio);
							}
							else
							{
								WalkPlayer(MoveRatio.X * aBridgeOffsetRatio, MoveRatio.Y * aBridgeOffsetRatio, 
											Math.Abs(MoveRatio.X) > Math.Abs(MoveRatio.Y) ? Math.Abs(MoveRatio.X) : Math.Abs(MoveRatio.Y), true, false, false);
							}
						}
						break;
						
					case GameType.WallJump:
						break;
				}
				
				// Only reset idle time in player idle state or charge up attack
				if (CurrentPlayerAction == PlayerActions.Idle && MyChargeAttackState == ChargeAttackState.None)
				{
					MyIdleCounter -= time;
					
					if (MyIdleCounter <= 0)
					{
						PlayExtraIdle();
					}
				}
				
				// if not campaign play, increment score for normal maps
				if (Settings.IsCampaignPlay() == false)
				{
					bool aIsScoreExcludedAction = (CurrentPlayerAction == PlayerActions.Attack || CurrentPlayerAction == PlayerActions.JumpAttack || CurrentPlayerAction == PlayerActions.Tumble);

					if (!aIsScoreExcludedAction || (General.GameType == GameType.BridgeRunner && CurrentPlayerAction == PlayerActions.Fall))
					{
						if (General.GameType != GameType.DojoFight)
						{
							MyScore++;
							UpdateScoreLabel();
						}
					}
				}
			}
			
			// Jump
			if (MyJumpTimer > 0 && !MyJumpPaused)
			{
				// Jump attacks run their arc 1.25 times as fast, and MyJumpSpeed scales every
				// jump.
				float aTimeDiff = time * (CurrentPlayerAction == PlayerActions.JumpAttack ? 1.25f : 1) * MyJumpSpeed;
				float aTimeStep = aTimeDiff;
				
				
				// aTimeStep becomes the time left after this frame. If the frame would overshoot,
				// the timer is set to 0 so the landing branch runs on the next frame.
				if (MyJumpTimer < aTimeStep)
				{
					aTimeStep = MyJumpTimer;
					
					MyJumpTimer = 0;
				}
				else
				{
					aTimeStep = MyJumpTimer - aTimeStep;
				}
				
				// The previous height is taken off before the new one is added, so PositionY
				// always equals the ground Y plus the current JumpOffset.
				PositionY -= JumpOffset;
				
				// The height follows half a sine wave over General.JumpTimer. For example, with
				// JumpTimer 1 and 0.4 left, sin(0.6π) ≈ 0.95, which gives a height of about 0.95 ×
				// MoveSpeed / 4.
				float aNewJumpOffset = (float)Math.Sin((General.JumpTimer - aTimeStep) /General.JumpTimer * Math.PI) * (MoveSpeed / 4);
				
				JumpOffset = aNewJumpOffset;
				
				PositionY += JumpOffset;
				
				UpdateJumpAnimationFrame(General.JumpTimer - aTimeStep);
				
				if (MyJumpTimer > 0)
				{
					MyJumpTimer -= aTimeDiff;
				}
										
				// Order base on isometric coordinates
				int aNewOrderZ = General.ZOrderStart - (int)RealPosition.Y;
				
				if (ZOrder != aNewOrderZ)
				{
					Parent.ReorderChild(this, aNewOrderZ);
				}
				
				// Keep the enemy position in air
				if (PlayerAnimation == ItemAnimations.Attack5)
				{
					// During the air attack, the grabbed enemy is held at the player's position
					// for the whole arc.
					CNEnemySpriteBase aItemSpriteBase = (CNEnemySpriteBase)AI.GetMultiPlayerItem(MyAirAttackEnemyId);
					
					if (aItemSpriteBase != null)
					{
						aItemSpriteBase.RealPosition = RealPosition;
						
						// Change z-index depending on direction player is facing
						string aDirection = DisplayFrame.FrameKey.Substring(DisplayFrame.FrameKey.Length - 5, 1);
						
						int aItemZOrder = ZOrder;
						
						if (aDirection == "0" || aDirection == "1" || aDirection == "2" || aDirection == "7")
						{
							aItemZOrder--;
						}
						else
						{
							aItemZOrder++;
						}
						
						if (aItemSpriteBase.ZOrder != aItemZOrder)
						{
							aItemSpriteBase.Parent.ReorderChild(aItemSpriteBase, aItemZOrder);
						}
					}
					
					// Move ground effect
					MyGroundPunchEffectSprite.Position = Position + new CCPoint(0, 20);
				}
			}
			else if (MyJumpTimer == 0)
			{
				// The last height is removed and the timer set to -1, which elsewhere in this
				// method means not jumping.
				PositionY -= JumpOffset;
                JumpOffset = 0;
				
				MyJumpTimer = -1;
				
				// Air attack landing
				if (PlayerAnimation == ItemAnimations.Attack5)
				{
					StopAllActions();
					
					// The air attack landing plays the landing animation and nudges the grabbed
					// enemy one unit in the facing direction. It then attacks that enemy with 25 +
					// 5 × Strength power, so Strength 3 gives 40.
					RunAction(GetActionListFromDirection(Direction, false)[ItemAnimations.JumpAttackLanding]);
                    
					// Move enemy to front of player landing position
					CNEnemySpriteBase aItemSpriteBase = (CNEnemySpriteBase)AI.GetMultiPlayerItem(MyAirAttackEnemyId);
					
					if (aItemSpriteBase != null)
					{
						switch (Direction)
						{
							case ItemDirections.Down:
								aItemSpriteBase.RealPosition += new CCPoint(0, -1);
								break;
							case ItemDirections.DownLeft:
								aItemSpriteBase.RealPosition += new CCPoint(-1, -1);
								break;
							case ItemDirections.DownRight:
								aItemSpriteBase.RealPosition += new CCPoint(1, -1);
								break;
							case ItemDirections.Left:
								aItemSpriteBase.RealPosition += new CCPoint(-1, 0);
								break;
							case ItemDirections.NoDirection:
								break;
							case ItemDirections.None:
								break;
							case ItemDirections.Right:
								aItemSpriteBase.RealPosition += new CCPoint(1, 0);
								break;
							case ItemDirections.Up:
								aItemSpriteBase.RealPosition += new CCPoint(0, 1);
								break;
							case ItemDirections.UpLeft:
								aItemSpriteBase.RealPosition += new CCPoint(-1, 1);
								break;
							case ItemDirections.UpRight:
								aItemSpriteBase.RealPosition += new CCPoint(1, 1);
								break;
						}
						
                        MyAttackFlyOffRatio = 1;
						ProcessEnemyAttackUpdate(aItemSpriteBase, aItemSpriteBase.CurrentAction, 25 + (MyPlayerAbilities[PlayerAbilities.Strength] * 5), false);
					}
					
					ShowImpactEffect(RealPosition, true);
					
					CCFadeTo aGroundPunchEffectFade = new CCFadeTo(0.2f, 0);
					CCHide aHide = new CCHide();
					CCRemoveSelf aRemoveSelf = new CCRemoveSelf(false);
					
					// The punch effect fades out over 0.2 s, then hides and removes itself.
					MyGroundPunchEffectSprite.RunAction(new CCSequence(aGroundPunchEffectFade, aHide, aRemoveSelf));

					// The return skips UpdateUIOpacity and the LastPosition update for this frame.
					return;
				}
				else
				{
					bool aJumpOver = false;
					
					// Check jump over
					bool aIsInPlatform = false;
					// Landing on any Platform polygon rules out a jump-over, even when the spot
					// also lies inside a JumpOver polygon.
					foreach (Collision aCollisionObject in LevelLayer.Polygons[PolygonTypes.Platform])
					{
						if (aCollisionObject.IsPointInPolygon(RealPosition, aCollisionObject.CalculatedPoints.ToArray()))
						{
							aIsInPlatform = true;
							break;
						}
					}
						
					if (!aIsInPlatform)
					{
						foreach (Collision aCollisionObject in LevelLayer.Polygons[PolygonTypes.JumpOver])
						{
							// Landing inside a JumpOver polygon bounces the player straight back
							// into a jump and makes it blink. It costs 10 energy, with energy
							// never going below 0. Only the first matching polygon counts.
							if (aCollisionObject.IsPointInPolygon(RealPosition, aCollisionObject.CalculatedPoints.ToArray()))
							{
								// Player should always jump after a jump
								JumpPlayer(1f);
								
								Visible = true;
								
								CCBlink aBlink = new CCBlink(0.3f, 2);
								RunAction(aBlink);
								// deduct a bit energies when receive impact
								Energy = Energy - 10;
								if (Energy < 0)
								{
									Energy = 0;
								}
								UpdateEnergyBar();

								aJumpOver = true;

								if (Settings.PlaySound)
								{
									switch (Player)
									{
										case PlayerTypes.Ninja:
										case PlayerTypes.Samurai:
											CCSimpleAudioEngine.SharedEngine.PlayEffect(PlayerSoundPrefix + "Pain1");
											break;
									}
								}
								
								break;
							}
						}
					}
					
					if (!aJumpOver)
					{
						// A jump attack landing shows an impact effect only when something was
						// hit, and a larger one when more than one item was hit.
						if (CurrentPlayerAction == PlayerActions.JumpAttack)
						{
							StopAllActions();
							
							RunAction(GetActionListFromDirection(Direction, false)[ItemAnimations.JumpAttackLanding]);
							
							if (HitItems.Count > 0)
							{
								ShowImpactEffect(RealPosition, (HitItems.Count > 1));
							}
						}
						else
						{
							if (!Paused)
							{
								ActionEnded(this, PlayerAnimation);
							}
						}
						
						if (Settings.PlaySound)
						{
							if (CurrentPlayerAction == PlayerActions.JumpAttack)
							{
								CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwing4");
							}
							else
							{
								CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerLand");
							}
						}
					}
				}
			}
			
			UpdateUIOpacity();
			
			// set last position to detect collision next time
			LastPosition = RealPosition;
		}
		
		#endregion
		
		#region Cliff Jump Related
		
		/// <summary>
		/// Full opacity marks the end of the hit window, which the cliff jump landing code checks
		/// for.
		/// </summary>
		private void ChangePlayerHitState()
		{
			Opacity = 255;
		}
		
		/// <summary>
		/// In campaign play this is always true. Otherwise it needs energy above zero.
		/// </summary>
		public bool CanContinueCliffJump()
		{
            return Settings.IsCampaignPlay() || (!Settings.IsCampaignPlay() && Energy > 0);
		}
		
		public void ProcessCliffJumpHit()
		{
		
			CreateAttackHitAnimation(RealPosition + new CCPoint(0, General.SizeConstant / 2), ZOrder, 0, 1, true);
			
			// Harder settings lower the loss: a DifficultyRatio of 0.5 gives 35 - 5 = 30. Energy
			// drops to 0 only when the loss is larger than the remaining energy and no lives are
			// left. With lives left, the plain subtraction can push energy below 0.
			int aEnergyLose = 35 - (int)(Settings.DifficultyRatio * 10);
			
			Energy = ((aEnergyLose > Energy && MyLifeCount == 0) ? 0 : Energy - aEnergyLose);
			
			AnimateAttackHitUI();
			
			// Vibrate GamePad for attack
			if (PlayerManager == PlayerManagers.Local && Settings.VibrateGamePad)
			{
				VibrateGamePad(0.5f, 0.5f, 0.25f);
			}
			
			// Half opacity marks the 2-second hit window. The restore is run on GroundLayer rather
			// than on this sprite, so the StopAllActions call below does not cancel it.
			Opacity = 128;
			
			CCDelayTime aDelay = new CCDelayTime(2);
			CCCallFunc aCallChangePlayerHitState = new CCCallFunc(ChangePlayerHitState);

			LevelLayer.GroundLayer.RunAction(new CCSequence(aDelay, aCallChangePlayerHitState));
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
			}
			
			if (Energy <= 0)
			{
				// With no energy left, the player drops into free fall, and Update then carries it
				// off the screen.
				StopAllActions();
				MyCliffJumpState = CliffJumpState.FreeFall;
			}
		}
		
		#endregion
		
		#region Rock Avoid Related
		
		/// <summary>
		/// A tumble is started only when a tumble is available and MoveRatio is non-zero.
		/// </summary>
		private void UpdateRockAvoidMove(CCPoint moveRatio)
		{
			if (moveRatio != CCPoint.Zero && GetPlayerActionAvailability(PlayerActions.Tumble))
			{
				// The horizontal axis wins over the vertical one, so a ratio of (0.6, 0.8) becomes
				// Right. Only a zero X uses Y.
				ItemDirections aDirection = ItemDirections.None;
			
				if (moveRatio.X > 0)
				{
					aDirection = ItemDirections.Right;
				}
				else if (moveRatio.X < 0)
				{
					aDirection = ItemDirections.Left;
				}
				else if (moveRatio.Y > 0)
				{
					aDirection = ItemDirections.Up;
				}
				else if (moveRatio.Y < 0)
				{
					aDirection = ItemDirections.Down;
				}
			
				// process multiplayer tile check
				CCPoint aGridPosition = ((RockAvoidMiniGameAI)AI.GetAIFromType(typeof(RockAvoidMiniGameAI))).GetPlayerCellPoint(GetPlayerId ());
			
				// Better check on item direction before applying command
				if (((RockAvoidMiniGameAI)AI.GetAIFromType(typeof(RockAvoidMiniGameAI))).CheckPlayerMove(GetPlayerId (), aDirection))
				{
					// Each tumble is given the cell width or height divided by TumbleSpeed as its
					// X or Y ratio, signed by the direction.
					switch (aDirection)
					{
						case ItemDirections.Right:
							TumblePlayer(RockAvoidMiniGameAI.CellSize.Width / TumbleSpeed, 0, true, false);
							break;
						case ItemDirections.Left:
							TumblePlayer(-(RockAvoidMiniGameAI.CellSize.Width / TumbleSpeed), 0, true, false);
							break;
						case ItemDirections.Up:
							TumblePlayer(0, RockAvoidMiniGameAI.CellSize.Height / TumbleSpeed, true, false);
							break;
						case ItemDirections.Down:
							TumblePlayer(0, -(RockAvoidMiniGameAI.CellSize.Height / TumbleSpeed), true, false);
							break;
					}
			
					// Send player and possible object movement
					if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
					{
						MyMPData.Add(MultiPlayerData.RockAvoidPlayerRatioX, moveRatio.X);
						MyMPData.Add(MultiPlayerData.RockAvoidPlayerRatioY, moveRatio.Y);
			
						MyMPData.Add(MultiPlayerData.RockAvoidPlayerOriginGridX, (int)aGridPosition.X);
						MyMPData.Add(MultiPlayerData.RockAvoidPlayerOriginGridY, (int)aGridPosition.Y);
			
						SendMultiPlayerData(MultiPlayerCommand.RockAvoidPlayerMove, true, false);
					}
				}
			}
		}
		
		#endregion
		
		#region Wall Crush and Wall Jump Mini Game Related
		
		private void UpdateWallCrushMove(CCPoint moveRatio)
		{
			// Only horizontal input counts. Moves are ignored until the mini game reaches Playing.
			if (moveRatio.X != 0)
			{
				WallCrushMiniGameAI aAI = (WallCrushMiniGameAI)AI.GetAIFromType(typeof(WallCrushMiniGameAI));
			
				if (aAI.State != WallCrushMiniGameAI.WallCrushMiniGameState.Playing)
				{
					return;
				}
			
				ItemDirections aDirection = ItemDirections.None;
			
				if (moveRatio.X > 0)
				{
					aDirection = ItemDirections.Right;
				}
				else if (moveRatio.X < 0)
				{
					aDirection = ItemDirections.Left;
				}
				
				// The position index is taken before CheckPlayerMove, and this is the value sent
				// to other players.
				int aOldPlayerPosition = aAI.GetPlayerPosition(this);
			
				// The AI returns the target position, which equals the current Position when the
				// move is not allowed.
				CCPoint aNewPosition = aAI.CheckPlayerMove(this, aDirection);
				
				// If we got new position, jump to position
				if (aNewPosition != Position)
				{
					StopAllActions();
	
					SetDirection(GetDirectionFromRatio(aNewPosition - Position, false));
					
					CurrentPlayerAction = PlayerActions.Jump;
					// The jump takes a quarter of General.JumpTimer, and WallCrushJumpEnded runs
					// when it finishes.
					CCMoveBy aPlayerMove = new CCMoveBy(General.JumpTimer * 0.25f, aNewPosition - Position);
					CCCallFunc aAIWallCrushJumpEnded = new CCCallFunc(WallCrushJumpEnded);
					CCSequence aSequence = new CCSequence(aPlayerMove, aAIWallCrushJumpEnded);
					RunAction(aSequence);
						
					// A slide shadow is requested for this jump, and clearing the last shadow
					// position starts the trail fresh.
					MyShouldCreateSlideShadow = true;
					MyLastSlideShadowPosition = CCPoint.Zero;
					
					// Play jump sound
					if (Settings.PlaySound)
					{
						CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerJump");
					}
				}
				else
				{
					MyShouldCreateSlideShadow = false;
				}
			
				// Sync mp positions
				if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
				{
					MyMPData.Add(MultiPlayerData.WallCrushPlayerPosition, aOldPlayerPosition);
					MyMPData.Add(MultiPlayerData.WallCrushPlayerRatioX, moveRatio.X);
					MyMPData.Add(MultiPlayerData.WallCrushPlayerRatioY, moveRatio.Y);
					SendMultiPlayerData(MultiPlayerCommand.WallCrushPlayerJump, true);
				}
			}
		}
		
		#endregion
	}
}
