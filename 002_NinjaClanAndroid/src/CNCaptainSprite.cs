#pragma warning disable

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
    {
    /// <summary>
    /// This class defines the Sea Captain level end boss.
    /// </summary>
    class CNCaptainSprite : CNLevelEndBossBase
        {
        //Special variables
        public float                            OctopusAttackCounter
                                                    {
                                                    get;
                                                    set;
                                                    }
        CCSprite                                MyOctopusBody;
        List<CCSprite>                          MyOctopusTentacles;
        CCPoint                                 MyEntryJumpPosition = CCPoint.Zero;
        CNLevelLayer                            MyForeLayer;
        CNLevelLayer                            MyBackLayer;
        CCFastRandom                            MyRandom = new CCFastRandom((int)General.GetRandomSeed());
        CCAnimate                               MyOctopusEyeShutAnimation;
        CCAnimate                               MyOctopusEyeOpenAnimation;
        

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="levelLayer">The "parent" level.</param>
        public CNCaptainSprite(CNLevel levelLayer) : base(levelLayer, true)
            {
            //Init item variables
            InitCaptain();
            InitOctopus();
            }


        /// <summary>
        /// Initializes the Sea Captain's article
        /// </summary>
        void InitCaptain()
            {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SeaCaptain_Walk_Right_0.png"));
            IsAntialiased = false;
            AnchorPoint = new CCPoint(0.5f, 0.0f);

            //Create a list of animations to control the movement of this character
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            //Set the default action(the first action to run as the level starts)
            CurrentAction = EnemyActions.Idle;

            //Level end definitions
            SetEnergy(1000 + (AI.Players.Count * 250) - (int)(Settings.DifficultyRatio * 150.0f));
            MyAnchorDiff = new CCPoint(0.0f, 20.0f);
            MyBorderCenter = new CCPoint(0.0f, 30.0f);
            MyBorderRadius = 12.0f;
            MyStareDistance = 100.0f;

            //Shadow
            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_3.png");
            Shadow.AnchorPoint = new CCPoint(0.5f, 0.0f);

            MyAttackCausesPlayerMove = false;
            MyAttackCanBeBlocked = false;
            }


        /// <summary>
        /// Initializes the Octopus article
        /// </summary>
        void InitOctopus()
            {
            MyOctopusTentacles = new List<CCSprite>();
            CNLevelLayer levelLayer = LevelLayer.GetLevelLayerWithName("Background");
            MyOctopusBody = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Octopus_Body_0.png"));
            MyOctopusBody.AnchorPoint = new CCPoint(0.5f, 1.0f);
            MyOctopusBody.IsAntialiased = false;
            MyOctopusBody.Visible = false;
            levelLayer.AddChild(MyOctopusBody);

            for (int i = 0;i < 4;i++)
                {
                CCSprite tentacle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OctopusTentacle_Idle_0.png"));
                tentacle.FlipX = (i % 2 == 0);
                tentacle.AnchorPoint = new CCPoint(0.5f, 1.0f);
                tentacle.IsAntialiased = false;
                tentacle.Visible = false;
                levelLayer.AddChild(tentacle);
                MyOctopusTentacles.Add(tentacle);
                }

            //Animations
            MyOctopusEyeShutAnimation = CreateAnimation("Octopus_Body", 0.1f, 0, 2);
            MyOctopusEyeOpenAnimation = CreateAnimation("Octopus_Body", 0.1f, 2, 0);
            ResetOctopusAttackCounter();

            //Levels
            MyForeLayer = LevelLayer.GetLevelLayerWithName("Foreground");
            MyBackLayer = LevelLayer.GetLevelLayerWithName("Background");
            }


        /// <summary>
        /// Creates the action animations for each direction.
        /// </summary>
        /// <param name="animations">A reference to a dictionary of animations</param>
        /// <param name="direction">Which direction the animations are created for.</param>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
            {
            string directionPrefix = GetDirectionPrefix(direction, true);

            //Create the animations and then look for them if they exist in this sprite sheet
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("SeaCaptain", "Idle", directionPrefix, 0.15f, 0, 3)));
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("SeaCaptain", "Walk", directionPrefix, 0.15f, 0, 3)), 1.0f));
            animations.Add(ItemAnimations.Hit, CreateAnimation("SeaCaptain", "Hit", directionPrefix, 0.15f, 0, 1));
            animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("SeaCaptain", "Attack1", directionPrefix, 0.1f, 0, 0));
            animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("SeaCaptain", "Attack1", directionPrefix, 0.1f, 1, 5));
            animations.Add(ItemAnimations.Attack1Part3, CreateAnimation("SeaCaptain", "Attack1", directionPrefix, 0.1f, 6, 8));

            //Fall down only uses the right direction. Because it moves in one direction there is no need for different animations.
            if (direction == ItemDirections.Right)
                animations.Add(ItemAnimations.TumbleFront, new CCSequence(CreateAnimation("SeaCaptain", "Tumble", directionPrefix, 0.05f, 0, 10), new CCCallFuncND(ActionEnded, ItemAnimations.TumbleFront)));
            }


        /// <summary>
        /// Runs the animation used to introduce the Captain on the screen.
        /// </summary>
        /// <returns></returns>
        public float RunEntryAnimation()
            {
            StopAllActions();

            //The captain looks over the stage for a players.
            CCRepeat standing = new CCRepeat(CreateAnimation("SeaCaptain_Entrance_Standing", 0.15f, 0, 3), 6);
            CNPlaySound lookingSound = new CNPlaySound("CaptainEntry", Settings.PlaySound, -1);

            //Turns to point to the octopus and waits a second before the Octopus pops up.
            CCAnimate turn = CreateAnimation("SeaCaptain_Entrance_Turn", 0.15f, 0, 3);
            CCDelayTime spotWait = new CCDelayTime(1.0f);
            CNPlaySound whistleSound = new CNPlaySound("CaptainWhistle", Settings.PlaySound, -1);

            CCAnimate pointing = CreateAnimation("SeaCaptain_Entrance_Pointing", 0.15f, 0, 3);
            CCCallFunc octopusAppear = new CCCallFunc(RunOctopusEntryAnimation);
            CCDelayTime octopusWait = new CCDelayTime(2.5f);
            CNPlaySound laughSound = new CNPlaySound("CaptainLaugh", Settings.PlaySound, -1);

            CCAnimate jump = CreateAnimation("SeaCaptain_Entrance_Jump", 0.15f, 0, 2);
            CCDelayTime landingDelay = new CCDelayTime(0.05f);
            CNPlaySound landingSound = new CNPlaySound("PlayerLand", Settings.PlaySound, -1);
            CCAnimate landing1 = CreateAnimation("SeaCaptain_Entrance_Landing", 0.5f, 0, 0);
            CCAnimate landing2 = CreateAnimation("SeaCaptain_Entrance_Landing", 0.15f, 1, 5);

            CNPlaySound sheathSound = new CNPlaySound("SwordSwing1", Settings.PlaySound, -1);
            CCAnimate sheath = CreateAnimation("SeaCaptain_Entrance_DrawSword", 0.15f, 0, 4);
            CCDelayTime sheathedWait = new CCDelayTime(0.25f);
            CNPlaySound unsheathSound = new CNPlaySound("SwordSwing3", Settings.PlaySound, -1);
            CCAnimate unsheath = CreateAnimation("SeaCaptain_Entrance_DrawSword", 0.15f, 5, 8);

            CCCallFunc animationFinished = new CCCallFunc(EndEntryAnimation);
            CCSequence captainMoves = new CCSequence(standing, lookingSound, turn, spotWait, whistleSound, octopusAppear, pointing, octopusWait, laughSound, jump, landingDelay, 
                                                     landingSound, landing1, landing2,sheathSound, sheath, sheathedWait, unsheathSound, unsheath, animationFinished);
            RunAction(captainMoves);

            //Move to entry spot
            CCDelayTime spotDelay = new CCDelayTime(standing.Duration + turn.Duration + spotWait.Duration + pointing.Duration + octopusWait.Duration);
            CCJumpTo spotJump = new CCJumpTo(1.0f, MyEntryJumpPosition, General.SizeConstant * 2.0f, 1);
            RunAction(new CCSequence(spotDelay, spotJump));

            //Looks like the shadow disappears because the item is on a higher level while jumping
            CCDelayTime shadowDelay = new CCDelayTime(spotDelay.Duration);
            CCScaleTo shadowShrink = new CCScaleTo(0.125f, 0.5f);
            CCFadeTo shadowFadeOut = new CCFadeTo(shadowShrink.Duration, 0);
            CCSpawn shadowDisappear = new CCSpawn(shadowShrink, shadowFadeOut);
            CCDelayTime shadowResetDelay = new CCDelayTime(0.5f);
            CCCallFunc updateShadowLocation = new CCCallFunc(UpdateEntryShadowLocation);
            CCScaleTo shadowGrow = new CCScaleTo(0.125f, 1.0f);
            CCFadeTo shadowFadeIn = new CCFadeTo(shadowGrow.Duration, 255);
            CCSpawn shadowAppear = new CCSpawn(shadowGrow, shadowFadeIn);
            Shadow.RunAction(new CCSequence(shadowDelay, shadowShrink, shadowDisappear, shadowResetDelay, updateShadowLocation, shadowGrow, shadowAppear));

            //Prepare the player to watch the Captain's entry
            StartPlayerStaring();
            LevelLayer.MoveScreenToEventPoint(-RealPosition + new CCPoint(General.GameAreaSize.Width, General.GameAreaSize.Height / 2), 1.0f, spotDelay.Duration - octopusWait.Duration, true);

            //The Octopus entry takes a bit longer than the Captain jump so we need to send back the real length of the action.
            return standing.Duration + turn.Duration + spotWait.Duration + pointing.Duration + octopusWait.Duration + jump.Duration + landingDelay.Duration + landing1.Duration + landing2.Duration
                   + sheath.Duration + sheathedWait.Duration + unsheath.Duration;
            }


        /// <summary>
        /// Updates the location of the shadow.
        /// </summary>
        void UpdateEntryShadowLocation()
            {
            Shadow.Position = MyEntryJumpPosition + MyAnchorDiff;
            }


        /// <summary>
        /// Called when the entry animation is finished and the game can begin.
        /// </summary>
        void EndEntryAnimation()
            {
            StopPlayerStaring();
            Paused = false;
            }


        /// <summary>
        /// Runs the animation of the Octopus from bringing it up on the screen to having the tentacles attack.
        /// </summary>
        void RunOctopusEntryAnimation()
            {
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            float random1 = General.SizeConstant / 4.0f - random.Next((int)General.SizeConstant / 2);
            MyOctopusBody.Position = new CCPoint(visibleScreen.MidX, visibleScreen.MinY + General.GameAreaSize.Height / 4.0f - random1);
            MyOctopusBody.Visible = true;
            CNEaseSineOut bodyMove = new CNEaseSineOut(new CCMoveBy(2.5f, new CCPoint(0, General.GameAreaSize.Height)));
            MyOctopusBody.RunAction(bodyMove);
            RunItemSwingAction(MyOctopusBody, new CCPoint(General.SizeConstant / 8.0f, General.SizeConstant / 8.0f));
            float tentacleOffset = visibleScreen.Size.Width / (MyOctopusTentacles.Count + 1);

            for (int i = 0;i < MyOctopusTentacles.Count;i++)
                {
                CCSprite tentacle = MyOctopusTentacles[i];
                tentacle.Visible = true;
                random1 = General.SizeConstant / 4.0f - random.Next((int)General.SizeConstant / 2);
                tentacle.Position = new CCPoint(visibleScreen.MinX + (i + 1) * tentacleOffset, visibleScreen.MinY + General.GameAreaSize.Height / 8.0f - random1);
                CCDelayTime moveDelay = new CCDelayTime((float)random.NextDouble());
                CNEaseSineOut tentacleMove = new CNEaseSineOut(new CCMoveBy(3.5f, new CCPoint(0, General.GameAreaSize.Height)));
                tentacle.RunAction(new CCSequence(moveDelay, tentacleMove));
                RunItemSwingAction(tentacle, new CCPoint(General.SizeConstant / 4.0f, General.SizeConstant / 4.0f));
                MoveTentacle(tentacle);
                }

            if (Settings.PlaySound)
                {
                CCDelayTime soundDelay = new CCDelayTime(0.25f);
                CNPlaySound soundEffect = new CNPlaySound("OctopusAppear", Settings.PlaySound, -1);
                MyOctopusBody.RunAction(new CCSequence(soundDelay, soundEffect));
                }
            }


        /// <summary>
        /// Runs a random swing action for the provided item.
        /// </summary>
        /// <param name="item">The item that needs the swing action.</param>
        /// <param name="swingRange">The range that the item should be moved.</param>
        void RunItemSwingAction(CCSprite item, CCPoint swingRange)
            {
            //Entry swing animation
            float speed = 5.0f + (float)MyRandom.NextDouble() * 5.0f;
            MyRandom.NextDouble();
            CCEaseSineIn actionMove = new CCEaseSineIn(new CCMoveBy(speed, new CCPoint(swingRange.X, 0)));
            CCEaseSineOut actionReturn = new CCEaseSineOut(new CCMoveBy(speed, new CCPoint(swingRange.X, 0)));
            CCEaseSineIn actionBack = new CCEaseSineIn(new CCMoveBy(speed, new CCPoint(-swingRange.X, 0)));
            CCEaseSineOut actionBackReturn = new CCEaseSineOut(new CCMoveBy(speed, new CCPoint(-swingRange.X, 0)));
            CCRepeatForever swing = new CCRepeatForever(new CCSequence(actionMove, actionReturn, actionBack, actionBackReturn));

            CCEaseSineIn upActionMove = new CCEaseSineIn(new CCMoveBy(speed, new CCPoint(0, swingRange.Y)));
            CCEaseSineOut upActionReturn = new CCEaseSineOut(new CCMoveBy(speed, new CCPoint(0, swingRange.Y)));
            CCEaseSineIn upActionBack = new CCEaseSineIn(new CCMoveBy(speed, new CCPoint(0, -swingRange.Y)));
            CCEaseSineOut upActionBackReturn = new CCEaseSineOut(new CCMoveBy(speed, new CCPoint(0, -swingRange.Y)));
            CCRepeatForever upSwing = new CCRepeatForever(new CCSequence(upActionMove, upActionReturn, upActionBack, upActionBackReturn));

            item.RunAction(swing);
            item.RunAction(upSwing);
            }


        /// <summary>
        /// Moves the provided tentacle.
        /// </summary>
        /// <param name="sender"></param>
        void MoveTentacle(CCNode sender)
            {
            CCSprite tentacle = (CCSprite)sender;
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            int index = MyOctopusTentacles.IndexOf(tentacle);
            float tentacleOffset = visibleScreen.Size.Width / (MyOctopusTentacles.Count + 1);
            float position = visibleScreen.MinX + (index + 1) * tentacleOffset;
            float randomMove = 0;

            //Calculate the random move based on the current position
            if (tentacle.PositionX < position)
                randomMove = position - tentacle.PositionX + (float)MyRandom.NextDouble() * tentacleOffset / 2;
            else
                randomMove = position - tentacle.PositionX - (float)MyRandom.NextDouble() * tentacleOffset / 2;

            CCEaseSineIn moveTentacle = new CCEaseSineIn(new CCMoveBy(Math.Abs(randomMove * 5 / MoveSpeed), new CCPoint(randomMove / 2, 0)));
            CCEaseSineOut moveTentacleBack = new CCEaseSineOut(new CCMoveBy(Math.Abs(randomMove * 5 / MoveSpeed), new CCPoint(randomMove / 2, 0)));
            CCCallFuncN loopTentacle = new CCCallFuncN(MoveTentacle);
            tentacle.RunAction(new CCSequence(moveTentacle, moveTentacleBack, loopTentacle));
            }


        /// <summary>
        /// Processes a single command.
        /// </summary>
        /// <param name="command">The command being processed.</param>
        /// <returns>True if the command was recognized or False if the parent command should process it.</returns>
        protected override bool ProcessSingleCommand(CNCommand command)
            {
            if (command.Name == "JumpPosition")
                {
                string[] numbers = command.Value.Split('x');
                MyEntryJumpPosition = new CCPoint(Convert.ToSingle(numbers[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(numbers[1], System.Globalization.CultureInfo.InvariantCulture));
                return false;
                }
            else
                return base.ProcessSingleCommand(command);
            }


        /// <summary>
        /// Returns a flag indicating if the Captain can be moved around by a player hit.
        /// </summary>
        /// <returns></returns>
        public override bool CanMoveByHit()
            {
            return false;
            }


        /// <summary>
        /// Returns a flag indicating if the Captain can jump by any player hit.
        /// </summary>
        /// <returns></returns>
        public override bool CanJumpByHit()
            {
            return false;
            }


        /// <summary>
        /// Begins the first part of the attack animation of this item.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
            {
            //Get the correct distance to the player
            playerDistance = TargetPlayer.RealPosition - (Position + new CCPoint(0, ContentSize.Height / 2));
            AttackData attackData = new AttackData(ItemAnimations.Attack1Part1, CCPoint.Zero);

            //Sometimes the Captain misses because the player dodged the sword
            if (playerDistance.Length > General.SizeConstant)
                {
                playerDistance += playerDistance / 10.0f;
                attackData.TargetDistance = playerDistance;
                RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10.0f, LevelLayer)));
                }

            RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1], new CCDelayTime(0.4f + Settings.DifficultyRatio * 0.1f),
                      new CCCallFuncND(BeginAttackPart2, attackData)));

            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }


        /// <summary>
        /// Start the second part of the attack of this item.
        /// </summary>
        /// <param name="sender">The calling node object</param>
        /// <param name="data">Extra data</param>
        protected override void BeginAttackPart2(CCNode sender, object data)
            {
            base.BeginAttackPart2(sender, data);
            MyHitSound = "SwordHit1";
            AttackData attackData = (AttackData)data;

            if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
                {
                if (attackData.TargetDistance != CCPoint.Zero)
                    RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, attackData.TargetDistance, LevelLayer)));

                //The Captain tends to fall down if he attacks twice.
                MyAttackCausesFallDown = (MyRandom.Next(100) > 75);
                attackData.AttackAnimation = ItemAnimations.Attack1Part2;
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
                         new CCDelayTime(0.35f), new CCCallFuncND(BeginAttackPart3, attackData)));

                if (Settings.PlaySound)
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("CaptainAttack" + (1 + MyRandom.Next(2)).ToString());
                }
            }


        /// <summary>
        /// Starts the third part of this items attack
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        protected void BeginAttackPart3(CCNode sender, object data)
            {
            if (((AttackData)data).AttackAnimation == ItemAnimations.Attack1Part2)
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part3], new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
            }


        /// <summary>
        /// Called when an action has finished running, this can be recursive animations
        /// </summary>
        /// <param name="sender">The calling node object</param>
        /// <param name="data">Extra data that can be passed</param>
        public override void ActionEnded(CCNode sender, object data)
            {
            if ((ItemAnimations)data == ItemAnimations.Attack1)
                {
                if (HitItems.Count > 0 && MyRandom.Next(100) > 75 && Settings.PlaySound)
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("CaptainLaugh");
                }
            
            base.ActionEnded(sender, data);
            }


        /// <summary>
        /// Animates a player hit
        /// </summary>
        /// <param name="player">Reference to the player the captain hit</param>
        /// <param name="energy">How much energy was deducted</param>
        /// <param name="shouldFall">A flag indicating if the target should fall down</param>
        /// <param name="canBlock">A flag indicating if the target is able to block the hit</param>
        /// <param name="shouldFlyOff">A flag indicating if the target should fly off the screen</param>
        /// <param name="flyOffRatio">How fast the target should fly off</param>
        public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0.0f)
            {
            if (player is CNPlayerSprite)
                UpdateTargetPlayer((CNPlayerSprite)player);

            DeductEnergy(energy);

            //Fall down if it's not dead
            if (shouldFall && Energy > 0)
                {
                if (CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk)
                    {
                    StopAllActions();
                    CCDelayTime delay = new CCDelayTime(0.25f);
                    CCCallFunc hitEnded = new CCCallFunc(AnimateHitEnded);
                    CCFiniteTimeAction hitAction = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
                    RunAction(new CCSequence(hitAction, delay, hitEnded));
                    CurrentAction = EnemyActions.Hit;
                    }
                }

            if (Settings.PlaySound && MyRandom.Next(100) > 75)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("CaptainHit" + (1 + MyRandom.Next(2)).ToString());
            }


        /// <summary>
        /// Animates a thrown item hit
        /// </summary>
        /// <param name="energy">How much energy was deducted</param>
        public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
            {
            DeductEnergy(energy);
            }


        /// <summary>
        /// Returns a flag indicating if a collectible should be displayed for this item.
        /// </summary>
        public override bool ShouldShowCollectible()
            {
            return false;
            }


        /// <summary>
        /// Resets the octopus attack counter.
        /// </summary>
        public void ResetOctopusAttackCounter()
            {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            float randomCounter = (float)random.NextDouble() * 3.0f + (float)random.NextDouble() * ((int)Settings.Difficulty / 100.0f);
            float maxAttack = 0;

            switch (Settings.Difficulty)
                {
                case Difficulties.Easy:
                    maxAttack = 4.0f;
                    break;

                case Difficulties.Normal:
                    maxAttack = 3.0f;
                    break;

                case Difficulties.Hard:
                    maxAttack = 2.0f;
                    break;
                }

            maxAttack += randomCounter;
            OctopusAttackCounter = maxAttack;
            }


        /// <summary>
        /// Attacks the target item.
        /// </summary>
        public override void AttackItem()
            {
            if (OctopusAttackCounter <= 0)
                {
                AttackOctopus();
                ResetOctopusAttackCounter();
                }
            else
                {
                base.AttackItem();
                }
            }


        /// <summary>
        /// Starts an octopus attck
        /// </summary>
        void AttackOctopus()
            {
            //Pick a random tentacle and move it to end at the bottom of the screen.
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            int tentacleNo = MyRandom.Next(MyOctopusTentacles.Count);
            CCSprite tentacle = MyOctopusTentacles[tentacleNo];
            float attackDistance = visibleScreen.MaxY + 30 + (General.IsMobileGame ? General.SizeConstant : 0) - tentacle.PositionY;
            float moveDuration = Math.Abs(attackDistance / MoveSpeed);
            AttackOctopus(tentacleNo, new CCPoint(0, attackDistance), moveDuration);
            }


        /// <summary>
        /// Attacks the player with the Octopus tentacles.
        /// </summary>
        /// <param name="tentacleNo">The tentacle that should attack.</param>
        /// <param name="movePosition">The position the tentacle should move to.</param>
        /// <param name="moveDuration">The time it should take to move.</param>
        void AttackOctopus(int tentacleNo, CCPoint movePosition, float moveDuration)
            {
            MyOctopusBody.RunAction(MyOctopusEyeShutAnimation);
            CCSprite tentacle = MyOctopusTentacles[tentacleNo];
            tentacle.StopAllActions();
            CCMoveBy move = new CCMoveBy(moveDuration, movePosition);
            CCCallFuncN tumbleCaptainAfterTentacleMove = new CCCallFuncN(TumbleCaptainFromTentacle);
            CCDelayTime attackDelay = new CCDelayTime(0.25f);
            CNPlaySound attackSound = new CNPlaySound("SwordSwing1", Settings.PlaySound, -1);
            CCAnimate attackPart1 = CreateAnimation("Octopus_Attack", 0.15f, 0, 0);
            CCCallFuncN parentChange = new CCCallFuncN(ChangeTentacleParent);
            CNPlaySound slamSound = new CNPlaySound("TentacleSlam", Settings.PlaySound, -1);
            CCCallFuncN showSlamEffect = new CCCallFuncN(ShowTentacleSlamEffect);
            CCAnimate attackPart2 = CreateAnimation("Octopus_Attack", 0.15f, 1, 5);
            CCCallFuncN parentChangeBack = new CCCallFuncN(ChangeTentacleParent);
            CCAnimate attackPart3 = CreateAnimation("Octopus_Attack", 0.15f, 6, 7);
            CCCallFuncN resumeMove = new CCCallFuncN(ResumeTentacleSwing);
            CCSequence tentacleActions = new CCSequence(move, tumbleCaptainAfterTentacleMove, attackDelay, attackSound, attackPart1, parentChange, slamSound, showSlamEffect, attackPart2, 
                                                        parentChangeBack, attackPart3, resumeMove);
            tentacle.RunAction(tentacleActions);

            //Send the data to other players if this is an online game.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                {
                MultiplayerData.Add((byte)CNMultiPlayerData.ItemNo, tentacleNo);
                CCPoint position = tentacle.Position + movePosition;
                MultiplayerData.Add((byte)CNMultiPlayerData.TargetX, position.X);
                MultiplayerData.Add((byte)CNMultiPlayerData.TargetY, position.Y);
                MultiplayerData.Add((byte)32, moveDuration);
                SendMultiPlayerData(CNMultiPlayerData.OctopusAttack, true);
                }

            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("OctopusAttack" + (1 + MyRandom.Next(2)).ToString());
            }


        /// <summary>
        /// Shuffles the tentacle's parent. Either front or back.
        /// </summary>
        /// <param name="sender"></param>
        void ChangeTentacleParent(CCNode sender)
            {
            CCSprite tentacle = (CCSprite)sender;

            if (tentacle.Parent == MyBackLayer)
                {
                //Move the tentacle to the foreground
                tentacle.RemoveFromParentAndCleanup(false);
                MyForeLayer.AddChild(tentacle);
                }
            else
                {
                //Move the tentacle to the background
                tentacle.RemoveFromParentAndCleanup(false);
                MyBackLayer.AddChild(tentacle);
                }
            }


        /// <summary>
        /// Resumes the tentacle back to it's normal position.
        /// </summary>
        /// <param name="sender"></param>
        void ResumeTentacleSwing(CCNode sender)
            {
            CCSprite tentacle = (CCSprite)sender;
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();

            //Reset the sprite and move it back to the top.
            tentacle.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OctopusTentacle_Idle_0.png");
            float movePosition = visibleScreen.MaxY - tentacle.PositionY;
            CNEaseSineOut move = new CNEaseSineOut(new CCMoveBy(Math.Abs(movePosition / MoveSpeed), new CCPoint(0, movePosition)));
            tentacle.RunAction(move);
            RunItemSwingAction(tentacle, new CCPoint(General.SizeConstant / 4.0f, General.SizeConstant / 4.0f));
            MoveTentacle(tentacle);
            MyOctopusBody.RunAction(MyOctopusEyeOpenAnimation);
            }


        /// <summary>
        /// Shows the effect of the tentacle slamming the ground.
        /// </summary>
        /// <param name="sender"></param>
        void ShowTentacleSlamEffect(CCNode sender)
            {
            CCSprite tentacle = (CCSprite)sender;

            //Create the effect object
            CCSprite splash = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Octopus_TentacleSlamEffect_0.png"));
            splash.AnchorPoint = new CCPoint(0.5f, 0.0f);
            splash.Position = tentacle.Position - new CCPoint(0, tentacle.ContentSize.Height - 30);
            splash.FlipX = tentacle.FlipX;
            tentacle.Parent.AddChild(splash);

            //Animate it
            CCAnimate animation = CreateAnimation("Octopus_TentacleSlamEffect", 0.15f, 0, 1);
            CCRemoveSelf remove = new CCRemoveSelf();
            splash.RunAction(new CCSequence(animation, remove));

            //Check if it hit the player before it was removed.
            MyHitSound = "PunchHit2";
            CheckTentacleSlamCollision(tentacle);
            }


        /// <summary>
        /// Checks if the octopus tentacle hit the player.
        /// </summary>
        void CheckTentacleSlamCollision(CCSprite tentacle)
            {
            foreach (CNPlayerSprite player in AI.Players)
                {
                if (player.PlayerManager == PlayerManagers.Computer)
                    {
                    switch (player.CurrentPlayerAction)
                        {
                        case PlayerActions.Walk:
                        case PlayerActions.Attack:
                        case PlayerActions.Block:
                        case PlayerActions.Idle:
                        case PlayerActions.Tumble:
                            CCRect tentacleBox = tentacle.BoundingBox;
                            CCRect comparisonBox = new CCRect(tentacleBox.MinX + (tentacle.FlipX ? 0 : 28), tentacleBox.MinY, tentacleBox.Size.Width - 28, tentacleBox.Size.Height);

                            if (comparisonBox.IntersectsRect(player.BoundingBox))
                                {
                                PlayerActions action = player.CheckEnemyHit(false);

                                if (action != PlayerActions.Idle)
                                    {
                                    Collision.Points.Clear();
                                    Collision.Points.Add(new CCPoint(tentacle.PositionX, player.RealPosition.Y));
                                    Collision.UpdateCollisionData();
                                    ProcessTentacleHit(player, action, tentacle.PositionX < player.PositionX ? ItemDirections.Left : ItemDirections.Right, 75 - (int)(15.0f * Settings.DifficultyRatio));
                                    }
                                }

                            break;
                        }
                    }
                }
            }


        /// <summary>
        /// Processes a tentacle slam hit
        /// </summary>
        /// <param name="player">The player that was hit.</param>
        /// <param name="playerAction">The action of the player when the player was hit.</param>
        /// <param name="direction">The direction of the hit.</param>
        /// <param name="energy">How much energy to deduct.</param>
        void ProcessTentacleHit(CNPlayerSprite player, PlayerActions playerAction, ItemDirections direction, int energy)
            {
            //Collect player data to save for the multiplayer data.
            int livesRemaining = player.GetPlayerLifeCount();
            int playerEnergy = player.Energy;
            player.AnimateEnemyHit(playerAction, direction, energy, true);
            ProcessPlayerAttack(player, playerAction, false);

            if (Settings.PlaySound && playerAction == PlayerActions.Hit && HitItems.Count == 0)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");

            //Send the data to other players if this is an online game.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                {
                MultiplayerData.Add((byte)CNMultiPlayerData.HitPlayer, player.MultiPlayerNo);
                MultiplayerData.Add((byte)CNMultiPlayerData.PlayerAction, (int)playerAction);
                MultiplayerData.Add((byte)CNMultiPlayerData.Energy, energy);
                MultiplayerData.Add((byte)CNMultiPlayerData.CurrentEnergy, playerEnergy);
                MultiplayerData.Add((byte)CNMultiPlayerData.CurrentLife, livesRemaining);
                MultiplayerData.Add((byte)CNMultiPlayerData.Direction, (int)direction);
                SendMultiPlayerData(CNMultiPlayerData.TentacleHitMove, true);
                }
            }


        /// <summary>
        /// Tumbles the captain from hitting the tentacle.
        /// </summary>
        /// <param name="sender"></param>
        void TumbleCaptainFromTentacle(CCNode sender)
            {
            CCSprite tentacle = (CCSprite)sender;

            if (CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk)
                {
                if (Math.Abs(tentacle.PositionX - PositionX) < General.SizeConstant)
                    {
                    ItemDirections tumbleDirection = ItemDirections.Left;

                    if (tentacle.PositionX <= PositionX)
                        tumbleDirection = ItemDirections.Right;

                    CCPoint tickDirection = new CCPoint(tumbleDirection == ItemDirections.Left ? -1 : 1, -0.5f + (float)MyRandom.NextDouble());
                    TumbleCaptain(tickDirection);
                    }
                }
            }


        /// <summary>
        /// Tumbles the captain
        /// </summary>
        public void TumbleCaptain(CCPoint tumbleDirection)
            {
            ItemAnimations tumbleAnimation = ItemAnimations.TumbleFront;
            StopAllActions();
            Direction = tumbleDirection.X > 0 ? ItemDirections.Right : ItemDirections.Left;
            CCSequence tumbleAnimations = (CCSequence)GetActionListFromDirection(Direction, true)[tumbleAnimation];
            CNMoveBy tumbleMove = new CNMoveBy(tumbleAnimations.Duration, tumbleDirection * MoveSpeed * 2, LevelLayer);
            RunAction(tumbleMove);
            RunAction(tumbleAnimations);
            CurrentAction = EnemyActions.Tumble;

            if (Settings.PlaySound)
                {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerTumble");
                
                if (MyRandom.Next(100) > 75)
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerEntry");
                }

            //Send the data to other players if this is an online game.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                {
                MultiplayerData.Add((byte)CNMultiPlayerData.TumbleMoveX, tumbleDirection.X);
                MultiplayerData.Add((byte)CNMultiPlayerData.TumbleMoveY, tumbleDirection.Y);
                SendMultiPlayerData(CNMultiPlayerData.TumbleMove, true);
                }
            }


        /// <summary>
        /// Runs a custom death animation when the target dies
        /// </summary>
        /// <param name="remoteCall">A flag indicating if the call came from another player.</param>
        protected override void RunDeathAnimation(bool remoteCall)
            {
            base.RunDeathAnimation(remoteCall);

            //Set the animation
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            CCRepeatForever actions = new CCRepeatForever(CreateAnimation("SeaCaptain_DeathStagger", 0.25f, 0, 1));
            RunAction(actions);

            //Move the captain towards the center for one second.
            CCPoint screenDistance = new CCPoint(RealPosition.X > visibleScreen.MidX ? visibleScreen.MidX + General.SizeConstant : visibleScreen.MidX - General.SizeConstant,
                                                 RealPosition.Y > visibleScreen.MidY ? visibleScreen.MidY + General.SizeConstant / 2 : visibleScreen.MidY - General.SizeConstant / 2) - RealPosition;
            CNMoveBy moveCaptain = new CNMoveBy(screenDistance.Length * 5 / MoveSpeed, screenDistance, LevelLayer, false);
            CCCallFunc nextDeathStep = new CCCallFunc(RunDeathAnimationPart2);
            RunAction(new CCSequence(moveCaptain, nextDeathStep));
            StartPlayerStaring();

            if (Settings.PlaySound)
                {
                CCDelayTime soundDelay = new CCDelayTime(2.0f);
                CNPlaySound seaCaptainSound = new CNPlaySound("CaptainEntry", Settings.PlaySound, -1);
                RunAction(new CCRepeatForever(new CCSequence(soundDelay, seaCaptainSound)));
                }
            }


        /// <summary>
        /// Starts the second step of the Captain's death.
        /// </summary>
        void RunDeathAnimationPart2()
            {
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            CCSprite tentacle = (PositionX < visibleScreen.MidX ? MyOctopusTentacles[1] : MyOctopusTentacles[2]);
            float attackDistance = visibleScreen.MaxY + 30 - tentacle.PositionY;
            float moveDuration = Math.Abs(attackDistance / MoveSpeed);
            tentacle.StopAllActions();
            CCMoveBy move = new CCMoveBy(moveDuration, new CCPoint(0, attackDistance));
            CCDelayTime attackDelay = new CCDelayTime(0.25f);
            CCCallFuncN parentChange = new CCCallFuncN(ChangeTentacleParent);
            CCAnimate attackPart1 = CreateAnimation("Octopus_SeaCaptainGrab", 0.1f, 0, 1);
            CCCallFuncN parentChangeBack = new CCCallFuncN(ChangeTentacleParent);
            CCCallFunc removeCaptain = new CCCallFunc(RemoveCaptainFromView);
            CNPlaySound attackSound = new CNPlaySound("OctopusAppear", Settings.PlaySound, -1);
            CNPlaySound hitSound = new CNPlaySound("CaptainHit2", Settings.PlaySound, -1);
            CCAnimate attackPart2 = CreateAnimation("Octopus_SeaCaptainGrab", 0.15f, 2, 3);
            CCRepeatForever idleAnimation = new CCRepeatForever(CreateAnimation("Octopus_SeaCaptainGrab", 0.15f, 4, 5));
            CCSequence tentacleActions = new CCSequence(move, attackDelay, parentChange, attackPart1, parentChangeBack, removeCaptain, attackSound, hitSound, attackPart2, idleAnimation);
            tentacle.RunAction(tentacleActions);

            //Tentacle waits a second in the idle animation before running part 3.
            CCDelayTime tentacleDelay = new CCDelayTime(moveDuration + attackDelay.Duration + attackPart1.Duration + attackPart2.Duration + 1.0f);
            CCCallFunc deathPart3 = new CCCallFunc(RunDeathAnimationPart3);
            tentacle.RunAction(new CCSequence(tentacleDelay, deathPart3));
            }


        /// <summary>
        /// Removes the captain from the screen for the final part of the animation.
        /// </summary>
        void RemoveCaptainFromView()
            {
            StopAllActions();
            Opacity = 0;
            Shadow.Opacity = 0;
            }


        /// <summary>
        /// Starts the final part of the death animation.
        /// </summary>
        void RunDeathAnimationPart3()
            {
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());

            //Remove the body
            CNEaseSineIn bodyMove = new CNEaseSineIn(new CCMoveBy(1.5f, new CCPoint(0, -General.GameAreaSize.Height)));
            CCRemoveSelf bodyRemove = new CCRemoveSelf();
            MyOctopusBody.RunAction(new CCSequence(bodyMove, bodyRemove));

            //Move the tentacles offscreen in a random order
            for (int i = 0;i < MyOctopusTentacles.Count;i++)
                {
                CCSprite tentacle = MyOctopusTentacles[i];
                CCDelayTime moveDelay = new CCDelayTime((float)random.NextDouble());
                CNEaseSineIn tentacleMove = new CNEaseSineIn(new CCMoveBy(1.5f, new CCPoint(0, -General.GameAreaSize.Height)));
                CCRemoveSelf tentacleRemove = new CCRemoveSelf();
                tentacle.RunAction(new CCSequence(moveDelay, tentacleMove, tentacleRemove));
                }

            MyOctopusTentacles.Clear();

            //Finish the animation
            CCDelayTime delay = new CCDelayTime(2.5f);
            CCCallFunc deathFinished = new CCCallFunc(DeathAnimationFinished);
            RunAction(new CCSequence(delay, deathFinished));

            if (Settings.PlaySound)
                {
                CCDelayTime soundDelay = new CCDelayTime(0.625f);
                CNPlaySound soundEffect = new CNPlaySound("CaptainDeath", Settings.PlaySound, -1);
                RunAction(new CCSequence(soundDelay, soundEffect));
                }
            }


        /// <summary>
        /// Processes a multiplayer event.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        /// <returns>A flag indicating if the command was processed or if it needs to be handled by the main sprite.</returns>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
            {
            MultiPlayerProcessState processed = base.ProcessMultiPlayerCommand(eventData);

            if (processed == MultiPlayerProcessState.NotProcessed)
                {
                processed = MultiPlayerProcessState.Processed;

                switch ((byte)eventData.Data[(byte)ParameterCodes.CommandNo])
                    {
                    case CNMultiPlayerData.OctopusAttack:
                        int tentacleNo = (int)(object)eventData.Data[(byte)CNMultiPlayerData.ItemNo];
                        CCSprite tentacle = MyOctopusTentacles[tentacleNo];
                        float moveX = (float)eventData.Data[(byte)CNMultiPlayerData.TargetX];
                        float moveY = (float)eventData.Data[(byte)CNMultiPlayerData.TargetY];
                        float moveTime = (float)eventData.Data[(byte)32];
                        AttackOctopus(tentacleNo, new CCPoint(moveX - tentacle.PositionX, moveY - tentacle.PositionY), moveTime);
                        break;

                    case CNMultiPlayerData.TumbleMove:
                        CCPoint direction = new CCPoint((float)eventData.Data[(byte)CNMultiPlayerData.TumbleMoveX], (float)eventData.Data[(byte)CNMultiPlayerData.TumbleMoveY]);
                        TumbleCaptain(direction);
                        break;

                    case CNMultiPlayerData.TentacleHitMove:
                        PlayerActions playerAction = (PlayerActions)(object)eventData.Data[(byte)CNMultiPlayerData.PlayerAction];
                        CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)(object)eventData.Data[(byte)CNMultiPlayerData.HitPlayer]);
                        int energy = (int)(object)eventData.Data[(byte)CNMultiPlayerData.Energy];
                        int currentEnergy = (int)(object)eventData.Data[(byte)CNMultiPlayerData.CurrentEnergy];
                        int livesRemaining = (int)(object)eventData.Data[(byte)CNMultiPlayerData.CurrentLife];
                        ItemDirections tickDirection = (ItemDirections)eventData.Data[(byte)CNMultiPlayerData.Direction];

                        if (player != null)
                            {
                            player.SetPlayerLifeCount(livesRemaining);

                            if (player.Energy != currentEnergy)
                                player.Energy = currentEnergy;

                            ProcessTentacleHit(player, playerAction, tickDirection, energy);
                            }

                        break;

                    default:
                        processed = MultiPlayerProcessState.NotProcessed;
                        break;
                    }
                }

            return processed;
            }
        }
    }
