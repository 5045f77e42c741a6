/*
 * Drives one section of a segmented snake boss: the head section builds the other sections, takes
 * all damage and runs the entry, spike-attack and death sequences, while every section burrows in
 * and out and picks a facing frame. Sections share one ItemAI member list, and the code relies on
 * the head sitting at index 0, where hits on other sections are forwarded. Movement goes
 * UnderGround, BurrowOut, Crawl, BurrowIn, then PrepareSpikeAttack for the head, and after the
 * spike chains end, PostSpikeAttack. In network play, burrow-outs, spike hits and ready signals
 * are sent through multiplayer events and replayed by the receiving side.
 */
using CocosDenshion;
using Cocos2D;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyteVik
{
	public class CNSnakeSprite : CNLevelEndBossBase
	{
		/// <summary>
		/// Movement phase read by the shared AI and by the death sequence; sections start
		/// UnderGround.
		/// </summary>
		private SnakeMove PSnakeMoveState;
		/// <summary>
		/// Dust sprite drawn where the section breaks the ground. It is added to the ground layer,
		/// not to this sprite, so Cleanup must remove it by hand.
		/// </summary>
		private CCSprite MyBurrowSprite;
		private CCAnimate MyBurrowAnimation;
		private CCAnimate MyBodyDownBurrowOutAnimation;
		private CCAnimate MyBodyDownBurrowInAnimation;
		private CCAnimate MyBodyUpBurrowOutAnimation;
		private CCAnimate MyBodyUpBurrowInAnimation;
		/// <summary>
		/// Plays burrow-effect frames 7 to 5 and then 6 to 7, a short flicker, and is meant to be
		/// repeated.
		/// </summary>
		private CCSequence MyTeaseBurrowAnimation;
		/// <summary>
		/// Set to (0, 18) in InitSnake.
		/// </summary>
		private CCPoint MyBurrowAnchor = CCPoint.Zero;
		private CCFastRandom MyRandom;
		/// <summary>
		/// Area where entry teasers appear, filled by the EntryRectangle command; it stays
		/// zero-sized until that command arrives.
		/// </summary>
		private CCRect MyEntryRectangle = CCRect.Zero;
		/// <summary>
		/// Live spike chains keyed by attack number. A chain is removed when it runs out, and the
		/// death sequence and spike hits set its SpikeNo to 9999 so that it stops at its next step.
		/// </summary>
		protected Dictionary<int, SnakeUndergroundSpikeState> MyUndergroundSpikeStates = new Dictionary<int, SnakeUndergroundSpikeState>();
		
		public SnakePart BodyPart
		{
			get;
			set;
		}

		public SnakeMove SnakeMoveState
		{
			get
			{
				return PSnakeMoveState;
			}
		}

		public int SnakeMoveId
		{
			get;
			set;
		}

		public float RotateSpeed
		{
			get;
			set;
		}
		
		/// <summary>
		/// Only Idle, Walk, Hit, Death and Custom1 are kept; any other value, including the None
		/// set in InitSnake, is stored as Idle.
		/// </summary>
		public override EnemyActions CurrentAction
		{
			get
			{
				return base.CurrentAction;
			}
			set
			{
				switch (value)
				{
					case EnemyActions.Idle:
					case EnemyActions.Walk:
					case EnemyActions.Hit:
					case EnemyActions.Death:
					case EnemyActions.Custom1:
						base.CurrentAction = value;
						break;
					default:
						base.CurrentAction = EnemyActions.Idle;
						break;
				}
			}
		}

		public CNSnakeSprite(CNLevel levelLayer, SnakePart snakePart)
			: base(levelLayer, (snakePart == SnakePart.Head))
		{
			BodyPart = snakePart;
			PSnakeMoveState = new SnakeMove();
			PSnakeMoveState.MoveType = SnakeMoveType.UnderGround;
			SnakeMoveId = 1;
			MoveSpeed = 60.0f;
			// Higher difficulty turns more slowly, e.g. a ratio of 1 gives 180 - 45 = 135.
			RotateSpeed = 180.0f - Settings.DifficultyRatio * 45.0f;
			InitSnake();
		}

		/// <summary>
		/// Called from the constructor, so every section, the head included, sets up its own
		/// frames, shadow and burrow sprite; the frame names all depend on BodyPart.
		/// </summary>
		private void InitSnake()
		{
			this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_" + BodyPart.ToString() + "Section_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0.0f);
			// The CurrentAction setter turns this into Idle.
			CurrentAction = EnemyActions.None;
			// Health grows with player count and drops with difficulty, e.g. 2 players at ratio 1
			// give 1000 + 500 - 150 = 1350. Only the head's energy matters, because other sections
			// forward their hits to it.
			SetEnergy(1000 + AI.Players.Count * 250 - (int)(Settings.DifficultyRatio * 150.0f));
			// Damage a spike deals to a player, e.g. 75 - 15 = 60 at ratio 1.
			MyHitEnergy = 75 - (int)(15.0f * Settings.DifficultyRatio);
			MyAnchorDiff = CCPoint.Zero;
			MyBurrowAnchor = new CCPoint(0.0f, 18.0f);
			MyHitSound = "PunchHit2";
			MyRandom = new CCFastRandom((int)General.GetRandomSeed());
			
			switch (BodyPart)
			{
				case SnakePart.Head:
					Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_Shadow.png");
					Shadow.AnchorPoint = new CCPoint(0.5f, 0.0f);
					MyBurrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_BurrowEffect_0.png"));
					// Start and end frame indices are passed as (7, 0) for the dust and (6, 0) for
					// burrowing out, while burrowing in uses (0, 6), the same frames in the
					// opposite order.
					MyBurrowAnimation = CreateAnimation("Snake_BurrowEffect", 0.075f, 7, 0);
					MyBodyDownBurrowOutAnimation = CreateAnimation("SnakeBoss_HeadSection_Burrow", 0.075f, 6, 0);
					MyBodyDownBurrowInAnimation = CreateAnimation("SnakeBoss_HeadSection_Burrow", 0.075f, 0, 6);
					MyBodyUpBurrowOutAnimation = CreateAnimation("SnakeBoss_HeadSection_Burrow_Up", 0.075f, 6, 0);
					MyBodyUpBurrowInAnimation = CreateAnimation("SnakeBoss_HeadSection_Burrow_Up", 0.075f, 0, 6);
					MyTeaseBurrowAnimation = new CCSequence(CreateAnimation("Snake_BurrowEffect", 0.075f, 7, 5), CreateAnimation("Snake_BurrowEffect", 0.075f, 6, 7));
					MyBorderRadius = 18.0f;
					break;
				case SnakePart.Main:
					Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_Shadow.png");
					Shadow.AnchorPoint = new CCPoint(0.5f, 0.0f);
					MyBurrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_BurrowEffect_0.png"));
					MyBurrowAnimation = CreateAnimation("Snake_BurrowEffect", 0.075f, 7, 0);
					MyBodyDownBurrowOutAnimation = CreateAnimation("SnakeBoss_MainSection_Burrow", 0.075f, 6, 0);
					MyBodyDownBurrowInAnimation = CreateAnimation("SnakeBoss_MainSection_Burrow", 0.075f, 0, 6);
					MyBodyUpBurrowOutAnimation = CreateAnimation("SnakeBoss_MainSection_Burrow_Up", 0.075f, 6, 0);
					MyBodyUpBurrowInAnimation = CreateAnimation("SnakeBoss_MainSection_Burrow_Up", 0.075f, 0, 6);
					MyTeaseBurrowAnimation = new CCSequence(CreateAnimation("Snake_BurrowEffect", 0.075f, 7, 5), CreateAnimation("Snake_BurrowEffect", 0.075f, 6, 7));
					MyBorderRadius = 18.0f;
					break;
				case SnakePart.Medium:
					Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_Medium_Shadow.png");
					Shadow.AnchorPoint = new CCPoint(0.5f, 0.0f);
					MyBurrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_BurrowEffect_Medium_0.png"));
					MyBurrowAnimation = CreateAnimation("Snake_BurrowEffect_Medium", 0.075f, 7, 0);
					MyBodyDownBurrowOutAnimation = CreateAnimation("SnakeBoss_MediumSection_Burrow", 0.075f, 6, 0);
					MyBodyDownBurrowInAnimation = CreateAnimation("SnakeBoss_MediumSection_Burrow", 0.075f, 0, 6);
					MyBodyUpBurrowOutAnimation = CreateAnimation("SnakeBoss_MediumSection_Burrow_Up", 0.075f, 6, 0);
					MyBodyUpBurrowInAnimation = CreateAnimation("SnakeBoss_MediumSection_Burrow_Up", 0.075f, 0, 6);
					MyTeaseBurrowAnimation = new CCSequence(CreateAnimation("Snake_BurrowEffect_Medium", 0.075f, 7, 5), CreateAnimation("Snake_BurrowEffect_Medium", 0.075f, 6, 7));
					MyBorderRadius = 16.0f;
					break;
				case SnakePart.Small:
					Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_Small_Shadow.png");
					Shadow.AnchorPoint = new CCPoint(0.5f, 0.0f);
					MyBurrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_BurrowEffect_Small_0.png"));
					MyBurrowAnimation = CreateAnimation("Snake_BurrowEffect_Small", 0.075f, 7, 0);
					MyBodyDownBurrowOutAnimation = CreateAnimation("SnakeBoss_SmallSection_Burrow", 0.075f, 6, 0);
					MyBodyDownBurrowInAnimation = CreateAnimation("SnakeBoss_SmallSection_Burrow", 0.075f, 0, 6);
					MyBodyUpBurrowOutAnimation = CreateAnimation("SnakeBoss_SmallSection_Burrow_Up", 0.075f, 6, 0);
					MyBodyUpBurrowInAnimation = CreateAnimation("SnakeBoss_SmallSection_Burrow_Up", 0.075f, 0, 6);
					MyTeaseBurrowAnimation = new CCSequence(CreateAnimation("Snake_BurrowEffect_Small", 0.075f, 7, 5), CreateAnimation("Snake_BurrowEffect_Small", 0.075f, 6, 7));
					MyBorderRadius = 14.0f;
					break;
				case SnakePart.Tail:
					Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_Small_Shadow.png");
					Shadow.AnchorPoint = new CCPoint(0.5f, 0.0f);
					MyBurrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_BurrowEffect_Small_0.png"));
					MyBurrowAnimation = CreateAnimation("Snake_BurrowEffect_Small", 0.075f, 7, 0);
					MyBodyDownBurrowOutAnimation = CreateAnimation("SnakeBoss_TailSection_Burrow", 0.075f, 6, 0);
					MyBodyDownBurrowInAnimation = CreateAnimation("SnakeBoss_TailSection_Burrow", 0.075f, 0, 6);
					MyBodyUpBurrowOutAnimation = CreateAnimation("SnakeBoss_TailSection_Burrow_Up", 0.075f, 6, 0);
					MyBodyUpBurrowInAnimation = CreateAnimation("SnakeBoss_TailSection_Burrow_Up", 0.075f, 0, 6);
					MyTeaseBurrowAnimation = new CCSequence(CreateAnimation("Snake_BurrowEffect_Small", 0.075f, 7, 5), CreateAnimation("Snake_BurrowEffect_Small", 0.075f, 6, 7));
					MyBorderRadius = 14.0f;
					break;
			}

			// Collision circle is centred half the frame height above the bottom anchor.
			MyBorderCenter = new CCPoint(0.0f, ContentSize.Height / 2.0f);
			MyBurrowSprite.AnchorPoint = new CCPoint(0.5f, 0.0f);
			MyBurrowSprite.Visible = false;
			LevelLayer.GroundLayer.AddChild(MyBurrowSprite);
			// Sections stay hidden until BurrowOut shows them.
			Visible = false;
		}

		/// <summary>
		/// Needs Parent and ItemAI set on the head. The parts are added in order (Main sections,
		/// then Medium, Small, Tail) after the head, so the head keeps index 0. Main count is 1
		/// plus the whole part of the difficulty ratio, e.g. 1.5 gives 2.
		/// </summary>
		public void CreateSnakeBodyParts()
		{
			int mainBodyCount = 1 + (int)Settings.DifficultyRatio;
			for (int i = 0; i < mainBodyCount; i++)
			{
				CreateSnakePart(SnakePart.Main);
			}
			CreateSnakePart(SnakePart.Medium);
			CreateSnakePart(SnakePart.Small);
			CreateSnakePart(SnakePart.Tail);
		}

		/// <summary>
		/// The new part starts at the head's position. It gets the next level item id, with the
		/// counter raised first, and joins the head's AI group.
		/// </summary>
		private void CreateSnakePart(SnakePart part)
		{
			CNSnakeSprite snakePart = new CNSnakeSprite(LevelLayer, part);
			snakePart.Visible = false;
			snakePart.RealPosition = RealPosition;
			snakePart.CurrentAction = EnemyActions.Idle;
			Parent.AddChild(snakePart);
			LevelLayer.ItemIdCounter++;
			snakePart.ItemId = LevelLayer.ItemIdCounter;
			ItemAI.AddMember(snakePart);
		}

		/// <summary>
		/// EntryRectangle takes four 'x'-separated invariant-culture numbers x1, y1, x2, y2 and
		/// stores origin (x1, y1) with size (x2 - x1, y2 - y1); e.g. "10x20x110x70" gives a 100 by
		/// 50 rect at (10, 20). It returns false without calling the base handler.
		/// </summary>
		protected override bool ProcessSingleCommand(CNCommand command)
		{
			switch (command.Name)
			{
				case "EntryRectangle":
					string[] parameters = command.Value.Split('x');
					MyEntryRectangle = new CCRect(Convert.ToSingle(parameters[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(parameters[1], System.Globalization.CultureInfo.InvariantCulture),
						Convert.ToSingle(parameters[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(parameters[0], System.Globalization.CultureInfo.InvariantCulture),
						Convert.ToSingle(parameters[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(parameters[1], System.Globalization.CultureInfo.InvariantCulture));
					return false;
				case "Action":
					if (command.Value.StartsWith("EntryAnimation"))
					{
						RunEntryAnimation();
						return true;
					}
					break;
			}
			return base.ProcessSingleCommand(command);
		}

		/// <summary>
		/// Freezes the players and the boss, builds the body, and then schedules teasers at 7.5, 5
		/// and 2.5 seconds. EndEntryAnimation runs at 10 seconds, (3 + 1) * 2.5, after the last
		/// teaser.
		/// </summary>
		private void RunEntryAnimation()
		{
			if (Settings.PlayMusic)
			{
				CNFadeMusic fadeMusic = new CNFadeMusic(0.0f, true, 0.05f);
				LevelLayer.GamePlayLayer.RunAction(fadeMusic);
			}

			AI.PausePlayers(true, true);
			CreateSnakeBodyParts();
			// Keeps the boss from acting until EndEntryAnimation unpauses it; the actions started
			// below are still run.
			Paused = true;

			int numberOfTeasers = 3;
			
			CCDelayTime finalDelayAction = new CCDelayTime((numberOfTeasers + 1) * 2.5f);
			CCCallFunc finalCallFunc = new CCCallFunc(EndEntryAnimation);
			RunAction(new CCSequence(finalDelayAction, finalCallFunc));

			while (numberOfTeasers > 0)
			{
				CCDelayTime delayAction = new CCDelayTime(numberOfTeasers * 2.5f);
				CCCallFunc callFunc = new CCCallFunc(CreateSnakeEntryTeaser);
				RunAction(new CCSequence(delayAction, callFunc));
				numberOfTeasers--;
			}

			StartPlayerStaring();
		}

		/// <summary>
		/// MidX - Width/2 is the rect's left edge, so the target point is a random point inside the
		/// entry rectangle. The tease runs from it in a random direction, 2 to 4 SizeConstant units
		/// long, and the players stare at the midpoint of that line.
		/// </summary>
		private void CreateSnakeEntryTeaser()
		{
			// Next is called with the rect size, so a zero-sized rect, left when no EntryRectangle
			// command came, puts every teaser at the rect origin.
			CCPoint targetPoint = new CCPoint(MyEntryRectangle.MidX - (MyEntryRectangle.Size.Width / 2) + (MyRandom.Next((int)MyEntryRectangle.Size.Width)),
				MyEntryRectangle.MidY - (MyEntryRectangle.Size.Height / 2) + (MyRandom.Next((int)MyEntryRectangle.Size.Height)));
			CCPoint teaseDirection =
				CCPoint.RotateByAngle(new CCPoint(General.SizeConstant * 2 + (MyRandom.Next((int)General.SizeConstant * 2)), 0.0f), CCPoint.Zero, MyRandom.Next(360));
			CCPoint destination = targetPoint + teaseDirection;

			LevelLayer.RunSnakeBossTeaseAnimation(targetPoint, destination);

			MyStarePosition = (targetPoint + destination) / 2;
		}

		private void EndEntryAnimation()
		{
			StopPlayerStaring();
			CurrentAction = EnemyActions.Idle;
			AI.PausePlayers(false, false);
			Paused = false;
		}
		
		/// <summary>
		/// Called from a burrow sprite's action sequence, with sender being that sprite, so the
		/// players turn toward the dust as it appears.
		/// </summary>
		private void UpdatePlayerStaringPosition(CCNode sender)
		{
			MyStareDistance = 50.0f;
			MyStarePosition = sender.Position;
		}

		/// <summary>
		/// Each sprite runs a copy of the shared animation, because one cocos2d action instance
		/// cannot drive several nodes at once. The sprite shows itself after the delay, repeats the
		/// animation count times and then removes itself.
		/// </summary>
		private void CreateAndAnimateBurrowSprite(float delay, bool tease, uint count, CCPoint position)
		{
			CCSprite burrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_BurrowEffect_0.png"));
			burrowSprite.AnchorPoint = new CCPoint(0.5f, 0.0f);
			burrowSprite.Position = position;
			burrowSprite.Visible = false;
			LevelLayer.GroundLayer.AddChild(burrowSprite);

			CCDelayTime delayAction = new CCDelayTime(delay);
			CCCallFuncN callAction = new CCCallFuncN(UpdatePlayerStaringPosition);
			CCShow showAction = new CCShow();
			CCRemoveSelf removeSelfAction = new CCRemoveSelf();
			if (tease)
			{
				burrowSprite.RunAction(new CCSequence(delayAction, showAction, callAction, new CCRepeat((CCSequence)MyTeaseBurrowAnimation.Copy(), count), removeSelfAction));
			}
			else
			{
				burrowSprite.RunAction(new CCSequence(delayAction, showAction, callAction, new CCRepeat((CCAnimate)MyBurrowAnimation.Copy(), count), removeSelfAction));
			}
		}

		/// <summary>
		/// Shows the section and plays the upward or downward emerge frames. When they end,
		/// EndBurrowOut switches the section to Crawl.
		/// </summary>
		public void BurrowOut(ItemDirections burrowDirection)
		{
			Visible = true;
			CCCallFunc callFuncAction = new CCCallFunc(EndBurrowOut);
			CCSequence sequenceAction = new CCSequence(burrowDirection == ItemDirections.Down ? MyBodyDownBurrowOutAnimation : MyBodyUpBurrowOutAnimation, callFuncAction);
			// Tag 99 lets the death sequence find and pause this sequence.
			sequenceAction.Tag = 99;
			RunAction(sequenceAction);

			MyBurrowSprite.Position = Position;
			MyBurrowSprite.Visible = true;
			// The shared dust animation is reused here, so it must not be running on the burrow
			// sprite already.
			MyBurrowSprite.RunAction(new CCSequence(MyBurrowAnimation, new CCHide()));
			SnakeMoveState.MoveType = SnakeMoveType.BurrowOut;
			// The facing angle comes straight from the numeric value of the direction enum.
			SnakeMoveState.TargetAngle = (int)burrowDirection;
			SnakeMoveState.BurrowDirection = burrowDirection;

			if (BodyPart == SnakePart.Head && Settings.PlaySound)
			{
				// Next(2) gives 0 or 1, picking SnakeHiss1 or SnakeHiss2.
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SnakeHiss" + (1 + MyRandom.Next(2)));
			}
		}

		private void EndBurrowOut()
		{
			SnakeMoveState.MoveType = SnakeMoveType.Crawl;
		}

		/// <summary>
		/// Mirrors BurrowOut, but the section stays visible until EndBurrowIn hides it and its
		/// shadow.
		/// </summary>
		public void BurrowIn(ItemDirections burrowDirection)
		{
			CCCallFunc callFuncAction = new CCCallFunc(EndBurrowIn);
			CCSequence sequenceAction = new CCSequence(burrowDirection == ItemDirections.Down ? MyBodyDownBurrowInAnimation : MyBodyUpBurrowInAnimation, callFuncAction);
			sequenceAction.Tag = 99;
			RunAction(sequenceAction);

			MyBurrowSprite.Position = Position;
			MyBurrowSprite.Visible = true;
			MyBurrowSprite.RunAction(new CCSequence(MyBurrowAnimation, new CCHide()));
			SnakeMoveState.MoveType = SnakeMoveType.BurrowIn;
			SnakeMoveState.BurrowDirection = burrowDirection;
		}

		private void EndBurrowIn()
		{
			Shadow.Visible = false;
			Visible = false;
			// Only the head goes on to a spike attack; the other sections just wait underground.
			SnakeMoveState.MoveType = (BodyPart == SnakePart.Head) ? SnakeMoveType.PrepareSpikeAttack : SnakeMoveType.UnderGround;
		}

		/// <summary>
		/// Maps TargetAngle to one of nine frames, 0 to 8, in 20-degree steps, and uses FlipX for
		/// the other half of the circle. For example 0 degrees gives index 0, then 8 - 0 = 8, so
		/// frame 8 unflipped; 200 gives 10, flipped, 10 % 9 = 1, so frame 1; 180 gives 9, not
		/// flipped, 9 % 9 = 0, then 8.
		/// </summary>
		public void UpdateDirectionAngleFrame()
		{
			int directionAngle = (int)Math.Round(SnakeMoveState.TargetAngle / 20);
			FlipX = directionAngle > 9;
			directionAngle = directionAngle % 9;

			if (!FlipX)
			{
				directionAngle = 8 - directionAngle;
			}

			// Fixes the seam cases: 180 degrees would get frame 8 but points back, so it becomes
			// 0; 360 gives 18, flipped, with index 0, and becomes 8 because it points forward.
			if (directionAngle == 8 && SnakeMoveState.TargetAngle > 90.0f && SnakeMoveState.TargetAngle < 270.0f)
			{
				directionAngle = 0;
			}
			else if (directionAngle == 0)
			{
				if (SnakeMoveState.TargetAngle < 90.0f || SnakeMoveState.TargetAngle > 270.0f)
				{
					directionAngle = 8;
				}
			}

			switch (BodyPart)
			{
				case SnakePart.Head:
					DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_HeadSection_" + directionAngle + ".png");
					break;
				case SnakePart.Main:
					DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_MainSection_" + directionAngle + ".png");
					break;
				case SnakePart.Medium:
					DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_MediumSection_" + directionAngle + ".png");
					break;
				case SnakePart.Small:
					DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_SmallSection_" + directionAngle + ".png");
					break;
				case SnakePart.Tail:
					DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_TailSection_" + directionAngle + ".png");
					break;
			}
		}

		/// <summary>
		/// Only the head keeps health. Any other section passes the hit on to ItemAI.Members[0], so
		/// hitting any part hurts the whole snake.
		/// </summary>
		public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0.0f)
		{
			if (BodyPart != SnakePart.Head)
			{
				((CNSnakeSprite)(ItemAI.Members[0])).AnimatePlayerHit(player, energy, shouldFall, canBlock, shouldFlyOff, flyOffRatio);
				return;
			}

			if (player is CNPlayerSprite)
			{
				UpdateTargetPlayer((CNPlayerSprite)player);
			}

			DeductEnergy(energy);

			// Shows a hurt frame only while the snake survives. The frame name is built from the
			// current head frame, and the current frame is kept when no such frame exists.
			if (shouldFall && Energy > 0)
			{
				CCSpriteFrame spriteFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(DisplayFrame.FrameKey.Replace("HeadSection", "Head_Hurt"));
				if (spriteFrame != null)
				{
					DisplayFrame = spriteFrame;
				}
			}
		}

		/// <summary>
		/// Thrown items hurt the snake the same way, through the head.
		/// </summary>
		public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
		{
			if (BodyPart != SnakePart.Head)
			{
				((CNSnakeSprite)(ItemAI.Members[0])).AnimateThrownItemHit(item, enemyAction, energy);
				return;
			}

			DeductEnergy(energy);
		}

		public override bool CanMoveByHit()
		{
			return false;
		}

		public override bool CanJumpByHit()
		{
			return false;
		}

		public override bool CanUpdatePositionByPlayer()
		{
			return false;
		}

		/// <summary>
		/// SnakeMove events are dropped unless this section is crawling or has finished its spike
		/// attack.
		/// </summary>
		public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
		{
			if (eventData.No == CNMultiPlayerData.SnakeMove && SnakeMoveState.MoveType != SnakeMoveType.Crawl && SnakeMoveState.MoveType != SnakeMoveType.PostSpikeAttack)
			{
				return false;
			}
			return base.PreProcessMultiPlayerCommand(eventData);
		}

		/// <summary>
		/// First switch is on the event number: Walk only updates the target player and leaves the
		/// state NotProcessed, so it still reaches the command switch below. Commands not listed
		/// there return NotProcessed.
		/// </summary>
		public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
		{
			MultiPlayerProcessState state = MultiPlayerProcessState.NotProcessed;

			switch (eventData.No)
			{
				case CNEnemySpriteBase.MultiPlayerDataCode.Walk:
					int targetPlayerNo = (int)eventData.Data[MultiPlayerDataCode.TargetPlayerNo];
					// A target number of 0 keeps the current target once one is set.
					if (TargetPlayer == null || targetPlayerNo != 0 && TargetPlayer.MultiPlayerNo != targetPlayerNo)
					{
						TargetPlayer = AI.GetMultiPlayerPlayer(targetPlayerNo);
					}
					break;
				case MutliPlayerCommands.BossDetectedDeathAnimation:
				case MutliPlayerCommands.BossDeathAnimation:
					state = base.ProcessMultiPlayerCommand(eventData);
					break;
			}

			if (state == MultiPlayerProcessState.NotProcessed)
			{
				state = MultiPlayerProcessState.Processed;
				switch ((byte)eventData.Data[ParameterCodes.CommandNo])
				{
					case CNMultiPlayerData.SnakeMove: //Enemy is moving around
						SnakeAI snakeItemAI = (SnakeAI)ItemAI;
						// Only burrow-out moves are replayed from the network; other move types
						// are marked processed and ignored.
						if ((SnakeMoveType)eventData.Data[CNMultiPlayerData.SnakeMoveType] == SnakeMoveType.BurrowOut)
						{
							CCPoint position = new CCPoint((float)eventData.Data[CNMultiPlayerData.TargetX], (float)eventData.Data[CNMultiPlayerData.TargetY]);
							ItemDirections burrowDirection = (ItemDirections)eventData.Data[CNMultiPlayerData.Direction];
							TargetPlayer = AI.GetMultiPlayerPlayer((int)eventData.Data[MultiPlayerDataCode.TargetPlayerNo]);
							snakeItemAI.BurrowOutSnake(this, position, burrowDirection);
						}
						break;
					case CNMultiPlayerData.SnakeSpikeHit: //Player hit
						PlayerActions attackAction = (PlayerActions)eventData.Data[CNMultiPlayerData.PlayerAction];
						CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)eventData.Data[CNMultiPlayerData.HitPlayer]);
						int energy = (int)eventData.Data[CNMultiPlayerData.CurrentEnergy];
						int lifeCount = (int)eventData.Data[CNMultiPlayerData.CurrentLife];
						CCPoint collisionPoint = new CCPoint((float)eventData.Data[CNMultiPlayerData.TargetX], (float)eventData.Data[CNMultiPlayerData.TargetY]);
						int spikeAttackNo = (int)eventData.Data[CNMultiPlayerData.ItemNo];

						// Replays a hit the sending side already detected, and sets SpikeNo to
						// 9999 so the local copy of that spike chain stops at its next step.
						if (player != null)
						{
							player.AnimateEnemyHit(attackAction, GetDirectionFromRatio(collisionPoint - player.RealPosition), MyHitEnergy, true);
							ProcessPlayerAttack(player, attackAction, true);

							if (MyUndergroundSpikeStates.ContainsKey(spikeAttackNo))
							{
								MyUndergroundSpikeStates[spikeAttackNo].SpikeNo = 9999;
							}
						}
						break;
					case CNMultiPlayerData.SnakeReadySignal:
						//Enemy Pattern is finished on burrowing out player list
						((SnakeAI)ItemAI).ReadyPlayerList.Add((int)eventData.Data[(byte)125]);
						break;
					default:
						state = MultiPlayerProcessState.NotProcessed;
						break;
				}
			}

			return state;
		}

		public override void IdleItem()
		{
			CurrentAction = EnemyActions.Idle;
		}

		/// <summary>
		/// Collision polygons are looked up by the current frame name without ".png", so they
		/// follow the facing and hurt frames.
		/// </summary>
		public override List<List<CCPoint>> GetBodyPolygons()
		{
			return CNShapeCache.SharedShapeCache.ShapeFromKey(DisplayFrame.FrameKey.Replace(".png", ""));
		}

		/// <summary>
		/// Stage one of death: every section is frozen and its tagged burrow sequence paused, then
		/// shaken for 0.75, 1.5 and 0.75 second steps. The head calls RunDeathAnimationPart2 after
		/// the sum of the three shake durations.
		/// </summary>
		protected override void RunDeathAnimation(bool remoteCall)
		{
			MyDeathAnimationRunning = true;
			AI.PausePlayers(true, true);
			LevelLayer.PauseScroll = true;

			if (Settings.PlayMusic)
			{
				CNFadeMusic fadeMusic = new CNFadeMusic(0.0f, true, 0.05f);
				LevelLayer.GamePlayLayer.RunAction(fadeMusic);
			}

			foreach (CNSnakeSprite snakePart in ItemAI.Members)
			{
				// Paused does not stop the shake actions started below, since they run afterwards
				// on the same section.
				snakePart.Paused = true;
				CCAction action = snakePart.GetActionByTag(99);
				if (action != null)
				{
					action.Paused = true;
				}

				CNShake partShakeShortAction1 = new CNShake(0.75f, 0.5f);
				CNShake partShakeLongAction = new CNShake(1.5f, 1.0f);
				CNShake partShakeShortAction2 = new CNShake(0.75f, 0.5f);
				snakePart.RunAction(new CCSequence(partShakeShortAction1, partShakeLongAction, partShakeShortAction2));

				if (snakePart.BodyPart == SnakePart.Head)
				{
					StartPlayerStaring();

					if (Settings.PlaySound)
					{
						CNPlaySound snakeHissSound1 = new CNPlaySound("SnakeHiss1", true, -1.0f);
						CCDelayTime shakeDelayAction = new CCDelayTime(partShakeLongAction.Duration);
						CNPlaySound snakeHissSound2 = new CNPlaySound("SnakeHiss2", true, -1.0f);
						// Second hiss waits for the length of the long shake, counted from the
						// first hiss.
						snakePart.RunAction(new CCSequence(snakeHissSound1, shakeDelayAction, snakeHissSound2));
					}

					CCDelayTime delayAction = new CCDelayTime(partShakeShortAction1.Duration + partShakeLongAction.Duration + partShakeShortAction2.Duration);
					CCCallFunc callAction = new CCCallFunc(RunDeathAnimationPart2);
					snakePart.RunAction(new CCSequence(delayAction, callAction));
				}
			}

			//Removing effect from player floor
			foreach (KeyValuePair<int, SnakeUndergroundSpikeState> entry in MyUndergroundSpikeStates)
			{
				entry.Value.SpikeNo = 9999;
			}
		}

		/// <summary>
		/// Resumes the sections and their paused burrow sequences so they can finish burrowing,
		/// then checks every frame until all are underground.
		/// </summary>
		private void RunDeathAnimationPart2()
		{
			foreach (CNSnakeSprite snakePart in ItemAI.Members)
			{
				snakePart.HasEnergyBar = false;
				snakePart.Paused = false;
				CCAction action = snakePart.GetActionByTag(99);
				if (action != null)
				{
					action.Paused = false;
				}
			}

			Schedule(WaitAllSnakePartsToBurrow);
		}

		/// <summary>
		/// Sections underground or preparing a spike attack are done. MyDeathAnimationRunning is
		/// true during death, so the first clause fails and a section is waited on only if its move
		/// type is ordered before UnderGround in the enum.
		/// </summary>
		private void WaitAllSnakePartsToBurrow(float time)
		{
			bool waitingAnyPart = false;

			foreach (CNSnakeSprite snakePart in ItemAI.Members)
			{
				switch (snakePart.SnakeMoveState.MoveType)
				{
					case SnakeMoveType.UnderGround:
					case SnakeMoveType.PrepareSpikeAttack:
						//These are the phases that part can participate so ignore them
						break;
					default:
						if (!MyDeathAnimationRunning && Settings.IsAIDecider() || (int)snakePart.SnakeMoveState.MoveType < (int)SnakeMoveType.UnderGround)
						{
							waitingAnyPart = true;
						}
						break;
				}
			}

			if (!waitingAnyPart)
			{
				Unschedule(WaitAllSnakePartsToBurrow);
				CCRect screenVisibleRect = LevelLayer.GetVisibleScreenRect();
				// Final tease runs from the head's position straight off the nearer screen edge,
				// past it by two SizeConstant: upward when the head is above the middle of the
				// screen, otherwise downward.
				float teaseDuration = LevelLayer.RunSnakeBossTeaseAnimation(Position, new CCPoint(PositionX, (Position.Y > screenVisibleRect.MidY) ?
					screenVisibleRect.MaxY + (2 * General.SizeConstant) :
					screenVisibleRect.MinY - (2 * General.SizeConstant)));
				CCDelayTime finalDelayAction = new CCDelayTime(teaseDuration);
				CCCallFunc finalCallAction = new CCCallFunc(DeathAnimationFinished);
				RunAction(new CCSequence(finalDelayAction, finalCallAction));
			}
		}

		/// <summary>
		/// The loop has no increment because Remove shifts the list down; it removes index 1 until
		/// only Members[0], the head, is left.
		/// </summary>
		protected override void DeathAnimationFinished()
		{
			//Remove all snake parts
			for (int i = 1; i < ItemAI.Members.Count; )
			{
				CNSnakeSprite snakePart = (CNSnakeSprite)ItemAI.Members[i];
				ItemAI.Members.Remove(snakePart);
				snakePart.RemoveFromParentAndCleanup(true);
			}

			Paused = true;
			base.DeathAnimationFinished();
		}

		/// <summary>
		/// Starts one spike chain under attackNo. With a player, the first spike is one
		/// SizeConstant below or above the snake, by burrow direction, and later spikes chase that
		/// player; without one, the chain runs in a straight line at a random angle. A duplicate
		/// attackNo makes Dictionary.Add throw.
		/// </summary>
		public void CreateUndergroundSpikeAnimation(int attackNo, CNPlayerSprite player = null)
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			SnakeUndergroundSpikeState spikeState = new SnakeUndergroundSpikeState();
			CCPoint targetDiff = CCPoint.Zero;
			if (player != null)
			{
				spikeState.Player = player;
				targetDiff = new CCPoint(0, SnakeMoveState.BurrowDirection == ItemDirections.Down ? -1 : 1);
			}
			else
			{
				spikeState.DirectionAngle = random.Next(360);
				targetDiff = CCPoint.RotateByAngle(new CCPoint(1.0f, 0.0f), CCPoint.Zero, spikeState.DirectionAngle);
			}

			spikeState.StartPoint = RealPosition + (targetDiff * General.SizeConstant);
			spikeState.CurrentPoint = spikeState.StartPoint;

			if (Settings.PlaySound)
			{
				// The crumble sound loops, and its id is kept so the chain can stop it when it
				// ends.
				spikeState.SoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleHigh", true, 0.5f);
			}

			MyUndergroundSpikeStates.Add(attackNo, spikeState);
			CreateNextUndergroundSpikeAnimation(attackNo);
		}

		/// <summary>
		/// Adds one spike half a SizeConstant further along the chain. Each spike checks for
		/// collision and starts the next one as soon as it finishes rising, so the chain walks
		/// forward while older spikes are still up.
		/// </summary>
		private void CreateNextUndergroundSpikeAnimation(int attackNo)
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			SnakeUndergroundSpikeState spikeState = MyUndergroundSpikeStates[attackNo];
			CCPoint nextPosition = CCPoint.Zero;

			if (spikeState.Player != null)
			{
				CCPoint directionVector = spikeState.Player.RealPosition - spikeState.CurrentPoint;
				nextPosition = spikeState.CurrentPoint + directionVector / directionVector.Length * General.SizeConstant / 2;
			}
			else
			{
				nextPosition = spikeState.CurrentPoint + CCPoint.RotateByAngle(new CCPoint(General.SizeConstant / 2, 0.0f), CCPoint.Zero, spikeState.DirectionAngle);
			}

			spikeState.SpikeNo++;
			// Chain length limit is random: at ratio 1, Next(5 + 2) gives, say, 3, so the limit is
			// 17 and the chain ends when the count passes it. A SpikeNo of 9999 always passes.
			if (spikeState.SpikeNo > 20 - random.Next(5 + ((int)Settings.DifficultyRatio * 2)))
			{
				spikeState.Player = null;
				MyUndergroundSpikeStates.Remove(attackNo);
				if (Settings.PlaySound)
				{
					CCSimpleAudioEngine.SharedEngine.StopEffect(spikeState.SoundId);
				}
				// Waits a random time before checking, through EndSpikeAnimation, whether every
				// chain has ended.
				CCDelayTime endDelayAction = new CCDelayTime((float)random.NextDouble());
				CCCallFunc callAction = new CCCallFunc(EndSpikeAnimation);
				RunAction(new CCSequence(endDelayAction, callAction));
				return;
			}

			CNItemSpriteBase spike = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SnakeBoss_Burrow_Spikes_0.png"), LevelLayer);
			spike.AnchorPoint = new CCPoint(0.5f, 0.0f);
			spike.Position = nextPosition;
			spike.Tag = attackNo;

			// Z order falls as Y rises, so spikes lower on screen are drawn in front.
			LevelLayer.PlayAreaLayer.AddChild(spike, General.ZOrderStart - (int)spike.PositionY);

			// Higher difficulty makes each frame slower, e.g. 0.0325 seconds at ratio 1, while the
			// wait before the spike retracts gets shorter, 0.45 seconds.
			CCAnimate animation1 = CreateAnimation("SnakeBoss_Burrow_Spikes", 0.025f + (0.0075f * Settings.DifficultyRatio), 0, 4);
			CCCallFuncN callAction1 = new CCCallFuncN(CheckGroundSpikeCollision);
			CCCallFuncND callAction2 = new CCCallFuncND(PrepareNextUndergroundSpikeAnimation, attackNo);
			CCDelayTime delayAction = new CCDelayTime(0.5f - Settings.DifficultyRatio * 0.05f);
			CCAnimate animation2 = CreateAnimation("SnakeBoss_Burrow_Spikes", 0.025f + (0.0075f * Settings.DifficultyRatio), 5, 8);
			CCRemoveSelf removeSelfAction = new CCRemoveSelf();
			spike.RunAction(new CCSequence(animation1, callAction1, callAction2, delayAction, animation2, removeSelfAction));
			spikeState.CurrentPoint = nextPosition;
		}

		private void PrepareNextUndergroundSpikeAnimation(CCNode sender, object data)
		{
			CreateNextUndergroundSpikeAnimation((int)data);
		}

		/// <summary>
		/// Only the AI-deciding side checks for hits; other players get them through SnakeSpikeHit
		/// events. The hit strip is the spike's width and 20 units tall, running from 10 below its
		/// base to 10 above.
		/// </summary>
		private void CheckGroundSpikeCollision(CCNode sender)
		{
			if (Settings.IsAIDecider())
			{
				CNItemSpriteBase spike = (CNItemSpriteBase)sender;
				CCRect hitRectangle = new CCRect(spike.PositionX - spike.AnchorPoint.X * spike.ContentSize.Width,
					spike.PositionY - spike.AnchorPoint.Y * spike.ContentSize.Height - 10.0f, spike.ContentSize.Width, 20.0f);

				CheckSpikePlayerCollision(spike, hitRectangle);
			}
		}

		private void CheckSpikePlayerCollision(CNItemSpriteBase spike, CCRect hitRectangle)
		{
			foreach (CNPlayerSprite player in AI.Players)
			{
				if (!player.HitItems.Contains(player) && !player.Paused &&
					player.CurrentPlayerAction != PlayerActions.Fall && player.CurrentPlayerAction != PlayerActions.Hit && player.CurrentPlayerAction != PlayerActions.Death &&
					hitRectangle.ContainsPoint(player.RealPosition))
				{
					// The player decides how the spike lands on them; None means no hit, such as
					// when the player avoids it.
					PlayerActions enemyAction = player.CheckEnemyHit(false);
					if (enemyAction != PlayerActions.None)
					{
						// Life and energy are read before the hit is applied, and those values are
						// what is sent to the other players.
						int playerLifeCount = player.GetPlayerLifeCount();
						int energy = player.Energy;

						Collision.Points.Clear();
						Collision.Points.Add((hitRectangle.Center + player.RealPosition) / 2);
						Collision.UpdateCollisionData();

						player.AnimateEnemyHit(enemyAction, GetDirectionFromRatio(hitRectangle.Center - player.RealPosition), MyHitEnergy, true);
						ProcessPlayerAttack(player, enemyAction, true);

						if (!Settings.IsLocalPlay())
						{
							MultiplayerData.Add(CNMultiPlayerData.HitPlayer, player.MultiPlayerNo); //Also TargetPlayer
							MultiplayerData.Add(CNMultiPlayerData.PlayerAction, (int)enemyAction);
							MultiplayerData.Add(CNMultiPlayerData.CurrentEnergy, energy);
							MultiplayerData.Add(CNMultiPlayerData.CurrentLife, playerLifeCount);
							MultiplayerData.Add(CNMultiPlayerData.TargetX, hitRectangle.Center.X);
							MultiplayerData.Add(CNMultiPlayerData.TargetY, hitRectangle.Center.Y);
							MultiplayerData.Add(CNMultiPlayerData.ItemNo, spike.Tag);
							SendMultiPlayerData(CNMultiPlayerData.SnakeSpikeHit, true, false);
						}

						// Stops this spike's chain at its next step once it has hit someone.
						MyUndergroundSpikeStates[spike.Tag].SpikeNo = 9999;
					}
				}
			}
		}

		/// <summary>
		/// Acts only after the last chain has been removed: it ends the attack, clears the target
		/// and, in network play, tells the others this player is ready.
		/// </summary>
		private void EndSpikeAnimation()
		{
			if (MyUndergroundSpikeStates.Count == 0)
			{
				TargetPlayer = null;
				SnakeMoveState.MoveType = SnakeMoveType.PostSpikeAttack;

				if (!Settings.IsLocalPlay())
				{
					MultiplayerData.Add((byte)125, CNMultiPlayer.PlayerNo);
					SendMultiPlayerData(CNMultiPlayerData.SnakeReadySignal, true, true);
				}
			}
		}

		/// <summary>
		/// Burrow sprite sits on the ground layer, so it would outlive this section unless removed
		/// here.
		/// </summary>
		public override void Cleanup()
		{
			MyBurrowSprite.RemoveFromParentAndCleanup(true);
			MyBurrowAnimation = null;
			MyBodyDownBurrowOutAnimation = null;
			base.Cleanup();
		}
	}
}
