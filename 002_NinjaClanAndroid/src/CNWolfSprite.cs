/*
 * A wolf enemy built on CNEnemySpriteBase. It sets a start frame, builds animation tables for five
 * directions, and starts idle with 50 energy and 1.25 times the base move speed. Changing
 * direction also swaps the shadow frame. An attack lunges toward the player, capped in length,
 * while the attack animation plays. When sound is on, effects play for attacks, deaths and some
 * idle growls.
 */
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;
using Microsoft.Xna.Framework;

namespace SyteVik
{
	public class CNWolfSprite : CNEnemySpriteBase
	{
		public override ItemDirections Direction
		{
			get
			{
				return base.Direction;
			}
			set
			{
				// The base setter runs first, so the shadow copies FlipX as it stands after that
				// setter has run.
				base.Direction = value;
				Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WolfShadow_" + GetDirectionPrefix(value, true) + ".png");
				Shadow.FlipX = FlipX;
			}
		}

		public CNWolfSprite(CNLevel levelLayer)
			: base(levelLayer)
		{
			InitWolf();
		}

		protected override void AnimateHitEnded()
		{
			base.AnimateHitEnded();
			if((CurrentAction == EnemyActions.Death) && Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("WolfDeath");
		}

		private void InitWolf()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Wolf_Run_Right_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(.5f, 0);
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);
			MyAnchorDiff = new CCPoint (0, 7);
			CurrentAction = EnemyActions.Idle;
			Energy = 50;
			MoveSpeed *= 1.25f;
		}

		protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string prefix = GetDirectionPrefix(direction, true);
			animations.Add(ItemAnimations.Idle, CreateAnimation("Wolf", "Run", prefix, float.Epsilon, 0, 0));
			// The walk loops are wrapped in CCSpeed at rate 1, so their playback speed can be
			// changed while they run.
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Wolf", "Run", prefix, 0.075f, 0, 3)), 1));
			animations.Add(ItemAnimations.ReverseWalk, new CCSpeed(new CCRepeatForever(CreateAnimation("Wolf", "Run", prefix, 0.075f, 3, 0)), 1));
			animations.Add(ItemAnimations.Hit, CreateAnimation("Wolf", "Hit", prefix, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Fall, CreateAnimation("Wolf", "Fall", prefix, 0.05f, 0, 4));
			animations.Add(ItemAnimations.Stand, CreateAnimation("Wolf", "Fall", prefix, 0.05f, 2, 1));
			animations.Add(ItemAnimations.Attack1, CreateAnimation("Wolf", "Attack", prefix, 0.075f, 0, 3));
			animations.Add(ItemAnimations.Howl, new CCRepeatForever(CreateAnimation("Wolf", "Howl", prefix, 0.075f, 0, 2)));
		}

		protected override void BeginAttack(CCPoint playerDistance)
		{
			// Overshoots the player by a quarter, then caps the lunge at twice SizeConstant; with
			// SizeConstant 40, a scaled distance of 100 becomes 80. The move duration and the dust
			// check use the uncapped length.
			playerDistance *= 1.25f;
			float playerDistanceLength = playerDistance.Length;
			if(playerDistanceLength > General.SizeConstant * 2)
				playerDistance = playerDistance / playerDistanceLength * (General.SizeConstant * 2);
			RunAction(new CNEaseSineOut(new CNMoveBy(playerDistanceLength / MoveSpeed, playerDistance, LevelLayer, true)));
			// The attack animation is followed by a 0.375 second pause before ActionEnded is
			// called with Attack1.
			RunAction(
				new CCSequence(
					GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1],
					new CCDelayTime(.375f),
					new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
			if(playerDistanceLength > General.SizeConstant * .75f)
				UpdateDust(1);
			if(Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("WolfAttack");
		}

		public override void IdleItem()
		{
			// CCRandom.Next(100) > 50 plays the growl roughly half the time.
			if(Settings.PlaySound && (CCRandom.Next(100) > 50))
				CCSimpleAudioEngine.SharedEngine.PlayEffect("WolfGrowl");
			base.IdleItem();
		}

		public override float GetTargetRingDistance(int ringNo)
		{
			// Returns the same distance for every ring.
			return General.SizeConstant * .5f;
		}

		public override bool CanJumpByHit()
		{
			return false;
		}
	}
}
