/*
 * Drives a wandering animal sprite, a deer or a rabbit, through a chain of actions, each of which
 * ends by calling back into ProceedWithAnimation. That method picks the next step from
 * CurrentAnimation: a random idle pause, a short walk around the spot where the animal first
 * started, or removal after a run has finished. A "Run" command stores an exit point, and RunAway
 * then sends the animal there. All instances share one static random generator.
 */
using System;
using System.Globalization;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
	public class CNAnimalSprite : CNItemSpriteBase
	{
		/// <summary>
		/// Latched on the first ProceedWithAnimation call, while CurrentAnimation is still None;
		/// every later walk target is chosen around this point, not around the current position, so
		/// the animal never drifts away.
		/// </summary>
		private CCPoint MyStartPosition;
		/// <summary>
		/// Walk targets use 5 - r*10 for X, giving offsets from -5 to +5. The landing sequence also
		/// keeps this distance back for its final approach.
		/// </summary>
		private const float MyWalkRange = 10f;
		
		public ItemAnimations CurrentAnimation{get;set;}
		
		private string MyAnimalTypePrefix = string.Empty;
		/// <summary>
		/// Stays (0,0) until a "Run" command sets it; RunAway does nothing while it is zero.
		/// </summary>
		private CCPoint MyExitPosition = CCPoint.Zero;
		/// <summary>
		/// Speeds in points per second, because move duration is distance divided by ratio. For
		/// example, a deer running 96 points at 48 takes 2 s.
		/// </summary>
		private float MyWalkRatio = 8f;
		private float MyRunRatio = 48f;
		public CNAnimalSprite(AnimalType animalType, CNLevel levelLayer):base(levelLayer)
		{
			// Rabbits get slower walk and run ratios than the default deer values.
			switch (animalType)
			{
			case AnimalType.Deer:
				MyAnimalTypePrefix = "Deer";
				break;
			case AnimalType.Rabbit:
				MyAnimalTypePrefix = "Rabbit";
				MyWalkRatio = 4f;
				MyRunRatio = 20f;
				break;
			}
			InitAnimal();
		}
		
		private void InitAnimal()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(MyAnimalTypePrefix + "_Run_0.png"));
			IsAntialiased = false;
			// The bottom-centre anchor makes Position the animal's feet.
			AnchorPoint = new CCPoint(0.5f, 0f);
			// Only right-facing animations are built; facing left is done with FlipX.
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreatedScrollPointIndex = LevelLayer.CurrentScrollPointIndex;
			// None marks "not started", so the first ProceedWithAnimation call records the start
			// position.
			CurrentAnimation = ItemAnimations.None;
		}
		protected override void CreateDirectionAnimations(System.Collections.Generic.Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			animations.Add(ItemAnimations.Idle, new CCRepeatForever(base.CreateAnimation(MyAnimalTypePrefix + "_Idle", 0.3f, 0, 1)));
			// Rabbits have no Run entry and use their run frames as Walk; RunAway therefore plays
			// Walk for anything that is not a deer.
			if (MyAnimalTypePrefix == "Rabbit")
			{
				animations.Add(ItemAnimations.Walk, new CCRepeatForever(base.CreateAnimation(MyAnimalTypePrefix + "_Run", 0.15f, 0, 1)));
			}
			else
			{
				animations.Add(ItemAnimations.Walk, new CCRepeatForever(base.CreateAnimation(MyAnimalTypePrefix + "_Walk", 0.15f, 0, 3)));
				animations.Add(ItemAnimations.Run, new CCRepeatForever(base.CreateAnimation(MyAnimalTypePrefix + "_Run", 0.15f, 0, 3)));
			}
		}
		
		/// <summary>
		/// Each action this method starts ends with a CCCallFunc back to it, so the animal keeps
		/// choosing idle or walk at random. The loop stops only once a finished run removes the
		/// sprite.
		/// </summary>
		public void ProceedWithAnimation()
		{
			if (CurrentAnimation == ItemAnimations.None)
			{
				MyStartPosition = Position;
			}
			// Clears the previous repeat-forever animation and pending callback, so looping
			// actions don't pile up.
			StopAllActions();
			// Only RunAway sets Run, so arriving here with Run means the exit move has completed
			// and the sprite leaves the scene.
			if (CurrentAnimation == ItemAnimations.Run)
			{
				CurrentAnimation = ItemAnimations.Hit;
				RemoveFromParentAndCleanup(true);
				return;
			}
			// Roughly half the time the animal idles for a random 0 to 1 s before deciding again.
			if (MyRandom.Next(100) < 50)
			{
				CCDelayTime delay = new CCDelayTime((float)MyRandom.NextDouble());
				CCCallFunc animation = new CCCallFunc(new Action(ProceedWithAnimation));
				base.RunAction(new CCSequence(delay, animation));
				base.RunAction(MyRightAnimations[ItemAnimations.Idle]);
				CurrentAnimation = ItemAnimations.Idle;
				return;
			}
			
			// Example: start (100,50) with randoms 0.2 and 0.75 gives x = 100 + (5 - 2) = 103 and
			// y = 50 + (2 - 3) = 49.
			var newPosition = new CCPoint(MyStartPosition.X + (5f - (float)MyRandom.NextDouble() * MyWalkRange), MyStartPosition.Y + (2f - (float)MyRandom.NextDouble() * 4f));
			// Flips when the target lies to the left, since only right-facing frames exist.
			FlipX = newPosition.X < Position.X;
			// Duration is distance over walk speed; for example, a deer covering 4 points at 8
			// takes 0.5 s.
			var move = new CCMoveTo((newPosition - Position).Length / MyWalkRatio, newPosition);
			var animation2 = new CCCallFunc(new Action(ProceedWithAnimation));
			RunAction(new CCSequence(move, animation2));
			RunAction(MyRightAnimations[ItemAnimations.Walk]);
			CurrentAnimation = ItemAnimations.Walk;
			// About one walk in four chirps, and only when the sprite's box overlaps the visible
			// screen; it picks AnimalChirp1 or AnimalChirp2.
			if (Settings.PlaySound && MyRandom.Next(100) > 75)
			{
				if (LevelLayer.GetVisibleScreenRect().IntersectsRect(this.BoundingBox))
				{
					CCSimpleAudioEngine.SharedEngine.PlayEffect("AnimalChirp" + (MyRandom.Next(2) + 1).ToString());
				}
			}
		}
		
		/// <summary>
		/// Needs a prior "Run" command. The move's completion calls ProceedWithAnimation, which
		/// sees Run and removes the sprite.
		/// </summary>
		public void RunAway()
		{
			if (MyExitPosition.X == 0f && MyExitPosition.Y == 0f)
			{
				return;
			}
			StopAllActions();
			FlipX = MyExitPosition.X < Position.X;
			CCPoint newOffset = MyExitPosition - Position;
			CNMoveBy move = new CNMoveBy(newOffset.Length / MyRunRatio, newOffset, LevelLayer, false, -2.1474836E+09f);
			CCCallFunc animation = new CCCallFunc(new Action(ProceedWithAnimation));
			base.RunAction(new CCSequence(move, animation));
			base.RunAction(MyRightAnimations[((MyAnimalTypePrefix == "Deer") ? ItemAnimations.Run : ItemAnimations.Walk)]);
			// Set after the actions start so the completion callback finds Run.
			CurrentAnimation = ItemAnimations.Run;
		}
		
		/// <summary>
		/// A "Run" value has the form "XxY", split on 'x' with invariant-culture floats; for
		/// example, "320x48" gives an exit at (320,48). Other commands go to the base class.
		/// </summary>
		protected override bool ProcessSingleCommand(CNCommand command)
		{
			if (command.Name == "Run")
			{
				string[] parts = command.Value.Split(new char[]
				{
					'x'
				});
				MyExitPosition = new CCPoint(System.Convert.ToSingle(parts[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture));
				return false;
			}
			return base.ProcessSingleCommand(command);
		}
		
		/// <summary>
		/// Endless sit loop: look left, wait 0 to 2 s, sit, wait 0 to 3 s, look right, wait 0 to 2
		/// s, sit, wait 0 to 3 s, then call itself again. Each call starts with StopAllActions, so
		/// only one loop runs.
		/// </summary>
		private void ProceedWithSitAnimation()
		{
			StopAllActions();
			var firstDelay = new CCDelayTime((float)MyRandom.NextDouble() * 2f);
			var secondDelay = new CCDelayTime((float)MyRandom.NextDouble() * 3f);
			var thirdDelay = new CCDelayTime((float)MyRandom.NextDouble() * 2f);
			var fourthDelay = new CCDelayTime((float)MyRandom.NextDouble() * 3f);
			var repeat = new CCCallFunc(new Action(ProceedWithSitAnimation));
			var sequence = new CCSequence(new CCFiniteTimeAction[]
			{
				(CCAnimate)MyRightAnimations[ItemAnimations.LookLeft],
				firstDelay,
				(CCAnimate)MyRightAnimations[ItemAnimations.Sit],
				secondDelay,
				(CCAnimate)MyRightAnimations[ItemAnimations.LookRight],
				thirdDelay,
				(CCAnimate)MyRightAnimations[ItemAnimations.Sit],
				fourthDelay,
				repeat
			});
			base.RunAction(sequence);
		}
		
		/// <summary>
		/// Start of a four-step landing chain: wait 1 to 3 s, fly most of the way to position, land
		/// over the remaining distance, then sit.
		/// </summary>
		private void ProceedWithLandingAnimation(CCPoint position)
		{
			FlipX = position.X < 0f;
			CCDelayTime delay = new CCDelayTime(1f + (float)MyRandom.NextDouble() * 2f);
			CCCallFuncND landing = new CCCallFuncND(new System.Action<CCNode, object>(ProceedWithLandingAnimationPart2), position);
			RunAction(new CCSequence(delay, landing));
			CurrentAnimation = ItemAnimations.Land;
		}
		
		private void ProceedWithLandingAnimationPart2(CCNode sender, object data)
		{
			CCPoint offset = ((CCPoint)data) - Position;
			// Splits off the last MyWalkRange points for the landing step. For example, offset
			// (30,40) has length 50, so finalOffset is (6,8) and the flight covers (24,32).
			CCPoint finalOffset = offset / offset.Length * MyWalkRange;
			offset -= finalOffset;
			RunAction(MyRightAnimations[ItemAnimations.Fly]);
			// The eased flight takes 1.5 to 2.5 s.
			CNEaseSineIn move = new CNEaseSineIn(new CCMoveBy(1.5f + (float)MyRandom.NextDouble(), offset));
			CCCallFuncND landing = new CCCallFuncND(new System.Action<CCNode, object>(ProceedWithLandingAnimationPart3), finalOffset);
			RunAction(new CCSequence(move, landing));
		}
		
		private void ProceedWithLandingAnimationPart3(CCNode sender, object data)
		{
			// Stops the looping Fly animation before Land plays, over the last stretch, in 0.5 to
			// 1.5 s.
			StopAllActions();
			RunAction(MyRightAnimations[ItemAnimations.Land]);
			CCMoveBy move = new CCMoveBy(0.5f + (float)MyRandom.NextDouble(), (CCPoint)data);
			CCCallFunc landing = new CCCallFunc(new System.Action(ProceedWithLandingAnimationPart4));
			RunAction(new CCSequence(move, landing));
		}
		
		private void ProceedWithLandingAnimationPart4()
		{
			// Picks a random facing before the sit loop begins.
			FlipX = (MyRandom.Next(100) < 50);
			ProceedWithSitAnimation();
			CurrentAnimation = ItemAnimations.Sit;
		}
		
		/// <summary>
		/// Static, so all animals draw from one generator, seeded once.
		/// </summary>
		private static CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());
	}
}
