/*
 * Reacts to the player sprite being struck by enemies or thrown items, runs recovery, life loss
 * and death, and turns keyboard and gamepad input into movement and button handling. Both hit
 * paths stop running actions, cancel charge attacks and ropes, lower Energy and queue
 * EnemyHitAnimationEnded at the end of an action sequence. That callback either knocks an emptied
 * player down, or, after a fall, spends a life, refills energy or starts the death path. Keyboard
 * polling builds button statuses and feeds the same d-pad and button processing that gamepad
 * callbacks use. MyButtonStates keeps the previous d-pad state so that shop navigation reacts only
 * to fresh presses.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Input;

using CocosDenshion;

using Cocos2D;

namespace SyteVik
{
	public partial class CNPlayerSprite: CNItemSpriteBase
	{
		/// <summary>
		/// Takes a melee hit or a blocked blow from an enemy. The combo state is reset on either
		/// outcome, but only a non-block action costs energy. shouldFall chooses between a
		/// knock-down and a short flinch.
		/// </summary>
		public void AnimateEnemyHit(PlayerActions playerAction, ItemDirections enemyFacingDirection, int energy, bool shouldFall = true)
		{
			StopAllActions();
			
			// A combo counter that is still showing switches to the break text and replays its
			// fade at double speed. It runs a copy of the stored sequence so the template can be
			// reused. It starts fully transparent when the portrait is opaque, otherwise at half
			// opacity (128).
			if(MyHitCount > 0 && MyHitCountLabel.Visible)
			{
				MyHitCountLabel.StopAllActions();
				
				MyHitCountLabel.Text = Translation.Sentences[SentenceDefinitions.Break];
				
				// The label sits 20 units higher for any Settings.Language value ordered after
				// Greek.
				MyHitCountLabel.Position = new CCPoint(MyPortraitSprite.PositionX - 8f, MyChargeAttackMeterBackgroundSprite.PositionY - 35f + (Settings.Language > Languages.Greek ? 20 : 0));
				
				if(MyPortraitSprite.Opacity == 255)
				{
					MyHitCountLabel.Opacity = 0;
					MyHitCountLabel.RunAction(new CCSpeed((CCSequence)MyHitStateAnimation.Copy(), 2f));
				}
				else
				{
					MyHitCountLabel.Opacity = 128;
					MyHitCountLabel.RunAction(new CCSpeed((CCSequence)MyHitStateAnimation2.Copy(), 2f));
				}
			}
			
			// Any hit or block ends the current combo: the count returns to zero, the chain
			// restarts at the first attack and the attack history is emptied.
			MyHitCount = 0;
			
			NextAttack = 1;
			
			MyRecentAttacks.Clear();
			
			// -1 marks that no charge loop sound is playing, so resetting it here keeps the effect
			// from being stopped a second time.
			if(MyChargeAttackLoopSoundId > -1)
			{
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyChargeAttackLoopSoundId);
				
				MyChargeAttackLoopSoundId = -1;
			}
			
			// Facing is set before any animation is chosen, because every animation below is
			// looked up by Direction.
			Direction = enemyFacingDirection;
			
			// A block costs no energy. With shouldFall the guard is broken: the hit animation
			// plays, then after 0.15 s EnemyHitAnimationEnded runs. Without it, only the block
			// pose plays and CurrentPlayerAction is left unchanged.
			if(playerAction == PlayerActions.Block)//block
			{
				if(shouldFall)
				{
					CCDelayTime t = new CCDelayTime(.15f);
					
					CCCallFunc f = new CCCallFunc(EnemyHitAnimationEnded);
					
					RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Hit], t, f));
					
					CurrentPlayerAction = PlayerActions.Hit;
				}
				else
				{
					RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Block]);
				}
				
				MyPortraitSprite.StopAllActions();
				
				MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Attack]);

				if(Settings.PlaySound)
				{
					switch(Player)
					{
						case PlayerTypes.Ninja:
						case PlayerTypes.Daiki:
							CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordBlock");
							break;
						case PlayerTypes.Reina:
						case PlayerTypes.Tarou:
							CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchBlock");
							break;
					}
				}
			}
			else//hit
			{
				// Damage is scaled by 1.2 minus 0.04 per Endurance point and truncated to an int.
				// Energy 10 at Endurance 0 costs 12. At Endurance 5 it costs 10. Energy 7 at
				// Endurance 3 gives 7 × 1.08 = 7.56, which costs 7.
				Energy -= (int)(energy * (1.2f - (MyPlayerAbilities[PlayerAbilities.Endurance] * 0.04f)));
				
				if(Energy < 0)//we are not allowing negative values so that the bar does not exceed the empty part
				{
					Energy = 0;
				}
				
				// Being hit cancels a charge attack in progress and hides its effect sprite. A
				// local player with vibration enabled also has the rumble stopped.
				if(MyChargeAttackState != ChargeAttackState.None)
				{
					MyChargeAttackState = ChargeAttackState.None;
					
					MyChargeAttackSprite.StopAction(MyChargeAttackAction);
					
					MyChargeAttackSprite.Visible = false;
					
					if(PlayerManager == PlayerManagers.Local && Settings.VibrateGamePad)
					{
						StopVibration();
					}
				}
				
				// The charge meter is emptied and its countdown restored to 1 before the meter is
				// redrawn.
				MyChargeMeterState = ChargeMeterState.None;
				
				MyChargeAttackCountDown = 1f;
				
				UpdateChargeAttackMeter();
				
				// Any rope link to an enemy or a roped thrown item is cut by the hit.
				CheckAndRemoveRope();
				
				// A knock-down plays the fall animation and waits 0.25 s before the callback. The
				// shadow is hidden while the body is down and is shown again when
				// EnemyHitAnimationEnded stands the player up.
				if(shouldFall)
				{
					CCDelayTime t = new CCDelayTime(.25f);
					
					CCCallFunc f = new CCCallFunc(EnemyHitAnimationEnded);
					
					RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Fall], t, f));
					
					CurrentPlayerAction = PlayerActions.Fall;
					
					ShadowSprite.Opacity = 0;
					
					if(Settings.PlaySound)
					{
						CCSimpleAudioEngine.SharedEngine.PlayEffect("BodyFall");
					}
				}
				else
				{
					CCDelayTime t = new CCDelayTime(.15f);
					
					CCCallFunc f = new CCCallFunc(EnemyHitAnimationEnded);
					
					RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Hit], t, f));
					
					CurrentPlayerAction = PlayerActions.Hit;
				}
				
				// Portrait, energy bar and pain sound are updated only on the damaging branch.
				AnimateAttackHitUI();
			}
			
			// Rumble runs at full strength for a knock-down and at half for a flinch, on the block
			// branch as well as the hit branch.
			if(Settings.VibrateGamePad && PlayerManager == PlayerManagers.Local)
			{
				VibrateGamePad(shouldFall ? 1f : .5f, shouldFall ? 1f : .5f);
			}
			
			// In online play, a remotely controlled sprite has its movement and tumble ratios
			// cleared and its move state set back to Walk. This stops it from continuing to move
			// on the last ratios after the hit.
			if(!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Remote)
			{
				MoveRatio = CCPoint.Zero;
				
				PlayerMoveState = PlayerMoveState.Walk;
				
				TumbleRatio = CCPoint.Zero;
			}
		}
		
		/// <summary>
		/// Player indices at or above General.KeyboardPlayerIndex have no gamepad, so nothing
		/// happens for them. The timer that calls StopVibration runs on MyNameLabel rather than on
		/// this sprite, so the StopAllActions calls in the hit methods cannot cancel it.
		/// </summary>
		public void VibrateGamePad(float leftMotor = .5f, float rightMotor = .5f, float duration = .25f)
		{
			if(PlayerIndex >= General.KeyboardPlayerIndex)
			{
				return;
			}
			
			GamePad.SetVibration((PlayerIndex)PlayerIndex, leftMotor, rightMotor);
			
			CCDelayTime t = new CCDelayTime(duration);
			
			CCCallFunc f = new CCCallFunc(StopVibration);
			
			MyNameLabel.RunAction(new CCSequence(t, f));
		}
		
		/// <summary>
		/// Uses the same keyboard-index guard and zeroes both motors.
		/// </summary>
		public void StopVibration()
		{
			if(PlayerIndex >= General.KeyboardPlayerIndex)
			{
				return;
			}
			
			GamePad.SetVibration((PlayerIndex)PlayerIndex, 0f, 0f);
		}
		
		/// <summary>
		/// Shows the hurt portrait, redraws the energy bar and sometimes plays a pain sound. A
		/// fresh CCFastRandom is seeded on each call, and Next(100) &gt; 50 passes for 51 to 99,
		/// which is 49 of the 100 values. Player types outside the four listed stay silent.
		/// </summary>
		public void AnimateAttackHitUI()
		{
			MyPortraitSprite.StopAllActions();
			
			MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Hit]);
			
			UpdateEnergyBar();
			
			if(Settings.PlaySound && new CCFastRandom((int)General.GetRandomSeed()).Next(100) > 50)
			{
				switch(Player)
				{
					case PlayerTypes.Ninja:
					case PlayerTypes.Reina:
					case PlayerTypes.Tarou:
					case PlayerTypes.Daiki:
						CCSimpleAudioEngine.SharedEngine.PlayEffect(PlayerSoundPrefix + "Pain1");
						break;
				}
			}
		}
		
		/// <summary>
		/// Decides how a thrown item affects the player without changing any state. While airborne
		/// (Jump, JumpAttack, or MyJumpTimer not -1) it returns None, so the item misses. It
		/// returns Block only when the player is blocking and canBlock is true, and Hit otherwise.
		/// </summary>
		public PlayerActions CheckThrownItemHit(bool canBlock = true)
		{
			switch(CurrentPlayerAction)
			{
				case PlayerActions.JumpAttack:
				case PlayerActions.Jump:
					return PlayerActions.None;
			}
			
			if(MyJumpTimer != -1)
			{
				return PlayerActions.None;
			}
			
			if(CurrentPlayerAction == PlayerActions.Block && canBlock)
			{
				return PlayerActions.Block;
			}
			else
			{
				return PlayerActions.Hit;
			}
		}
		
		/// <summary>
		/// Thrown-item counterpart of AnimateEnemyHit. Damage is a flat energy value (default 5)
		/// with no Endurance scaling, and a hit never knocks the player down. Only the block branch
		/// turns the sprite toward direction; a hit plays in the current facing. The combo counter
		/// is left untouched.
		/// </summary>
		public void AnimateThrownItemHit(PlayerActions playerAction, ItemDirections direction, int energy = 5, bool canBlock = true)
		{
			StopAllActions();
			
			if(MyChargeAttackLoopSoundId > -1)
			{
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyChargeAttackLoopSoundId);
				
				MyChargeAttackLoopSoundId = -1;
			}
			
			if(playerAction == PlayerActions.Block && canBlock)
			{
				Direction = direction;
				
				RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Block]);
				
				MyPortraitSprite.StopAllActions();
				
				MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Attack]);
				
				if(Settings.PlaySound)
				{
					switch(Player)
					{
						case PlayerTypes.Ninja:
						case PlayerTypes.Daiki:
							CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordBlock");
							break;
						case PlayerTypes.Reina:
						case PlayerTypes.Tarou:
							CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchBlock");
							break;
					}
				}
			}
			else
			{
				Energy -= energy;//we are not allowing negative values so that the bar does not exceed the empty part
				
				// Energy is clamped at zero.
				if(Energy <= 0)
				{
					Energy = 0;
				}
				
				if(MyChargeAttackState != ChargeAttackState.None)
				{
					MyChargeAttackState = ChargeAttackState.None;
					
					MyChargeAttackSprite.StopAction(MyChargeAttackAction);
					
					MyChargeAttackSprite.Visible = false;
					
					if(PlayerManager == PlayerManagers.Local && Settings.VibrateGamePad)
					{
						StopVibration();
					}
				}
				
				MyChargeMeterState = ChargeMeterState.None;
				
				MyChargeAttackCountDown = 1f;
				
				UpdateChargeAttackMeter();
				
				CheckAndRemoveRope();
				
				// The hit always plays a flinch and then calls EnemyHitAnimationEnded after 0.15
				// s.
				CCDelayTime t = new CCDelayTime(.15f);
				
				CCCallFunc f = new CCCallFunc(EnemyHitAnimationEnded);
				
				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Hit], t, f));
				
				CurrentPlayerAction = PlayerActions.Hit;

				// Repeats the portrait, energy bar and 49-in-100 pain sound steps of
				// AnimateAttackHitUI.
				MyPortraitSprite.StopAllActions();
				
				MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Hit]);
				
				UpdateEnergyBar();
				
				if(Settings.PlaySound && new CCFastRandom((int)General.GetRandomSeed()).Next(100) > 50)
				{
					switch(Player)
					{
						case PlayerTypes.Ninja:
						case PlayerTypes.Reina:
						case PlayerTypes.Tarou:
						case PlayerTypes.Daiki:
							CCSimpleAudioEngine.SharedEngine.PlayEffect(PlayerSoundPrefix + "Pain1");
							break;
					}
				}
			}
			
			if(PlayerManager == PlayerManagers.Local && Settings.VibrateGamePad)
			{
				VibrateGamePad(.5f, .5f);
			}
		}
		
		/// <summary>
		/// Parameterless overload so CCCallFunc can call it; it counts as a local call.
		/// </summary>
		public void EnemyHitAnimationEnded()
		{
			EnemyHitAnimationEnded(false);
		}
		
		/// <summary>
		/// Runs at the end of every hit or fall sequence and may queue itself again. Operator
		/// precedence reads the condition as: Energy empty, not already in Fall, and (local player
		/// or remoteCall). Trace: a flinch leaves Energy at 0, so this branch plays fall, a 0.25 s
		/// pause and six blinks over 1 s, sets Fall and calls back. On that second call
		/// CurrentPlayerAction is Fall, so the else branch spends a life.
		/// </summary>
		public void EnemyHitAnimationEnded(bool remoteCall)
		{
			if(MySpecialAttackRunning)
			{
				MySpecialAttackRunning = false;
			}
			
			if(Energy <= 0 && CurrentPlayerAction != PlayerActions.Fall && PlayerManager == PlayerManagers.Local | remoteCall)
			{
				Energy = 0;
				
				CCDelayTime dt = new CCDelayTime(.25f);
				
				CCBlink b = new CCBlink(1f, 6);
				
				CCCallFunc f = new CCCallFunc(EnemyHitAnimationEnded);
				
				RunAction(new CCSequence(new CCFiniteTimeAction[] { (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Fall], dt, b, f }));
				
				CurrentPlayerAction = PlayerActions.Fall;
				
				ShadowSprite.Opacity = 0;
				
				if(Settings.PlaySound)
				{
					CCSimpleAudioEngine.SharedEngine.PlayEffect("BodyFall");
				}
				
				// Only a local call in online play sends the fall through SendMultiPlayerData; a
				// call made with remoteCall true does not send it again.
				if(!Settings.IsLocalPlay() && !remoteCall)
				{
					SendMultiPlayerData(ProtocolDefinitions.EnemyCallFunnction, true);
				}
			}
			else
			{
				// After a fall with Energy at exactly 0, one life is spent. With MyLifeCount at 0
				// it drops to -1 and the death path starts. With 1 it drops to 0 and Energy
				// refills to MyFullEnergy. A fall that left energy, and any revival, then restore
				// the shadow and play the stand animation, which ends in ActionEnded.
				if(CurrentPlayerAction == PlayerActions.Fall)
				{
					if(Energy == 0)
					{
						MyLifeCount--;
						
						if(MyLifeCount < 0)
						{
							ProcessPlayerDeath();
							
							return;
						}
						else
						{
							Energy = MyFullEnergy;
							
							UpdateEnergyBar();
							
							UpdateLifeLabel();
						}
					}
					
					ShadowSprite.Opacity = 255;
					
					CCCallFuncND f = new CCCallFuncND(ActionEnded, ItemAnimations.Stand);
					
					RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Stand], f));
				}
				else
				{
					// A flinch that left energy goes straight back to idle.
					IdlePlayer();
				}
			}
		}
		
		/// <summary>
		/// Marks the player dead and starts the soul animation. Part 2 runs immediately only for
		/// player indices above General.VirtualGamePadPlayerIndex, or for lower indices when
		/// AdManager has no rewarded video. In any other case it is not called from here.
		/// </summary>
		private void ProcessPlayerDeath()
		{
			CurrentPlayerAction = PlayerActions.Death;
			
			RunReleaseSoulAnimation();
			
			if(PlayerIndex > General.VirtualGamePadPlayerIndex || (PlayerIndex <= General.VirtualGamePadPlayerIndex && !AdManager.Instance.HasRewardedVideo))
			{
				ProcessPlayerDeathPart2();
			}
		}
		
		/// <summary>
		/// When this player is out of the game, the RockAvoid or WallCrush mini-game AI first
		/// removes the player, then the level checks whether the game is over. Otherwise the
		/// enemies assigned to this player are released.
		/// </summary>
		private void ProcessPlayerDeathPart2()
		{
			if(IsGameOverForPlayer())
			{
				switch(General.GameType)
				{
					case GameType.RockAvoid:
						((RockAvoidMiniGameAI)AI.GetAIFromType(typeof(RockAvoidMiniGameAI))).RemovePlayerFromGame(GetPlayerId());
						break;
					case GameType.WallCrush:
						((WallCrushMiniGameAI)AI.GetAIFromType(typeof(WallCrushMiniGameAI))).RemovePlayerPosition(this);
						break;
				}

				LevelLayer.CheckGameOver();
			}
			else
			{
				FreeAssignedEnemies();	
			}
		}
		
		/// <summary>
		/// With an enemy tied to the player, that enemy's action is ended as a hit and the rope is
		/// reset. Otherwise only the first thrown item that carries a rope has it removed, and
		/// MySkipNextThrow is set.
		/// </summary>
		private void CheckAndRemoveRope()
		{
			if(MyRopeAttachedEnemy != null)
			{
				MyRopeAttachedEnemy.ActionEnded(MyRopeAttachedEnemy, ItemAnimations.Hit);
				
				ResetThrownItemRope(MyEnemyAttachedRope);
			}
			else
			{
				foreach(CNThrowItem item in ThrownItems)
				{
					if(item.HasRope)
					{
						RemoveThrownItemRope(item);
						
						MySkipNextThrow = true;
						
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Decides whether nextAction may start from the current state, with rules checked in
		/// order. An active charge attack allows only Block. Throw needs Walk or Idle. Collect
		/// allows Idle or Walk, a fall in BridgeRunner, and any state in the three listed
		/// mini-games. Last comes the per-action table, where break means allowed: Block followed
		/// by Tumble returns true, while Attack allows only Block and only on the ground
		/// (JumpOffset 0).
		/// </summary>
		public bool GetPlayerActionAvailability(PlayerActions nextAction)
		{
			if(MyChargeAttackState != ChargeAttackState.None && nextAction != PlayerActions.Block)
			{
				return false;
			}
			
			if(nextAction == PlayerActions.Throw)
			{
				return (CurrentPlayerAction == PlayerActions.Walk || CurrentPlayerAction == PlayerActions.Idle) && MyChargeAttackState == ChargeAttackState.None ? true : false;
			}
			
			if(nextAction == PlayerActions.Collect)
			{
				return (CurrentPlayerAction == PlayerActions.Idle || CurrentPlayerAction == PlayerActions.Walk || (General.GameType == GameType.BridgeRunner && CurrentPlayerAction == PlayerActions.Fall) || General.GameType == GameType.FlappyDragon || General.GameType == GameType.CliffJump || General.GameType == GameType.WallJump) ? true : false;
			}
			
			switch(CurrentPlayerAction)
			{
				case PlayerActions.Attack:
					return nextAction == PlayerActions.Block && JumpOffset == 0f;
				case PlayerActions.JumpAttack:
				case PlayerActions.Tumble:
				case PlayerActions.Throw:
				case PlayerActions.Hit:
				case PlayerActions.Fall:
				case PlayerActions.Death:
				case PlayerActions.SpecialAttack:
					return false;
				case PlayerActions.Block:
					if(nextAction == PlayerActions.Block)
					{
						return true;
					}
					else if(nextAction == PlayerActions.Tumble)
					{
						break;
					}
					
					return false;
				case PlayerActions.Jump:
					if(nextAction == PlayerActions.Walk || nextAction == PlayerActions.JumpAttack)
					{
						break;
					}
					
					return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Scrubs the jump animation to a given time instead of letting it play. It runs the
		/// action, sets its frame with Update(time) and stops it again. The shadow stays at ground
		/// level and shrinks with height: with MoveSpeed 8, at JumpOffset 0 the scale is 1, at 1 it
		/// is 0.75, and at 2 it is 0.5.
		/// </summary>
		private void UpdateJumpAnimationFrame(float time)
		{
			if(CurrentPlayerAction == PlayerActions.Jump)
			{
				CCAnimate animate = (CCAnimate)GetActionListFromDirection(Direction, false)[ItemAnimations.Jump];
				
				RunAction(animate);
				
				animate.Update(time);
				
				StopAction(animate);
			}
			
			ShadowSprite.Position = new CCPoint(PositionX, PositionY - JumpOffset + MyPlayerAnchorDiff.Y);
			
			ShadowSprite.Scale = ((MoveSpeed / 4 - JumpOffset) / (MoveSpeed / 4)) * 0.5f + 0.5f;
		}
		
		/// <summary>
		/// Leaves an afterimage each time the sprite has moved more than half General.SizeConstant
		/// since the last one. The afterimage is a copy of the current frame at opacity 96,
		/// optionally tinted grey. It fades out over 0.25 s, tinting to black at the same time when
		/// shouldTint is set, then removes itself. Dust is added except during a jump attack.
		/// </summary>
		private void CheckAndCreateSlideShadow(bool canShowDust = true, bool shouldTint = true)
		{
			if(MyShouldCreateSlideShadow && CCPoint.Distance(MyLastSlideShadowPosition, RealPosition) > (General.SizeConstant / 2f))
			{
				CCSprite s = new CCSprite(DisplayFrame);
				
				s.AnchorPoint = AnchorPoint;
				
				s.FlipX = FlipX;
				s.FlipY = FlipY;
				
				s.Position = Position;

				s.Opacity = 96;
				
				if(shouldTint)
				{
					s.Color = new CCColor3B(128, 128, 128);
				}
				
				Parent.AddChild(s, ZOrder);
				
				CCFadeTo f = new CCFadeTo(0.25f, 0);
				
				CCRemoveSelf r = new CCRemoveSelf(true);
				
				CCSequence q = null;
				
				if(shouldTint)
				{
					CCTintTo tt = new CCTintTo(0.25f, 0, 0, 0);

					q = new CCSequence(new CCSpawn(f, tt), r);
				}
				else
				{
					q = new CCSequence(f, r);
				}
				
				s.RunAction(q);
				
				MyLastSlideShadowPosition = RealPosition;
				
				if(CurrentPlayerAction != PlayerActions.JumpAttack && canShowDust)
				{
					UpdateDust(1f);
				}
			}
		}
		
		/// <summary>
		/// Only the keyboard player reads input here. A held key becomes status value 0 and a free
		/// key becomes 1.
		/// </summary>
		public override void KeyboardCurrentState(KeyboardState currentState)
		{
			base.KeyboardCurrentState(currentState);
			
			if(PlayerIndex != General.KeyboardPlayerIndex)
			{
				return;
			}
			
			// On the continue prompt (dead, continues left, soul sprite flagged through its
			// UserData), only Enter and Back are read. They are passed in the two slots that
			// normally carry the O and P keys, and nothing else is processed.
			if(MyContinueCount > 0 && CurrentPlayerAction == PlayerActions.Death && MySoulSprite != null && (bool)MySoulSprite.UserData)
			{
				CCGamePadButtonStatus m = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Enter) ? 0 : 1);

				CCGamePadButtonStatus l = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Back) ? 0 : 1);
				
				ProcessGamePadButtonUpdate(CCGamePadButtonStatus.NotApplicable, CCGamePadButtonStatus.NotApplicable, CCGamePadButtonStatus.NotApplicable, m, l, CCGamePadButtonStatus.NotApplicable, CCGamePadButtonStatus.NotApplicable, CCGamePadButtonStatus.NotApplicable, CCGamePadButtonStatus.NotApplicable);
				
				return;
			}

			CCGamePadButtonStatus leftButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A) ? 0 : 1);
			CCGamePadButtonStatus rightButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D) ? 0 : 1);
			CCGamePadButtonStatus upButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.W) ? 0 : 1);
			CCGamePadButtonStatus downButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.S) ? 0 : 1);
			
			// Holding U sends WASD as an analog stick; otherwise WASD acts as a d-pad, with J as
			// sprint.
			bool keyboardDPad = currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.U) ? false : true;

			CCGamePadButtonStatus backButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.H) ? 0 : 1);
			CCGamePadButtonStatus startButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Enter) ? 0 : 1);
			
			CCGamePadButtonStatus sprintButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.J) ? 0 : 1);

			CCGamePadButtonStatus aButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.O) ? 0 : 1);
			CCGamePadButtonStatus bButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.P) ? 0 : 1);
			CCGamePadButtonStatus xButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.L) ? 0 : 1);
			CCGamePadButtonStatus yButton = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Space) ? 0 : 1);

			CCGamePadButtonStatus leftShoulder = (CCGamePadButtonStatus)(currentState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.I) ? 0 : 1);

			// Both ratios are cleared on every poll so that they reflect only the keys held now.
			MoveRatio = CCPoint.Zero;
			
			TumbleRatio = CCPoint.Zero;

			if(keyboardDPad == false)
			{
				CCGameStickStatus defaultStatus = new CCGameStickStatus();
				
				CCGameStickStatus newStatus = new CCGameStickStatus();
				
				float speedRatio = 1;
				
				// Diagonals are scaled to 0.75 per axis. Left takes priority over right and down
				// over up, so A+W gives (-0.75, 0.75).
				if(upButton == CCGamePadButtonStatus.Pressed || downButton == CCGamePadButtonStatus.Pressed)
				{
					if(leftButton == CCGamePadButtonStatus.Pressed || rightButton == CCGamePadButtonStatus.Pressed)
					{
						speedRatio = 0.75f;
					}
				}
				
				newStatus.Direction = new CCPoint(leftButton == CCGamePadButtonStatus.Pressed ? -speedRatio : rightButton == CCGamePadButtonStatus.Pressed ? speedRatio : 0, downButton == CCGamePadButtonStatus.Pressed ? -speedRatio : upButton == CCGamePadButtonStatus.Pressed ? speedRatio : 0);

				ProcessGamePadStickUpdate(defaultStatus, newStatus);
			}
			else
			{
				ProcessGamePadDPadUpdate(leftButton, upButton, rightButton, downButton, sprintButton);
			}

			ProcessGamePadButtonUpdate(backButton, startButton, CCGamePadButtonStatus.NotApplicable, aButton, bButton, xButton, yButton, leftShoulder, CCGamePadButtonStatus.NotApplicable);
			
			// The whole keyboard state is kept in MyKeyboardState.
			MyKeyboardState = currentState;
		}
		
		/// <summary>
		/// Ignores other players and any NotApplicable status. It forwards only when no movement
		/// ratio is set yet, or in BridgeRunner. Sprint is passed as Released, so the gamepad d-pad
		/// cannot start a run.
		/// </summary>
		protected override void OnGamePadDPadUpdate(CCGamePadButtonStatus leftButton, CCGamePadButtonStatus upButton, CCGamePadButtonStatus rightButton, CCGamePadButtonStatus downButton, PlayerIndex player)
		{
			base.OnGamePadDPadUpdate(leftButton, upButton, rightButton, downButton, player);
			
			if(PlayerIndex != (int)player)
			{
				return;
			}
			
			if(leftButton == CCGamePadButtonStatus.NotApplicable || upButton == CCGamePadButtonStatus.NotApplicable || rightButton == CCGamePadButtonStatus.NotApplicable || downButton == CCGamePadButtonStatus.NotApplicable)
			{
				return;
			}
			
			if(MoveRatio == CCPoint.Zero || General.GameType == GameType.BridgeRunner)
			{
				ProcessGamePadDPadUpdate(leftButton, upButton, rightButton, downButton, CCGamePadButtonStatus.Released);
			}
		}
		
		/// <summary>
		/// Only a local player acts here; a remote player just has the statuses stored. In the
		/// shop, only a fresh press (Released before, Pressed now) moves the selection, and at most
		/// one direction is taken per call, in the order down, up, left, right. A paused local
		/// player returns before anything is stored.
		/// </summary>
		private void ProcessGamePadDPadUpdate(CCGamePadButtonStatus leftButton, CCGamePadButtonStatus upButton, CCGamePadButtonStatus rightButton, CCGamePadButtonStatus downButton, CCGamePadButtonStatus sprintButton)
		{
			if(PlayerManager == PlayerManagers.Local)
			{
				if(MyShopActive && !Paused)
				{
					if(MyButtonStates[Buttons.DPadDown] == CCGamePadButtonStatus.Released && downButton == CCGamePadButtonStatus.Pressed)
					{
						ProcessShopGamePadDirection(ItemDirections.Down);
					}
					else if(MyButtonStates[Buttons.DPadUp] == CCGamePadButtonStatus.Released && upButton == CCGamePadButtonStatus.Pressed)
					{
						ProcessShopGamePadDirection(ItemDirections.Up);
					}
					else if(MyButtonStates[Buttons.DPadLeft] == CCGamePadButtonStatus.Released && leftButton == CCGamePadButtonStatus.Pressed)
					{
						ProcessShopGamePadDirection(ItemDirections.Left);
					}
					else if(MyButtonStates[Buttons.DPadRight] == CCGamePadButtonStatus.Released && rightButton == CCGamePadButtonStatus.Pressed)
					{
						ProcessShopGamePadDirection(ItemDirections.Right);
					}
				}
				else if(!Paused)
				{
					switch(General.GameType)
					{
						case GameType.Main:
						case GameType.RockAvoid:
						case GameType.WallCrush:
						case GameType.CliffJump:
						case GameType.DojoFight:
							// Any status other than Released counts as held. Right overrides left
							// and up overrides down, because they are assigned second. Diagonals
							// use 0.75 per axis. With nothing held, MoveRatio is left as it was.
							float horiz = (leftButton != CCGamePadButtonStatus.Released) ? -1 : 0;
							float vert = (downButton != CCGamePadButtonStatus.Released) ? -1 : 0;

							horiz = (rightButton != CCGamePadButtonStatus.Released) ? 1 : horiz;
							vert = (upButton != CCGamePadButtonStatus.Released) ? 1 : vert;
						
							if(horiz != 0 && vert != 0)
							{
								MoveRatio = new CCPoint(horiz * 0.75f, vert * 0.75f);
							}
							else if(horiz != 0 || vert != 0)
							{
								MoveRatio = new CCPoint(horiz, vert);
							}
						
							// Run state machine used only in Main. With no movement, a running or
							// starting run becomes StopRun and the run counter is reset; otherwise
							// the state becomes Walk. While walking with sprint held,
							// MyPlayerRunDelayCounter counts down. With the counter at 3, the
							// third such poll sets BeginRun and the next one sets Running.
							// Releasing sprint gives StopRun, and the following poll gives Walk.
							if(General.GameType == GameType.Main)
							{
								if(MoveRatio == CCPoint.Zero)
								{
									if(PlayerMoveState == PlayerMoveState.Running || PlayerMoveState == PlayerMoveState.BeginRun)
									{
										PlayerMoveState = PlayerMoveState.StopRun;

										ResetPlayerRunCounter();
									}
									else
									{
										PlayerMoveState = PlayerMoveState.Walk;
									}
								}
								else if(sprintButton == CCGamePadButtonStatus.Pressed && CurrentPlayerAction == PlayerActions.Walk && PlayerMoveState == PlayerMoveState.Walk)
								{
									MyPlayerRunDelayCounter--;

									if(MyPlayerRunDelayCounter == 0)
									{
										PlayerMoveState = PlayerMoveState.BeginRun;
									}
								}
								else if(sprintButton != CCGamePadButtonStatus.Pressed && PlayerMoveState == PlayerMoveState.Running)
								{
									PlayerMoveState = PlayerMoveState.StopRun;

									ResetPlayerRunCounter();
								}
								else if(PlayerMoveState == PlayerMoveState.StopRun)
								{
									PlayerMoveState = PlayerMoveState.Walk;
								}
								else if(PlayerMoveState == PlayerMoveState.BeginRun)
								{
									PlayerMoveState = PlayerMoveState.Running;
								}								
							}
							
							break;
						case GameType.BridgeRunner:
							// Passes true when down is pressed during Walk, and false when down is
							// released during Fall while MyBridgeRunnerLeftStickY is above -0.5.
							if((downButton == CCGamePadButtonStatus.Pressed && CurrentPlayerAction == PlayerActions.Walk) || (downButton == CCGamePadButtonStatus.Released && MyBridgeRunnerLeftStickY > -0.5f && CurrentPlayerAction == PlayerActions.Fall))
							{
								UpdateBridgeRunnerPlayerSlideState(downButton == CCGamePadButtonStatus.Pressed);
							}
							
							break;
					}
				}
				else
				{
					return;
				}
			}

			// Statuses are stored after processing so that the next call can detect fresh presses
			// by comparing against them.
			MyButtonStates[Buttons.DPadDown] = downButton;
			
			MyButtonStates[Buttons.DPadLeft] = leftButton;

			MyButtonStates[Buttons.DPadRight] = rightButton;
			
			MyButtonStates[Buttons.DPadUp] = upButton;
		}
		
		/// <summary>
		/// Ignores updates from other players and forwards the rest unchanged.
		/// </summary>
		protected override void OnGamePadButtonUpdate(CCGamePadButtonStatus backButton, CCGamePadButtonStatus startButton, CCGamePadButtonStatus systemButton, CCGamePadButtonStatus aButton, CCGamePadButtonStatus bButton, CCGamePadButtonStatus xButton, CCGamePadButtonStatus yButton, CCGamePadButtonStatus leftShoulder, CCGamePadButtonStatus rightShoulder, PlayerIndex player)
		{
			base.OnGamePadButtonUpdate(backButton, startButton, systemButton, aButton, bButton, xButton, yButton, leftShoulder, rightShoulder, player);
			
			if(PlayerIndex != (int)player)
			{
				return;
			}
			
			ProcessGamePadButtonUpdate(backButton, startButton, systemButton, aButton, bButton, xButton, yButton, leftShoulder, rightShoulder);
		}
	}
}
