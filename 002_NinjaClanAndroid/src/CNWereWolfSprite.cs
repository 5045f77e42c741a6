/*
 * A level-end boss that starts as a samurai with walk, point and push animations and, on an
 * "Action" command, plays a long transformation that swaps in wolf animations, lowers the sprite
 * and its shadow, then releases wolf AI members and calls the level's boss-entry end. Once
 * transformed it attacks in up to three chained steps (BeginAttack, BeginAttackPart2,
 * BeginAttackPart3): a close strike, or a running bite when the target is beyond
 * General.SizeConstant. HowlWereWolf plays the howl sequence, which calls CallWolves midway to
 * spawn wolves at points read from a "WolfPoints" command. In network play the host sends howl and
 * wolf-count messages that ProcessMultiPlayerCommand replays. Death plays a long frame sequence,
 * kills remaining enemies and may leave a blood drip.
 */
using System;
using System.Linq;
using Cocos2D;
using System.Collections.Generic;
using System.Globalization;

namespace SyteVik
{
    class CNWereWolfSprite : CNLevelEndBossBase
    {
        /// <summary>
        /// Selects which animation set CreateDirectionAnimations builds, so it must be set before
        /// the direction dictionaries are rebuilt.
        /// </summary>
        public bool WereWolfTransformed { get; set; } = false;

        /// <summary>
        /// Set only by ResetHowlCounter in this class: after the transformation starts, after a
        /// wolf call, and when a networked call is skipped while paused.
        /// </summary>
        public float HowlCounter { get; set; }

        /// <summary>
        /// True from the start of the bite attack's run until BeginAttackPart3 reaches the bite.
        /// </summary>
        public bool IsWereWolfRunning { get; set; } = false;

        /// <summary>
        /// Holds the effect id returned by PlayEffect so the looping run sound can be stopped when
        /// the bite lands; the close-strike branch of BeginAttackPart3 also overwrites it.
        /// </summary>
        private int MyRunSoundId;

        /// <summary>
        /// Parallel to MyWolfWalkPoints: the same index pairs a spawn point with its walk target.
        /// Both lists are filled only by the "WolfPoints" command and cleared in Cleanup.
        /// </summary>
        private List<CCPoint> MyWolfStartPoints = new List<CCPoint>();

        private List<CCPoint> MyWolfWalkPoints = new List<CCPoint>();

        public CNWereWolfSprite(CNLevel levelLayer) : base(levelLayer, true)
        {
            InitWereWolf();
        }

        /// <summary>
        /// Sets the untransformed look and stats; WereWolfTransformed is already false here, so the
        /// direction dictionaries get the samurai animations.
        /// </summary>
        private void InitWereWolf()
        {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereSamurai_PreTransformed_Walk_Right_0.png"));
            IsAntialiased = false;
            AnchorPoint = new CCPoint(0.5f, 0f);

            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            CurrentAction = EnemyActions.Idle;
            WereWolfTransformed = false;
            IsWereWolfRunning = false;
            // Energy grows with player count and shrinks with difficulty; for example 2 players
            // and a DifficultyRatio of 1 give 1000 + 500 - 150 = 1350.
            SetEnergy(1000 + AI.Players.Count * 250 - (int)(Settings.DifficultyRatio * 150));
            
            // Zero while untransformed; TransformSamuraiToWereWolf changes it to (0, 22) for the
            // wolf frames.
            MyAnchorDiff = CCPoint.Zero;
            MyAttackCanBeBlocked = false;
            MyStareDistance = 50;
            MyBorderCenter = new CCPoint(0, 28f);
            MyBorderRadius = 14f;

            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_2.png");
            Shadow.AnchorPoint = new CCPoint(0.5f, 0f);
        }

        /// <summary>
        /// Clears the dictionary first, so rebuilding after the transformation does not hit
        /// duplicate keys on Dictionary.Add. Only keys added here exist for a direction, so a
        /// lookup of a key not built for that direction or form throws.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string prefix = GetDirectionPrefix(direction, true);

            animations.Clear();

