/*
 * Implements a skeleton enemy that builds its per-direction animation tables when constructed,
 * runs a two-stage attack and can rise again from a fallen skeleton on a revive command.
 * BeginAttack chooses between a lunge and a swing in place by the distance to the player. It then
 * schedules BeginAttackPart2 through a callback, and that method ends in ActionEnded.
 * ProcessSingleCommand handles the revive command by taking a sprite from the AI's LayingSkeletons
 * list, copying its position, direction and frame, and playing the Stand animation before going on
 * with queued commands.
 */
using CocosDenshion;
using Cocos2D;
using System;
using System.Collections.Generic;

namespace SyteVik
{
	//------------------------------------------------------------------------------
	#region Skeleton Sprite

	public class CNSkeletonSprite : CNEnemySpriteBase
	{
		public CNSkeletonSprite(CNLevel levelLayer)
			: base(levelLayer)
		{
			InitSkeleton();
		}

		private void InitSkeleton()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Skeleton_Walk_Right_0.png"));
			IsAntialiased = false;
			// Anchoring at bottom centre makes Position the point between the feet, which the
			// revive code copies from the fallen sprite.
			AnchorPoint = new CCPoint(0.5f, 0f);

			// Only five directions get tables; the revive code reaches the left-facing directions
			// through FlipX on right-facing frames.
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

			Energy = 100;

			CurrentAction = EnemyActions.Idle;

			MyAnchorDiff = new CCPoint(0, 6);
		}

		protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string directionPrefix = GetDirectionPrefix(direction, true);

