/*
 * Builds one kind of enemy sprite with its look, energy, hit sound and per-direction animation
 * tables, then runs a three-stage attack chained through action callbacks. BeginAttack picks a
 * slide attack when the player offset is within General.SizeConstant and a charge otherwise. It
 * plays a short backstep and wind-up, then schedules BeginAttackPart2 with an AttackData holding
 * the chosen attack and the adjusted target offset. Part2 lunges or charges along that offset and
 * schedules BeginAttackPart3, which finishes the move, raises dust and calls ActionEnded with
 * Attack1 or Attack2.
 */
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
	public class CNBruiserSprite : CNEnemySpriteBase
	{
		#region Constructors

		public CNBruiserSprite(CNLevel levelLayer) : base(levelLayer)
		{
			InitBruiser();
		}

		#endregion

		#region Init methods

		void InitBruiser()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Bruiser_Walk_Right_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0);

			// Five direction tables are filled here; only the Down table also gets the jump and
			// ground-punch entries.
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

			Energy = 150;
			CurrentAction = EnemyActions.Idle;
			MyAnchorDiff = new CCPoint(0, 6);
			MyHitSound = "PunchHit2";
		}

		/// <summary>
		/// Dictionary.Add throws on a key that is already present, so each table passed in must not
		/// yet hold these animations.
		/// </summary>
		protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string dirString = GetDirectionPrefix(direction, true);

			// Idle reuses a single walk frame with a float.Epsilon duration, so it shows as a
			// still pose; Walk loops and sits inside CCSpeed so its rate can be changed while it
			// runs.
			animations.Add(ItemAnimations.Idle, CreateAnimation("Bruiser", "Walk", dirString, float.Epsilon, 0, 0));
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Bruiser", "Walk", dirString, 0.15f, 0, 3)), 1.0f));
			animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Bruiser", "Slide", dirString, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Bruiser", "Slide", dirString, 0.225f, 1, 1));
			animations.Add(ItemAnimations.Attack1Part3, CreateAnimation("Bruiser", "Slide", dirString, 0.075f, 2, 2));
			animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("Bruiser", "Charge", dirString, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("Bruiser", "Charge", dirString, 0.075f, 1, 4));
			animations.Add(ItemAnimations.Attack2Part3, CreateAnimation("Bruiser", "Charge", dirString, 0.075f, 5, 5));
			animations.Add(ItemAnimations.Hit, CreateAnimation("Bruiser", "Hit", dirString, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Fall, CreateAnimation("Bruiser", "Fall", dirString, 0.05f, 0, 4));
			animations.Add(ItemAnimations.Stand, CreateAnimation("Bruiser", "Stand", dirString, 0.5f, 0, 0));

			if(direction == ItemDirections.Down)
			{
				animations.Add(ItemAnimations.JumpDown, CreateAnimation("Bruiser", "Jump", dirString, float.Epsilon, 0, 0));
				animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(CreateAnimation("Bruiser_GroundPunch_Counter", 0.05f, 0, 7)), 1.0f));
			}
		}

		#endregion

		#region Attack Methods


		protected override void BeginAttack(CCPoint playerDistance)
		{
			// Worked example with SizeConstant 32: an offset of length 20 is scaled up to 32, and
			// length 10 is kept. Length 60 is clamped to 48 and then grows to 72, while length 40
			// grows to 60. A zero offset skips the scaling, which would otherwise divide by zero.
			if(playerDistance.Length <= General.SizeConstant)
			{
				if(playerDistance.Length > (General.SizeConstant / 2))
				{
					playerDistance = (playerDistance / playerDistance.Length) * General.SizeConstant;
				}
				AttackData data = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
				// Steps back a tenth of the offset, away from the player, while the wind-up frame
				// plays. After the 0.425 s delay the second stage starts.
				RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10, LevelLayer)));
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1], new CCDelayTime(0.425f), new CCCallFuncND(BeginAttackPart2, data)));
			}
			else
			{
				//Building a power attack...
				if(playerDistance.Length > (General.SizeConstant * 1.5f))
				{
					playerDistance = (playerDistance / playerDistance.Length) * General.SizeConstant * 1.5f;
				}
				// The charge overshoots the player by half the clamped offset.
				playerDistance += playerDistance / 2;
				AttackData data = new AttackData(ItemAnimations.Attack2Part1, playerDistance);
				RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10, LevelLayer)));
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1], new CCDelayTime(0.425f), new CCCallFuncND(BeginAttackPart2, data)));
			}

			if(Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
			}
		}

		/// <summary>
		/// The slide path runs movement and animation side by side. The charge path ties the move's
		/// end to Part3 and loops its animation independently.
		/// </summary>
		protected override void BeginAttackPart2(CCNode sender, object data)
		{
			base.BeginAttackPart2(sender, data);

			AttackData atkData = (AttackData)data;

			if(atkData.AttackAnimation == ItemAnimations.Attack1Part1)
			{
				//Jump and start attack
				if(atkData.TargetDistance.Length > 0)
				{
					RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, atkData.TargetDistance, LevelLayer)));
				}
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2], new CCDelayTime(0.35f), new CCCallFuncND(BeginAttackPart3, atkData)));
			}
			else
			{
				// The charge speed is 1.5 times MoveSpeed. For example, a 72-unit offset at
				// MoveSpeed 100 takes 0.48 s.
				float timeUntilMove = atkData.TargetDistance.Length / (MoveSpeed * 1.5f);
				RunAction(new CCSequence(new CNMoveBy(timeUntilMove, atkData.TargetDistance, LevelLayer), new CCCallFuncND(BeginAttackPart3, atkData)));
				// This loop never ends by itself and emits dust on every pass. Part3 ends it with
				// StopAllActions.
				RunAction(new CCRepeatForever(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2], new CCCallFunc(CallUpdatDust))));
			}
		}

		protected void BeginAttackPart3(CCNode sender, object data)
		{
			AttackData atkData = (AttackData)data;

			if(atkData.AttackAnimation == ItemAnimations.Attack1Part1)
			{
				// A zero offset means no lunge happened, so the attack ends at once without the
				// recovery frame or dust.
				if(atkData.TargetDistance.Length == 0)
				{
					ActionEnded(sender, ItemAnimations.Attack1);
					return;
				}

				RunAction(new CNEaseSineIn(new CNMoveBy(0.25f, atkData.TargetDistance / 10, LevelLayer)));
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part3], new CCDelayTime(0.125f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
				UpdateDust(1.0f);
			}
			else
			{
				// Stops the endless charge loop along with any other running actions before the
				// recovery move.
				StopAllActions();
				RunAction(new CNEaseSineIn(new CNMoveBy(0.25f, atkData.TargetDistance / 20, LevelLayer)));
				RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part3], new CCDelayTime(0.175f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
				UpdateDust(1.0f);
			}
		}

		/// <summary>
		/// Wraps UpdateDust so it can serve as a parameterless CCCallFunc callback.
		/// </summary>
		void CallUpdatDust()
		{
			UpdateDust(1.0f);
		}
		#endregion
	}
}
