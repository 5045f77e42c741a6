/*
 * Runs a multi-phase boss: a three-stage sword swing, translucent clones that slide out and then
 * become solid, and a ground punch that sends chains of spikes toward each player. The same class
 * serves as both the boss and its clones, and HasEnergyBar decides which role an instance plays.
 * The local AI decider picks clone counts, spike hits and deaths, and as host broadcasts them;
 * peers replay them through ProcessMultiPlayerCommand. Clone and ground-punch state lives in
 * MyCloneSamuraiCount, the flags and MyGroundPunchStates, and a new ground punch may start only
 * once every previous spike chain has ended.
 */
using System;
using System.Collections.Generic;

using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
	/// <summary>
	/// A constructed instance with an energy bar is the boss; one built with hasEnergyBar false is
	/// a clone made by CreateCloneSamurai.
	/// </summary>
	class CNMansionSamuraiSprite : CNLevelEndBossBase
	{
		/// <summary>
		/// Clones still to finish appearing in the current round. CloneSamurai sets it, or a
		/// CloneBegin message does, and DecreaseCloneSamuraiCounter counts it down to zero.
		/// </summary>
		byte MyCloneSamuraiCount = 0;
		/// <summary>
		/// Set by BeginSamuraiCloning. Until then, PreProcessMultiPlayerCommand rejects incoming
		/// clone-creation messages.
		/// </summary>
		bool MyCanStartCloning = false;

		/// <summary>
		/// Filled by ResetCloneCounter with a difficulty base plus a random amount.
		/// </summary>
		public float CloneCounter { get; set; }

		/// <summary>
		/// Filled by ResetGroundPunchCounter. AttackItem starts a ground punch once this value
		/// reaches zero or below.
		/// </summary>
		public float GroundPunchCounter { get; set; }

		/// <summary>
		/// Raised by an eighth of SizeConstant above the base attack position.
		/// </summary>
		public override CCPoint AttackPosition { get => base.AttackPosition + new CCPoint(0, General.SizeConstant / 8); }

		/// <summary>
		/// One entry per live spike chain, keyed by attack number (player index + 1). Each entry is
		/// removed when its chain ends.
		/// </summary>
		protected Dictionary<int, SamuraiGroundSpikeState> MyGroundPunchStates = new Dictionary<int, SamuraiGroundSpikeState>();

		/// <summary>
		/// True for the boss until its first clone round ends, false for clones. While it is true,
		/// PreProcessMultiPlayerCommand holds back everything except clone messages.
		/// </summary>
		bool MyIsEnteringScene = true;

		public CNMansionSamuraiSprite(CNLevel levelLayer, bool hasEnergyBar = true) : base(levelLayer, hasEnergyBar)
		{
			InitMansionSamurai();
		}

		void InitMansionSamurai()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_Walk_Right_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0f);
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);
			CurrentAction = EnemyActions.Idle;
			// Energy scales with players and drops with difficulty; for example, two players at
			// DifficultyRatio 1 give 1000 + 500 - 150 = 1350.
			SetEnergy(1000 + AI.Players.Count * 250 - (int)(Settings.DifficultyRatio * 150));
			MyAnchorDiff = new CCPoint(0, 20);
			MyBorderCenter = new CCPoint(0, 30);
			MyBorderRadius = 12;
			MyStareDistance = 75;
			Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_3.png");
			Shadow.AnchorPoint = new CCPoint(0.5f, 0);
			MyAttackCausesPlayerMove = false;
			MyAttackCanBeBlocked = false;
			// Clones have no bar, so they skip the entering-scene phase.
			MyIsEnteringScene = HasEnergyBar;
		}

		/// <summary>
		/// Clone and ground-punch (Attack2) animations are added only for the Down direction, so
		/// BeginSamuraiCloning and InitalizeGroundPunch always read the Down list.
		/// </summary>
		protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string directionPrefix = GetDirectionPrefix(direction, true);

			// Idle Animation
			animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("MansionSamurai", "Idle", directionPrefix, 0.15f, 0, 3)));

			// Walk Animation
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(new CCSequence
				(
					CreateAnimation("MansionSamurai", "Walk", directionPrefix, 0.15f, 0, 1),
					new CNPlaySound("Armor2", Settings.PlaySound, 0.5f),
					CreateAnimation("MansionSamurai", "Walk", directionPrefix, 0.15f, 2, 3),
					new CNPlaySound("Armor1", Settings.PlaySound, 0.5f)
				)), 1f));

			// Hit Animation
			animations.Add(ItemAnimations.Hit, CreateAnimation("MansionSamurai", "Hit", directionPrefix, 0.1f, 0, 1));

			// Attack animations
			animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("MansionSamurai", "Attack1", directionPrefix, 0.1f, 0, 0));
			// The Attack1 sheet is split into wind-up (frame 0), swing (frames 1–5) and recovery
			// (frames 6–7). The three BeginAttack stages play these in order.
			animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("MansionSamurai", "Attack1", directionPrefix, 0.1f, 1, 5));
			animations.Add(ItemAnimations.Attack1Part3, CreateAnimation("MansionSamurai", "Attack1", directionPrefix, 0.1f, 6, 7));

			if (direction == ItemDirections.Down)
            {
				animations.Add(ItemAnimations.Clone, CreateAnimation("MansionSamurai_Clone_Down", 0.15f, 0, 1));
				animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("MansionSamurai_GroundPunch", 0.1f, 0, 1));
				animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("MansionSamurai_GroundPunch", 0.1f, 1, 2));
				animations.Add(ItemAnimations.Attack2Part3, CreateAnimation("MansionSamurai_GroundPunch", 0.1f, 3, 5));
			}
		}

		protected override void BeginAttack(CCPoint playerDistance)
		{
			// The passed distance is replaced by the vector from the body's mid-height to the
			// target player.
			playerDistance = TargetPlayer.RealPosition - (Position + new CCPoint(0f, (ContentSize.Height / 2f)));
			// A target farther than two SizeConstants cancels the attack at once by reporting
			// Attack1 as ended.
			if (playerDistance.Length > General.SizeConstant * 2f)
			{
				ActionEnded(this, ItemAnimations.Attack1);
				return;
			}

			AttackData ad = new AttackData(ItemAnimations.Attack1Part1, CCPoint.Zero);

			// At mid range the samurai steps back a tenth and later lunges 1.1 times the distance.
			// With SizeConstant 100 and a target at (150,0), it backs off (-16.5,0) here and
			// BeginAttackPart2 moves it (165,0).
			if (playerDistance.Length > General.SizeConstant)
			{
				playerDistance += (playerDistance / 10);

				ad.TargetDistance = playerDistance;
				RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10, LevelLayer)));
			}

			// The wind-up pause lengthens with DifficultyRatio: 0.4 s plus 0.1 s per unit of
			// ratio.
			RunAction(
				new CCSequence(
					(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
					new CCDelayTime(0.4f + (Settings.DifficultyRatio * 0.1f)),
					new CCCallFuncND(BeginAttackPart2, ad)
				)
			);

			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
			}
		}

		/// <summary>
		/// Second stage of the swing: after the base handling, it lunges if BeginAttack stored a
		/// distance, plays the swing frames, and schedules BeginAttackPart3 0.35 s later.
		/// </summary>
		protected override void BeginAttackPart2(CCNode sender, object data)
		{
			base.BeginAttackPart2(sender, data);

			AttackData ad = (AttackData)data;
			// AttackAnimation marks the stage reached, so each callback advances only from the
			// stage it expects.
			if (ad.AttackAnimation == ItemAnimations.Attack1Part1)
			{
				if (ad.TargetDistance != CCPoint.Zero)
				{
					RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, ad.TargetDistance, LevelLayer)));
				}

				ad.AttackAnimation = ItemAnimations.Attack1Part2;
				RunAction(
					new CCSequence(
						(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
						new CCDelayTime(0.35f),
						new CCCallFuncND(BeginAttackPart3, ad)
					)
				);
			}

			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("MansionSamuraiAttack" + ((1 + CCRandom.Next(2)).ToString()));
			}
		}

		/// <summary>
		/// Final stage: plays the recovery frames, then reports Attack1 as ended so the AI can
		/// choose the next action.
		/// </summary>
		protected void BeginAttackPart3(CCNode sender, object data)
		{
			if ((AttackData)data is AttackData ad)
			{
				if (ad.AttackAnimation == ItemAnimations.Attack1Part2)
				{
					RunAction(
						new CCSequence(
							(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part3],
							new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)
						)
					);
				}
			}
		}

		/// <summary>
		/// Damage always applies, but a stagger plays only while idle or walking, so swings,
		/// cloning (Hit state) and ground punches (JumpAttack) are never broken off.
		/// </summary>
		public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0f)
		{
			if (player is CNPlayerSprite playerSprite)
			{
				UpdateTargetPlayer(playerSprite);
			}

			DeductEnergy(energy);

			if (shouldFall && Energy > 0)
			{
				if (CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk)
				{
					// Clears walk or idle loops so the hit frames, a 0.25 s hold and
					// AnimateHitEnded run alone.
					StopAllActions();

					CCDelayTime dt = new CCDelayTime(0.25f);
					CCCallFunc cf = new CCCallFunc(AnimateHitEnded);
					CCFiniteTimeAction cta = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
					RunAction(new CCSequence(new CCFiniteTimeAction[] { cta, dt, cf }));

					CurrentAction = EnemyActions.Hit;
				}
			}

			// Hit grunts play only when the random roll exceeds 75, so most hits stay silent.
			if (Settings.PlaySound && CCRandom.Next(100) > 75)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("MansionSamuraiHit" + ((1 + CCRandom.Next(2)).ToString()));
			}
		}

		/// <summary>
		/// An "Action" command whose value starts with FightStart begins the fight; every other
		/// command goes to the base class.
		/// </summary>
		protected override bool ProcessSingleCommand(CNCommand command)
		{
			if (command.Name == "Action")
			{
				if (command.Value.StartsWith("FightStart"))
				{
					RunFightStartAnimation();
					return true;
				}
			}

			return base.ProcessSingleCommand(command);
		}

		/// <summary>
		/// Thrown items only drain energy and cause no hit reaction.
		/// </summary>
		public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
		{
			DeductEnergy(energy);
		}

		/// <summary>
		/// The boss is never pushed back by hits.
		/// </summary>
		public override bool CanMoveByHit()
		{
			return false;
		}

		public override bool CanJumpByHit()
		{
			return false;
		}

		/// <summary>
		/// Rings are spaced two SizeConstants apart; for example, ring 3 lies at 6 × SizeConstant.
		/// </summary>
		public override float GetTargetRingDistance(int ringNo)
		{
			return General.SizeConstant * 2 * ringNo;
		}

		/// <summary>
		/// Starts the drummers, then in sequence resets both counters and opens the first clone
		/// round. The AI decider runs CloneSamurai to choose a count; other peers only play the
		/// clone pose and wait for the host's count and clone messages.
		/// </summary>
		public void RunFightStartAnimation()
		{
			// Signal the drummers
            {
				CNLevelLayer levelLayer = LevelLayer.GetLevelLayerWithName("Drummers");
				if (levelLayer != null && levelLayer.ChildrenCount > 0)
				{
					foreach (CCSprite cNPlayAreaSprite in levelLayer.Children)
					{
						// Each drummer's frame key is split on underscores, and its first two
						// parts are reused as the prefix for the Ready and Drumming animations, so
						// keys need at least two such parts.
						string[] cNPlayAreaSpriteFrameKeyData = cNPlayAreaSprite.DisplayFrame.FrameKey.Split('_');
						CCAnimate readyInitial = CreateAnimation(cNPlayAreaSpriteFrameKeyData[0] + "_" + cNPlayAreaSpriteFrameKeyData[1] + "_Ready", 0.15f, 0, 1);
						CCDelayTime ccDelayTime = new CCDelayTime(0.7f);
						CCRepeatForever cCRepeatForever = new CCRepeatForever(CreateAnimation(cNPlayAreaSpriteFrameKeyData[0] + "_" + cNPlayAreaSpriteFrameKeyData[1] + "_Drumming", 0.15f, 0, 5));
						// Two Ready frames, a 0.7 s pause, then endless drumming.
						CCSequence repeatAction = new CCSequence(readyInitial, ccDelayTime, cCRepeatForever);
						cNPlayAreaSprite.RunAction(repeatAction);
					}
				}
			}

			CCCallFunc resetCloneCounter = new CCCallFunc(ResetCloneCounter);
			CCCallFunc resetGroundPunchCounter = new CCCallFunc(ResetGroundPunchCounter);
			CCCallFunc cloneSamurai = null;

			if (Settings.IsAIDecider())
			{
				cloneSamurai = new CCCallFunc(CloneSamurai);
			}
			else
			{
				cloneSamurai = new CCCallFunc(BeginSamuraiCloning);
			}

			CNPause pause = new CNPause(false);

			RunAction(new CCSequence(resetCloneCounter, resetGroundPunchCounter, cloneSamurai, pause));
		}

		/// <summary>
		/// Picks how many clones to make and staggers their creation. The cap uses integer
		/// division: with 3 players and no extra enemy, (1 + 3/2) × 2 = 4. With 2 enemies already
		/// present, a roll of 3 clamps to 4 - 2 = 2.
		/// </summary>
		public void CloneSamurai()
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			float PlayerCount = (1 + ((AI.Players.Count + (Settings.ExtraEnemy ? 1 : 0)) / 2)) * 2;
			int currentEnemyCount = AI.GetEnemyCount(true);

			MyCloneSamuraiCount = (byte)(1 + (random.Next(AI.Players.Count)));
			if (MyCloneSamuraiCount + currentEnemyCount >= PlayerCount)
			{
				MyCloneSamuraiCount = (byte)Math.Max(0f, PlayerCount - currentEnemyCount);
			}

			// When the enemy cap is already reached, no round starts and the boss does not enter
			// the clone pose.
			if (MyCloneSamuraiCount <= 0)
			{
				return;
			}

			// Called before scheduling the clones, because its StopAllActions would otherwise
			// cancel the delayed PrepareCloneSamurai calls.
			BeginSamuraiCloning();

			// Each clone starts (i-1) × 0.5 s later but waits a correspondingly shorter time once
			// placed. For 3 clones, the start delays are 1.0, 0.5 and 0 s and the hold times are
			// 0.5, 1.0 and 1.5 s. Each start delay plus hold time is 1.0 s, so all clones turn
			// solid together.
			for (int i = MyCloneSamuraiCount; i > 0; i--)
			{
				CCDelayTime delay = new CCDelayTime((i - 1) * 0.5f);
				CCCallFuncND prepare = new CCCallFuncND(PrepareCloneSamurai, (MyCloneSamuraiCount * 0.5f) - delay.Duration - 0.5f);
				RunAction(new CCSequence(delay, prepare));
			}
		}

		/// <summary>
		/// Plays the clone pose and sets the Hit state so hits do not stagger the boss. As network
		/// host, it broadcasts the chosen clone count.
		/// </summary>
		private void BeginSamuraiCloning()
		{
			StopAllActions();

			CurrentAction = EnemyActions.Hit;
			RunAction(GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Clone]);

			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
			{
				MultiplayerData.Add(CNMultiPlayerData.MansionSamuraiCloneCount, MyCloneSamuraiCount);
				SendMultiPlayerData(CNMultiPlayerData.MansionSamuraiCloneBegin, true, false);
			}

			MyCanStartCloning = true;
		}

		/// <summary>
		/// Chooses a landing point between one and two SizeConstants away at a random angle. It
		/// retries until the point is on the visible screen and clear of level borders.
		/// </summary>
		private void PrepareCloneSamurai(CCNode sender, object data)
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			CCRect visibleScreenSize = LevelLayer.GetVisibleScreenRect();
			float dist = General.SizeConstant + ((float)random.NextDouble() * (General.SizeConstant));
			CCPoint movePosition = CCPoint.Zero;
			do
			{
				movePosition = RealPosition + CCPoint.RotateByAngle(new CCPoint(0, dist), CCPoint.Zero, random.Next(360));
			} while (!visibleScreenSize.ContainsPoint(movePosition) || LevelLayer.CheckBorderCollision(movePosition, CCPoint.Zero, false, true).Collided);

			CreateCloneSamurai((float)data, movePosition);
		}

		/// <summary>
		/// Spawns a faint, paused clone at the boss's position and registers it with the AI under a
		/// fresh item id. It slides the clone to the target over 0.5 s, holds for the given delay,
		/// snaps it to full opacity, and counts it as finished on the boss. The host sends the
		/// target and delay so peers build the same clone.
		/// </summary>
		private void CreateCloneSamurai(float delay, CCPoint movePosition)
		{
			CNMansionSamuraiSprite cloneSamurai = new CNMansionSamuraiSprite(LevelLayer, false);
			cloneSamurai.DisplayFrame = DisplayFrame;
			cloneSamurai.Position = Position;
			// Opacity below 255 marks a clone still appearing; PreProcessMultiPlayerCommand
			// rejects commands for clones in that state.
			cloneSamurai.Opacity = 64;
			cloneSamurai.Paused = true;
			cloneSamurai.Energy = 100;

			LevelLayer.ItemIdCounter++;
			cloneSamurai.ItemId = LevelLayer.ItemIdCounter;

			// Z-order is based on Y position so that lower sprites draw in front.
			LevelLayer.PlayAreaLayer.AddChild(cloneSamurai, General.ZOrderStart - (int)cloneSamurai.PositionY);
			AI.AddItemToAI(cloneSamurai, LevelLayer);

			CCEaseSineInOut moveAction = new CCEaseSineInOut(new CNMoveBy(0.5f, movePosition - RealPosition, LevelLayer));
			CCDelayTime dt = new CCDelayTime(delay);
			CCFadeTo fadeIn = new CCFadeTo(0f, 255);
			CCCallFunc cf = new CCCallFunc(DecreaseCloneSamuraiCounter);
			CNPause pauseAction = new CNPause(false);
			// The CCFadeTo with zero duration makes the clone fully opaque at once after the hold.
			cloneSamurai.RunAction(new CCSequence(moveAction, dt, fadeIn, cf, pauseAction));

			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
			{
				MultiplayerData.Add(CNMultiPlayerData.TargetX, movePosition.X);
				MultiplayerData.Add(CNMultiPlayerData.TargetY, movePosition.Y);
				MultiplayerData.Add(CNMultiPlayerData.Delay, delay);

				SendMultiPlayerData(CNMultiPlayerData.MansionSamuraiClone, true, false);
			}
		}

		/// <summary>
		/// Runs on the boss once for each finished clone. The last one ends the round: the AI
		/// decider re-rolls CloneCounter, the entering-scene phase ends, and Clone is reported as
		/// ended.
		/// </summary>
		private void DecreaseCloneSamuraiCounter()
		{
			MyCloneSamuraiCount--;
			if (MyCloneSamuraiCount == 0)
			{
				if (Settings.IsAIDecider())
				{
					ResetCloneCounter();
				}

				MyIsEnteringScene = false;
				ActionEnded(this, ItemAnimations.Clone);
			}
		}

		/// <summary>
		/// The random part is r1 × 5 plus (2.5 × r2 × difficulty value) / 100, because the division
		/// covers only the second term. On Normal with r1 = 0.4, r2 = 0.5 and a difficulty value of
		/// 1, the result is 2.25 + 2 + 0.0125 = 4.2625. Difficulties not listed in the switch keep
		/// a base of 0.
		/// </summary>
		public void ResetCloneCounter()
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			float diffRatio = (float)random.NextDouble() * 5f + (2.5f * (float)random.NextDouble() * (int)Settings.Difficulty) / 100f;
			float spawnCounter = 0f;

			switch (Settings.Difficulty)
			{
				case Difficulties.Normal:
					spawnCounter = 2.25f;
					break;

				case Difficulties.Hard:
					spawnCounter = 1.5f;
					break;

				case Difficulties.Easy:
					spawnCounter = 3f;
					break;
			}

			spawnCounter += diffRatio;
			CloneCounter = spawnCounter;
		}

		/// <summary>
		/// Uses the same random formula as ResetCloneCounter, with longer bases: 5 on Normal, 2.5
		/// on Hard, 7.5 on Easy.
		/// </summary>
		public void ResetGroundPunchCounter()
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			float diffRatio = (float)random.NextDouble() * 5f + (2.5f * (float)random.NextDouble() * (int)Settings.Difficulty) / 100f;
			float spawnCounter = 0f;
			switch (Settings.Difficulty)
			{
				case Difficulties.Normal:
					spawnCounter = 5f;
					break;

				case Difficulties.Hard:
					spawnCounter = 2.5f;
					break;

				case Difficulties.Easy:
					spawnCounter = 7.5f;
					break;
			}

			spawnCounter += diffRatio;
			GroundPunchCounter = spawnCounter;
		}

		protected override void DeductEnergy(int energy)
		{
			// Death needs a hit that would go below zero, or any hit at zero energy; a hit that
			// lands exactly on zero only sets Energy to 0 through the else branch.
			if (Energy == 0 || Energy - energy < 0)
			{
				Energy = 0;
				if (HasEnergyBar == true)
				{
					// The boss dies only once it is the last member of its AI group, and only the
					// AI decider starts the death. Over a network, that death is broadcast as
					// well.
					if (ItemAI.Members.Count == 1 && Settings.IsAIDecider())
					{
						if (!Settings.IsLocalPlay())
						{
							SendMultiPlayerData(MutliPlayerCommands.BossDeathAnimation);
						}

						if (!MyDeathAnimationRunning)
						{
							RunDeathAnimation();
						}
					}
				}
				else
				{
					// Clones die on their own, with no group check.
					if (!Settings.IsLocalPlay())
					{
						SendMultiPlayerData(MutliPlayerCommands.BossDeathAnimation);
					}

					if (!MyDeathAnimationRunning)
					{
						RunDeathAnimation();
					}
				}
			}
			else
			{
				Energy = Energy - energy;
			}
		}

		/// <summary>
		/// The boss gets the full death scene with a spinning sword, shakes, blood, sounds and
		/// drummers. A clone instead freezes on a hit frame and fades out with its shadow over one
		/// second.
		/// </summary>
		protected override void RunDeathAnimation(bool remoteCall = false)
		{
			if (HasEnergyBar == true)
			{
				base.RunDeathAnimation(remoteCall);
				DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_Death_0.png");

				CCSprite cNPlayAreaSprite2 = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_SpinningSword_0.png"));
				cNPlayAreaSprite2.AnchorPoint = AnchorPoint;
				cNPlayAreaSprite2.Position = Position + new CCPoint(0, 48f);
				cNPlayAreaSprite2.FlipX = FlipX;
				LevelLayer.PlayAreaLayer.AddChild(cNPlayAreaSprite2, ZOrder +1);
				CCRepeatForever cCRepeatForever = new CCRepeatForever(CreateAnimation("MansionSamurai_SpinningSword", 0.075f, 0, 7));
				cNPlayAreaSprite2.RunAction(cCRepeatForever);
				// A single 3 s hop with zero net displacement: the sword rises one SizeConstant
				// and lands where it started.
				CCJumpBy ccJumpBy = new CCJumpBy(3f, CCPoint.Zero, General.SizeConstant, 1u);
				CCRemoveSelf ccRemoveSelf = new CCRemoveSelf();
				cNPlayAreaSprite2.RunAction(new CCSequence(ccJumpBy, ccRemoveSelf));

				CNShake shake = new CNShake(0.25f, 0.25f);
				CCDelayTime delay = new CCDelayTime(0.75f);
				// Three rounds of a 0.25 s shake plus a 0.75 s pause add up to the 3 s sword
				// flight.
				RunAction(new CCRepeat(new CCSequence(shake, delay), 3));

				CNPlaySound cNPlaySound = new CNPlaySound("MansionSamuraiDeath1", Settings.PlaySound);
				// The collapse frames wait for the sword's flight time, so the body falls as the
				// sword lands.
				CCDelayTime cCDelayTime = new CCDelayTime(ccJumpBy.Duration);
				CNPlaySound cNPlaySound2 = new CNPlaySound("MansionSamuraiDeath2", Settings.PlaySound);
				CCAnimate cCAnimate5 = CreateAnimation("MansionSamurai_Death", 0.001f, 1, 1);
				CNShake shake2 = new CNShake(1.5f, 0.5f);
				CCAnimate cCAnimate6 = CreateAnimation("MansionSamurai_Death", 0.15f, 1, 3);
				CNPlaySound cNPlaySound3 = new CNPlaySound("BodyFall", Settings.PlaySound);
				CCAnimate cCAnimate7 = CreateAnimation("MansionSamurai_Death", 0.15f, 4, 6);
				CCCallFunc cCCallFunc = new CCCallFunc(ShowBloodStain);
				CCCallFunc cCCallFunc2 = new CCCallFunc(DeathAnimationFinished);
				RunAction(new CCSequence(cNPlaySound, cCDelayTime, cCAnimate5, cNPlaySound2, shake2, cCAnimate6, cNPlaySound3, cCAnimate7, cCCallFunc, cCCallFunc2));

				if (Settings.BloodEnabled)
				{
					CCSprite cNPlayAreaSprite3 = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_BloodSpurt_0.png"));
					// The spurt is anchored on the side the sprite faces and offset 6 units that
					// way.
					cNPlayAreaSprite3.AnchorPoint = new CCPoint(FlipX ? 0 : 1, 0);
					cNPlayAreaSprite3.Position = Position + new CCPoint(FlipX ? -6f : 6, 52);
					cNPlayAreaSprite3.FlipX = FlipX;
					cNPlayAreaSprite3.Visible = false;
					LevelLayer.PlayAreaLayer.AddChild(cNPlayAreaSprite3, ZOrder + 1);
					CCDelayTime delay3 = new CCDelayTime(ccJumpBy.Duration);
					CCShow show = new CCShow();
					CCRepeat anim3 = new CCRepeat(CreateAnimation("MansionSamurai_BloodSpurt", 0.1f, 0, 4), 3);
					CCRemoveSelf rs = new CCRemoveSelf();
					cNPlayAreaSprite3.RunAction(new CCSequence(delay3, show, anim3, rs));
				}

				StartPlayerStaring();

				// Signal the drummers
				CNLevelLayer levelLayer = LevelLayer.GetLevelLayerWithName("Drummers");
				if (levelLayer != null && levelLayer.ChildrenCount > 0)
                {
					foreach(CCSprite child in levelLayer.Children)
                    {
						string[] cNPlayAreaSpriteFrameKeyData = child.DisplayFrame.FrameKey.Split('_');
						child.StopAllActions();
						CCAnimate readyInitial = CreateAnimation(cNPlayAreaSpriteFrameKeyData[0] + "_" + cNPlayAreaSpriteFrameKeyData[1] + "_Ready", 0.15f, 0, 1);
						child.RunAction(readyInitial);
					}
                }
			}
			else
			{
				StopAllActions();
				DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_Hit_" + GetDirectionPrefix(Direction, true) + "_0.png");
				Paused = true;
				CCFadeTo fadeTo = new CCFadeTo(1f, 0);
				CCCallFunc cs = new CCCallFunc(ChangeCloneStateToDeath);
				RunAction(new CCSequence(fadeTo, cs));
				CCFadeTo shadowFadeTo = new CCFadeTo(1f, 0);
				Shadow.RunAction(shadowFadeTo);
			}
		}

		/// <summary>
		/// Runs after a clone's fade. It marks the clone dead and unpauses it, presumably so other
		/// code can remove it.
		/// </summary>
		private void ChangeCloneStateToDeath()
		{
			CurrentAction = EnemyActions.Death;
			Paused = false;
		}

		/// <summary>
		/// The stain goes on the ground layer, so it draws beneath the play-area sprites.
		/// </summary>
		private void ShowBloodStain()
		{
			if (Settings.BloodEnabled)
			{
				CCSprite bs = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_BloodStain_0.png"));
				bs.AnchorPoint = AnchorPoint;
				bs.Position = Position;
				bs.IsAntialiased = false;
				LevelLayer.GroundLayer.AddChild(bs);
				CCAnimate bst = CreateAnimation("MansionSamurai_BloodStain", 0.1f, 0, 10);
				bs.RunAction(bst);
			}
		}

		/// <summary>
		/// Switches the drummers to kneeling before the base class finishes the death.
		/// </summary>
		protected override void DeathAnimationFinished()
		{
			CNLevelLayer levelLayer = LevelLayer.GetLevelLayerWithName("Drummers");
			if (levelLayer != null && levelLayer.ChildrenCount > 0)
			{
				foreach (CCSprite child in levelLayer.Children)
				{
					string[] cNPlayAreaSpriteFrameKeyData = child.DisplayFrame.FrameKey.Split('_');
					child.StopAllActions();
					CCAnimate readyInitial = CreateAnimation(cNPlayAreaSpriteFrameKeyData[0] + "_" + cNPlayAreaSpriteFrameKeyData[1] + "_Kneel", 0.15f, 0, 1);
					child.RunAction(readyInitial);
				}
			}

			base.DeathAnimationFinished();
		}

		public override bool ShouldShowCollectible()
		{
			return false;
		}

		/// <summary>
		/// Chooses a ground punch when its counter has run out and no spike chain is still live;
		/// otherwise the base class picks the attack. As network host, the punch is broadcast.
		/// </summary>
		public override void AttackItem()
		{
			if (GroundPunchCounter <= 0 && MyGroundPunchStates.Count == 0)
			{
				InitalizeGroundPunch();

				if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
				{
					SendMultiPlayerData(CNMultiPlayerData.MansionSamuraiGroundPunch);
				}
			}
			else
			{
				base.AttackItem();
			}
		}

		/// <summary>
		/// Timing: two frames, a 0.5 s pause, a war cry, then the strike, which spawns the spikes.
		/// A 0.25 s hold and the recovery frames follow, and Attack2 is then reported as ended. The
		/// counter resets at once, so the wait for the next punch starts now.
		/// </summary>
		private void InitalizeGroundPunch()
		{
			StopAllActions();

			CCAnimate anim1 = (CCAnimate)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Attack2Part1];
			CCDelayTime delay = new CCDelayTime(0.5f);
			CNPlaySound cry = new CNPlaySound("MansionSamuraiAttack" + ((1 + CCRandom.Next(2)).ToString()), Settings.PlaySound);
			CCAnimate anim2 = (CCAnimate)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Attack2Part2];
			CCCallFunc cf1 = new CCCallFunc(StartGroundPunch);
			CCDelayTime delay2 = new CCDelayTime(0.25f);
			CCAnimate anim3 = (CCAnimate)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Attack2Part3];
			CCCallFuncND cfnd = new CCCallFuncND(ActionEnded, ItemAnimations.Attack2);
			RunAction(new CCSequence(anim1, delay, cry, anim2, cf1, delay2, anim3, cfnd));

			// The JumpAttack state makes hits skip the stagger and makes
			// PreProcessMultiPlayerCommand reject commands until the punch ends.
			CurrentAction = EnemyActions.JumpAttack;
			ResetGroundPunchCounter();
		}

		/// <summary>
		/// Plays one large impact effect, then starts one homing spike chain per player, keyed
		/// 1..N.
		/// </summary>
		private void StartGroundPunch()
		{
			// For the visuals, play a huge spike animation
			CCSprite pg = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_GroundPunchEffect_0.png"));
			pg.AnchorPoint = AnchorPoint;
			pg.Position = RealPosition;
			LevelLayer.PlayAreaLayer.AddChild(pg, ZOrder + 1);
			CCAnimate anim = CreateAnimation("MansionSamurai_GroundPunchEffect", 0.1f, 0, 4);
			CCRemoveSelf rl = new CCRemoveSelf();
			pg.RunAction(new CCSequence(anim, rl));

			// Start the sub spikes in which the first spike will lead the next one

			// First spike for each player
			for (int i = 0; i < AI.Players.Count; i++)
			{
				CreateGroundPunchAnimation(i + 1, AI.Players[i]);
			}
		}

		/// <summary>
		/// Sets up a chain aimed at the given player, or at a random angle when no player is given.
		/// The first spike starts a quarter SizeConstant from the boss toward the target.
		/// Dictionary.Add throws on a key that is already present, which is why AttackItem waits
		/// for an empty dictionary.
		/// </summary>
		private void CreateGroundPunchAnimation(int attackNo, CNPlayerSprite player = null)
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			SamuraiGroundSpikeState gs = new SamuraiGroundSpikeState();
			CCPoint targetPoint = CCPoint.Zero;

			// If it's the first one shot at the player, otherwise randomize the direction
			if (player != null)
			{
				gs.Player = player;
				targetPoint = player.RealPosition - RealPosition;
			}
			else
			{
				gs.DirectionAngle = random.Next(360);
				targetPoint = CCPoint.RotateByAngle(new CCPoint(General.SizeConstant / 2, 0), CCPoint.Zero, gs.DirectionAngle);
			}

			gs.StartPoint = RealPosition + ((targetPoint / targetPoint.Length) * (General.SizeConstant / 4));
			gs.CurrentPoint = gs.StartPoint;
			
			// Play ground crumbling sound
			if (Settings.PlaySound)
			{
				// The crumble sound loops at quarter volume, and its id is kept so the chain's end
				// can stop it.
				gs.SoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleHigh", true, 0.25f);
			}

			MyGroundPunchStates.Add(attackNo, gs);
			CreateNextGroundPunchAnimation(attackNo);
		}

		/// <summary>
		/// Places the next spike half a SizeConstant on, re-aiming at the player's current position
		/// each step so the chain homes in. Each spike rises for 0.25 s, checks for hits, schedules
		/// the next spike, stays up 0.5 s, then sinks and removes itself, so successive spikes
		/// overlap.
		/// </summary>
		private void CreateNextGroundPunchAnimation(int attackNo)
		{
			CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
			SamuraiGroundSpikeState gs = MyGroundPunchStates[attackNo];
			CCPoint nextSpikePoint = CCPoint.Zero;

			// If the previous spike is at player, shoot another at player
			if (gs.Player != null)
			{
				CCPoint directionPoint = gs.Player.RealPosition - gs.CurrentPoint;
				nextSpikePoint = gs.CurrentPoint + ((directionPoint / directionPoint.Length) * (General.SizeConstant / 2));
			}
			else
			{
				nextSpikePoint = gs.CurrentPoint + CCPoint.RotateByAngle(new CCPoint(General.SizeConstant / 2, 0), CCPoint.Zero, gs.DirectionAngle);
			}

			gs.SpikeNo++;
			// The cast binds only to DifficultyRatio before the × 2. At ratio 1, Next(7) gives a
			// threshold of 4–10, so a chain places between 4 and 10 spikes. A hit sets SpikeNo to
			// 9999, which ends the chain at the next call.
			if (gs.SpikeNo > 10 - random.Next(5 + (int)Settings.DifficultyRatio * 2))
			{
				// End the ground punch
				gs.Player = null;
				MyGroundPunchStates.Remove(attackNo);

				if (Settings.PlaySound)
				{
					CCSimpleAudioEngine.SharedEngine.StopEffect(gs.SoundId);
				}

				return;
			}

			CNItemSpriteBase spike = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MansionSamurai_Spike_0.png"), LevelLayer);
			spike.AnchorPoint = new CCPoint(0.5f, 0);
			spike.Position = nextSpikePoint;
			// The tag carries the attack number so collision code can find this chain's state.
			spike.Tag = attackNo;
			LevelLayer.PlayAreaLayer.AddChild(spike, General.ZOrderStart - (int)spike.PositionY);
			CCAnimate anim1 = CreateAnimation("MansionSamurai_Spike", 0.05f, 0, 4);
			CCCallFuncN cfn = new CCCallFuncN(CheckGroundSpikeCollision);
			CCCallFuncND cs = new CCCallFuncND(PrepareNextGroundPunchAnimation, attackNo);
			CCDelayTime dt = new CCDelayTime(0.5f);
			CCAnimate anim2 = CreateAnimation("MansionSamurai_Spike", 0.025f, 5, 12);
			CCRemoveSelf rs = new CCRemoveSelf();
			spike.RunAction(new CCSequence(anim1, cfn, cs, dt, anim2, rs));

			gs.CurrentPoint = nextSpikePoint;
		}

		private void PrepareNextGroundPunchAnimation(CCNode sender, object data)
		{
			CreateNextGroundPunchAnimation((int)data);
		}

		/// <summary>
		/// Only the AI decider tests hits; peers learn of them through SpikeHit messages. The box
		/// is the spike's width and 20 units tall, spanning 10 units below to 10 above its base.
		/// </summary>
		private void CheckGroundSpikeCollision(CCNode sender)
		{
			if (Settings.IsAIDecider())
			{
				CNItemSpriteBase spike = (CNItemSpriteBase)sender;
				CCRect hitRectangle = new CCRect(spike.PositionX - (spike.AnchorPoint.X * spike.ContentSize.Width), spike.PositionY - (spike.AnchorPoint.Y * spike.ContentSize.Height) - 10, spike.ContentSize.Width, 20);
				CheckSpikePlayerCollision(spike, hitRectangle);
			}
		}

		private void CheckSpikePlayerCollision(CNItemSpriteBase spike, CCRect hitRectangle)
		{
			for (int i = 0; i < AI.Players.Count; i++)
			{
				CNPlayerSprite player = AI.Players[i];
				// Players who are paused, falling, already hit or dead are skipped.
				if (!player.HitItems.Contains(player) && !player.Paused && player.CurrentPlayerAction != PlayerActions.Fall && player.CurrentPlayerAction != PlayerActions.Hit && player.CurrentPlayerAction != PlayerActions.Death)
				{
					if (hitRectangle.ContainsPoint(player.RealPosition))
					{
						PlayerActions playerActions = player.CheckEnemyHit();
						if (playerActions != 0)
						{
							// Damage drops with difficulty; for example, DifficultyRatio 1 gives
							// 75 - 15 = 60.
							int strength = 75 - (int)(15 * Settings.DifficultyRatio);
							// Life and energy are read before the hit so the values sent to peers
							// reflect the player before damage.
							int playerLifeCount = player.GetPlayerLifeCount();
							int playerEnergyForMP = player.Energy;
							Collision.Points.Clear();
							Collision.Points.Add((hitRectangle.Center + player.RealPosition) / 2);
							Collision.UpdateCollisionData();
							player.AnimateEnemyHit(playerActions, GetDirectionFromRatio(hitRectangle.Center - player.RealPosition), strength);
							// The hit sound is swapped to a punch for this call only, then set
							// back to the sword sound used by swings.
							MyHitSound = "PunchHit2";
							ProcessPlayerAttack(player, playerActions);
							MyHitSound = "SwordHit1";

							if (!Settings.IsLocalPlay())
							{
								MultiplayerData.Add(CNMultiPlayerData.HitPlayer, player.MultiPlayerNo);
								MultiplayerData.Add(CNMultiPlayerData.PlayerAction, (int)playerActions);
								MultiplayerData.Add(CNMultiPlayerData.Energy, strength);
								MultiplayerData.Add(CNMultiPlayerData.CurrentEnergy, playerEnergyForMP);
								MultiplayerData.Add(CNMultiPlayerData.CurrentLife, playerLifeCount);
								MultiplayerData.Add(CNMultiPlayerData.TargetX, hitRectangle.Center.X);
								MultiplayerData.Add(CNMultiPlayerData.TargetY, hitRectangle.Center.Y);
								MultiplayerData.Add(CNMultiPlayerData.ItemNo, spike.Tag);
								SendMultiPlayerData(CNMultiPlayerData.MansionSamuraiSpikeHit, false);
							}

							// Marks this chain as finished, so the next step removes it instead of
							// placing another spike.
							MyGroundPunchStates[spike.Tag].SpikeNo = 9999;
						}
					}
				}
			}
		}

		/// <summary>
		/// Screens incoming network events before they are applied. While the boss is alive, a
		/// death message is applied at once. During the entering phase, non-clone events return
		/// true unapplied. Clone messages before cloning has begun, and any event for a clone still
		/// fading in or during a ground punch, return false.
		/// </summary>
		public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
		{
			if (CurrentAction != EnemyActions.Death)
			{
				if (eventData.No == MutliPlayerCommands.BossDeathAnimation)
				{
					ProcessMultiPlayerCommand(eventData);
					return true;
				}
				else
				{
					if (MyIsEnteringScene &&
						eventData.No != CNMultiPlayerData.MansionSamuraiClone && eventData.No != CNMultiPlayerData.MansionSamuraiCloneBegin)
					{
						return true;
					}

					if (!MyCanStartCloning && eventData.No == CNMultiPlayerData.MansionSamuraiClone)
					{
						return false;
					}

					if (!HasEnergyBar && Opacity < 255)
					{
						return false;
					}

					if (CurrentAction == EnemyActions.JumpAttack)
					{
						return false;
					}
				}
			}


			// After entering, the Hit state without cloning started returns false.
			if (CurrentAction == EnemyActions.Hit && !MyIsEnteringScene &&
				!MyCanStartCloning)
			{
				return false;
			}

			// Fall events return true without being applied, since the boss is never knocked down.
			if (eventData.No == CNEnemySpriteBase.MultiPlayerDataCode.Fall)
			{
				return true;
			}

			if (CurrentAction != EnemyActions.Death)
			{
				if (!MyDeathAnimationRunning || (MyDeathAnimationRunning && eventData.No == MutliPlayerCommands.BossDetectedDeathAnimation))
				{
					// Other events apply only while the boss is unpaused or still entering;
					// detected-death messages bypass the pause check.
					if (MyIsEnteringScene || !Paused || eventData.No == MutliPlayerCommands.BossDetectedDeathAnimation)
					{
						ProcessMultiPlayerCommand(eventData);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Handles boss-specific messages only after the base class reports NotProcessed; unknown
		/// numbers are passed back as NotProcessed.
		/// </summary>
		public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
		{
			MultiPlayerProcessState result = base.ProcessMultiPlayerCommand(eventData);
			if (result == MultiPlayerProcessState.NotProcessed)
			{
				result = MultiPlayerProcessState.Processed;
				byte commandNo = (byte)eventData.Data[ParameterCodes.CommandNo];
				switch (commandNo)
				{
					case CNMultiPlayerData.MansionSamuraiGroundPunch:
						InitalizeGroundPunch();
						break;
					case CNMultiPlayerData.MansionSamuraiCloneBegin:
						MyCloneSamuraiCount = (byte)eventData.Data[CNMultiPlayerData.MansionSamuraiCloneCount];
						// During the entering phase, peers already played the clone pose from
						// RunFightStartAnimation, so only the count is taken. Later rounds also
						// replay the pose.
						if (!MyIsEnteringScene)
						{
							BeginSamuraiCloning();
						}
						break;
					case CNMultiPlayerData.MansionSamuraiClone:
						float samuraiDelay = (float)eventData.Data[CNMultiPlayerData.Delay];
						float clonePointX = (float)eventData.Data[CNMultiPlayerData.TargetX];
						float clonePointY = (float)eventData.Data[CNMultiPlayerData.TargetY];
						// Uses the host's target and delay, so the clone appears where and when it
						// did on the host.
						CreateCloneSamurai(samuraiDelay, new CCPoint(clonePointX, clonePointY));
						break;
					case CNMultiPlayerData.MansionSamuraiSpikeHit:
						{
							PlayerActions newPlayerAction = (PlayerActions)eventData.Data[CNMultiPlayerData.PlayerAction];
							CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)eventData.Data[CNMultiPlayerData.HitPlayer]);
							int strength = (int)eventData.Data[CNMultiPlayerData.Energy];
							// Current energy and life are read but not used here.
							_ = (int)eventData.Data[CNMultiPlayerData.CurrentEnergy];
							_ = (int)eventData.Data[CNMultiPlayerData.CurrentLife];
							float enemyX = (float)eventData.Data[CNMultiPlayerData.TargetX];
							float enemyY = (float)eventData.Data[CNMultiPlayerData.TargetY];
							int SpikeTag = (int)eventData.Data[CNMultiPlayerData.ItemNo];

							if (player != null)
							{
								player.AnimateEnemyHit(newPlayerAction, GetDirectionFromRatio(new CCPoint(enemyX, enemyY) - player.RealPosition), strength);
								MyHitSound = "PunchHit2";
								ProcessPlayerAttack(player, newPlayerAction);
								MyHitSound = "SwordHit1";
								// The chain may already have ended locally, so the key is checked
								// before the chain is stopped.
								if (MyGroundPunchStates.ContainsKey(SpikeTag))
								{
									MyGroundPunchStates[SpikeTag].SpikeNo = 9999;
								}
							}
						}
						break;
					default:
						result = MultiPlayerProcessState.NotProcessed;
						break;
				}
			}

			return result;
		}
	}
}
