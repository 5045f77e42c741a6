/*
 * Implements a small samurai enemy with per-direction animation tables, a close slash or a
 * charge-then-slash attack, and a tumble move that is mirrored over multiplayer. BeginAttack
 * either steps back briefly or runs toward the player. In both cases a callback enters
 * BeginAttackPart2, which stops all actions, slides the remaining distance and finishes through
 * ActionEnded. TumbleSamurai sets CurrentAction to Tumble, so the ActionEnded override sends the
 * samurai back to idle instead of passing to the base. The host broadcasts each tumble, and
 * ProcessMultiPlayerCommand replays received ones.
 */
using CocosDenshion;
using Cocos2D;
using System.Collections.Generic;

namespace SyteVik
{
	//------------------------------------------------------------------------------

	#region Small Samurai

	public class CNSmallSamuraiSprite : CNEnemySpriteBase
	{
		public CNSmallSamuraiSprite(CNLevel levelLayer)
			: base(levelLayer)
		{
			InitSamurai();
		}

		private void InitSamurai()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SmallSamurai_Idle_Right_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0f);

			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

			Energy = 200;

			CurrentAction = EnemyActions.Idle;

			// MoveSpeed turns distances into move durations in both attack stages and scales the
			// tumble offset.
			MoveSpeed = 55;