            if (!WereWolfTransformed)
            {
                // A single frame with a float.Epsilon delay, so idle shows the first walk frame as
                // a still pose.
                animations.Add(ItemAnimations.Idle, CreateAnimation("WereSamurai_PreTransformed", "Walk", prefix, float.Epsilon, 0, 0));
                // Wrapped in CCSpeed at rate 1 so the looping walk can have its playback rate
                // scaled.
                animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("WereSamurai_PreTransformed", "Walk", prefix, 0.15f, 0, 3)), 1));
                animations.Add(ItemAnimations.Point, CreateAnimation("WereSamurai_PreTransformed", "Point", prefix, 0.15f, 0, 3));

                // Push is built only for Right.
                if (direction == ItemDirections.Right)
                {
                    // Plays frame 0, then frames 1 to 2 three times, then frames 3 to 4.
                    animations.Add(ItemAnimations.Push, new CCSequence(new CCSequence(CreateAnimation("WereSamurai_PreTransformed", "Push", prefix, 0.15f, 0, 0),
                                                                                       new CCRepeat(CreateAnimation("WereSamurai_PreTransformed", "Push", prefix, 0.15f, 1, 2), 3),
                                                                                       CreateAnimation("WereSamurai_PreTransformed", "Push", prefix, 0.15f, 3, 4))));
                }
            }
            else
            {
                animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("WereSamurai_Transformed", "Idle", prefix, 0.15f, 0, 3)));
                animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("WereSamurai_Transformed", "Walk", prefix, 0.15f, 0, 3)), 1));
                // Run uses frames 1 to 4 and loops forever; BeginAttackPart3 ends it with
                // StopAllActions.
                animations.Add(ItemAnimations.Run, new CCSpeed(new CCRepeatForever(CreateAnimation("WereSamurai_Transformed", "Run", prefix, 0.15f, 1, 4)), 1));
                animations.Add(ItemAnimations.Hit, CreateAnimation("WereSamurai_Transformed", "Hit", prefix, 0.075f, 0, 1));

                // Attack1 is split into frame 0 (played by BeginAttack), frames 1 to 6
                // (BeginAttackPart2) and frames 7 to 8 (BeginAttackPart3).
                animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("WereSamurai_Transformed", "Attack1", prefix, 0.075f, 0, 0));
                animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("WereSamurai_Transformed", "Attack1", prefix, 0.075f, 1, 6));
                animations.Add(ItemAnimations.Attack1Part3, CreateAnimation("WereSamurai_Transformed", "Attack1", prefix, 0.075f, 7, 8));

                // The bite wind-up is the single frame 6; the bite itself replays frames 0 to 6.
                animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("WereSamurai_Transformed", "BiteAttack", prefix, 0.075f, 6, 6));
                animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("WereSamurai_Transformed", "BiteAttack", prefix, 0.075f, 0, 6));

                // Howl exists only for Down, which is why HowlWereWolf always looks it up from the
                // Down dictionary.
                if (direction == ItemDirections.Down)
                {
                    // Frames 0 to 1, then frames 2 to 3 five times, then CallWolves, then frames 4
                    // to 5, so wolves appear only after the long howl loop. This one sequence
                    // instance is stored and reused on every howl.
                    animations.Add(ItemAnimations.Howl, new CCSequence(CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 0, 1), 
                                                                       CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 2, 3),
                                                                       CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 2, 3),
                                                                       CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 2, 3),
                                                                       CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 2, 3),
                                                                       CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 2, 3),
                                                                       new CCCallFunc(CallWolves),
                                                                       CreateAnimation("WereSamurai_Transformed", "Howl", prefix, 0.1f, 4, 5)));
                }
            }
        }

        /// <summary>
        /// Sets the flag before rebuilding so all five directions get the wolf animations, then
        /// runs the transformation sequence, whose last step is FinishTransformSamuraiToWereWolf.
        /// </summary>
        public void TransformSamuraiToWereWolf()
        {
            WereWolfTransformed = true;

            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            // The sprite and its shadow both drop by 28 so they stay aligned with the new anchor
            // offset of 22.
            MyAnchorDiff = new CCPoint(0f, 22f);
            PositionY -= 28f;

            DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereSamurai_Transformation_Part1_0.png");

            Shadow.PositionY -= 28f;
            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereSamurai_Transformation_Shadow_0.png");

            // In order: a 0.75 s wait, two sound-and-flicker rounds, two IncreaseShadowSize calls
            // around the part-two frame (shadow frame 0 becomes 1, then 2), more flicker and
            // pauses, then AnimateShadowTransformAction. It finds no "Final" in the shadow key, so
            // it plays shadow frames 3 to 4; part three and the finish call follow.
            CCDelayTime delayTime1 = new CCDelayTime(0.75f);
            CNPlaySound playsound1 = new CNPlaySound("WereWolfPreTransform", Settings.PlaySound);
            CCRepeat repeatAnim1 = new CCRepeat(CreateAnimation("WereSamurai_Transformation_Part1", 0.15f, 1, 2), 5);
            CCAnimate pauseAnim1 = CreateAnimation("WereSamurai_Transformation_Pause", 0.75f, 0, 0);
            CNPlaySound playsound2 = new CNPlaySound("WereWolfPreTransform", Settings.PlaySound);
            CCRepeat repeatAnim2 = new CCRepeat(CreateAnimation("WereSamurai_Transformation_Part1", 0.15f, 1, 2), 5);
            CCCallFunc callFunc1 = new CCCallFunc(IncreaseShadowSize);
            CCAnimate changeAnim = CreateAnimation("WereSamurai_Transformation_Part2", 0.15f, 0, 0);
            CCCallFunc callFunc2 = new CCCallFunc(IncreaseShadowSize);
            CNPlaySound playsound3 = new CNPlaySound("WereWolfPreTransform2", Settings.PlaySound);
            CCRepeat repeatAnim3 = new CCRepeat(CreateAnimation("WereSamurai_Transformation_Part2", 0.15f, 1, 2), 5);
            CCAnimate pauseAnim2 = CreateAnimation("WereSamurai_Transformation_Part2_Pause", 0.15f, 0, 0);
            CCAnimate pauseAnim3 = CreateAnimation("WereSamurai_Transformation_Part2_Pause", 0.5f, 1, 1);
            CCAnimate pauseAnim4 = CreateAnimation("WereSamurai_Transformation_Part2_Pause", 0.15f, 2, 2);
            CCRepeat repeatAnim4 = new CCRepeat(CreateAnimation("WereSamurai_Transformation_Part2", 0.15f, 1, 2), 5);
            CNPlaySound playsound4 = new CNPlaySound("WereWolfTransform", Settings.PlaySound);
            CCCallFunc callFunc3 = new CCCallFunc(AnimateShadowTransformAction);
            CCAnimate pauseAnim5 = CreateAnimation("WereSamurai_Transformation_Part3", 0.15f, 0, 4);
            CCRepeat repeatAnim5 = new CCRepeat(CreateAnimation("WereSamurai_Transformation_Part3", 0.15f, 5, 6), 3);
            CCAnimate pauseAnim6 = CreateAnimation("WereSamurai_Transformation_Part3", 0.15f, 7, 7);
            CCCallFunc callFunc4 = new CCCallFunc(FinishTransformSamuraiToWereWolf);
            
            CCSequence seq = new CCSequence(delayTime1, playsound1, repeatAnim1, pauseAnim1, playsound2, repeatAnim2, callFunc1, changeAnim, callFunc2, playsound3, repeatAnim3,
                                                       pauseAnim2, pauseAnim3, pauseAnim4, repeatAnim4, playsound4, callFunc3, pauseAnim5, repeatAnim5, pauseAnim6, callFunc4);

            RunAction(seq);

            // Schedules 1 + 2 × players growls spread over the whole sequence; with 2 players that
            // is 5, the i-th at duration / 5 × i plus up to one random second. They run on
            // PlayAreaLayer, so this sprite's StopAllActions does not cancel them.
            if (Settings.PlaySound)
            {
                float duration = seq.Duration;
                int count = 1 + AI.Players.Count * 2;

                for (int i = 0; i < count; i++)
                {
                    CCDelayTime delayTime = new CCDelayTime(duration / count * i + (float)CCRandom.NextDouble());
                    CNPlaySound playsound = new CNPlaySound("WolfGrowl", Settings.PlaySound);
                    LevelLayer.PlayAreaLayer.RunAction(new CCSequence(delayTime, playsound));
                }
            }

            ResetHowlCounter();
        }

        /// <summary>
        /// Reads the single character at index 34 of the current key, the digit after the
        /// 34-character "WereSamurai_Transformation_Shadow_" prefix, and shows the next frame, so
        /// _0 becomes _1. The key must keep that prefix and a one-digit suffix.
        /// </summary>
        private void IncreaseShadowSize()
        {
            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereSamurai_Transformation_Shadow_" + (Convert.ToInt32(Shadow.DisplayFrame.FrameKey.Substring(34, 1)) + 1).ToString() + ".png");
        }

        /// <summary>
        /// Serves two callers. During the transformation the shadow is not yet Final, so frames 3
        /// to 4 play. At death the Final shadow is swapped for frame 4, lowered by 22 (the Y of
        /// MyAnchorDiff that FinishTransformSamuraiToWereWolf added), and animated with start 4 and
        /// end 0.
        /// </summary>
        private void AnimateShadowTransformAction()
        {
            CCAnimate afterAnim = null;

            if (Shadow.DisplayFrame.FrameKey.Contains("Final"))
            {
                Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereSamurai_Transformation_Shadow_4.png");
                Shadow.PositionY -= 22f;
                afterAnim = CreateAnimation("WereSamurai_Transformation_Shadow", 0.125f, 4, 0);
            }
            else
            {
                afterAnim = CreateAnimation("WereSamurai_Transformation_Shadow", 0.15f, 3, 4);
            }

            Shadow.RunAction(afterAnim);
        }

        /// <summary>
        /// Places the final shadow at the anchor offset, then gives each member of an AI whose
        /// exact type is WolfAI a one-step delay followed by Paused False. Subclasses of WolfAI are
        /// not matched by the GetType comparison.
        /// </summary>
        private void FinishTransformSamuraiToWereWolf()
        {
            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereSamurai_Transformation_Shadow_Final.png");
            Shadow.Position = Position + MyAnchorDiff;

            foreach (AIBase levelAi in AI.Members)
            {
                if (levelAi.GetType() == typeof(WolfAI))
                {
                    foreach (CNEnemySpriteBase wolf in levelAi.Members)
                    {
                        wolf.Commands.Add(new CNCommand("Delay", "1"));
                        wolf.Commands.Add(new CNCommand("Paused", "False"));
                        wolf.ProcessCommands();
                    }
                }
            }

            AI.PausePlayers();

            LevelLayer.EndLevel3EndBossEntry();
        }

        /// <summary>
        /// "Action" with TransformToWereWolf is handled here and returns true without reaching the
        /// base; other Action values go to the base. "WolfPoints" is parsed here and then still
        /// passed to the base.
        /// </summary>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            switch (command.Name)
            {
                case "Action":
                    {
                        if (command.Value == "TransformToWereWolf")
                        {
                            TransformSamuraiToWereWolf();
                            return true;
                        }

                        break;
                    }
                case "WolfPoints":
                    {
                        // Comma-separated entries of four 'x'-separated numbers in invariant
                        // culture: for example "100x50x120x80" gives start (100, 50) and walk
                        // point (120, 80). An entry with fewer than four parts throws
                        // IndexOutOfRangeException.
                        string[] values = command.Value.Split(',');

                        for (int i = 0; i < values.Length; i++)
                        {
                            string[] subValues = values[i].Split('x');

                            MyWolfStartPoints.Add(new CCPoint(Convert.ToSingle(subValues[0], CultureInfo.InvariantCulture),
                                                              Convert.ToSingle(subValues[1], CultureInfo.InvariantCulture)));

                            MyWolfWalkPoints.Add(new CCPoint(Convert.ToSingle(subValues[2], CultureInfo.InvariantCulture),
                                                             Convert.ToSingle(subValues[3], CultureInfo.InvariantCulture)));
                        }

                        break;
                    }
            }

            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// Reports false unconditionally for the boss.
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
        /// Ignores the passed distance and measures from the sprite's vertical centre to the
        /// target. Beyond General.SizeConstant it shortens the vector by a tenth, for example (200,
        /// 0) to (180, 0), and prepares the running bite. Otherwise it uses the close strike with a
        /// zero distance. Both wait 0.4 + DifficultyRatio × 0.1 s (0.5 s at ratio 1) before part 2.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            playerDistance = TargetPlayer.RealPosition - (Position + new CCPoint(0f, ContentSize.Height / 2f));

            AttackData data = new AttackData(ItemAnimations.Attack1Part1, CCPoint.Zero);

            if(playerDistance.Length > General.SizeConstant)
            {
                playerDistance -= playerDistance / 10;
                data.TargetDistance = playerDistance;
                data.AttackAnimation = ItemAnimations.Attack2Part1;
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1], new CCDelayTime(0.4f + Settings.DifficultyRatio * 0.1f), 
                                                                                                                             new CCCallFuncND(BeginAttackPart2, data)));
            }
            else
            {
                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1], new CCDelayTime(0.4f + Settings.DifficultyRatio * 0.1f), 
                                                                                                                                new CCCallFuncND(BeginAttackPart2, data)));

                if (Settings.PlaySound)
                {
                    CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
                }
            }
        }

        /// <summary>
        /// Runs the base step first. The close strike plays its middle frames, moving only if a
        /// nonzero distance was stored. The bite starts a move and a looping run animation in
        /// parallel; the move's callback, not the animation, triggers part 3.
        /// </summary>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);

            AttackData aData = (AttackData)data;

            if (aData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                if (aData.TargetDistance != CCPoint.Zero)
                {
                    RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, aData.TargetDistance, LevelLayer)));
                }

                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2], new CCCallFuncND(BeginAttackPart3, data)));
            }
            else if (aData.AttackAnimation == ItemAnimations.Attack2Part1)
            {
                // Covers the distance at twice MoveSpeed, for example 180 units at MoveSpeed 60
                // take 1.5 s.
                float duration = aData.TargetDistance.Length / (MoveSpeed * 2f);

                RunAction(new CCSequence(new CNMoveBy(duration, aData.TargetDistance, LevelLayer), 
                                                  new CCCallFuncND(BeginAttackPart3, data)));

                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Run]);

                IsWereWolfRunning = true;
                // Contact while running does 30 − ratio × 5 and does not knock down; part 3 raises
                // it for the final strike.
                MyHitEnergy = (int)(30 - Settings.DifficultyRatio * 5);
                MyAttackCausesFallDown = false;

                if (Settings.PlaySound)
                {
                    MyRunSoundId = CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseWalk");
                }
            }
        }

        /// <summary>
        /// Sets the final-strike damage of 60 − DifficultyRatio × 10 for both attacks and ends each
        /// with ActionEnded. The close strike plays its last frames. The bite stops the run sound,
        /// then stops all actions, because the forever-looping run animation never finishes on its
        /// own.
        /// </summary>
        protected void BeginAttackPart3(CCNode sender, object data)
        {
            AttackData aData = (AttackData)data;
            MyHitEnergy = (int)(60 - Settings.DifficultyRatio * 10);

            if (aData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                if (Settings.PlaySound)
                {
                    MyRunSoundId = CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("WereWolfAttack");
                }

                RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part3], new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
            }
            else if (aData.AttackAnimation == ItemAnimations.Attack2Part1)
            {
                if (Settings.PlaySound)
                {
                    CocosDenshion.CCSimpleAudioEngine.SharedEngine.StopEffect(MyRunSoundId);
                }

                IsWereWolfRunning = false;

                StopAllActions();
                CCAnimate moveAnimation = (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2];
                // The bite glides a fifth of the stored distance, eased, over exactly the bite
                // animation's duration, while the animation plays in parallel and signals the end.
                RunAction(new CNEaseSineOut(new CNMoveBy(moveAnimation.Duration, aData.TargetDistance / 5, LevelLayer)));
                RunAction(new CCSequence(moveAnimation,
                                                  new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));

                MyAttackCausesFallDown = true;

                if (Settings.PlaySound)
                {
                    CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("WereWolfBite");
                }
            }
        }

        /// <summary>
        /// A hitting player becomes the target, and energy is always deducted. The hit animation
        /// plays only for a knock-down hit while energy remains and the boss is idle or walking, so
        /// attacks and howls (which set Hit) are not interrupted.
        /// </summary>
        public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0f)
        {
            if (player is CNPlayerSprite)
            {
                UpdateTargetPlayer((CNPlayerSprite)player);
            }

            DeductEnergy(energy);

            if (shouldFall && Energy > 0)
            {
                if (CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk)
                {
                    StopAllActions();
                    CCDelayTime delayTime = new CCDelayTime(0.25f);
                    CCCallFunc callFunc = new CCCallFunc(AnimateHitEnded);
                    CCFiniteTimeAction hitAction = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
                    // Hit frames, a 0.25 s pause, then AnimateHitEnded; CurrentAction stays Hit
                    // until then.
                    RunAction(new CCSequence(hitAction, delayTime, callFunc));

                    CurrentAction = EnemyActions.Hit;
                }
            }
        }

        /// <summary>
        /// Thrown items only cost energy: no retargeting and no hit animation.
        /// </summary>
        public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
        {
            DeductEnergy(energy);
        }

        public override void IdleItem()
        {
            // Growls on roughly half of the calls, when the roll is above 50.
            if (Settings.PlaySound && CCRandom.Next(100) > 50)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("WereWolfGrowl");
            }

            base.IdleItem();
        }

        /// <summary>
        /// Stops current actions and plays the Down howl whatever the facing. CurrentAction is set
        /// to Hit so AnimatePlayerHit cannot cut the howl short. Only the host sends the howl
        /// message; peers replay it through ProcessMultiPlayerCommand without resending.
        /// </summary>
        public void HowlWereWolf()
        {
            StopAllActions();

            CurrentAction = EnemyActions.Hit;
            RunAction(new CCSequence((CCSequence)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Howl],
                                                new CCCallFuncND(ActionEnded, ItemAnimations.Howl)));

            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("WereWolfHowl");
            }

            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                SendMultiPlayerData(CNMultiPlayerData.WereWolfHowl);
            }
        }

        /// <summary>
        /// Called from inside the howl sequence. In network play while paused it only resets the
        /// counter. Otherwise only the AI decider spawns, with a random count; other peers receive
        /// the count by message.
        /// </summary>
        private void CallWolves()
        {
            if(!Settings.IsLocalPlay() && Paused)
            {
                ResetHowlCounter();
                return;
            }

            if (Settings.IsAIDecider())
            {
                CallWolves(-1);
            }
        }

        /// <summary>
        /// With -1 the count is 2 + players + rnd.Next(1 + players, plus 1 with ExtraEnemy); 2
        /// players and ExtraEnemy give 4 + rnd.Next(4). A supplied count is capped at 4 + 2 ×
        /// players (8 for 2 players). Any count of zero or less becomes 1.
        /// </summary>
        private void CallWolves(int wolfCount = -1)
        {
            CCFastRandom rnd = new CCFastRandom((int)General.GetRandomSeed());
            int maxWolfCount = 2 + AI.Players.Count + (1 + AI.Players.Count + 1);
            int wolfAddCounter = wolfCount == -1 ? 2 + AI.Players.Count + rnd.Next(1 + AI.Players.Count + (Settings.ExtraEnemy ? 1 : 0)) : Math.Min(wolfCount, maxWolfCount);

            if (wolfAddCounter <= 0)
            {
                wolfAddCounter = 1;
            }

            // The host sends the final count so peers spawn the same number of wolves.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                MultiplayerData.Add(CNMultiPlayerData.WereWolfCallWolfCount, wolfAddCounter);
                SendMultiPlayerData(CNMultiPlayerData.WereWolfCallWolves);
            }

            float delay = 0f;

            while (wolfAddCounter > 0)
            {
                // Local play picks a random start index. Network play uses the remaining count
                // modulo the point count so every peer picks the same points: 3 wolves over 2
                // points use indexes 1, 0, 1. At least one point from "WolfPoints" is required.
                int wolfStart = Settings.IsLocalPlay() ? rnd.Next(MyWolfStartPoints.Count) : wolfAddCounter % MyWolfStartPoints.Count;
                CCPoint wolfAddPoint = MyWolfStartPoints[wolfStart];
                CCPoint wolfDistance = MyWolfWalkPoints[wolfStart] - wolfAddPoint;

                CNWolfSprite wolf = new CNWolfSprite(LevelLayer);

                wolf.RealPosition = wolfAddPoint;
                
                // Z order is ZOrderStart minus Y, so wolves lower on screen draw over those above.
                LevelLayer.PlayAreaLayer.AddChild(wolf, General.ZOrderStart - (int)wolf.PositionY);

                // Incremented before assignment so each spawned wolf gets a new id.
                LevelLayer.ItemIdCounter++;
                wolf.ItemId = LevelLayer.ItemIdCounter;

                AI.AddItemToAI(wolf, LevelLayer);

                // Each wolf first waits, then walks by the offset from its start to its walk
                // point. The delay starts at 0 and grows by a random value below one second per
                // wolf, staggering arrivals.
                wolf.Commands.Add(new CNCommand("Action", $"Delay,{delay.ToString(CultureInfo.InvariantCulture)}"));
                wolf.Commands.Add(new CNCommand("Action", $"Walk,1,{wolfDistance.X.ToString(CultureInfo.InvariantCulture)}x{wolfDistance.Y.ToString(CultureInfo.InvariantCulture)}"));
                wolf.ProcessCommands();

                delay += (float)rnd.NextDouble();
                wolfAddCounter--;
            }

            ResetHowlCounter();
        }

        public void ResetHowlCounter()
        {
            CCFastRandom rnd = new CCFastRandom((int)General.GetRandomSeed());
            // A random 0 to 5 plus a difficulty-scaled random term, added to a base of 6 (Normal),
            // 5 (Hard) or 7.5 (Easy). Any other difficulty leaves the base at 0, so only the
            // random part remains.
            float rndVal = (float)rnd.NextDouble() * 5 + (2.5f * (float)rnd.NextDouble() * (int)Settings.Difficulty / 100);

            float howlCounterBase = 0f;

            switch (Settings.Difficulty)
            {
                case Difficulties.Normal:
                    {
                        howlCounterBase = 6f;
                        break;
                    }
                case Difficulties.Hard:
                    {
                        howlCounterBase = 5f;
                        break;
                    }
                case Difficulties.Easy:
                    {
                        howlCounterBase = 7.5f;
                        break;
                    }
            }

            howlCounterBase = howlCounterBase + rndVal;

            HowlCounter = howlCounterBase;
        }

        /// <summary>
        /// Runs the base death first, removes remaining enemies, then plays the death frames with
        /// sounds and pauses. Frames 3 to 4 play six times, then AnimateShadowTransformAction
        /// shrinks the final shadow, frames 13 to 14 play six times, and the blood drip and
        /// DeathAnimationFinished follow.
        /// </summary>
        protected override void RunDeathAnimation(bool remoteCall)
        {
            base.RunDeathAnimation(remoteCall);

            KillAllRemainingEnemies();

            CCAnimate shadowAnim = CreateAnimation("WereSamurai_Transformed_Death", 0.075f, 0, 2);
            CCAnimate attackAnim = CreateAnimation("WereSamurai_Transformed_Death", 0.075f, 3, 4);
            CCAnimate midAnim = CreateAnimation("WereSamurai_Transformed_Death", 0.075f, 5, 13);
            CCAnimate midAnim2 = CreateAnimation("WereSamurai_Transformed_Death", 0.075f, 13, 14);
            CCAnimate lastAnim = CreateAnimation("WereSamurai_Transformed_Death", 0.075f, 15, 19);

            List<CCFiniteTimeAction> sequenceList = new List<CCFiniteTimeAction>();

            sequenceList.Add(new CNPlaySound("WereWolfAttack", Settings.PlaySound));
            sequenceList.Add(shadowAnim);
            sequenceList.Add(new CCDelayTime(1f));

            for (int i = 0; i < 5; i++)
            {
                // Copies give each slot of the sequence its own action instance; the original
                // fills the sixth slot.
                sequenceList.Add((CCAnimate)attackAnim.Copy());
            }

            sequenceList.Add(attackAnim);

            sequenceList.Add(new CCDelayTime(1f));
            sequenceList.Add(new CNPlaySound("MagicalAppearance", Settings.PlaySound));
            sequenceList.Add(new CNPlaySound("WereWolfPreTransform", Settings.PlaySound));
            sequenceList.Add(new CCCallFunc(AnimateShadowTransformAction));
            sequenceList.Add(midAnim);
            sequenceList.Add(new CCDelayTime(1f));

            for (int i = 0; i < 5; i++)
            {
                sequenceList.Add((CCAnimate)midAnim2.Copy());
            }

            sequenceList.Add(midAnim2);

            sequenceList.Add(new CCDelayTime(1f));
            sequenceList.Add(new CNPlaySound("WereWolfDeath", Settings.PlaySound));
            sequenceList.Add(lastAnim);
            sequenceList.Add(new CCCallFunc(ShowBloodDrip));
            sequenceList.Add(new CCCallFunc(DeathAnimationFinished));

            RunAction(new CCSequence(sequenceList.ToArray()));

            StartPlayerStaring();
        }

        /// <summary>
        /// Only with blood enabled. The drip hangs from its top edge 27 above the position on
        /// GroundLayer, plays frames 0 to 13, and is not removed here.
        /// </summary>
        private void ShowBloodDrip()
        {
            if (Settings.BloodEnabled)
            {
                CCSprite blood = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WereWolf_BloodDrip_0.png"));
                blood.IsAntialiased = false;
                blood.AnchorPoint = new CCPoint(0.5f, 1);
                blood.Position = Position + new CCPoint(0f, 27f);
                LevelLayer.GroundLayer.AddChild(blood);

                CCAnimate anim = CreateAnimation("WereWolf_BloodDrip", 0.1f, 0, 13);

                blood.RunAction(anim);
            }
        }

        /// <summary>
        /// Handles only commands the base left unprocessed. A howl is replayed directly. A wolf
        /// call uses the count the host stored under WereWolfCallWolfCount; peers are not host, so
        /// CallWolves does not resend it. Unknown commands revert to NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            MultiPlayerProcessState state = base.ProcessMultiPlayerCommand(eventData);

            if (state == MultiPlayerProcessState.NotProcessed)
            {
                state = MultiPlayerProcessState.Processed;

                byte commandType = (byte)eventData.Data[ParameterCodes.CommandNo];

                switch (commandType)
                {
                    case CNMultiPlayerData.WereWolfHowl:
                        {
                            HowlWereWolf();
                            break;
                        }
                    case CNMultiPlayerData.WereWolfCallWolves:
                        {
                            int wolfAddCounter = (int)eventData.Data[CNMultiPlayerData.WereWolfCallWolfCount];

                            CallWolves(wolfAddCounter);
                            break;
                        }
                    default:
                        {
                            state = MultiPlayerProcessState.NotProcessed;
                            break;
                        }
                }
            }

            return state;
        }

        /// <summary>
        /// Empties the wolf point lists before the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            MyWolfStartPoints.Clear();
            MyWolfWalkPoints.Clear();

            base.Cleanup();
        }
    }
}