			// Idle and the Part1 entries pass equal start and end indices, and Idle uses a
			// float.Epsilon delay.
			animations.Add(ItemAnimations.Idle, CreateAnimation("Skeleton", "Walk", directionPrefix, float.Epsilon, 0, 0));
			// CCSpeed at rate 1 wraps the endless walk loop so its playback rate can be adjusted
			// without rebuilding the action.
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Skeleton", "Walk", directionPrefix, 0.15f, 0, 3)), 1));
			animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Skeleton", "Attack1", directionPrefix, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Skeleton", "Attack1", directionPrefix, 0.075f, 1, 3));
			animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("Skeleton", "Attack2", directionPrefix, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("Skeleton", "Attack2", directionPrefix, 0.075f, 1, 4));
			animations.Add(ItemAnimations.Hit, CreateAnimation("Skeleton", "Hit", directionPrefix, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Fall, CreateAnimation("Skeleton", "Fall", directionPrefix, 0.05f, 0, 5));
			// Stand reuses the Fall frames with the index arguments reversed (5 to 0 against
			// Fall's 0 to 5).
			animations.Add(ItemAnimations.Stand, CreateAnimation("Skeleton", "Fall", directionPrefix, 0.1f, 5, 0));

			// Only the Down table gets a CounterGroundPunch entry.
			if (direction == ItemDirections.Down)
			{
				animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(CreateAnimation("Skeleton_GroundPunch_Counter", 0.05f, 0, 7)), 1));
			}
		}

		protected override void BeginAttack(CCPoint playerDistance)
		{
			// Take S as SizeConstant: at a distance of 3S the vector is clamped to length S, then
			// grown by a tenth to 1.1S. The wind-up then steps back 0.11S over 0.4s, and Part2
			// lunges the full 1.1S.
			if (playerDistance.Length > General.SizeConstant / 2f)
			{
				if (playerDistance.Length > General.SizeConstant)
				{
					playerDistance = (playerDistance / playerDistance.Length) * General.SizeConstant;
				}

				// This grows the vector in place, so the AttackData and the back-step below both
				// see the enlarged value.
				playerDistance += (playerDistance / 10f);

				AttackData attackData = new AttackData(ItemAnimations.Attack1Part1, playerDistance);

				RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10f, LevelLayer)));
				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
										 new CCDelayTime(0.25f),
										 new CCCallFuncND(BeginAttackPart2, attackData)));
			}
			else
			{
				// Within S/2 there is no movement; Attack2 swings in place, and Part2 starts after
				// a 0.425s delay.
				AttackData attackData = new AttackData(ItemAnimations.Attack2Part1, CCPoint.Zero);

				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1],
										 new CCDelayTime(0.425f),
										 new CCCallFuncND(BeginAttackPart2, attackData)));
			}

			// The swing sound plays for both branches at the start of the wind-up.
			if (Settings.PlaySound == true)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
			}
		}

		/// <summary>
		/// Called from the Part1 sequence with the AttackData built in BeginAttack. Attack1 lunges
		/// by TargetDistance over 0.5s, then reports Attack1 to ActionEnded after 0.35s. Attack2
		/// reports Attack2 right after its Part2 frames.
		/// </summary>
		protected override void BeginAttackPart2(CCNode sender, object data)
		{
			base.BeginAttackPart2(sender, data);

			AttackData attackData = (AttackData)data;

			if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
			{
				RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, attackData.TargetDistance, LevelLayer)));
				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
										 new CCDelayTime(0.35f),
										 new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
			}
			else
			{
				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2],
										 new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
			}
		}

		protected override bool ProcessSingleCommand(CNCommand command)
		{
			// When no fallen sprite is available, the skeleton just appears and unpauses where it
			// stands; in every case the command still goes on to the base.
			if (command.Name == "Action" && command.Value.StartsWith("Revive"))
			{
				if (!ReviveSkeleton())
				{
					Visible = true;
					Paused = false;
				}
			}
			return base.ProcessSingleCommand(command);
		}

		private bool ReviveSkeleton()
		{
			// Select a fallen skeleton.
			SkeletonAI skeletonAI = (SkeletonAI)ItemAI;
			// This is the only path that returns false.
			if (skeletonAI.LayingSkeletons.Count == 0)
				return false;

			// Select an existing fallen skeleton randomly
			CCFastRandom localRandom = new CCFastRandom((int)General.GetRandomSeed());
			// Local play draws at random; otherwise the index depends only on the enemy count,
			// e.g. 2 enemies and 4 fallen gives (2*3)%4 = 2.
			CNSprite skeleton = skeletonAI.LayingSkeletons[Settings.IsLocalPlay() ? localRandom.Next(skeletonAI.LayingSkeletons.Count) : (AI.GetEnemyCount(true) * 3) % skeletonAI.LayingSkeletons.Count];

			// Derive the direction from the fallen skeleton's frame and flip state.
			ItemDirections direction = ItemDirections.Down;
			// UpRight and DownRight are tested before Up and Right because those frame keys
			// contain the shorter words; a key matching none leaves Down.
			if (skeleton.DisplayFrame.FrameKey.Contains("UpRight"))
			{
				direction = skeleton.FlipX ? ItemDirections.UpLeft : ItemDirections.UpRight;
			}
			else if (skeleton.DisplayFrame.FrameKey.Contains("DownRight"))
			{
				direction = skeleton.FlipX ? ItemDirections.DownLeft : ItemDirections.DownRight;
			}
			else if (skeleton.DisplayFrame.FrameKey.Contains("Up"))
			{
				direction = ItemDirections.Up;
			}
			else if (skeleton.DisplayFrame.FrameKey.Contains("Right"))
			{
				direction = skeleton.FlipX ? ItemDirections.Left : ItemDirections.Right;
			}

			// Set position.
			Direction = direction;
			RealPosition = skeleton.Position;

			// Set start sprite.
			DisplayFrame = skeleton.DisplayFrame;

			// Remove fallen skeleton.
			skeletonAI.LayingSkeletons.Remove(skeleton);
			// The fallen sprite leaves both the AI list and the scene, so it cannot be picked
			// twice.
			skeleton.RemoveFromParentAndCleanup(true);

			// The Stand entry is the plain CreateAnimation result, which this cast relies on.
			CCAnimate standAnimation = (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Stand];

			// Make skeleton visible.
			Paused = true;
			Visible = true;

			CCFiniteTimeAction action2;

			// With no queued commands a CNPause follows the Stand animation, and its argument is
			// false on this branch; otherwise the queued commands run once standing ends.
			if (Commands.Count == 0)
			{
				action2 = new CNPause(Commands.Count == 0 ? false : true);
			}
			else
			{
				action2 = new CCCallFunc(ProcessCommands);
			}
			
			// Run animation
			RunAction(new CCSequence(standAnimation, action2));

			if (Settings.PlaySound == true)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SkeletonRevive", false, 0.25f);

			return true;
		}

		public override bool CanBleed()
		{
			return false;
		}
	}

	#endregion
}