			MyAnchorDiff = new CCPoint(0, 6);
		}

		protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string directionPrefix = GetDirectionPrefix(direction, true);

			animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("SmallSamurai", "Idle", directionPrefix, 0.15f, 0, 3)));
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("SmallSamurai", "Walk", directionPrefix, 0.1f, 0, 3)), 1));
			// Run loops the Charge frames and is started by the far branch of BeginAttack.
			animations.Add(ItemAnimations.Run, new CCSpeed(new CCRepeatForever(CreateAnimation("SmallSamurai", "Charge", directionPrefix, 0.1f, 0, 3)), 1));
			animations.Add(ItemAnimations.Block, CreateAnimation("SmallSamurai", "Block", directionPrefix, float.Epsilon, 0, 0));
			animations.Add(ItemAnimations.Hit, CreateAnimation("SmallSamurai", "Hit", directionPrefix, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Fall, CreateAnimation("SmallSamurai", "Fall", directionPrefix, 0.05f, 0, 4));
			animations.Add(ItemAnimations.Stand, CreateAnimation("SmallSamurai", "Stand", directionPrefix, 0.5f, 0, 0));
			// Both tumble sequences end by calling ActionEnded, which the override below turns
			// into a return to idle while CurrentAction is Tumble.
			animations.Add(ItemAnimations.TumbleFront, new CCSequence(CreateAnimation("SmallSamurai", "Tumble", directionPrefix, 0.05f, 0, 5),
																	  CreateAnimation("SmallSamurai", "Tumble", directionPrefix, 0.05f, 0, 0),
																	  new CCCallFuncND(ActionEnded, ItemAnimations.TumbleFront)));
			animations.Add(ItemAnimations.TumbleBack, new CCSequence(CreateAnimation("SmallSamurai", "Tumble", directionPrefix, 0.05f, 0, 0),
																	 CreateAnimation("SmallSamurai", "Tumble", directionPrefix, 0.05f, 5, 0),
																	 new CCCallFuncND(ActionEnded, ItemAnimations.TumbleBack)));

			// Attack1Part1 shows a single Charge frame rather than separate attack frames.
			animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("SmallSamurai", "Charge", directionPrefix, 0.075f, 0, 0));
			animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("SmallSamurai", "Attack1", directionPrefix, 0.075f, 0, 2));

			// Only the Down table has JumpDown and CounterGroundPunch entries.
			if (direction == ItemDirections.Down)
			{
				animations.Add(ItemAnimations.JumpDown, CreateAnimation("SmallSamurai", "Jump", directionPrefix, float.Epsilon, 0, 0));
				animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(CreateAnimation("SmallSamurai_GroundPunch_Counter", 0.05f, 0, 7)), 1));
			}
		}

		protected override void BeginAttack(CCPoint playerDistance)
		{
			float distance = playerDistance.Length;

			// Near branch, with S as SizeConstant: the samurai steps back a tenth over 0.2s, and
			// Part2 later slides 1.1 times the distance.
			if (distance < General.SizeConstant / 2)
			{
				playerDistance += (playerDistance / 10f);

				AttackData attackData = new AttackData(ItemAnimations.Attack1Part1, playerDistance);

				RunAction(new CNEaseSineOut(new CNMoveBy(0.2f, -playerDistance / 10f, LevelLayer)));
				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
										 new CCDelayTime(0.25f),
										 new CCCallFuncND(BeginAttackPart2, attackData)));
			}
			else
			{
				// Far branch: the samurai charges until S/2 remains, then Part2 covers the last
				// S/2. For example, at d = 2S it charges 1.5S in 1.5S/55 seconds.
				float distanceDiff = distance - General.SizeConstant / 2f;
				CCPoint distanceCCPoint = (playerDistance / distance) * distanceDiff;
				// The Attack2Part1 tag only reaches ActionEnded; Part2 always plays the
				// Attack1Part2 frames.
				AttackData attack1Data = new AttackData(ItemAnimations.Attack2Part1, (playerDistance / distance) * General.SizeConstant / 2f);
				
				RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Run]);
				RunAction(new CCSequence(new CNEaseSineOut(new CNMoveBy(distanceDiff / MoveSpeed, distanceCCPoint, LevelLayer)),
										 new CCCallFuncND(BeginAttackPart2, attack1Data)));
			}
		}

		protected override void BeginAttackPart2(CCNode sender, object data)
		{
			base.BeginAttackPart2(sender, data);

			AttackData attackData = (AttackData)data;

			// This ends the endless Run loop and any unfinished move before the final slide.
			StopAllActions();
			// The duration is length over speed, e.g. S/2 at 55 gives S/110 seconds.
			RunAction(new CNEaseSineOut(new CNMoveBy(attackData.TargetDistance.Length / MoveSpeed, attackData.TargetDistance, LevelLayer)));
			RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
									 new CCDelayTime(0.15f),
									 new CCCallFuncND(ActionEnded, attackData.AttackAnimation)));

			if (Settings.PlaySound == true)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
			}
		}

		#region Tumble

		private static CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());

		public void TumbleSamurai(float moveX, float moveY, bool changeDirection = true)
		{
			ItemAnimations tumbleAnimation = ItemAnimations.TumbleFront;
			// The direction is taken from the move ratio; when changeDirection is false, Direction
			// itself stays unchanged.
			ItemDirections directionNeeded = GetDirectionFromRatio(moveX, moveY, false);

			StopAllActions();

			// The offset is half MoveSpeed per unit of input, e.g. moveX = 1 and moveY = 0 moves
			// 27.5 along x over 0.4s.
			CCPoint moveDiff = new CCPoint(MoveSpeed / 2f * moveX, MoveSpeed / 2f * moveY);

			CNMoveBy moveAction = new CNMoveBy(0.4f, moveDiff, LevelLayer);
			RunAction(moveAction);
			RunAction(GetActionListFromDirection(directionNeeded, changeDirection)[tumbleAnimation]);

			if (changeDirection == true)
			{
				Direction = directionNeeded;
			}

			CurrentAction = EnemyActions.Tumble;

			UpdateDust();

			if (Settings.PlaySound == true)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerTumble");
			}

			// Broadcast
			if (Settings.IsLocalPlay() == false && CNMultiPlayer.IsHost == true)
			{
                MultiplayerData.Add(CNMultiPlayerData.TumbleMoveX, moveX);
                MultiplayerData.Add(CNMultiPlayerData.TumbleMoveY, moveY);

				SendMultiPlayerData(CNMultiPlayerData.TumbleMove, false, false);
			}
		}
		
        public override void ActionEnded(CCNode sender, object data)
        {
            // While tumbling, every ActionEnded call, whatever its data, goes to IdleItem.
            if (CurrentAction == EnemyActions.Tumble)
            {
                IdleItem();
            }
            else
            {
                base.ActionEnded(sender, data);
            }
        }

        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            MultiPlayerProcessState processState = base.ProcessMultiPlayerCommand(eventData);

            // The base gets the first chance; only events it leaves unprocessed are checked for
            // TumbleMove, and any other event is reported back as NotProcessed.
            if (processState == MultiPlayerProcessState.NotProcessed)
            {
                processState = MultiPlayerProcessState.Processed;

                if ((byte)eventData.Data[MultiPlayerDataCode.CreationType] == CNMultiPlayerData.TumbleMove)
                {
                    float moveX = (float)eventData.Data[CNMultiPlayerData.TumbleMoveX];
                    float moveY = (float)eventData.Data[CNMultiPlayerData.TumbleMoveY];

                    // A received tumble replays with the default changeDirection of true.
                    TumbleSamurai(moveX, moveY);
                }
                else
                {
                    processState = MultiPlayerProcessState.NotProcessed;
                }
            }

            return processState;
        }
        #endregion
	}

	#endregion
}
