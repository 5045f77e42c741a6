/*
 * Runs an end-of-level boss that sits on a throne and summons waves of enemies, then steps down to
 * fight with lightning bolts, ground-crawling lightning trails and short teleports, and plays a
 * staged death. CallNextEnemyWave counts the waves down, and the call that brings MyEnemyWaveCount
 * to zero starts the descent chain that ends in EndEvilMasterEntry. Randomised choices are made
 * only where Settings.IsAIDecider() holds, or by the host, and are sent as multiplayer data.
 * ProcessMultiPlayerCommand replays that data through the same spawn, trail, hit and teleport
 * methods. PrepareEnemyWave fills six parallel lists and then empties them. MyLightningTrails
 * decides when the per-frame trail check is scheduled and unscheduled.
 */
using System.Collections.Generic;
using System.Globalization;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
	/// <summary>
	/// The boss sprite; its fighting phase opens once the summoning rounds are finished.
	/// </summary>
	class CNEvilMasterSprite : CNLevelEndBossBase
	{
		//Variables
		public float ThronePositionY { get; set; }
		/// <summary>
		/// Area around the throne. PrepareEnemyWave draws each enemy's starting Y from its height,
		/// and uses its left and right edges as the inner limits for jump targets.
		/// </summary>
		public CCRect ThroneAreaRectangle { get; set; }
		/// <summary>
		/// Outer area for enemy landing points. Left-side enemies land between its MinX and
		/// ThroneAreaRectangle.MinX, and right-side enemies between ThroneAreaRectangle.MaxX and
		/// its MaxX.
		/// </summary>
		public CCRect EnemyJumpRectangle { get; set; }
		/// <summary>
		/// Trail start points are clamped into this rectangle, and teleport destinations are drawn
		/// from inside it.
		/// </summary>
		public CCRect LightningTrailRectangle { get; set; }
		/// <summary>
		/// Starts at float.MaxValue in InitEvilMaster. It gets a value of a few seconds only when
		/// EndEvilMasterEntry calls ResetLightningAttackCounter.
		/// </summary>
		public float LightningAttackCounter { get; set; }
		public float EnemyWaveCounter { get; set; }
		/// <summary>
		/// Rounds left before the boss comes down. CallNextEnemyWave decrements it before it tests
		/// for zero, so a start value of 6 gives five summoning rounds, and the sixth call starts
		/// the descent.
		/// </summary>
		private int MyEnemyWaveCount;
		private CCSprite MyHandSprite;
		/// <summary>
		/// Seeded once at init and used for every wave, trail, bolt-repeat and teleport roll. The
		/// two Reset counter methods each build their own generator and leave this sequence
		/// untouched.
		/// </summary>
		private CCFastRandom MyRandom;
		/// <summary>
		/// Recorded when the descent starts. The death crawl in RunDeathAnimationPart3 ends 35
		/// units below this Y.
		/// </summary>
		private CCPoint MyThronePosition = CCPoint.Zero;
		/// <summary>
		/// Bolt speed in units per second. ShootBolt sets the travel time to distance / 320, so a
		/// target 160 units away is reached in 0.5 s.
		/// </summary>
		private float MyShootSpeed = 320;
		private CCSprite MyFlashSprite;
		/// <summary>
		/// One shared sequence, rerun by ShowFlashEffect each time a lightning-attack animation
		/// reaches its flash frame.
		/// </summary>
		private CCSequence MyFlashAnimation;
		/// <summary>
		/// Same-index entries in these six lists describe one enemy of the wave being built.
		/// PrepareEnemyWave fills them and clears them before it returns.
		/// </summary>
		private List<byte> MyEnemyTypes = new List<byte>();
		private List<float> MyEnemyXStarts = new List<float>();
		private List<float> MyEnemyYStarts = new List<float>();
		private List<float> MyEnemyXJumps = new List<float>();
		private List<float> MyEnemyYJumps = new List<float>();
		private List<float> MyEnemyDelays = new List<float>();
		/// <summary>
		/// Trails still alive. The first one added schedules CheckTrailCollisions, and the list
		/// becoming empty again ends the attack.
		/// </summary>
		private List<CNItemSpriteBase> MyLightningTrails = new List<CNItemSpriteBase>();
		private CCPoint MyTransportPosition = CCPoint.Zero;
		/// <summary>
		/// Keeps CheckTrailCollisions from ending the attack during the gap before any trail
		/// exists. This matters most on clients, whose trails arrive by message.
		/// </summary>
		private bool MyWaitFirstLightningCreation = true;
		/// <summary>
		/// Effect ids kept so that looping sounds can be stopped later by id.
		/// </summary>
		private int MyTorchFireSoundId;
		private int MyElectricLoopSoundId;
		private int MyGroundCrumbleSoundId;
		/// <summary>
		/// Set when the entry walk finishes. Until then PreProcessMultiPlayerCommand accepts State
		/// events straight away.
		/// </summary>
		private bool MyDidMakeFirstEntry;

		//Methods
		//Constructor
		public CNEvilMasterSprite(CNLevel levelLayer) : base (levelLayer, true) {
			// The base constructor runs first; everything specific to this boss is set up in
			// InitEvilMaster.
			InitEvilMaster();
		}

		//Initialize enemy
		private void InitEvilMaster() {
			//Initialize directional sprites
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FinalBoss_Sitting_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0);

			//Create direction animations
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);
			CurrentAction = EnemyActions.None;

			//Initialize properties
			SetEnergy(1250 + (AI.Players.Count * 250) - (int)(Settings.DifficultyRatio * 150));
			// The energy set just above grows by 250 per player and drops by 150 per unit of
			// DifficultyRatio. For example, two players at ratio 1 give 1250 + 500 - 150 = 1600.
			MyAnchorDiff = new CCPoint(0, 30);
			// Example: at DifficultyRatio 1 on a non-mobile build, 7 - (int)1.5 = 6 rounds. Mobile
			// builds also subtract a random amount from CCRandom.Next(3).
			MyEnemyWaveCount = 7 - (int)(Settings.DifficultyRatio * 1.5f) - (General.IsMobileGame ? CCRandom.Next(3) : 0);
			MyRandom = new CCFastRandom((int)General.GetRandomSeed());
			
			//Borders
			MyBorderCenter = new CCPoint(0, 36);
			MyBorderRadius = 18;

			//Initialize shadow
			Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_3.png");
			Shadow.AnchorPoint = new CCPoint(0.5f, 0);
			// The shadow stays hidden while the boss is seated. RunEvilMasterComeToAreaAnimation
			// shows it when he steps down.
			Shadow.Visible = false;

			//Initialize other sprites
			MyHandSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FinalBoss_Sitting_Hand_0.png"));
			MyHandSprite.AnchorPoint = CCPoint.Zero;
			MyHandSprite.Position = new CCPoint(31, 41);
			AddChild(MyHandSprite);
			MyFlashSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LightningTrail_FlashEffect_0.png"));
			MyFlashSprite.Visible = false;
			MyFlashSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
			// Centres the flash horizontally on the boss sprite and places it at the top edge of
			// the boss's content.
			MyFlashSprite.Position = new CCPoint(ContentSize.Width / 2, ContentSize.Height);
			AddChild(MyFlashSprite);

			//Initialize local actions
			MyFlashAnimation = new CCSequence(new CCShow(), 
				CreateAnimation("LightningTrail_FlashEffect", 0.1f, 0, 1),
				new CCHide());
			MyStareDistance = 50;
			// A huge value here stops the lightning countdown from reaching zero during the
			// summoning phase.
			LightningAttackCounter = float.MaxValue;
		}

		/// <summary>
		/// Idle and Walk share the same looping walk frames. The bolt attack is split into four
		/// parts that BeginAttack to BeginAttackPart4 chain together. Attack2 exists only for the
		/// Down direction, which is why LightningAttack and EndLightningTrails read
		/// MyDownAnimations.
		/// </summary>
		protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction) {
			//Get item prefix
			string directionalPrefix = GetDirectionPrefix(direction, true);

			//Create animations for each state
			animations.Add(ItemAnimations.Idle, new CCSpeed(new CCRepeatForever(CreateAnimation("FinalBoss", "Walk", directionalPrefix, 0.25f, 0, 3)), 1));
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("FinalBoss", "Walk", directionalPrefix, 0.25f, 0, 3)), 1));
			animations.Add(ItemAnimations.Hit, CreateAnimation("FinalBoss", "Hit", directionalPrefix, 0.1f, 0, 1));
			animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("FinalBoss", "BoltAttack", directionalPrefix, 0.1f, 0, 2));
			animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("FinalBoss", "BoltAttack", directionalPrefix, 0.1f, 3, 6));
			animations.Add(ItemAnimations.Attack1Part3, CreateAnimation("FinalBoss", "BoltAttack", directionalPrefix, 0.1f, 7, 10));
			animations.Add(ItemAnimations.Attack1Part4, CreateAnimation("FinalBoss", "BoltAttack", directionalPrefix, 0.1f, 11, 12));

			//Down-specific
			if (direction == ItemDirections.Down) {
				// Wind-up for the lightning attack. The flash fires between frames 3 and 4, before
				// the pose settles.
				animations.Add(ItemAnimations.Attack2Part1, new CCSequence(
					CreateAnimation("FinalBoss_LightningTrailAttack", 0.1f, 0, 3), 
					new CCCallFunc(ShowFlashEffect), 
					CreateAnimation("FinalBoss_LightningTrailAttack", 0.1f, 4, 5)));
				// Loops until EndLightningTrails calls StopAllActions.
				animations.Add(ItemAnimations.Attack2Part2, new CCRepeatForever(CreateAnimation("FinalBoss_LightningTrailAttack", 0.1f, 6, 9)));
				animations.Add(ItemAnimations.Attack2Part3, new CCSequence(new CCCallFunc(ShowFlashEffect), CreateAnimation("FinalBoss_LightningTrailAttack", 0.1f, 10, 15)));
			}
		}

		//Call another wave of enemies to fight
		public void CallNextEnemyWave() {
			//Send multiplayer data
			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
				// Sends the count before the decrement below. The receiver stores it and then
				// calls this same method, so both sides decrement from the same value.
				MultiplayerData.Add((byte)125, MyEnemyWaveCount);
				SendMultiPlayerData(ActionCodes.EvilMasterStartRound, true, false);
			}

			//Pause players
			AI.PausePlayers(true, true);

			//Screen adjustments
			LevelLayer.PauseScroll = true;
			// Centres the throne vertically on screen while the scroll position stays paused.
			LevelLayer.MoveScreenToEventPoint(new CCPoint(LevelLayer.ScrollPosition.X, -ThronePositionY + (General.GameAreaSize.Height / 2)), 1, 0, true);

			//Actions
			MyEnemyWaveCount--;
			// Looping torch sound. It is stopped either by RunFirePutOffAnimation in the final
			// round or by ResumeAfterEnemyWaveCall after a normal round.
			if (Settings.PlaySound) MyTorchFireSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterTorchFire", true, 0.25f);

			// The last round: the boss stands, the torches go out and he walks down into the arena
			// instead of summoning.
			if (MyEnemyWaveCount == 0) {
				//Final animation
				CCSprite leftFire = LevelLayer.TaggedItems[ItemTags.FireLeft];
				CCSprite rightFire = LevelLayer.TaggedItems[ItemTags.FireRight];
				leftFire.PositionX += leftFire.ContentSize.Width / 2;
				rightFire.PositionX -= rightFire.ContentSize.Width / 2;
				// Anchors the left fire on its right edge and the right fire on its left edge. The
				// half-width shifts above compensate for the new anchors.
				leftFire.AnchorPoint = new CCPoint(1, 0);
				rightFire.AnchorPoint = new CCPoint(0, 0);
				CCSprite leftLight = LevelLayer.TaggedItems[ItemTags.FireLeftLight];
				CCSprite rightLight = LevelLayer.TaggedItems[ItemTags.FireRightLight];
				CCDelayTime handDelay1 = new CCDelayTime(0.5f);
				CCRepeat handRepeat = new CCRepeat(new CCSequence(
					new CCDelayTime(0.5f),
					CreateAnimation("FinalBoss_Sitting_Hand", 0.15f, 0, 3),
					CreateAnimation("FinalBoss_Sitting_Hand", 0.15f, 0, 0)), 2);
				CCDelayTime handDelay2 = new CCDelayTime(1f);
				CCHide handHide = new CCHide();
				CCSequence handSequence = new CCSequence(handDelay1, handRepeat, handDelay2, handHide);
				// The hand sequence lasts 0.5 + handRepeat + 1 seconds. Waiting 1.5 +
				// handRepeat.Duration therefore starts the stand-up only once the hand has been
				// hidden.
				CCDelayTime bodyDelay = new CCDelayTime(1.5f + handRepeat.Duration);
				CCAnimate drop = CreateAnimation("FinalBoss_Stand", 0.15f, 0, 2);
				CCDelayTime bodyDelay2 = new CCDelayTime(2);
				CCAnimate evilMasterWalk = CreateAnimation("FinalBoss_HandsTogether", 0.15f, 0, 3);
				CCCallFunc comeToPlay = new CCCallFunc(RunEvilMasterComeToAreaAnimation);
				CCSequence bodySequence = new CCSequence(bodyDelay, drop, bodyDelay2, evilMasterWalk, comeToPlay);
				// The torches go out at the moment the stand-up drop animation finishes.
				CCDelayTime firePutOffDelay = new CCDelayTime(bodyDelay.Duration + drop.Duration);
				CCCallFuncN firePutOff = new CCCallFuncN(RunFirePutOffAnimation);
				CCSequence firePutOffSequence = new CCSequence(firePutOffDelay, firePutOff);
				// Copies of the delay give the torch lights the same timing, so the lights vanish
				// together with the flames.
				CCSequence lightningSequence = new CCSequence(
					(CCDelayTime)firePutOffDelay.Copy(),
					new CCHide(),
					new CCFadeTo(0, 0));

				//RunActions
				MyHandSprite.RunAction(handSequence);
				RunAction(bodySequence);
				// Each node runs its own copy, because one cocos2d action instance keeps state for
				// a single target.
				leftFire.RunAction(firePutOffSequence.Copy());
				rightFire.RunAction(firePutOffSequence);
				leftLight.RunAction(lightningSequence.Copy());
				rightLight.RunAction(lightningSequence);

				//Music transition
				if (Settings.PlayMusic) {
					CNFadeMusic fadeMusic = new CNFadeMusic(0, true, 0.05f);
					LevelLayer.GamePlayLayer.RunAction(fadeMusic);
				}

				//Start entrance animation
				if (Settings.PlaySound) {
					// The "hmm" plays at 1.5 s, the same fixed lead time the body waits before
					// standing.
					CCDelayTime soundDelay = new CCDelayTime(1.5f);
					CNPlaySound soundEvent = new CNPlaySound("EvilMasterHmm", Settings.PlaySound, 0.5f);
					RunAction(new CCSequence(soundDelay, soundEvent));
				}
			}
			else {
				//File the hand
				CCDelayTime handDelay = new CCDelayTime(0.5f);
				CCAnimate handBite = CreateAnimation("FinalBoss_Sitting_Hand", 0.15f, 0, 3);
				// Raises the hand, shakes it twice, and lowers it again. The enemies are spawned
				// right after this, through startWave.
				CCSequence enemyWavePart1 = new CCSequence(
					CreateAnimation("FinalBoss_RaisedHand", 0.15f, 0, 2),
					new CCRepeat(CreateAnimation("FinalBoss_RaisedHand", 0.15f, 3, 4), 2),
					CreateAnimation("FinalBoss_RaisedHand", 0.15f, 2, 0));
				// The templates are copied for each use, because a single action instance cannot
				// run in two sequences.
				CCRepeat handAction1 = new CCRepeat(new CCSequence(
					(CCDelayTime)handDelay.Copy(),
					(CCAnimate)handBite.Copy()), 2);
				CCCallFunc startWave = new CCCallFunc(PrepareEnemyWave);
				CCRepeat handAction2 = new CCRepeat(new CCSequence(
					(CCAnimate)handBite.Copy(),
					(CCDelayTime)handDelay.Copy()), 4);

				//RunActions
				MyHandSprite.RunAction(new CCSequence(
					handAction1,
					enemyWavePart1,
					startWave,
					handAction2));

				//Screen animation
				LevelLayer.MoveScreenToEventPoint(LevelLayer.ScrollPosition, 1, 4.5f, true);

				//Music transition
				if (Settings.PlayMusic) CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;

				//Resume action
				CCDelayTime resumeDelay = new CCDelayTime(5.5f);
				// After 5.5 s the level resumes: music volume goes back to 0.5 and the torch loop
				// stops.
				CCCallFunc resume = new CCCallFunc(ResumeAfterEnemyWaveCall);
				RunAction(new CCSequence(resumeDelay, resume));

				//Start entrance animation
				if (Settings.PlaySound) {
					// The sound plays at a quarter of the resume delay, 5.5 / 4 = 1.375 s.
					CCDelayTime soundDelay = new CCDelayTime(resumeDelay.Duration / 4);
					CNPlaySound soundEvent = new CNPlaySound("EvilMasterHmm", Settings.PlaySound, 0.5f);
					RunAction(new CCSequence(soundDelay, soundEvent));
				}
			}
		}

		//Run special entrance animation
		private void RunEvilMasterComeToAreaAnimation() {
			//Set initial position
			MyThronePosition = RealPosition;
			// Leaves the throne with a small jump and shows the shadow, which stays visible from
			// now on.
			JumpEnemy(8f, 10f,  0, 1, 5f);
			Shadow.Visible = true;

			//Idle animation
			RunAction(MyDownAnimations[ItemAnimations.Idle]);

			//Walk away
			MoveSpeed = 20;
			// Distance from the boss down to the active scroll point. At MoveSpeed 20, 100 units
			// takes 5 s, and the screen pans over the same duration.
			float distance = RealPosition.Y - LevelLayer.ScrollPoints[LevelLayer.CurrentScrollPointIndex].Position.Y;
			float duration = distance / MoveSpeed;
			// The command moves him straight down by that distance. Invariant culture keeps '.' as
			// the decimal separator in the command text whatever the device locale.
			Commands.Add(new CNCommand("Action", "Walk,1,0x-" + distance.ToString(CultureInfo.InvariantCulture)));
			ProcessCommands();
			LevelLayer.MoveScreenToEventPoint(LevelLayer.ScrollPosition, duration, 0, true);
			StartPlayerStaring();

			//Continue level
			CCDelayTime endDelay = new CCDelayTime(duration);
			CCCallFunc end = new CCCallFunc(EndEvilMasterEntry);
			// Runs on LevelLayer, not on the boss, so a StopAllActions on the boss during the walk
			// cannot cancel the end of the entry.
			LevelLayer.RunAction(new CCSequence(endDelay, end));
		}

		//End enemy entry
		private void EndEvilMasterEntry() {
			// Marks the fighting phase. Walking speed doubles to 40, and both attack counters
			// replace their float.MaxValue start values.
			MyDidMakeFirstEntry = true;
			StopPlayerStaring();
			MoveSpeed = 40;
			ResetLightningAttackCounter();
			ResetEnemyWaveCounter();
			LevelLayer.ResumeLevelAfterAnimation();
		}

		//Put off the fire
		private void RunFirePutOffAnimation(CCNode sender) {
			//Run animation
			CCAnimate fillAnimation = CreateAnimation("FinalBoss_FlameOut", 0.15f, 0, 5);
			CCHide hide = new CCHide();
			CCFadeTo fade = new CCFadeTo(0, 0);
			CCSequence action = new CCSequence(fillAnimation, hide, fade);
			// Called once for each torch with that torch as the sender. Any running flame loop is
			// stopped before the flame-out plays.
			sender.StopAllActions();
			sender.RunAction(action);

			//Play sound
			if (Settings.PlaySound) {
				// Runs once per torch, stopping the shared torch loop and playing the put-off and
				// attack sounds.
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyTorchFireSoundId);
				CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterTorchPutOff");
				CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterAttack", false, -1);
			}
		}

		//Prepare a wave of enemies
		public void PrepareEnemyWave() {
			//Check for AI
			if (!Settings.IsAIDecider())
				return;

			//Local methods
			int enemyCount = 4 + AI.Players.Count - (int)Settings.DifficultyRatio + MyRandom.Next(AI.Players.Count + 2) - (General.IsMobileGame ? MyRandom.Next(2) : 0);
			// Guarantees at least one enemy when difficulty pushes the count to zero or below.
			if (enemyCount <= 0) enemyCount = 1;
			CCRect screenRectangle = LevelLayer.GetVisibleScreenRect();
			float delayCounter = 0;
			while(enemyCount > 0) {
				//Enemy type
				MyEnemyTypes.Add((byte)MyRandom.Next(15));
				// The side comes from the countdown's parity, not from a roll. Even counts enter
				// from the left and odd counts from the right, so the sides alternate.
				int rand = enemyCount;
				bool atLeft = rand % 2 == 0;

				//Enemy starting Y position
				MyEnemyYStarts.Add(ThroneAreaRectangle.MinY + MyRandom.Next((int)ThroneAreaRectangle.Size.Height));

				//Enemy starting X position (off-screen)
				MyEnemyXStarts.Add(atLeft ? screenRectangle.MinX - General.SizeConstant : screenRectangle.MaxX + General.SizeConstant);

				//Enemy start delay
				delayCounter += (float)MyRandom.NextDouble();
				// Delays add up: each enemy waits its own 0 to 1 s roll plus every earlier roll,
				// so entries are staggered.
				MyEnemyDelays.Add(delayCounter);

				//Enemy jump target area
				MyEnemyXJumps.Add(atLeft ? 
					EnemyJumpRectangle.MinX + MyRandom.Next((int)(ThroneAreaRectangle.MinX - EnemyJumpRectangle.MinX)) :
					EnemyJumpRectangle.MaxX - MyRandom.Next((int)(EnemyJumpRectangle.MaxX - ThroneAreaRectangle.MaxX)));
				// Jump X stays in the band between the jump rectangle's outer edge and the throne
				// area on the enemy's side. Jump Y can fall anywhere in the jump rectangle's
				// height.
				MyEnemyYJumps.Add(EnemyJumpRectangle.MinY + MyRandom.Next((int)EnemyJumpRectangle.Size.Height));

				//Step down
				enemyCount--;
			}

			//Process enemies
			if (Settings.IsLocalPlay()) {
				// Local play spawns the wave at once. Otherwise the arrays are only sent, and
				// ProcessMultiPlayerCommand spawns them from the EvilMasterCallEnemies message.
				ProcessEnemyWave(MyEnemyTypes.ToArray(), MyEnemyXStarts.ToArray(), MyEnemyYStarts.ToArray(), MyEnemyXJumps.ToArray(), MyEnemyYJumps.ToArray(), MyEnemyDelays.ToArray());
			}
			else {
				MultiplayerData.Add(CNMultiPlayerData.EvilMasterEnemyTypes, MyEnemyTypes.ToArray());
				MultiplayerData.Add(CNMultiPlayerData.EvilMasterEnemyXStarts, MyEnemyXStarts.ToArray());
				MultiplayerData.Add(CNMultiPlayerData.EvilMasterEnemyYStarts, MyEnemyYStarts.ToArray());
				MultiplayerData.Add(CNMultiPlayerData.EvilMasterEnemyXJumps, MyEnemyXJumps.ToArray());
				MultiplayerData.Add(CNMultiPlayerData.EvilMasterEnemyYJumps, MyEnemyYJumps.ToArray());
				MultiplayerData.Add(CNMultiPlayerData.EvilMasterEnemyDelays, MyEnemyDelays.ToArray());
				SendMultiPlayerData(ActionCodes.EvilMasterCallEnemies, true, true);
			}

			//Clear lists
			MyEnemyTypes.Clear();
			// ToArray made copies, so clearing here leaves the arrays already handed on untouched
			// and starts the next wave empty.
			MyEnemyXStarts.Clear();
			MyEnemyYStarts.Clear();
			MyEnemyXJumps.Clear();
			MyEnemyYJumps.Clear();
			MyEnemyDelays.Clear();
		}
		/// <summary>
		/// All six arrays must share one index per enemy. The loop length comes from enemyTypes,
		/// and the other arrays must be at least as long.
		/// </summary>
		private void ProcessEnemyWave(byte[] enemyTypes, float[] enemyXStarts, float[] enemyYStarts, float[] enemyXJumps, float[] enemyYJumps, float[] enemyDelays) {
			for (int i = 0; i < enemyTypes.Length; i++) {
				//Create enemy
				CNEnemySpriteBase enemy = null;
				// Types must be 0 to 14; any other value leaves enemy null for the lines below. Of
				// the 15 rolls, five give soldiers, three bruisers, and two each ClawNinja and
				// SmallSamurai. One roll each gives Samurai, HammerMan and Shinobi.
				switch(enemyTypes[i]) {
					//Soldiers
					case 0: case 1: case 2: case 3: case 4:
						// The soldier variant alternates by position in the wave: even indexes
						// give Soldier1 and odd indexes Soldier2.
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("Soldier" + (1 + i % 2).ToString());
						break;

					//Other enemies
					case 5: case 6: case 7:
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("Bruiser");
						break;
					case 8: case 9:
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("ClawNinja");
						break;
					case 10: case 11:
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("SmallSamurai");
						break;
					case 12:
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("Samurai");
						break;
					case 13:
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("HammerMan");
						break;
					case 14:
						enemy = LevelLayer.CreateEnemySpriteFromTypeName("Shinobi");
						break;
				}
				// Takes the next id from the level's shared counter.
				enemy.ItemId = ++LevelLayer.ItemIdCounter;
				enemy.RealPosition = new CCPoint(enemyXStarts[i], enemyYStarts[i]);
				LevelLayer.PlayAreaLayer.AddChild(enemy);
				AI.AddItemToAI(enemy, LevelLayer);

				//Define animation
				enemy.Commands.Add(new CNCommand("Action", "Delay," + enemyDelays[i].ToString(CultureInfo.InvariantCulture)));
				// Commands use offsets relative to the enemy's position. An enemy starting at X
				// -32 with jump X 40 walks "72x0", then jumps down by the Y difference.
				enemy.Commands.Add(new CNCommand("Action", "Walk,1," + (enemyXJumps[i] - enemy.RealPosition.X).ToString(CultureInfo.InvariantCulture) + "x0"));
				enemy.Commands.Add(new CNCommand("Action", "JumpDown,0x" + (enemyYJumps[i] - enemy.RealPosition.Y).ToString(CultureInfo.InvariantCulture)));
				enemy.ProcessCommands();
			}
		}

		//Enemy wave call ended
		private void ResumeAfterEnemyWaveCall() {
			//Sound
			if (Settings.PlayMusic) CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
			if (Settings.PlaySound) CCSimpleAudioEngine.SharedEngine.StopEffect(MyTorchFireSoundId);

			// Undoes the ducking from the round call: music goes back from 0.25 to 0.5 and the
			// torch loop stops.
			LevelLayer.ResumeLevelAfterAnimation();
		}

		//Animate hit
		public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0) {
			//Update target player
			if (player is CNPlayerSprite)
				UpdateTargetPlayer((CNPlayerSprite)player);
			
			//Deduct energy
			DeductEnergy(energy);

			//Fall down
			if (shouldFall && Energy > 0) {
				//Do animation only when enemy is idle or walking
				if (CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk) {
					// The stagger interrupts only idle or walking. Bolt and lightning attacks, and
					// teleports in the Fall state, still take damage but play no hit animation.
					StopAllActions();

					//Make visible
					if (Opacity < 255)
						Opacity = 255;

					//Run actions
					CCDelayTime delay = new CCDelayTime(0.25f);
					CCCallFunc hitEnded = new CCCallFunc(AnimateHitEnded);
					CCFiniteTimeAction hitAction = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
					RunAction(new CCSequence(hitAction, delay, hitEnded));
					// AnimateHitEnded runs after the hit frames and a 0.25 s pause.
					CurrentAction = EnemyActions.Hit;

					//Multiplayer
					if (!Settings.IsLocalPlay() && Opacity < 255)
						Opacity = 255;
				}
			}

			//Sound
			if (Settings.PlaySound && MyRandom.Next(100) > 75)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterHit" + (1 + MyRandom.Next(2)));
		}

		/// <summary>
		/// A surviving boss goes back to idle. At zero energy the base class takes over.
		/// </summary>
		protected override void AnimateHitEnded() {
			//Animate death or turn back to idle
			if (Energy > 0) {
				IdleItem();
				return;
			}
			base.AnimateHitEnded();
		}

		//Animate hit from a thrown object (disallow stun)
		public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy) {
			//Deduct energy
			DeductEnergy(energy);
		}

		//Restrictions
		public override bool CanMoveByHit() {
			// The boss cannot be pushed or launched by hits and drops no collectible.
			return false;
		}
		public override bool CanJumpByHit() {
			return false;
		}
		public override bool ShouldShowCollectible() {
			return false;
		}
		
		/// <summary>
		/// Clears any summoned enemies still alive before the long death scene.
		/// </summary>
		protected override void RunDeathAnimation(bool remoteCall) {
			base.RunDeathAnimation(remoteCall);

			//Kill remaining enemies
			KillAllRemainingEnemies();

			//Move to center and fall down
			CCPoint centerDistance = -LevelLayer.ScrollPosition - RealPosition + (General.GameAreaSize / 2);
			// Vector from the boss to the centre of the visible area, travelled at a quarter of
			// MoveSpeed. With MoveSpeed 40 that is 10 units per second, so 100 units takes 10 s.
			CNMoveBy centerMove = new CNMoveBy(centerDistance.Length / (MoveSpeed / 4), centerDistance, LevelLayer);
			CCDelayTime fallDelay = new CCDelayTime(1);
			CCCallFunc fall = new CCCallFunc(RunDeathAnimationPart2);
			RunAction(new CCSequence(centerMove, fallDelay, fall));

			//Run movement animation
			CCRepeatForever idleAnimation = new CCRepeatForever(CreateAnimation("FinalBoss_Fall", 0.25f, 0, 8));
			// The looping fall frames run alongside the move sequence until RunDeathAnimationPart2
			// stops them.
			RunAction(idleAnimation);

			//Jump up and fall down
			JumpPaused = false;
			// JumpPaused is cleared on the line before, and the jump lasts four times as long as
			// the move.
			JumpEnemy(centerMove.Duration * 4f, 64, MyJumpHeight, 1, 32f);

			//Sounds
			if (Settings.PlaySound) {
				CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterDeath1");
				// The electric loop's id is kept so RunDeathAnimationPart2 can stop it.
				MyElectricLoopSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterElectricLoop", true);
			}
			StartPlayerStaring();
		}
		private void RunDeathAnimationPart2() {
			// Ends the looping fall animation and anything else still running from the first death
			// step.
			StopAllActions();

			//Body falling animation
			CCAnimate bodyFallAnimation = CreateAnimation("FinalBoss_Fall", 0.15f, 9, 12);
			CNPlaySound bodyFallSound = new CNPlaySound("BodyFall", Settings.PlaySound, -1);
			CCDelayTime delay = new CCDelayTime(1);
			CCCallFunc stick = new CCCallFunc(RunDeathAnimationPart3);
			RunAction(new CCSequence(bodyFallAnimation, bodyFallSound, delay, stick));

			//Jump down from cloud
			JumpPaused = false;
			JumpEnemy(bodyFallAnimation.Duration * 2, MyJumpHeight, MyJumpHeight, 1, -1);

			//Fade out shadow
			CCFadeTo fadeOut = new CCFadeTo(bodyFallAnimation.Duration, 0);
			CCHide fadeOutHide = new CCHide();
			// The shadow fades while the body drops, then hides.
			Shadow.RunAction(new CCSequence(fadeOut, fadeOutHide));

			//Sounds
			if (Settings.PlaySound) {
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyElectricLoopSoundId);
			}
		}
		private void RunDeathAnimationPart3() {
			StopAllActions();

			//Animations and sounds
			float crawlDistance = MyThronePosition.Y - RealPosition.Y - 35;
			CCPoint crawlDistanceVector = new CCPoint(0, crawlDistance);
			CNMoveBy crawl = new CNMoveBy(crawlDistance / 8, crawlDistanceVector, LevelLayer);
			CCCallFunc npcEntry = new CCCallFunc(RunDeathAnimationPart4);
			RunAction(new CCSequence(crawl, npcEntry));
			CCRepeatForever crawlAnimation = new CCRepeatForever(CreateAnimation("FinalBoss_CrawlUp", 0.25f, 0, 3));
			RunAction(crawlAnimation);

			//Sounds
			if (Settings.PlaySound) {
				CCDelayTime crawlSoundDelay = new CCDelayTime(3);
				CNPlaySound crawlSound = new CNPlaySound("EvilMasterDeath2", Settings.PlaySound, -1);
				// The groan repeats every 3 s until RunDeathAnimationPart4 stops all actions.
				RunAction(new CCRepeatForever(new CCSequence(crawlSoundDelay, crawlSound)));
			}

			//Come up to NPC to make last entry
			LevelLayer.MoveScreenToEventPoint(LevelLayer.ScrollPosition - crawlDistanceVector, crawl.Duration, 0, true);
		}
		private void RunDeathAnimationPart4() {
			// Stops the crawl loop and the repeating groan first.
			StopAllActions();

			//Animations
			CCDelayTime delay = new CCDelayTime(1);
			CNPlaySound soundEvent = new CNPlaySound("EvilMasterDeath3", Settings.PlaySound, -1);
			CCAnimate animation = CreateAnimation("FinalBoss_Death", 0.25f, 0, 6);
			CCCallFunc blood = new CCCallFunc(ShowBloodDrip);
			CCDelayTime finalDelay = new CCDelayTime(1);
			CCCallFunc finalCall = new CCCallFunc(DeathAnimationFinished);
			// The blood drip appears after the death frames, and DeathAnimationFinished follows
			// one second later.
			RunAction(new CCSequence(delay, soundEvent, animation, blood, finalDelay, finalCall));

			//Scene transition
			LevelLayer.MoveScreenToEventPoint(LevelLayer.ScrollPosition, 1f, 1.5f + animation.Duration, true);
		}
		/// <summary>
		/// Only shown when blood is enabled. The drip starts 14 units below the boss on the ground
		/// layer and slides 12 units further down over 6 s.
		/// </summary>
		private void ShowBloodDrip() {
			if (Settings.BloodEnabled) {
				CCSprite bloodDrip = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FinalBoss_BloodDrip.png"));
				bloodDrip.IsAntialiased = false;
				bloodDrip.AnchorPoint = new CCPoint(0.5f, 0);
				bloodDrip.Position = RealPosition - new CCPoint(0, 12 + 2);
				LevelLayer.GroundLayer.AddChild(bloodDrip);

				//Animation
				CNMoveBy dripAnimation = new CNMoveBy(6f, new CCPoint(0, -12), LevelLayer);
				bloodDrip.RunAction(dripAnimation);
			}
		}

		//Thunde attack
		protected override void BeginAttack(CCPoint playerDistance) {
			//Throw lightning
			AttackData data = new AttackData(ItemAnimations.Attack1, CCPoint.Zero);
			// Wind-up frames, then a 0.5 s hold, then the first bolt.
			RunAction(new CCSequence(
				(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
				new CCDelayTime(0.5f),
				new CCCallFuncND(BeginAttackPart2, data)));
		}
		/// <summary>
		/// Each part re-aims at the current target before firing, so a player who moves between
		/// bolts is tracked.
		/// </summary>
		protected override void BeginAttackPart2(CCNode sender, object data) {
			AttackData ad = (AttackData)data;
			if (ad.AttackAnimation == ItemAnimations.Attack1) {
				//Calculate distance
				ad.TargetDistance = GetBoldTargetDistance();

				//Throw thunder
				RunAction(new CCSequence(
					(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
					new CCCallFuncND(BeginAttackPart3, ad)));
				// Fires the first bolt while the second-part frames play. BeginAttackPart3 fires
				// the second.
				ShootBolt(ad.TargetDistance, true);
				if (Settings.PlaySound)
					CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterAttack");
			}
		}
		protected void BeginAttackPart3(CCNode sender, object data) {
			AttackData ad = (AttackData)data;
			if (ad.AttackAnimation == ItemAnimations.Attack1) {
				//Calculate distance
				ad.TargetDistance = GetBoldTargetDistance();

				//Throw lightning
				RunAction(new CCSequence(
					(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part3],
					new CCCallFuncND(BeginAttackPart4, ad)));
				ShootBolt(ad.TargetDistance, false);
			}
		}
		protected void BeginAttackPart4(CCNode sender, object data) {
			AttackData ad = (AttackData)data;
			if (ad.AttackAnimation == ItemAnimations.Attack1) {
				//Start another round
				if (MyRandom.Next(100) > 95 + Settings.DifficultyRatio) {
					UpdateTargetPlayer();
					BeginAttackPart2(this, data);
					return;
				}

				//Finish attack
				RunAction(new CCSequence(
					(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part4],
					new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
			}
		}
		/// <summary>
		/// The bolt starts at the boss's mid-height and moves by the exact target offset, so it
		/// lands where the player stood when it was aimed.
		/// </summary>
		private void ShootBolt(CCPoint shootDistance, bool leftHand) {
			//Get direction prefix
			GetDirectionPrefix(Direction, true);

			//Create item
			CNThrowItem item = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LightningBolt_Vertical_0.png"), this, CCPoint.Zero);
			item.IsAntialiased = false;
			item.Rotation = (int)Direction;
			item.Position = Position + new CCPoint(0, ContentSize.Height / 2);
			// Items lower on screen get a higher z-order and draw in front. The extra -1 keeps the
			// bolt behind items at the same Y.
			Parent.AddChild(item, General.ZOrderStart - (int)item.PositionY - 1);
			item.CanBlocked = false;

			//Move towards target
			CCMoveBy move = new CCMoveBy(shootDistance.Length / MyShootSpeed, shootDistance);
			CCCallFuncN end = new CCCallFuncN(EndBoltShoot);
			CCSequence sequence = new CCSequence(move, end);
			item.RunAction(sequence);

			//Animation
			CCRepeatForever lightningAnimation = new CCRepeatForever(CreateAnimation("LightningBolt_Vertical", 0.1f, 0, 3));
			item.RunAction(lightningAnimation);

			//Sound
			if (Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("Lightning" + (1 + MyRandom.Next(2)));
		}
		private void EndBoltShoot(CCNode sender) {
			//Stop actions and remove item
			CCSprite boltSprite = (CCSprite)sender;
			// Stops the flight loop before the smoke frames replace it.
			boltSprite.StopAllActions();

			//Get collision area
			CCRect collisionArea = new CCRect(
				boltSprite.PositionX - boltSprite.AnchorPoint.X * boltSprite.ContentSize.Width,
				boltSprite.PositionY - boltSprite.AnchorPoint.Y * boltSprite.ContentSize.Height - 10,
				boltSprite.ContentSize.Width,
				20);

			//Check collision with players
			if (Settings.IsAIDecider())
				 CheckSingleRectangleCollision(collisionArea, MyThrownHitEnergy, false);

			//Burn out animation
			CCAnimate smokeAnimation = CreateAnimation("LightningTrail_Smoke", 0.075f, 0, 6);
			CCRemoveSelf remove = new CCRemoveSelf();
			boltSprite.RunAction(new CCSequence(smokeAnimation, remove));

			//Play sound
			if (Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("LavaFlakeExplosion");
		}
		/// <summary>
		/// Besides returning the offset to the target, this turns the boss to face it, so the next
		/// attack frames use the right direction.
		/// </summary>
		private CCPoint GetBoldTargetDistance() {
			//Calculate target distance
			CCPoint distance = new CCPoint(TargetPlayer.RealPosition.X - RealPosition.X, TargetPlayer.RealPosition.Y - RealPosition.Y);
			Direction = GetDirectionFromRatio(distance.X, distance.Y, false);
			return distance;
		}

		//Attack counters
		public void ResetEnemyWaveCounter() {
			//Initialize
			CCFastRandom rnd = new CCFastRandom((int)General.GetRandomSeed());
			// 0 to 5 s of random spread, plus up to 2.5 s scaled by the integer value of
			// Difficulty over 100.
			float variation = ((float)rnd.NextDouble() * 5) + ((2.5f * (float)rnd.NextDouble()) * ((int)Settings.Difficulty / 100.0f));
			float value = 0;

			//Set values
			switch (Settings.Difficulty) {
				// Base seconds per difficulty, lower on Hard. Any other Difficulty value keeps a
				// base of 0. Example: Normal 5 plus a variation of 1.2 gives 6.2.
				case Difficulties.Normal:
					value = 5;
					break;
				case Difficulties.Hard:
					value = 2.5f;
					break;
				case Difficulties.Easy:
					value = 7.5f;
					break;
			}
			value += variation;

			//Reset counter
			EnemyWaveCounter = value;
		}
		public void ResetLightningAttackCounter() {
			//Initialize
			CCFastRandom rnd = new CCFastRandom((int)General.GetRandomSeed());
			// Same variation as the enemy-wave counter, but with smaller bases, so lightning comes
			// more often than waves.
			float variation = ((float)rnd.NextDouble() * 5) + ((2.5f * (float)rnd.NextDouble()) * ((int)Settings.Difficulty / 100.0f));
			float value = 0;

			//Set values
			switch (Settings.Difficulty) {
				case Difficulties.Normal:
					value = 2.25f;
					break;
				case Difficulties.Hard:
					value = 1.5f;
					break;
				case Difficulties.Easy:
					value = 3.0f;
					break;
			}
			value += variation;

			//Reset counter
			LightningAttackCounter = value;
		}
		public void LightningAttack() {
			//Local methods
			StopAllActions();
			// Custom2 marks the lightning attack. While it is set, PreProcessMultiPlayerCommand
			// lets trail messages through at once.
			CurrentAction = EnemyActions.Custom2;
			// The wind-up, with its flash, runs before the trails begin.
			RunAction(new CCSequence(
				(CCSequence)MyDownAnimations[ItemAnimations.Attack2Part1],
				new CCCallFunc(BeginLightningTrails)));

			//Electricity sound
			if (Settings.PlaySound) {
				CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterLaugh");
				MyElectricLoopSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterElectricLoop", true);
			}

			//Send multiplayer data
			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
				SendMultiPlayerData(ActionCodes.EvilMasterStartLightningAttack, true, false);
		}
		private void BeginLightningTrails() {
			// Holds the looping pose until EndLightningTrails.
			RunAction(MyDownAnimations[ItemAnimations.Attack2Part2]);

			//Prepare lightning trails
			if (Settings.IsAIDecider()) {
				// Example: two players at DifficultyRatio 1 get 2 + (0..1) trails. The first
				// starts 0.1 s in, and each later one adds 0 to 1 s.
				int count = AI.Players.Count + MyRandom.Next(1 + (int)Settings.DifficultyRatio);
				float delay = 0.1f * Settings.DifficultyRatio;
				for (int i = 0; i < count; i++) {
					CCDelayTime delayTime = new CCDelayTime(delay);
					CCCallFunc prepare = new CCCallFunc(PrepareLightningTrail);
					RunAction(new CCSequence(delayTime, prepare));
					delay += (float)MyRandom.NextDouble();
				}
			}
			else PrepareLightningTrail();
		}
		private void PrepareLightningTrail() {
			//Schedule check
			if (MyLightningTrails.Count == 0) {
				Schedule(CheckTrailCollisions);
				if (Settings.PlaySound)
					MyGroundCrumbleSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleHigh", true);
			}

			//Allow player to start level
			if (!Settings.IsAIDecider()) {
				MyWaitFirstLightningCreation = true;
				return;
			}
			MyWaitFirstLightningCreation = false;

			//Determine target player
			CNPlayerSprite targetPlayer = MyLightningTrails.Count < AI.Players.Count ?
				AI.Players[MyLightningTrails.Count] :
				AI.Players[MyRandom.Next(AI.Players.Count)];

			//Calculate start position
			float rndX = MyRandom.Next((int)General.SizeConstant * 2) - General.SizeConstant;
			// Turns roll r from Next(2S) into r - 1 when r < S and r + 1 otherwise. The offset
			// lands in -1 to S-2 or S+1 to 2S and skips S-1 and S.
			rndX += General.SizeConstant + (rndX < 0 ? -1 : 1);
			float startX = targetPlayer.RealPosition.X + rndX;
			// Clamping keeps the start inside LightningTrailRectangle, even for players standing
			// near its edges.
			if (startX < LightningTrailRectangle.MinX)
				startX = LightningTrailRectangle.MinX;
			else if (startX > LightningTrailRectangle.MaxX)
				startX = LightningTrailRectangle.MaxX;
			float rndY = MyRandom.Next((int)General.SizeConstant * 2) - General.SizeConstant;
			rndY += General.SizeConstant + (rndY < 0 ? -1 : 1);
			float startY = targetPlayer.RealPosition.Y + rndY;
			if (startY < LightningTrailRectangle.MinY)
				startY = LightningTrailRectangle.MinY;
			else if (startY > LightningTrailRectangle.MaxY)
				startY = LightningTrailRectangle.MaxY;
			CCPoint startPosition = new CCPoint(startX, startY);

			//Determine movement
			CCPoint moveDistance = (targetPlayer.RealPosition - startPosition) * (1 + (float)MyRandom.NextDouble());
			// The path goes through the player and overshoots by a factor of 1 to 2. A player 50
			// units away gives a trail travelling 50 to 100 units.
			CreateLightningTrail(startPosition, moveDistance);
		}
		private void CreateLightningTrail(CCPoint startPosition, CCPoint moveDistance) {
			CNItemSpriteBase lightning = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LightningTrail_Appear_0.png"), LevelLayer);
			lightning.AnchorPoint = new CCPoint(0.5f, 0);
			lightning.Position = startPosition;
			// UserData holds the position of the last smoke puff, which CheckTrailCollisions uses
			// to space the smoke.
			lightning.UserData = startPosition;
			LevelLayer.PlayAreaLayer.AddChild(lightning, General.ZOrderStart - (int)lightning.PositionY);

			//Animation
			CCAnimate appearAnimation = CreateAnimation("LightningTrail_Appear", 0.1f, 0, 3);
			CCRepeatForever loopAnimation = new CCRepeatForever(CreateAnimation("LightningTrail", 0.1f, 0, 3));
			lightning.RunAction(new CCSequence(appearAnimation, loopAnimation));

			//Move
			CCDelayTime moveDelay = new CCDelayTime(appearAnimation.Duration);
			// Movement starts after the appear frames, at the boss's MoveSpeed, and RemoveTrail
			// runs when it ends.
			CNMoveBy lightningMove = new CNMoveBy(moveDistance.Length / MoveSpeed, moveDistance, LevelLayer, true);
			CCCallFuncN remove = new CCCallFuncN(RemoveTrail);
			lightning.RunAction(new CCSequence(moveDelay, lightningMove, remove));

			//Add to list
			MyLightningTrails.Add(lightning);

			//Multiplayer
			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
				// Clients get the start and the distance, so CreateLightningTrail rebuilds an
				// identical path on their side.
				MultiplayerData.Add(CNMultiPlayerData.TargetX, startPosition.X);
				MultiplayerData.Add(CNMultiPlayerData.TargetY, startPosition.Y);
				MultiplayerData.Add(CNMultiPlayerData.ThrowRatioX, moveDistance.X);
				MultiplayerData.Add(CNMultiPlayerData.ThrowRatioY, moveDistance.Y);
				SendMultiPlayerData(ActionCodes.EvilMasterStartLightningTrail, true, false);
			}
		}
		private void RemoveTrail(CCNode sender) {
			CNItemSpriteBase lightning = (CNItemSpriteBase)sender;
			lightning.StopAllActions();
			// Plays the appear frames in reverse (3 to 0) as the trail disappears.
			CCAnimate disappearAnimation = CreateAnimation("LightningTrail_Appear", 0.1f, 3, 0);
			// The trail leaves the list before its node is removed. Once the list is empty, the
			// next check ends the attack.
			CCCallFuncN removeFromList = new CCCallFuncN(RemoveTrailFromList);
			CCRemoveSelf remove = new CCRemoveSelf();
			lightning.RunAction(new CCSequence(disappearAnimation, removeFromList, remove));
		}
		private void RemoveTrailFromList(CCNode sender) {
			MyLightningTrails.Remove((CNItemSpriteBase)sender);
		}
		/// <summary>
		/// Runs each frame while trails exist. It tests hits, using MyHitEnergy and a fall, and
		/// drops smoke along each trail's path.
		/// </summary>
		private void CheckTrailCollisions(float time) {
			//Collision detecting
			foreach (CNItemSpriteBase lightning in MyLightningTrails) {
				//Collision detecting on AI
				if (Settings.IsAIDecider()) {
					//Get collision area
					CCRect collisionArea = new CCRect(
						lightning.PositionX - lightning.AnchorPoint.X * lightning.ContentSize.Width,
						lightning.PositionY - lightning.AnchorPoint.Y * lightning.ContentSize.Height - 10,
						lightning.ContentSize.Width,
						20);

					//Check collision with players
					CheckSingleRectangleCollision(collisionArea, MyHitEnergy, true);
				}

				//Create smoke
				if ((lightning.Position - (CCPoint)lightning.UserData).Length > General.SizeConstant / 2) {
					CCSprite smoke = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LightningTrail_Smoke_0.png"));
					smoke.AnchorPoint = new CCPoint(0.5f, 0);
					smoke.Position = lightning.Position;
					Parent.AddChild(smoke, lightning.ZOrder + 1);

					//Burn out animation
					CCAnimate smokeAnimation = CreateAnimation("LightningTrail_Smoke", 0.075f, 0, 6);
					CCRemoveSelf remove = new CCRemoveSelf();
					smoke.RunAction(new CCSequence(smokeAnimation, remove));

					//Change user data
					lightning.UserData = lightning.Position;
				}
			}

			//Check trail count
			if (MyLightningTrails.Count == 0 && !MyWaitFirstLightningCreation) {
				// Ends the attack only when no trails remain and the wait flag is clear. This
				// prevents it ending during the wait before the first trail exists.
				EndLightningTrails();
			}

			//Wait for creation
			else if (!Settings.IsLocalPlay() && MyLightningTrails.Count > 0) MyWaitFirstLightningCreation = false;
		}
		private void EndLightningTrails() {
			//Local methods
			Unschedule(CheckTrailCollisions);

			//Restore
			StopAllActions();
			// Stopping all actions ends the looping pose. The closing frames then run, followed by
			// the electric sound stop and the return to idle.
			RunAction(new CCSequence(
				(CCSequence)MyDownAnimations[ItemAnimations.Attack2Part3],
				new CCCallFunc(StopElectricLoopSound),
				new CCCallFunc(IdleItem)));

			//Sounds
			if (Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyGroundCrumbleSoundId);
		}
		private void StopElectricLoopSound() {
			if (Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyElectricLoopSoundId);
		}
		private void CheckSingleRectangleCollision(CCRect hitRectangle, int energy, bool causesFallDown) {
			// Players who are paused, falling, already hit, dead or in the air are skipped. The
			// test is a point check on each player's position.
			foreach (CNPlayerSprite player in AI.Players) {
				//Disallow paused, fallen and dead players
				if (player.Paused ||
					player.CurrentPlayerAction == PlayerActions.Fall ||
					player.CurrentPlayerAction == PlayerActions.Hit ||
					player.CurrentPlayerAction == PlayerActions.Death ||
					player.JumpOffset != 0)
					continue;

				//Check collision
				if (hitRectangle.ContainsPoint(player.RealPosition)) {
					PlayerActions action = player.CheckEnemyHit(false);
					if (action != PlayerActions.None) {
						ProcessBoltLightningHit(
							player,
							action,
							(hitRectangle.Center + player.RealPosition) / 2,
							GetDirectionFromRatio(hitRectangle.Center - player.RealPosition),
							energy, 
							causesFallDown);
					}
				}
			}
		}
		private void ProcessBoltLightningHit(CNPlayerSprite player, PlayerActions playerAction, CCPoint hitPosition, ItemDirections direction, int energy, bool causesFallDown) {
			//Store lives
			int lives = player.GetPlayerLifeCount();
			int playerEnergy = player.Energy;
			
			//Prepare collision data in enemy
			Collision.Points.Clear();
			Collision.Points.Add(hitPosition);
			Collision.UpdateCollisionData();

			//Execute player actions
			player.AnimateEnemyHit(playerAction, direction, energy, causesFallDown);
			ProcessPlayerAttack(player, playerAction, true);

			//Sound
			if (Settings.PlaySound && playerAction == PlayerActions.Hit && HitItems.Count == 0)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");

			//Send multiplayer data
			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
				MultiplayerData.Add(CNMultiPlayerData.HitPlayer, player.MultiPlayerNo);
				MultiplayerData.Add(CNMultiPlayerData.PlayerAction, (int)playerAction);
				MultiplayerData.Add(CNMultiPlayerData.Energy, energy);
				MultiplayerData.Add(CNMultiPlayerData.HitFallDown, causesFallDown);
				MultiplayerData.Add(CNMultiPlayerData.CurrentEnergy, playerEnergy);
				MultiplayerData.Add(CNMultiPlayerData.CurrentLife, lives);
				MultiplayerData.Add(CNMultiPlayerData.TargetX, hitPosition.X);
				MultiplayerData.Add(CNMultiPlayerData.TargetY, hitPosition.Y);
				MultiplayerData.Add(CNMultiPlayerData.Direction, (int)direction);
				SendMultiPlayerData(ActionCodes.EvilMasterLightningHit, true, false);
			}
		}
		private void ShowFlashEffect() {
			// Reruns the single shared flash sequence on the flash sprite.
			MyFlashSprite.RunAction(MyFlashAnimation);
		}

		//Transport action
		public void BeginTransportEvilMaster() {
			// Picks a random destination inside LightningTrailRectangle. TransportEvilMaster then
			// sends it to clients, which teleport using the received point.
			MyTransportPosition = new CCPoint(
				LightningTrailRectangle.MinX + MyRandom.Next((int)LightningTrailRectangle.Size.Width),
				LightningTrailRectangle.MinY + MyRandom.Next((int)LightningTrailRectangle.Size.Height));
			TransportEvilMaster();
		}
		public void TransportEvilMaster() {
			//Fall down
			IdleItem();
			// The Fall state lasts for the whole teleport, so PreProcessMultiPlayerCommand refuses
			// incoming commands until ChangeFallStateToWalk.
			CurrentAction = EnemyActions.Fall;
			CCFadeTo fadeDown = new CCFadeTo(0.25f, 0);
			CCCallFunc fallAction = new CCCallFunc(TransportEvilMasterPart2);
			RunAction(new CCSequence(fadeDown, fallAction));

			//Fade out shadow
			CCFadeTo fadeOut = new CCFadeTo(0.25f, 0);
			Shadow.RunAction(fadeOut);

			//Sound
			if (Settings.PlaySound) CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterTransport");

			//Send multiplayer data
			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
				MultiplayerData.Add(CNMultiPlayerData.TargetX, MyTransportPosition.X);
				MultiplayerData.Add(CNMultiPlayerData.TargetY, MyTransportPosition.Y);
				SendMultiPlayerData(ActionCodes.EvilMasterTransport, true, false);
			}
		}
		private void TransportEvilMasterPart2() {
			//Move enemy
			RealPosition = MyTransportPosition;
			Shadow.Position = RealPosition;

			//Stand
			CCFadeTo standUp = new CCFadeTo(0.25f, 255);
			CCCallFunc changeFallState = new CCCallFunc(ChangeFallStateToWalk);
			RunAction(new CCSequence(standUp, changeFallState));

			//Fade in shadow
			CCFadeTo fadeIn = new CCFadeTo(0.25f, 255);
			Shadow.RunAction(fadeIn);
		}
		private void ChangeFallStateToWalk() {
			CurrentAction = EnemyActions.Walk;
		}

		//Multiplayer methods
		public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData) {
			//Allow start additional levels
			if (!MyDidMakeFirstEntry && eventData.No == ActionCodes.State) return true;

			//Hit animation can be interrupted
			if (CurrentAction == EnemyActions.Fall) return false;

			//Lightning attack can interrupt everything
			if (CurrentAction == EnemyActions.Custom2 && eventData.No == ActionCodes.EvilMasterStartLightningTrail) {
				// During a lightning attack, trail messages are handled at once instead of going
				// through the base checks.
				ProcessMultiPlayerCommand(eventData);
				return true;
			}

			return base.PreProcessMultiPlayerCommand(eventData);
		}
		public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData) {
			// The base class gets the first chance at every event. Only the codes it leaves
			// unprocessed are handled below.
			MultiPlayerProcessState processResult = base.ProcessMultiPlayerCommand(eventData);
			if (processResult == MultiPlayerProcessState.Processed) return processResult;
			processResult = MultiPlayerProcessState.Processed;
			byte actionCode = (byte)eventData.Data[ParameterCodes.CommandNo];
			switch (actionCode) {
				case ActionCodes.EvilMasterCallEnemies:
					//Call enemies
					{
					// The arrays arrive in the order PrepareEnemyWave packed them and spawn the
					// same wave as the sender.
					byte[] enemyTypes = (byte[])eventData.Data[CNMultiPlayerData.EvilMasterEnemyTypes];
					float[] enemyXStarts = (float[])eventData.Data[CNMultiPlayerData.EvilMasterEnemyXStarts];
					float[] enemyYStarts = (float[])eventData.Data[CNMultiPlayerData.EvilMasterEnemyYStarts];
					float[] enemyXJumps = (float[])eventData.Data[CNMultiPlayerData.EvilMasterEnemyXJumps];
					float[] enemyYJumps = (float[])eventData.Data[CNMultiPlayerData.EvilMasterEnemyYJumps];
					float[] enemyDelays = (float[])eventData.Data[CNMultiPlayerData.EvilMasterEnemyDelays];
					ProcessEnemyWave(enemyTypes, enemyXStarts, enemyYStarts, enemyXJumps, enemyYJumps, enemyDelays);
					}
					break;
				case ActionCodes.EvilMasterLightningHit:
					//Process hit
					{
					//Get data
					PlayerActions attack = (PlayerActions)eventData.Data[CNMultiPlayerData.PlayerAction];
					// A hit on a player who cannot be found is ignored.
					CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)eventData.Data[CNMultiPlayerData.HitPlayer]);
					int energy = (int)eventData.Data[CNMultiPlayerData.Energy];
					int playerEnergy = (int)eventData.Data[CNMultiPlayerData.CurrentEnergy];
					int playerLives = (int)eventData.Data[CNMultiPlayerData.CurrentLife];
					CCPoint hitPosition = new CCPoint((float)eventData.Data[CNMultiPlayerData.TargetX], (float)eventData.Data[CNMultiPlayerData.TargetY]);
					ItemDirections direction = (ItemDirections)eventData.Data[CNMultiPlayerData.Direction];
					MyAttackCausesFallDown = (bool)eventData.Data[CNMultiPlayerData.HitFallDown];
					if (player != null) {
						// Restores the host's pre-hit lives and energy before the hit is replayed.
						player.SetPlayerLifeCount(playerLives);
						if (player.Energy != playerEnergy)
							player.Energy = playerEnergy;

						//Process enemy hit
						ProcessBoltLightningHit(
							player,
							attack,
							hitPosition,
							direction,
							energy,
							MyAttackCausesFallDown);
						}
					}
					break;
				case ActionCodes.EvilMasterTransport:
					//Get position
					MyTransportPosition = new CCPoint((float)eventData.Data[CNMultiPlayerData.TargetX], (float)eventData.Data[CNMultiPlayerData.TargetY]);
					TransportEvilMaster();
					break;
				case ActionCodes.EvilMasterStartLightningAttack:
					//Begin animation
					LightningAttack();
					break;
				case ActionCodes.EvilMasterStartLightningTrail:
					//Create trail
					{
					CCPoint startPosition = new CCPoint((float)eventData.Data[CNMultiPlayerData.TargetX], (float)eventData.Data[CNMultiPlayerData.TargetY]);
					CCPoint moveDistance = new CCPoint((float)eventData.Data[CNMultiPlayerData.ThrowRatioX], (float)eventData.Data[CNMultiPlayerData.ThrowRatioY]);
					CreateLightningTrail(startPosition, moveDistance);
					}
					break;
				case ActionCodes.EvilMasterStartRound:
					// Clears the previous round's enemies and takes the host's count before it was
					// decremented. CallNextEnemyWave then decrements it just as the host did.
					KillAllRemainingEnemies();
					MyEnemyWaveCount = (int)eventData.Data[(byte)125];
					CallNextEnemyWave();
					break;
				default:
					// Codes that neither this class nor the base handles are reported as not
					// processed.
					processResult = MultiPlayerProcessState.NotProcessed;
					break;
			}
			return processResult;
		}
	}
}
