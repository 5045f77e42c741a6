/*
 * Runs a clawed ninja enemy with three attacks: two close swipes picked at random, and a spinning
 * lunge used when the player is beyond the first target ring. BeginAttack chooses the attack and
 * plays a wind-up frame, BeginAttackPart2 runs the strike, and ActionEnded closes it.
 * MyAttackCausesFallDown marks the spin as active: it enables dust and lets a block knock the
 * ninja back. MySpinAttackSoundId lets the end of the spin and the hit handlers stop the spin
 * sound. A Surface action command makes the ninja rise from water, wade and jump ashore, with a
 * splash sprite and the shadow timed to the jump.
 */
using System;
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
	public class CNClawNinjaSprite : CNEnemySpriteBase
	{
		private CCPoint MySpinAttackVector;
		/// <summary>
		/// Audio id of the spin attack sound. It is 0 when no sound is playing, which the hit
		/// handlers check before stopping it.
		/// </summary>
		int MySpinAttackSoundId;
		
		public CNClawNinjaSprite(CNLevel levelLayer) : base(levelLayer)
		{
			InitClaw();    
		}

		private void InitClaw()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("ClawNinja_Run_Right_0.png"));
			
			IsAntialiased = false;  
			AnchorPoint = new CCPoint(0.5f, 0);
			
			// Only these five directions get animation sets.
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);      
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);      
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);      
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);      
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);      
			
			Energy = 200;
			
			CurrentAction = EnemyActions.Idle;
			
			// Base speed is raised by 30%. The spin lunge duration is the distance divided by this
			// speed.
			MoveSpeed *= 1.3f;			
			MyAnchorDiff = new CCPoint (0, 5);
		}

		protected override void CreateDirectionAnimations (Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string prefix = GetDirectionPrefix(direction, true);
			animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("ClawNinja", "Idle", prefix, 0.25f, 0, 3)));
			// Walk and climb loops are wrapped in CCSpeed at rate 1 so their playback rate can be
			// changed while they repeat.
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("ClawNinja", "Run", prefix, 0.075f, 0, 3)), 1));
			// Each attack is split in two: Part1 is the single wind-up frame 0, and Part2 holds
			// the strike frames 1 to 4, played after BeginAttack's delay.
			animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("ClawNinja", "Attack1", prefix, 0.075f, 0, 0));
			animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("ClawNinja", "Attack1", prefix, 0.075f, 1, 4));
			animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("ClawNinja", "Attack2", prefix, 0.075f, 0, 0));
			animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("ClawNinja", "Attack2", prefix, 0.075f, 1, 4));
			animations.Add(ItemAnimations.Hit, CreateAnimation("ClawNinja", "Hit", prefix, 0.15f, 0, 0));			
			animations.Add(ItemAnimations.Fall, CreateAnimation("ClawNinja", "Fall", prefix, 0.05f, 0, 5));
			animations.Add(ItemAnimations.Stand, CreateAnimation("ClawNinja", "Stand", prefix, 0.5f, 0, 0));
			
			// The spin and climb animations exist only in the Up set. BeginAttackPart2 looks up
			// the spin there whatever the facing.
			if (direction == ItemDirections.Up)
			{
				animations.Add(ItemAnimations.Attack3Part2, CreateAnimation("ClawNinja", "Spin", "All", 0.05f, 0, 2));
				animations.Add(ItemAnimations.ClimbUp, new CCSpeed(new CCRepeatForever(CreateAnimation("ClawNinja", "Climb", prefix, 0.15f, 0, 3)), 1));
				// Climbing down plays the climb frames in reverse order, 3 to 0.
				animations.Add(ItemAnimations.ClimbDown, new CCSpeed(new CCRepeatForever(CreateAnimation("ClawNinja", "Climb", prefix, 0.15f, 3, 0)), 1));
			}
			
			if (direction == ItemDirections.Down)
			{
				// A one-frame jump pose with an epsilon delay, used for jumping down. It and the
				// ground punch counter exist only in the Down set.
				animations.Add(ItemAnimations.JumpDown, CreateAnimation("ClawNinja", "Jump", prefix, float.Epsilon, 0, 0));
				animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(CreateAnimation("ClawNinja_GroundPunch_Counter", 0.05f, 0, 7)), 1));
			}
		}

		protected override void BeginAttack(CCPoint playerDistance)
		{
			{        
				AttackData data = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
				float ringOneDistance = GetTargetRingDistance(1);
				
				// Beyond the first ring the spin lunge is used. The player distance is stretched
				// by 1.5 and capped at three rings. For example, with ring 30 and the player 80
				// away, 120 is cut to 90 along the same direction.
				if (playerDistance.Length > ringOneDistance)
				{
					data.AttackAnimation = ItemAnimations.Attack3Part1;
					data.TargetDistance *= 1.5f;
					
					if (data.TargetDistance.Length > (ringOneDistance * 3))
					{
						data.TargetDistance = data.TargetDistance / data.TargetDistance.Length * (ringOneDistance * 3);
					}

					// The spin reuses the Attack1 wind-up frame, then waits 0.3 s before
					// BeginAttackPart2.
					RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
					                         new CCDelayTime(0.3f),
					                         new CCCallFuncND(BeginAttackPart2, data)));      
				}
				else
				{
					// Close attacks stand in place and choose Attack1 or Attack2 with equal odds.
					data.TargetDistance = CCPoint.Zero;
					CCFastRandom rand = new CCFastRandom((int)(General.GetRandomSeed()));
					if (rand.Next(100) < 50)
					{
						RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
						                         new CCDelayTime(0.3f),
						                         new CCCallFuncND(BeginAttackPart2, data)));      
					}
					else
					{
						data.AttackAnimation = ItemAnimations.Attack2Part1;
						RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1],
						                         new CCDelayTime(0.3f),
						                         new CCCallFuncND(BeginAttackPart2, data)));      
					}
				}
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
			}
		}
		
		protected override void BeginAttackPart2 (CCNode sender, object data)
		{
			base.BeginAttackPart2 (sender, data);
			AttackData attackData = (AttackData)data;
			// Fall-down is reset for the close swipes and turned on only for the spin.
			// UpdateAttackState and PlayerAttackOccured test this flag.
			MyAttackCausesFallDown = false;
			if (attackData.AttackAnimation == ItemAnimations.Attack3Part1)
			{
				// Lunge time is distance over MoveSpeed, trimmed to whole 0.15 s spin cycles. For
				// example, 100 units at 60 per second is about 1.667 s, trimmed to 1.65 s and 11
				// spins.
				float duration = attackData.TargetDistance.Length / MoveSpeed;
				duration -= duration % 0.15f;
				// The move eases out while the spin repeats alongside it. ActionEnded receives
				// Attack3 once both finish.
				CNEaseSineOut jump = new CNEaseSineOut(new CNMoveBy(duration, attackData.TargetDistance, LevelLayer));
				CCRepeat spin = new CCRepeat((CCAnimate)GetActionListFromDirection(ItemDirections.Up, false)[ItemAnimations.Attack3Part2], (uint)(duration / 0.15f));
				CCSequence seq = new CCSequence(new CCSpawn(jump, spin),
				                                new CCCallFuncND(ActionEnded, ItemAnimations.Attack3));
				RunAction(seq);
				MyAttackCausesFallDown = true;
				// Kept so that a block can push the ninja straight back along the lunge.
				MySpinAttackVector = attackData.TargetDistance;
				if (Settings.PlaySound)
				{
					MySpinAttackSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("ClawNinjaSpinAttack");
				}
				
				return;
			}
			
			if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
			{
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
				                         new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));      
			} 
			else 
			{
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2],
				                         new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));      
			}
		}
		
		public override void ActionEnded (CCNode sender, object data)
		{
			ItemAnimations animations = (ItemAnimations)data;
			// Ending the spin stops its sound; the close attacks start no sound that needs
			// stopping.
			if (Settings.PlaySound && animations == ItemAnimations.Attack3)
			{
				CCSimpleAudioEngine.SharedEngine.StopEffect(MySpinAttackSoundId);
				MySpinAttackSoundId = 0;
			}
			
			base.ActionEnded (sender, data);
		}
		
		public override float GetTargetRingDistance (int ringNo)
		{
			// Ring n sits at 0.75 × SizeConstant × n. Ring 1 separates the swipes from the spin,
			// and ring 3 is the spin's maximum reach.
			return General.SizeConstant * 0.75f * ringNo;
		}
		
		public override void UpdateAttackState (float time)
		{
			base.UpdateAttackState (time);
			// Dust is raised only while the spin lunge is active.
			if (MyAttackCausesFallDown)
			{
				UpdateDust (1);
			}
		}
		
		protected override void PlayerAttackOccured (CNPlayerSprite player, PlayerActions action)
		{
			// A blocked spin is cancelled: all actions stop, and the ninja plays its hit frame
			// while sliding back a quarter of its height against the lunge direction before
			// AnimateHitEnded runs. For example, height 40 gives 10 units back.
			if (MyAttackCausesFallDown && action == PlayerActions.Block)
			{        
				StopAllActions();
				CNEaseSineOut moveBack = new CNEaseSineOut (new CNMoveBy(0.25f, MySpinAttackVector / MySpinAttackVector.Length * ((-ContentSize.Height) / 4), LevelLayer));
				CCCallFunc resetAction = new CCCallFunc(AnimateHitEnded);
				
				RunAction(new CCSequence(
					new CCSpawn((CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit], moveBack),
					resetAction
				));
				
				CurrentAction = EnemyActions.Hit;
			}
		}
		
		public override void AnimatePlayerHit (CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0)
		{
			// A hit stops a playing spin sound before the base hit handling runs.
			if (Settings.PlaySound && MySpinAttackSoundId > 0)
			{
				CCSimpleAudioEngine.SharedEngine.StopEffect(MySpinAttackSoundId);
				MySpinAttackSoundId = 0;
			}
			
			base.AnimatePlayerHit (player, energy, shouldFall, canBlock, shouldFlyOff, flyOffRatio);
		}
		
		public override void AnimateThrownItemHit (CNThrowItem item, EnemyActions enemyAction, int energy)
		{
			if (Settings.PlaySound && MySpinAttackSoundId > 0)
			{
				CCSimpleAudioEngine.SharedEngine.StopEffect(MySpinAttackSoundId);
				MySpinAttackSoundId = 0;
			}
			
			base.AnimateThrownItemHit (item, enemyAction, energy);
		}
		
		protected override bool ProcessSingleCommand(CNCommand command)
		{
			switch (command.Name)
			{ 				
			case "Action":
				// The value is Surface,Direction,wade,jump, for example Surface,Up,40,20. The
				// direction must be an ItemDirections name.
				if (command.Value.StartsWith("Surface"))
				{
					string[] values = command.Value.Split(',');
					CreateSurfaceEntryAnimation (((ItemDirections)Enum.Parse(typeof(ItemDirections), values[1])),
					                             Convert.ToSingle(values[2], System.Globalization.CultureInfo.InvariantCulture),
					                             Convert.ToSingle(values[3], System.Globalization.CultureInfo.InvariantCulture));
					return true;
				}
				break;
			}
			
			return base.ProcessSingleCommand(command);      
		}
		
		private void CreateSurfaceEntryAnimation (ItemDirections direction, float wadeDistance, float jumpDistance)
		{
			// The ninja starts hidden and paused. The CCShow at the head of the sequence reveals
			// it.
			Paused = true;
			Visible = false;
			CurrentAction = EnemyActions.Walk;
			float wadeSpeed = 20;
			string prefix = GetDirectionPrefix(direction, true);
			// Up moves toward positive Y; any other direction moves toward negative Y.
			int multiplier = direction == ItemDirections.Up ? 1 : -1;
			CCShow show = new CCShow();
			CCAnimate surfaceAnimation = CreateAnimation("ClawNinja", "Surface", prefix, 0.125f, 0, 3);
			CCDelayTime standTime = new CCDelayTime(0.25f);
			CCSequence surface = new CCSequence(surfaceAnimation, standTime);
			// Wading runs at 20 units per second. For example, wade 40 moves for 2 s while the
			// wading animation repeats 40*2/20 = 4 times.
			CCRepeat wading = new CCRepeat(CreateAnimation("ClawNinja", "Wading", prefix, 0.125f, 0, 3), Convert.ToUInt32((wadeDistance * 2) / wadeSpeed));
			CCMoveBy wade = new CCMoveBy(wadeDistance / wadeSpeed, new CCPoint(0, wadeDistance * multiplier));
			CCSpawn wadeFull = new CCSpawn(wading, wade);
			CCAnimate jump = CreateAnimation("ClawNinja", "Jump", prefix, float.Epsilon, 0, 0);
			// The jump covers jumpDistance at twice the wade speed, with a peak as high as the
			// distance. For example, 20 units take 0.5 s.
			CCJumpBy jumpOut = new CCJumpBy(jumpDistance / (wadeSpeed * 2), new CCPoint(0, jumpDistance * multiplier), jumpDistance, 1);
			CNPlaySound landSound = new CNPlaySound("PlayerLand", Settings.PlaySound, 0.5f);
			CCAnimate standOut = CreateAnimation("ClawNinja", "Stand", prefix, 0.25f, 0, 0);
			CCFiniteTimeAction ready = null;
			// With no queued commands the sequence ends in a CNPause; otherwise command processing
			// continues.
			if (Commands.Count == 0)
			{
				ready = new CNPause(Commands.Count != 0);
			}
			else
			{
				ready =  new CCCallFunc(ProcessCommands);
			}
			
			CCSequence seqMain = new CCSequence(show, surface, wadeFull, jump, jumpOut, landSound, standOut, ready);
			RunAction(seqMain);
			
			CCSprite splash = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Splash_All_0.png"));
			// The splash and the shadow both start where wading ends, offset by the anchor
			// difference.
			splash.Position = Position + new CCPoint(0, wadeDistance * multiplier) + MyAnchorDiff;
			splash.IsAntialiased = false;
			splash.AnchorPoint = new CCPoint(0.5f, 0.5f);
			splash.Visible = false;
			LevelLayer.GroundLayer.AddChild(splash);
			// The splash is shown after the wade time plus 0.75 s and removes itself once its
			// animation finishes.
			CCDelayTime splashDelay = new CCDelayTime(wadeDistance / wadeSpeed + 0.75f);
			CCShow splashShow = new CCShow();
			CNPlaySound splashSound = new CNPlaySound("SplashOut", Settings.PlaySound, -1f);
			CCAnimate splashAnimation = CreateAnimation("Common", "Splash", "All", 0.25f, 0, 2);
			CCRemoveSelf removeSelf = new CCRemoveSelf();
			CCSequence splashSeq = new CCSequence(splashDelay,
			                                      splashShow,
			                                      splashSound,
			                                      splashAnimation,
			                                      removeSelf);
			splash.RunAction(splashSeq);

			Shadow.Position = Position + new CCPoint(0, wadeDistance * multiplier) + MyAnchorDiff;
			Shadow.Visible = false;
			CCDelayTime shadowDelay = new CCDelayTime(wadeDistance / wadeSpeed + 0.75f);
			CCShow shadowShow = new CCShow();
			CCMoveBy shadowMove = new CCMoveBy(jumpDistance / (wadeSpeed * 2), new CCPoint(0, jumpDistance * multiplier));
			// The shadow moves with the jump over the same time, shrinking to half scale at
			// mid-jump and returning to full scale on landing.
			CCScaleTo stretch = new CCScaleTo(shadowMove.Duration / 2, 0.5f);
			CCScaleTo squeeze = new CCScaleTo(shadowMove.Duration / 2, 1);
			CCSequence stretchSqueeze = new CCSequence(stretch, squeeze);
			CCSequence shadowSeq = new CCSequence(shadowDelay,
				                                  shadowShow,
			                                      new CCSpawn(shadowMove, stretchSqueeze));
			Shadow.RunAction(shadowSeq);
		}
	}
}
