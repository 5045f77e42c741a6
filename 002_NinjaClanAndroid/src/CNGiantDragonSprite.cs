/*
 * Runs a giant dragon level-end boss that switches between a ground state and a hover state. On
 * the ground it attacks with a wing-swipe lunge, while hovering it shoots fireballs, and it also
 * has a repeated fly-by that sweeps fire breath vertically across the screen. Most behaviour
 * branches on HoverState: ChangeHoverState moves through Raising or Landing, during which walking,
 * idling and attacking are refused, and HoverStateChanged settles the new state after a one-second
 * delay. Attacks run as chained actions whose callbacks (BeginAttackPart2, ActionEnded,
 * RemoveThrownItem) carry each step forward. The fly-by re-enters FlyByAttack after every pass
 * until FlyByAttackCount runs out, and in networked games the host broadcasts hover changes and
 * fly-by positions that ProcessMultiPlayerCommand replays on the other side.
 */
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class CNGiantDragonSprite : CNLevelEndBossBase
    {
        /// <summary>
        /// Backing field for HoverState; nearly every override below reads it to decide between
        /// ground and airborne behaviour.
        /// </summary>
        protected GiantDragonHoverStates PHoverState;

        /// <summary>
        /// Only exists during the death sequence: created in RunDeathAnimation and removed and
        /// nulled in RunDeathAnimationPart2.
        /// </summary>
        private CCSprite MyCoughSprite;
        /// <summary>
        /// Fire breath item created on the first on-screen leg of a fly-by and reused for every
        /// later pass, then removed when FlyByAttackCount reaches zero.
        /// </summary>
        private CNThrowItem MyFireBreathSprite;
        /// <summary>
        /// Id returned by the audio engine when the flame sound starts, kept so StopDragonFireSound
        /// can stop that same effect at the end of a pass.
        /// </summary>
        private int MyDragonFireSoundId;
        /// <summary>
        /// True from the moment a fly-by starts until the landing jump ends; while set,
        /// RemoveThrownItem ignores items and PreProcessMultiPlayerCommand drops most events.
        /// </summary>
        private bool MyInFlyByAttack = false;
        /// <summary>
        /// Position recorded when the dragon first leaves the screen, so the final pass can bring
        /// it back to the same X and Y.
        /// </summary>
        private CCPoint MyFlyByAttackStartPosition = CCPoint.Zero;
        /// <summary>
        /// Fireball travel speed in units per second; ShootFireBall divides the shot length by it
        /// to get the move duration.
        /// </summary>
        private float MyShootSpeed = 240f;

        /// <summary>
        /// Set by ResetFlyByAttackCounter to a base time chosen by difficulty plus a random amount.
        /// </summary>
        public float FlyByAttackCounter
        {
            get;
            set;
        }

        /// <summary>
        /// Number of breath passes left in the current fly-by; each on-screen sweep decrements it,
        /// and zero makes the next call bring the dragon back.
        /// </summary>
        public int FlyByAttackCount
        {
            get;
            set;
        }

        public GiantDragonHoverStates HoverState
        {
            get
            {
                return PHoverState;
            }
            set
            {
                PHoverState = value;
            }
        }

        /// <summary>
        /// Set by ResetHoverStateCounter; the value is halved in its random part while the dragon
        /// is airborne.
        /// </summary>
        public float HoverStateCounter
        {
            get;
            set;
        }

        /// <summary>
        /// Raises the base attack point by a quarter of SizeConstant, placing it higher on the
        /// large sprite.
        /// </summary>
        public override CCPoint AttackPosition
        {
            get
            {
                return base.AttackPosition + new CCPoint(0.0f, General.SizeConstant / 4.0f);
            }
        }

        public CNGiantDragonSprite(CNLevel levelLayer) : base(levelLayer, true)
        {
            InitGiantDragon();
        }

        /// <summary>
        /// Sets the first frame, builds the per-direction animation tables, starts grounded with
        /// one fly-by pass, and scales energy by player count and difficulty.
        /// </summary>
        private void InitGiantDragon()
        {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_Walk_Right_0.png"));
            IsAntialiased = false;
            // Bottom-centre anchor, so Position is the dragon's feet and the offsets used for
            // fireballs and breath are measured upward from there.
            AnchorPoint = new CCPoint(0.5f, 0f);
           
            // Only five directions are registered here; the other directions are obtained through
            // GetActionListFromDirection.
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            CurrentAction = EnemyActions.None;
            HoverState = GiantDragonHoverStates.Ground;
            // Starts at the lowest int value until ResetFlyByAttackCounter assigns a real
            // duration.
            FlyByAttackCounter = int.MinValue;
            FlyByAttackCount = 1;

            // Energy grows by 250 per player and shrinks by 150 per unit of DifficultyRatio; for
            // example, two players with a ratio of 1 give 1000 + 500 - 150 = 1350.
            SetEnergy(1000 + AI.Players.Count * 250 - (int)(Settings.DifficultyRatio * 150));

            MyAnchorDiff = new CCPoint(0, 40);
            MyStareDistance = 100;
            MoveSpeed *= 0.5f;

            MyBorderCenter = new CCPoint(0f, 50f);
            MyBorderRadius = 32 / 2;

            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_3.png");
            Shadow.AnchorPoint = new CCPoint(0.5f, 0f);
            
            MyAttackCausesPlayerMove = false;
            MyHitSound = "PunchHit2";
            MyThrowItemHitSound = "PunchHit2";
        }

        /// <summary>
        /// Fills one direction's table. Walk and Hover are wrapped in CCSpeed so WalkItem can
        /// change their playback rate, and the attacks are split into two parts so a callback can
        /// run between them.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            var prefix = GetDirectionPrefix(direction, true);

            animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("Dragon", "Idle", prefix, 0.15f, 0, 3)));
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Dragon", "Walk", prefix, 0.25f, 0, 3)), 1f));
            animations.Add(ItemAnimations.Hit, CreateAnimation("Dragon", "Hit", prefix, 0.15f, 0, 1));
            // The flap sound is placed inside the repeated sequence, so it plays once at the start
            // of every six-frame wing cycle.
            animations.Add(ItemAnimations.Hover, new CCSpeed(new CCRepeatForever(new CCSequence(new CNPlaySound("DragonFlap", Settings.PlaySound, 0.5f), CreateAnimation("Dragon", "Fly", prefix, 0.075f, 0, 5))), 1f));
            animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Dragon", "WingSwipe", prefix, 0.15f, 0, 1));
            animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Dragon", "WingSwipe", prefix, 0.15f, 2, 9));   
            animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("Dragon", "Firing", prefix, 0.15f, 0, 0));
            animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("Dragon", "Firing", prefix, 0.15f, 1, 2));

            // The Fly loop exists only for Up and Down because the fly-by only ever moves
            // vertically and looks it up with those two directions.
            if (direction == ItemDirections.Up || direction == ItemDirections.Down)
            {
                animations.Add(ItemAnimations.Fly, new CCRepeatForever(new CCSequence(new CNPlaySound("DragonFlap", Settings.PlaySound, 0.5f), CreateAnimation("Dragon", "FlyAlternate", prefix, 0.075f, 0, 4))));
            }
        }

        /// <summary>
        /// Chooses the attack. Hovering always fires a fireball at the target. On the ground it
        /// wing-swipes only within two SizeConstants; otherwise it reports Attack2 as ended at once
        /// without attacking.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            if (HoverState == GiantDragonHoverStates.Hover)
            {
                // The aim is recomputed from half the sprite height above the feet, so the
                // fireball starts near the body rather than the ground anchor.
                playerDistance = TargetPlayer.RealPosition - (Position + new CCPoint(0f, ContentSize.Height / 2f));
                AttackData data = new AttackData(ItemAnimations.Attack2Part1, playerDistance);

                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1], new CCCallFuncND(BeginAttackPart2, data)));
            }
            else if (playerDistance.Length <= General.SizeConstant * 2)
            {
                AttackData data = new AttackData(ItemAnimations.Attack1Part1, CCPoint.Zero);

                // Beyond one SizeConstant the lunge overshoots by half a SizeConstant along the
                // same line; for example, with SizeConstant 32 and the target 48 units to the
                // right, the vector becomes (48 + 16, 0) = (64, 0).
                if (playerDistance.Length > General.SizeConstant)
                {
                    playerDistance += playerDistance / playerDistance.Length * General.SizeConstant / 2;
                    data.TargetDistance = playerDistance;
                }

                // Small wind-up step away from the target, a quarter of SizeConstant opposite the
                // player direction, running alongside the first swipe frames.
                RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / playerDistance.Length * General.SizeConstant / 4, LevelLayer, true, int.MinValue)));
                // The pause before the lunge grows with DifficultyRatio, at 0.1 s per unit on top
                // of 0.25 s, before BeginAttackPart2 receives the attack data.
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1], new CCDelayTime(0.25f + Settings.DifficultyRatio * 0.1f), new CCCallFuncND(BeginAttackPart2, data)));
                
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
                }
            }
            else
            {
                ActionEnded(this, ItemAnimations.Attack2);
            }
        }

        /// <summary>
        /// Second half of both attacks, picked by the animation stored in AttackData. A zero
        /// TargetDistance on the swipe means the player was already close, so there is no lunge.
        /// </summary>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);
            AttackData playerData = (AttackData)data;

            if (playerData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                if (playerData.TargetDistance != CCPoint.Zero)
                {
                    RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, playerData.TargetDistance, LevelLayer, true, int.MinValue)));
                }

                // ActionEnded is reached only after the swipe frames and a 0.35 s hold, which
                // keeps the dragon from starting something else mid-swing.
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2], new CCDelayTime(0.35f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
            }
            else if (playerData.AttackAnimation == ItemAnimations.Attack2Part1)
            {
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2], new CCDelayTime(0.15f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
                // The fireball uses the vector computed in BeginAttack and starts while the firing
                // frames play; the target is refreshed afterwards for the next attack.
                ShootFireBall(playerData.TargetDistance);
                UpdateTargetPlayer();
            }
        }

        /// <summary>
        /// Energy is always deducted, but the stagger animation plays only on the ground when the
        /// hit should floor, the dragon survives, and it is idle or walking. Hover, transition and
        /// attack states therefore absorb hits without interruption.
        /// </summary>
        public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0)
        {
            if (player is CNPlayerSprite)
            {
                // A player who lands a hit becomes the dragon's target.
                UpdateTargetPlayer((CNPlayerSprite)player);
            }

            DeductEnergy(energy);
            
            if (shouldFall && Energy > 0)
            {
                if (CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk)
                {
                    if (HoverState == GiantDragonHoverStates.Ground)
                    {
                        StopAllActions();

                        CCDelayTime delayAction = new CCDelayTime(0.25f);
                        CCCallFunc hitEndedAction = new CCCallFunc(AnimateHitEnded);
                        CCFiniteTimeAction hitAnimationAction = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];

                        // Hit frames, then a quarter-second hold, then AnimateHitEnded;
                        // CurrentAction is set to Hit so other logic sees the stagger.
                        RunAction(new CCSequence(hitAnimationAction, delayAction, hitEndedAction));
                        CurrentAction = EnemyActions.Hit;
                    }
                }
            }
        }

        /// <summary>
        /// Thrown items only cost energy; no knockback or animation is applied.
        /// </summary>
        public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
        {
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

        /// <summary>
        /// Ring n lies 2 * n SizeConstants out; for example, ring 3 is at 6 SizeConstants.
        /// </summary>
        public override float GetTargetRingDistance(int ringNo)
        {
            return General.SizeConstant * 2 * ringNo;
        }

        public override bool ShouldShowCollectible()
        {
            return false;
        }

        /// <summary>
        /// Death sequence: a looping cough effect and coughing wing beats, then after one second a
        /// five-second flight to a point left of and above the visible area while the camera pans
        /// down. Part 2 then drops the dragon out of view.
        /// </summary>
        protected override void RunDeathAnimation(bool remoteCall)
        {
            base.RunDeathAnimation(remoteCall);

            MyCoughSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_Cough_Effect_0.png"));
            // Offset in the dragon's own node space, since the cough sprite is added as a child
            // and moves with it.
            MyCoughSprite.Position = new CCPoint(62, 80);
            MyCoughSprite.Visible = false;
            AddChild(MyCoughSprite);

            CCDelayTime delayAction = new CCDelayTime(1f);
            CNPlaySound playSoundAction = new CNPlaySound("HorseBreath", Settings.PlaySound, -1f);
            CCShow showAction = new CCShow();
            CCAnimate animationAction = CreateAnimation("Dragon_Cough_Effect", 0.1f, 0, 5);
            CCHide hideAction = new CCHide();            
            // Each cycle waits one second, plays the breath sound, shows the cough frames, then
            // hides the sprite again, so the effect appears in bursts.
            CCRepeatForever repeatAction = new CCRepeatForever(new CCSequence(delayAction, playSoundAction, showAction, animationAction, hideAction));

            MyCoughSprite.RunAction(repeatAction);

            playSoundAction = new CNPlaySound("DragonFlap", Settings.PlaySound, -1f);
            CCFiniteTimeAction wingBeatsAction = CreateAnimation("Dragon_Coughing_Down", 0.1f, 0, 3);
            CCFiniteTimeAction wingStopsAction = CreateAnimation("Dragon_Coughing_Down", 0.1f, 4, 5);
            repeatAction = new CCRepeatForever(new CCSequence(wingBeatsAction, playSoundAction, wingStopsAction));

            RunAction(repeatAction);

            float topHeight = LevelLayer.ScrollPosition.Y + General.GameAreaSize.Height;
            // Absolute target: half a game-area width left of the scroll X and one full screen
            // height above the scroll Y.
            CCPoint moveAmount = new CCPoint(LevelLayer.ScrollPosition.X - General.GameAreaSize.Width / 2, topHeight);

            delayAction = new CCDelayTime(1f);
            // Subtracting RealPosition turns the absolute target into the relative move that
            // CNMoveBy expects, so the dragon ends exactly at moveAmount.
            CNMoveBy electricFlightAction = new CNMoveBy(5f, moveAmount - RealPosition, LevelLayer, false, int.MinValue);
            CCCallFunc finishAnimationAction = new CCCallFunc(RunDeathAnimationPart2);
            CCSequence animationSequenceAction = new CCSequence(delayAction, electricFlightAction, finishAnimationAction);                
            
            RunAction(animationSequenceAction);
            // The camera moves three quarters of a screen down over the same five seconds as the
            // flight, so the dragon climbs out of view.
            LevelLayer.MoveScreenToEventPoint(LevelLayer.ScrollPosition - new CCPoint(0f, General.GameAreaSize.Height * 3f / 4f), 5f, 0f, true);

            delayAction = new CCDelayTime(3f);
            CCFadeTo fadeOutAction = new CCFadeTo(0.5f, 0);
            // The shadow fades over half a second starting three seconds in, before the flight
            // ends, since the dragon no longer stands on the ground.
            Shadow.RunAction(new CCSequence(delayAction, fadeOutAction));

            JumpEnemy(4f, General.SizeConstant, 0f, 1f, General.SizeConstant / 2f);
        }

        /// <summary>
        /// Reparents the dragon to the "DragonFall" layer and stops the looping death actions. It
        /// then shows a single falling frame and drops one screen height before
        /// DeathAnimationFinished is called.
        /// </summary>
        private void RunDeathAnimationPart2()
        {
            // Cleanup is false so the node survives being detached and can be added to the other
            // layer right after.
            RemoveFromParentAndCleanup(false);
            LevelLayer.GetLevelLayerWithName("DragonFall").AddChild(this);
            
            // Must run after RunDeathAnimation has created the sprite; it is nulled so no stale
            // reference remains.
            MyCoughSprite.RemoveFromParentAndCleanup(true);
            MyCoughSprite = null;
            
            StopAllActions();
            
            DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_Falling_Down_0.png");

            CNPlaySound playSoundAction = new CNPlaySound("GiantDragonShout", Settings.PlaySound, 0.25f);
            CNEaseSineOut moveDownAction = new CNEaseSineOut(new CCMoveBy(1f, new CCPoint(0f, -General.GameAreaSize.Height)));
            CCFiniteTimeAction delayAction = new CCDelayTime(1f);
            CCCallFunc animationEndedAction = new CCCallFunc(DeathAnimationFinished);

            RunAction(new CCSequence(playSoundAction, moveDownAction, delayAction, animationEndedAction));
            // Returns the camera toward the current scroll position over one second, after a
            // one-second delay, while the dragon falls.
            LevelLayer.MoveScreenToEventPoint(LevelLayer.ScrollPosition, 1f, 1f, true);
        }

        /// <summary>
        /// Base duration by difficulty (7.5, 6 or 5) plus a random amount, halved in its random
        /// part while not on the ground. For example, with both draws at 0.5 and the difficulty
        /// value 2, the random part is 2.5 + 2.5 * 0.5 * 2 / 100 = 2.525, so Normal gives 8.525 on
        /// the ground and 7.2625 in the air.
        /// </summary>
        public void ResetHoverStateCounter()
        {
            CCFastRandom randomGenerator = new CCFastRandom((int)General.GetRandomSeed());
            // The second term is divided by 100, so it adds only a small, difficulty-scaled amount
            // next to the main 0 to 5 spread.
            float referenceValue = (float)randomGenerator.NextDouble() * 5f + 2.5f * (float)randomGenerator.NextDouble() * (int)Settings.Difficulty / 100f;
            float duration = 0.0f;

            // A difficulty outside these three cases leaves the base at 0, so only the random part
            // remains.
            switch (Settings.Difficulty)
            {
                case Difficulties.Easy:
                    duration = 7.5f;
                    break;
                case Difficulties.Normal:
                    duration = 6f;
                    break;
                case Difficulties.Hard:
                    duration = 5f;
                    break;
            }

            duration += referenceValue / (HoverState == GiantDragonHoverStates.Ground ? 1 : 2);
            HoverStateCounter = duration;
        }

        /// <summary>
        /// Same formula as ResetHoverStateCounter, but the random part is never halved; the result
        /// goes to FlyByAttackCounter.
        /// </summary>
        public void ResetFlyByAttackCounter()
        {
            CCFastRandom randomGenerator = new CCFastRandom((int)General.GetRandomSeed());
            float referenceValue = (float)randomGenerator.NextDouble() * 5f + 2.5f * (float)randomGenerator.NextDouble() * (int)Settings.Difficulty / 100f;
            float duration = 0.0f;

            switch (Settings.Difficulty)
            {
                case Difficulties.Easy:
                    duration = 7.5f;
                    break;
                case Difficulties.Normal:
                    duration = 6f;
                    break;
                case Difficulties.Hard:
                    duration = 5f;
                    break;
            }

            duration += referenceValue;
            FlyByAttackCounter = duration;
        }

        /// <summary>
        /// Starts at one pass and adds a random bonus whose upper bound is larger on Hard and grows
        /// again when energy falls below half and below a quarter of full energy.
        /// </summary>
        public void SetFlyByAttackCount()
        {
            CCFastRandom randomGenerator = new CCFastRandom((int)General.GetRandomSeed());
            int attackCount = 1;

            switch (Settings.Difficulty)
            {
                case Difficulties.Easy:
                    attackCount += randomGenerator.Next(2);
                    break;
                case Difficulties.Normal:
                    attackCount += randomGenerator.Next(2);
                    break;
                case Difficulties.Hard:
                    attackCount += randomGenerator.Next(3);
                    break;
            }

            // Compared against the 0.25 and 0.5 thresholds; the lower band is checked first so
            // only one energy bonus applies.
            float oldEnergyAmount = Energy / MyFullEnergy;
            if (oldEnergyAmount < 0.25f)
            {
                attackCount += randomGenerator.Next(3);
            }
            else if (oldEnergyAmount < 0.5f)
            {
                attackCount += randomGenerator.Next(2);
            }

            FlyByAttackCount = attackCount;
        }

        /// <summary>
        /// Callback used at the end of each pass. The AI decider runs the next pass itself, and
        /// every peer runs the return pass once the count is zero. Otherwise the flag is cleared
        /// and the next pass waits for the host's DragonFlyByAttack2 position.
        /// </summary>
        public void FlyByAttack()
        {
            if (Settings.IsAIDecider() || FlyByAttackCount == 0)
            {
                FlyByAttack(-1f);
            }
            else
            {
                MyInFlyByAttack = false;
            }
        }

        /// <summary>
        /// One step of the fly-by, chosen by where the dragon is. On screen, it flies out of view
        /// and comes back here. Off screen with passes left, it sweeps the full screen height
        /// breathing fire. Off screen with none left, it returns to its start and lands.
        /// attackPosition -1 means a random X.
        /// </summary>
        public void FlyByAttack(float attackPosition = -1f)
        {
            StopAllActions();
            MyInFlyByAttack = true;

            CCRect screenRect = LevelLayer.GetVisibleScreenRect();
            float flyDistance = 0.0f;

            // The on-screen branch runs only at the start: it records the start point, creates the
            // hidden, harmless breath item, and flies off the nearer vertical edge.
            if (screenRect.ContainsPoint(RealPosition))
            {
                MyFlyByAttackStartPosition = RealPosition;
                MyFireBreathSprite = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_Breath_Down_0.png"), this, CCPoint.Zero);
                MyFireBreathSprite.Visible = false;
                LevelLayer.PlayAreaLayer.AddChild(MyFireBreathSprite, General.ZOrderStart * 2);
                ThrownItems.Add(MyFireBreathSprite);
                MyFireBreathSprite.CanHurt = false;
                // With RemoveBeyondBorder off, the RemoveThrownItem override returns early for the
                // breath, so it survives leaving the screen between passes.
                MyFireBreathSprite.RemoveBeyondBorder = false;

                // The upper half of the screen exits upward, the lower half downward. The distance
                // includes one sprite height so the whole body clears the edge.
                if (RealPosition.Y > screenRect.MidY)
                {
                    Direction = ItemDirections.Up;
                    flyDistance = screenRect.MaxY + ContentSize.Height - RealPosition.Y;
                }
                else
                {
                    Direction = ItemDirections.Down;
                    flyDistance = RealPosition.Y - (screenRect.MinY - ContentSize.Height);
                }

                // One full take-off flap cycle plays before the looping Fly animation, and the
                // movement below is delayed by the same duration so it starts after the take-off.
                var eventAnimation = CreateAnimation("Dragon", "Fly", Direction == ItemDirections.Down ? "Down" : "Up", 0.075f, 0, 5);
                var baseAction = (CCRepeatForever)GetActionListFromDirection(Direction, false)[ItemAnimations.Fly];
                var sequenceAction = new CCSequence(eventAnimation, baseAction);

                RunAction(sequenceAction);

                CCDelayTime delayAction = new CCDelayTime(eventAnimation.Duration);
                // Speed is four SizeConstants per second; for example, with SizeConstant 32 a
                // 256-unit exit takes 256 / 128 = 2 seconds.
                CNMoveBy flyByAction = new CNMoveBy(flyDistance / (General.SizeConstant * 4), new CCPoint(0f, flyDistance * (Direction == ItemDirections.Down ? -1 : 1)), LevelLayer, false, int.MaxValue);
                CCDelayTime postDelayAction = new CCDelayTime(1f);
                CCCallFunc flyByAgainAction = new CCCallFunc(FlyByAttack);
                CCSequence flyByAttackSequenceAction = new CCSequence(delayAction, flyByAction, postDelayAction, flyByAgainAction);

                RunAction(flyByAttackSequenceAction);

                // Jump over twice the take-off duration with a SizeConstant of height.
                JumpEnemy(eventAnimation.Duration * 2f, General.SizeConstant, 0f, 1f, General.SizeConstant / 2f);

                MyThrownHitEnergy = 75 - (int)Settings.DifficultyRatio * 15;

                // The host tells peers to start the fly-by with the same pass count; peers replay
                // it through ProcessMultiPlayerCommand.
                if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                {
                    MultiplayerData.Add(CNPlayerData.ItemAttackCount, FlyByAttackCount);
                    SendMultiPlayerData(CNPlayerCommands.DragonFlyByAttack, true, false);
                }
            }
            else
            {
                // Off screen, a dragon below the visible area sweeps up and one above sweeps down,
                // so consecutive passes alternate direction.
                if (RealPosition.Y < screenRect.MinY)
                {
                    Direction = ItemDirections.Up;
                }
                else
                {
                    Direction = ItemDirections.Down;
                }

                if (FlyByAttackCount == 0)
                {
                    // Calls the base removal directly because the override would return early
                    // while MyInFlyByAttack is set.
                    base.RemoveThrownItem(MyFireBreathSprite);
                    MyFireBreathSprite = null;
                    // X snaps back to the recorded start so the dragon returns where it took off.
                    RealPosition = new CCPoint(MyFlyByAttackStartPosition.X, RealPosition.Y);

                    if (Direction == ItemDirections.Up)
                    {
                        // Both formulas give a positive distance from the current off-screen Y
                        // back to the start Y.
                        flyDistance = MyFlyByAttackStartPosition.Y - RealPosition.Y;
                    }
                    else
                    {
                        flyDistance = RealPosition.Y - MyFlyByAttackStartPosition.Y;
                    }

                    CCRepeatForever baseAction = (CCRepeatForever)GetActionListFromDirection(Direction, false)[ItemAnimations.Fly];
                    RunAction(baseAction);

                    CNMoveBy flyByAction = new CNMoveBy(flyDistance / (General.SizeConstant * 4), new CCPoint(0f, flyDistance * (Direction == ItemDirections.Down ? -1 : 1)), LevelLayer, false, int.MaxValue);
                    // EndFlyByAttack lands the dragon once it is back at the start height.
                    CCCallFunc endFlyByAttackAction = new CCCallFunc(EndFlyByAttack);
                    CCSequence flyByAttackSequenceAction = new CCSequence(flyByAction, endFlyByAttackAction);

                    RunAction(flyByAttackSequenceAction);

                }
                else
                {
                    CCFastRandom randomGenerator = new CCFastRandom((int)General.GetRandomSeed());
                    // A given attackPosition is used as is (the host's broadcast X on peers).
                    // Otherwise X is random: it starts half a sprite width inside the left edge,
                    // and the random span is the game-area width minus the sprite width.
                    RealPosition = new CCPoint(attackPosition != -1f ? attackPosition : screenRect.MinX + ContentSize.Width / 2 + randomGenerator.Next((int)(General.GameAreaSize.Width - ContentSize.Width)), RealPosition.Y);
                    // Full screen height plus two sprite heights, so a pass starting one body
                    // height beyond one edge ends one body height beyond the other.
                    flyDistance = General.GameAreaSize.Height + ContentSize.Height * 2;
                    CCRepeatForever baseAction = (CCRepeatForever)GetActionListFromDirection(Direction, false)[ItemAnimations.Fly];
                    RunAction(baseAction);

                    CCCallFunc startFireSoundAction = new CCCallFunc(StartDragonFireSound);
                    // Sweeps move at six SizeConstants per second, faster than the four used for
                    // the exit and return legs.
                    CNMoveBy flyByAction = new CNMoveBy(flyDistance / (General.SizeConstant * 6), new CCPoint(0f, flyDistance * (Direction == ItemDirections.Down ? -1 : 1)), LevelLayer, false, int.MaxValue);
                    CCCallFunc stopFireSoundAction = new CCCallFunc(StopDragonFireSound);
                    CCDelayTime postDelayAction = new CCDelayTime(0.5f);

                    CCCallFunc flyByAgainAction = new CCCallFunc(FlyByAttack);
                    CCSequence flyByAttackSequenceAction = new CCSequence(startFireSoundAction, flyByAction, stopFireSoundAction, postDelayAction, flyByAgainAction);

                    RunAction(flyByAttackSequenceAction);

                    MyFireBreathSprite.StopAllActions();
                    // The anchor sits at the top when breathing downward and at the bottom when
                    // breathing upward, so the flame extends away from the dragon in its travel
                    // direction.
                    MyFireBreathSprite.AnchorPoint = new CCPoint(0.5f, Direction == ItemDirections.Down ? 1f : 0f);
                    MyFireBreathSprite.Visible = true;
                    // Hit records are cleared each pass so a player already hit on an earlier
                    // sweep can be hit again.
                    MyFireBreathSprite.HitItems.Clear();
                    MyFireBreathSprite.ShapeName = "Dragon_Breath_Attack_" + (Direction == ItemDirections.Down ? "Down" : "Up");
                    MyFireBreathSprite.CanHurt = true;
                    CCAction animationAction = new CCRepeatForever(CreateAnimation("Dragon_Breath_" + (Direction == ItemDirections.Down ? "Down" : "Up"), 0.075f, 0, 3));
                    MyFireBreathSprite.RunAction(animationAction);
                    // The breath is placed above the dragon's feet, at a different height for each
                    // direction.
                    MyFireBreathSprite.Position = new CCPoint(Position.X, Position.Y + (Direction == ItemDirections.Down ? 42 : 94));

                    // Re-adds the breath to the play area if it has been detached since the first
                    // leg.
                    if (MyFireBreathSprite.Parent == null)
                    {
                        LevelLayer.PlayAreaLayer.AddChild(MyFireBreathSprite, General.ZOrderStart * 2);
                    }

                    // Same distance and duration as the dragon's own move, so the breath stays in
                    // step with it across the screen.
                    CCAction moveBreathAction = new CNMoveBy(flyDistance / (General.SizeConstant * 6), new CCPoint(0f, flyDistance * (Direction == ItemDirections.Down ? -1 : 1)), LevelLayer, false, -General.SizeConstant);
                    MyFireBreathSprite.RunAction(moveBreathAction);
                    // Decremented when a sweep starts; after the last sweep the count is zero and
                    // the next call takes the return path.
                    FlyByAttackCount--;

                    // The host sends the chosen X so peers sweep at the same position.
                    if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                    {
                        MultiplayerData.Add(CNPlayerData.PlayerHorizontalPosition, RealPosition.X);
                        SendMultiPlayerData(CNPlayerCommands.DragonFlyByAttack2, true, false);
                    }
                }
            }

            // Jump marks the dragon as in the air for the fly-by, which also empties its body
            // polygons in GetBodyPolygons.
            CurrentAction = EnemyActions.Jump;
        }

        /// <summary>
        /// Landing after the last pass: the running flight actions stop, one flap cycle plays and
        /// then the screen shakes, while a jump with the pause lifted brings the dragon down.
        /// </summary>
        private void EndFlyByAttack()
        {
            StopAllActions();
            var eventAnimation = CreateAnimation("Dragon", "Fly", Direction == ItemDirections.Down ? "Down" : "Up", 0.075f, 0, 5);
            CCCallFunc shakeAction = new CCCallFunc(EndFlyByAttackPart2);
            RunAction(new CCSequence(eventAnimation, shakeAction));

            JumpPaused = false;
            JumpEnemy(eventAnimation.Duration * 2f, General.SizeConstant / 2f, General.SizeConstant / 2f, 1f, -1f);
        }

        private void EndFlyByAttackPart2()
        {
            LevelLayer.ShakeScreen(0.5f, 0.5f);
        }

        /// <summary>
        /// Once the base update leaves MyJumpTime at -1, the fly-by flag is cleared and the dragon
        /// counts as grounded again.
        /// </summary>
        protected override void UpdateJumpState(float time)
        {
            base.UpdateJumpState(time);

            if (MyJumpTime == -1f)
            {
                MyInFlyByAttack = false;
                HoverState = GiantDragonHoverStates.Ground;
            }
        }

        /// <summary>
        /// Only started when sound is on, matching the check in StopDragonFireSound so a stored id
        /// is stopped only when one was started.
        /// </summary>
        private void StartDragonFireSound()
        {
            if (Settings.PlaySound)
            {
                MyDragonFireSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("TarouDragonFlame");
            }
        }

        private void StopDragonFireSound()
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyDragonFireSoundId);
            }
        }

        /// <summary>
        /// Toggles between Ground and Hover through the transition states. The host sends the state
        /// before changing it, and peers assign that state and call this method, so both sides make
        /// the same transition. Calls during Raising or Landing do nothing.
        /// </summary>
        public void ChangeHoverState()
        {
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                MultiplayerData.Add(CNPlayerData.DragonHoverState, (int)HoverState);
                SendMultiPlayerData(CNPlayerCommands.DragonHoverState, true, false);
            }

            if (HoverState == GiantDragonHoverStates.Hover)
            {
                // CurrentAction is set to Hit during the transition so AnimatePlayerHit, which
                // only staggers Idle or Walk, cannot interrupt it.
                CurrentAction = EnemyActions.Hit;
                HoverState = GiantDragonHoverStates.Landing;
                JumpPaused = false;
                // Landing jump over two seconds; the state becomes Ground one second in through
                // HoverStateChanged.
                JumpEnemy(2f, General.SizeConstant / 2, General.SizeConstant / 2, 1f, -1f);
                CCDelayTime delayAction = new CCDelayTime(1f);
                CCCallFuncND hoverStateChangedAction = new CCCallFuncND(HoverStateChanged, GiantDragonHoverStates.Ground);
                RunAction(new CCSequence(delayAction, hoverStateChangedAction));
            }
            else if (HoverState == GiantDragonHoverStates.Ground)
            {
                StopAllActions();

                CurrentAction = EnemyActions.Hit;
                // The hover loop starts before the rising jump so the wings flap while it climbs.
                RunAction(GetActionListFromDirection(Direction, false)[ItemAnimations.Hover]);
                HoverState = GiantDragonHoverStates.Raising;
                JumpEnemy(2f, General.SizeConstant, 0f, 1f, General.SizeConstant / 2f);
                CCDelayTime delayAction = new CCDelayTime(1f);
                CCCallFuncND hoverStateChangedAction = new CCCallFuncND(HoverStateChanged, GiantDragonHoverStates.Hover);
                RunAction(new CCSequence(delayAction, hoverStateChangedAction));
            }
        }

        /// <summary>
        /// Delayed end of a transition. Arriving in Hover leaves the dragon idle in the air with
        /// the hover loop still running; arriving on the ground plays the normal idle.
        /// </summary>
        void HoverStateChanged(CCNode sender, object data)
        {
            HoverState = (GiantDragonHoverStates)data;

            if (HoverState == GiantDragonHoverStates.Hover)
            {
                CurrentAction = EnemyActions.Idle;
            }
            else
            {
                IdleItem();
            }
        }

        /// <summary>
        /// Plays the breath sound on about half the calls; the base idle runs only on the ground so
        /// the hover loop is not replaced in the air.
        /// </summary>
        public override void IdleItem()
        {
            if (Settings.PlaySound && CCRandom.Next(100) > 50)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseBreath");
            }

            if (HoverState == GiantDragonHoverStates.Ground)
            {
                base.IdleItem();
            }
        }

        /// <summary>
        /// Restarts the looping animation for the new facing, idle on the ground or the hover loop
        /// otherwise, and marks the dragon idle.
        /// </summary>
        public override void SetDirection(ItemDirections direction)
        {
            StopAllActions();
            Direction = direction;

            if (HoverState == GiantDragonHoverStates.Ground)
            {
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Idle]);
            }
            else
            {
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Hover]);
            }

            CurrentAction = EnemyActions.Idle;
        }

        /// <summary>
        /// Moves the dragon by a per-frame offset. Ground movement uses the walk loop and airborne
        /// movement the hover loop, both at moveSpeedRatio. During Raising or Landing the call is
        /// ignored.
        /// </summary>
        public override void WalkItem(float moveX, float moveY, float moveSpeedRatio, ItemDirections direction = ItemDirections.None, bool reverse = false, bool omitBorders = false)
        {
            if (HoverState == GiantDragonHoverStates.Raising || HoverState == GiantDragonHoverStates.Landing)
            {
                return;
            }

            ItemDirections newDirection = (direction == ItemDirections.None ? GetDirectionFromRatio(moveX, moveY, false) : direction);

            if (reverse)
            {
                newDirection = GetFacingDirection(newDirection);
            }

            CCSpeed walkAnimation = (CCSpeed)GetActionListFromDirection(newDirection, false)[HoverState == GiantDragonHoverStates.Ground ? ItemAnimations.Walk : ItemAnimations.Hover];
            walkAnimation.Speed = moveSpeedRatio;

            // The walk action restarts only when something changes or nothing is running, so
            // calling this every frame does not reset the loop to its first frame.
            if (Direction != newDirection || reverse != MyWalkingReverse || CurrentAction != EnemyActions.Walk || NumberOfRunningActions() == 0)
            {
                UpdateWalkAction(newDirection, reverse ? walkAnimation.ReverseSpeed() : walkAnimation);
                MyWalkingReverse = reverse;
            }

            CCPoint newPosition = new CCPoint(moveX, moveY);

            if (!omitBorders)
            {                
                // A move that would hit a border is replaced by the minimum translation vector. A
                // move already colliding is skipped. Only a clear move is applied in full.
                CollisionResult checkBorderCollisionResult = LevelLayer.CheckBorderCollision(RealPosition, newPosition, false, false);

                if (checkBorderCollisionResult.WillCollide)
                {
                    RealPosition += checkBorderCollisionResult.MinimumTranslationVector;
                }
                else if (!checkBorderCollisionResult.Collided)
                {
                    RealPosition += newPosition;
                }
            }
            else
            {
                RealPosition += newPosition;
            }

            // Z order falls as Y rises, so a sprite lower on screen is drawn in front.
            Parent.ReorderChild(this, General.ZOrderStart - (int)RealPosition.Y);
        }

        /// <summary>
        /// Creates a fireball at a launch offset and sprite variant chosen by facing, then sends it
        /// along shootDirection at MyShootSpeed; for example, a 480-unit shot takes 480 / 240 = 2
        /// seconds. It starts harmless and only hurts after it explodes in RemoveThrownItem.
        /// </summary>
        private void ShootFireBall(CCPoint shootDirection)
        {
            MyThrownHitEnergy = 30 - (int)Settings.DifficultyRatio * 5;
            CNThrowItem fireBallSprite = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FireBall_0_0.png"), this, CCPoint.Zero);
            fireBallSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
            fireBallSprite.CanHurt = false;
            fireBallSprite.CanBlocked = false;
            fireBallSprite.UpdateZOrder = false;
            ThrownItems.Add(fireBallSprite);
            // The shared item counter is increased first, so every fireball gets a new id.
            LevelLayer.ItemIdCounter++;
            fireBallSprite.ItemId = LevelLayer.ItemIdCounter;

            CCRepeatForever baseAction = null;
            CCPoint moveOffset = CCPoint.Zero;

            // Straight directions use the first sprite set, rotated or flipped; diagonals switch
            // to the second set. The offset puts the launch point at about mouth height for each
            // facing.
            switch (Direction)
            {
                case ItemDirections.Up:
                    fireBallSprite.FlipY = true;
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_0", 0.075f, 0, 3));
                    moveOffset = new CCPoint(0f, 72f);
                    break;
                case ItemDirections.UpRight:
                    fireBallSprite.FlipY = true;
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_1", 0.075f, 0, 3));
                    fireBallSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FireBall_1_0.png");
                    moveOffset = new CCPoint(8f, 80f);
                    break;
                case ItemDirections.Right:
                    fireBallSprite.Rotation = -90;
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_0", 0.075f, 0, 3));
                    moveOffset = new CCPoint(20f, 76f);
                    break;
                case ItemDirections.DownRight:
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_1", 0.075f, 0, 3));
                    fireBallSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FireBall_1_0.png");
                    moveOffset = new CCPoint(8f, 68f);
                    break;
                case ItemDirections.Down:
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_0", 0.075f, 0, 3));
                    moveOffset = new CCPoint(0f, 72f);
                    break;
                case ItemDirections.DownLeft:
                    fireBallSprite.FlipX = true;
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_1", 0.075f, 0, 3));
                    fireBallSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FireBall_1_0.png");
                    moveOffset = new CCPoint(-8f, 68f);
                    break;
                case ItemDirections.Left:
                    fireBallSprite.Rotation = 90;
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_0", 0.075f, 0, 3));
                    moveOffset = new CCPoint(-20f, 76f);
                    break;
                case ItemDirections.UpLeft:
                    fireBallSprite.FlipY = true;
                    fireBallSprite.FlipX = true;
                    baseAction = new CCRepeatForever(CreateAnimation("Dragon_FireBall_1", 0.075f, 0, 3));
                    fireBallSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FireBall_1_0.png");
                    moveOffset = new CCPoint(-8f, 80f);
                    break;
            }

            fireBallSprite.Position = Position + moveOffset;
            // The z order is taken from the landing point's Y rather than the dragon's, which
            // suits where the explosion will appear.
            Parent.AddChild(fireBallSprite, General.ZOrderStart - (int)(RealPosition.Y + shootDirection.Y));
            CCMoveBy shootAction = new CCMoveBy(shootDirection.Length / MyShootSpeed, shootDirection);
            // When the flight ends, RemoveThrownItem turns the fireball into an explosion instead
            // of removing it.
            CCCallFuncN removeAction = new CCCallFuncN(RemoveThrownItem);
            CCAction summaryAction = new CCSequence(shootAction, removeAction);

            fireBallSprite.RunAction(summaryAction);
            fireBallSprite.RunAction(baseAction);

			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("CliffDragonFire");
			}
        }

        /// <summary>
        /// Two-stage removal for fireballs. The first call on a harmless fireball turns it into a
        /// damaging explosion that calls back here when done. The second call, seen as the
        /// explosion's last frame, removes it through the base. While a fly-by runs, and for items
        /// that must not be removed at the border, nothing happens.
        /// </summary>
        protected override void RemoveThrownItem(CCNode sender)
        {
            CNThrowItem throwItemData = (CNThrowItem)sender;
            
            if (!throwItemData.RemoveBeyondBorder || MyInFlyByAttack)
            {
                return;
            }

            if(!throwItemData.CanHurt)
            {
                throwItemData.StopAllActions();
                throwItemData.FlipX = false;
                throwItemData.FlipY = false;
                throwItemData.Rotation = 0;
                // Flip, rotation and anchor are reset so the upright explosion frames sit on the
                // ground point, and the position is lowered by half a fireball height to match the
                // new bottom anchor.
                throwItemData.AnchorPoint = new CCPoint(0.5f, 0f);
                throwItemData.PositionY -= throwItemData.ContentSize.Height / 2;
                throwItemData.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_Fireball_Explosion_0.png");
                throwItemData.CanHurt = true;
                throwItemData.ShapeName = "Dragon_Fireball_Attack";
                CCAnimate animationAction = CreateAnimation("Dragon_Fireball_Explosion", 0.075f, 0, 10);
                CCCallFuncN removeAction = new CCCallFuncN(RemoveThrownItem);
                CCAction summaryAction = new CCSequence(animationAction, removeAction);

                throwItemData.RunAction(summaryAction);
                // Marks the item as being removed while its explosion still plays.
                throwItemData.IsBeingRemoved = true;
            }
            else if(throwItemData.DisplayFrame.FrameKey == "Dragon_Fireball_Explosion_10.png")
			{
				base.RemoveThrownItem(sender);
			}
        }

        /// <summary>
        /// After a fireball in the air the dragon goes back to the hover loop and idles instead of
        /// taking the base ending, which assumes the ground. Everything else goes to the base.
        /// </summary>
        public override void ActionEnded(CCNode sender, object data)
        {
            ItemAnimations item = (ItemAnimations)data;

            if (HoverState != GiantDragonHoverStates.Ground)
            {
                if (item == ItemAnimations.Attack2)
                {
                    RunAction(GetActionListFromDirection(Direction, false)[ItemAnimations.Hover]);
                    CurrentAction = EnemyActions.Idle;
                    return;
                }
            }

            base.ActionEnded(sender, data);
        }

        /// <summary>
        /// The base gets the event first; only events it leaves unprocessed are checked against the
        /// three dragon commands, and anything else stays unprocessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            MultiPlayerProcessState processState = base.ProcessMultiPlayerCommand(eventData);

            if (processState == MultiPlayerProcessState.NotProcessed)
            {
                processState = MultiPlayerProcessState.Processed;

				byte command = (byte)eventData.Data[CNPlayerData.CommandAction];

				switch (command)
				{
                    case CNPlayerCommands.DragonHoverState:
                        // The host's pre-change state is assigned before ChangeHoverState so this
                        // side makes the same transition from the same state.
                        HoverState = (GiantDragonHoverStates)eventData.Data[CNPlayerData.DragonHoverState];
                        ChangeHoverState();
                        break;
                    case CNPlayerCommands.DragonFlyByAttack:
                        FlyByAttackCount = (int)eventData.Data[CNPlayerData.ItemAttackCount];
                        FlyByAttack(-1f);
                        break;
                    case CNPlayerCommands.DragonFlyByAttack2:
                        float attackPosition = (float)eventData.Data[CNPlayerData.PlayerHorizontalPosition];
                        FlyByAttack(attackPosition);
                        break;
                    default:
                        processState = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }

            return processState;
        }

        /// <summary>
        /// Airborne or fly-by states report no body polygons, so the dragon has no body collision
        /// while in the air.
        /// </summary>
        public override List<List<CCPoint>> GetBodyPolygons()
        {
            if (HoverState != GiantDragonHoverStates.Ground || CurrentAction == EnemyActions.Jump)
            {
                return new List<List<CCPoint>>();
            }

            return base.GetBodyPolygons();
        }

        /// <summary>
        /// Idle requests are dropped while rising or landing so the transition's own callback
        /// decides the final animation.
        /// </summary>
        public override void IdleItem(bool remoteRequest = false, ItemAnimations idleAnimation = ItemAnimations.Idle, byte runTimes = 1)
        {
            if (HoverState == GiantDragonHoverStates.Landing || HoverState == GiantDragonHoverStates.Raising)
            {
                return;
            }

            base.IdleItem(remoteRequest, idleAnimation, runTimes);
        }

        public override void AttackItem()
        {
            if (HoverState == GiantDragonHoverStates.Landing || HoverState == GiantDragonHoverStates.Raising)
            {
                return;
            }

            // While hovering, each attack picks a random player instead of keeping the current
            // target.
            if (HoverState == GiantDragonHoverStates.Hover)
            {
                TargetPlayer = GetRandomPlayer(false);
            }

            base.AttackItem();
        }

        /// <summary>
        /// Filters incoming events while the dragon is alive. During a fly-by only events numbered
        /// 50 pass; events numbered 84 are also refused during Raising or Landing. A dead dragon
        /// passes everything to the base check.
        /// </summary>
        public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            if (CurrentAction != EnemyActions.Death)
            {
                if (MyInFlyByAttack && eventData.No != 50)
                {
                    return false;
                }

                if (eventData.No == 84)
                {
                    if (HoverState == GiantDragonHoverStates.Landing || HoverState == GiantDragonHoverStates.Raising)
                    {
                        return false;
                    }
                }
            }

            return base.PreProcessMultiPlayerCommand(eventData);
        }
    }
}
