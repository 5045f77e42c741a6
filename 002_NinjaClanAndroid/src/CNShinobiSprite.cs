/*
 * Drives a mid-boss swordsman whose attack chains through callbacks. BeginAttack winds up.
 * BeginAttackPart2 either swings after a short lunge or runs toward the player. BeginAttackPart3
 * randomly swings or slides past the player, and BeginAttackPart4 turns back and swings. The same
 * AttackData is handed along, and its TargetDistance shrinks as the boss moves. While
 * MyShouldCreateSlideShadow is set, UpdateAttackState leaves fading afterimages along the path,
 * and a FirstEntry command plays an introduction that switches the boss to its boss state.
 */
namespace SyteVik
{
    using System.Collections.Generic;
    using Cocos2D;
    using CocosDenshion;

    public class CNShinobiSprite : CNLevelMidBossBase
    {
        #region Properties
        /// <summary>
        /// Seeded once in InitSamurai. It picks the roar sound and rolls the slide-or-swing choice
        /// in BeginAttackPart3.
        /// </summary>
        protected CCFastRandom MyRandom;
        /// <summary>
        /// Position of the last afterimage. It is reset to zero when an attack ends, so the first
        /// check of the next trail measures from the origin.
        /// </summary>
        protected CCPoint MyLastSlideShadowPosition = CCPoint.Zero;
        /// <summary>
        /// Set when the boss lunges in part two or runs. It is read on each UpdateAttackState tick.
        /// </summary>
        protected bool MyShouldCreateSlideShadow = false;
        protected bool MyPowerAttackActive = false;
        protected float MyPowerAttackCountDown = -1f;
        protected int MyPowerAttackCount = 0;
        protected int MyNextAttack = 1;
        #endregion

        #region Constructors
        public CNShinobiSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            this.InitSamurai();
        }
        #endregion

        #region Methods
        private void InitSamurai()
        {
            this.InitWithSpriteFrame(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shinobi_Walk_Right_0.png"));

            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0f);
            // Animations are built for five directions only; Down also gets a JumpDown entry.
            this.CreateDirectionAnimations(this.MyUpAnimations, ItemDirections.Up);
            this.CreateDirectionAnimations(this.MyUpRightAnimations, ItemDirections.UpRight);
            this.CreateDirectionAnimations(this.MyRightAnimations, ItemDirections.Right);
            this.CreateDirectionAnimations(this.MyDownRightAnimations, ItemDirections.DownRight);
            this.CreateDirectionAnimations(this.MyDownAnimations, ItemDirections.Down);

            // Starting energy. RunFirstEntryAnimation raises it to 350 when the boss phase begins.
            this.Energy = 250;
            // Base speed for the moves below: runs and slides use four times it, and lunges use 5
            // - DifficultyRatio / 2 times it.
            this.MoveSpeed = 40f;
            this.CurrentAction = EnemyActions.Idle;
            this.MyAnchorDiff = new CCPoint(0f, 7 * 1f);
            this.MyRandom = new CCFastRandom((int)General.GetRandomSeed());
            this.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_2.png");
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = GetDirectionPrefix(direction, true);

            // Idle and Block repeat forever, so they can be run alone but cannot be placed in a
            // CCSequence.
            animations.Add(
                ItemAnimations.Idle,
                new CCRepeatForever(
                    CreateAnimation(
                        "Shinobi",
                        "Idle",
                        directionPrefix,
                        0.1f,
                        0,
                        3)));

            animations.Add(
                ItemAnimations.Block,
                new CCRepeatForever(
                    CreateAnimation(
                        "Shinobi",
                        "Block",
                        directionPrefix,
                        float.Epsilon,
                        0,
                        0)));

            // Walk, Run and Slide are wrapped in CCSpeed at rate 1, so their playback rate can be
            // changed without rebuilding them.
            animations.Add(
                ItemAnimations.Walk,
                new CCSpeed(
                    new CCRepeatForever(
                        CreateAnimation(
                            "Shinobi",
                            "Walk",
                            directionPrefix,
                            0.15f,
                            0,
                            3)),
                        1f));

            animations.Add(
                ItemAnimations.Run,
                new CCSpeed(
                    new CCRepeatForever(
                        CreateAnimation(
                            "Shinobi",
                            "Run",
                            directionPrefix,
                            0.15f,
                            0,
                            3)),
                        1f));

            animations.Add(
                ItemAnimations.Slide,
                new CCSpeed(
                    new CCRepeatForever(
                        CreateAnimation(
                            "Shinobi",
                            "Slide",
                            directionPrefix,
                            0.1f,
                            0,
                            3)),
                        1f));

            // The entries from here on are finite, which the attack code relies on when it casts
            // them to CCFiniteTimeAction inside sequences.
            animations.Add(
                ItemAnimations.Hit,
                CreateAnimation(
                    "Shinobi",
                    "Hit",
                    directionPrefix,
                    0.075f,
                    1,
                    0));

            animations.Add(
                ItemAnimations.Fall,
                CreateAnimation(
                    "Shinobi",
                    "Fall",
                    directionPrefix,
                    0.05f,
                    0,
                    4));

            animations.Add(
                ItemAnimations.Stand,
                CreateAnimation(
                    "Shinobi",
                    "Stand",
                    directionPrefix,
                    0.5f,
                    0,
                    0));

            // The swing is split into three parts of the Attack1 frames. Part1 uses index
            // arguments 0 and 0, Part2 uses 1 to 8 at half the delay, and Part3 uses 9 and 9.
            animations.Add(
                ItemAnimations.Attack1Part1,
                CreateAnimation(
                    "Shinobi",
                    "Attack1",
                    directionPrefix,
                    0.075f,
                    0,
                    0));

            animations.Add(
                ItemAnimations.Attack1Part2,
                CreateAnimation(
                    "Shinobi",
                    "Attack1",
                    directionPrefix,
                    0.0375f,
                    1,
                    8));

            animations.Add(
                ItemAnimations.Attack1Part3,
                CreateAnimation(
                    "Shinobi",
                    "Attack1",
                    directionPrefix,
                    0.075f,
                    9,
                    9));

            // Jump frames are built only for the down-facing set, so only the Down dictionary has
            // a JumpDown key.
            if (direction == ItemDirections.Down)
            {
                animations.Add(
                    ItemAnimations.JumpDown,
                    CreateAnimation(
                        "Shinobi",
                        "Jump",
                        directionPrefix,
                        float.Epsilon,
                        0,
                        0));
            }
        }

        protected override void BeginAttack(CCPoint playerDistance)
        {
            AttackData data = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
            // Within half a SizeConstant the target distance is zeroed, which makes
            // BeginAttackPart2 swing in place without a lunge.
            if (playerDistance.Length <= General.SizeConstant / 2f)
            {
                data.TargetDistance = CCPoint.Zero;
            }

            // Runs the wind-up, pauses 0.25 s, then calls part two with the same AttackData.
            this.RunAction(
                new CCSequence(
                    (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part1],
                    new CCDelayTime(0.25f),
                    new CCCallFuncND(this.BeginAttackPart2, data)));

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
                // One is added to Next(2) to choose between two numbered roar effects.
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShinobiRoar" + (1 + this.MyRandom.Next(2)));
            }
        }

        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);
            AttackData attackData = (AttackData)data;

            // A close target, under one SizeConstant away, gets a half-SizeConstant lunge toward
            // it unless the distance was zeroed, and the lunge and the swing sequence run side by
            // side. Example: with MoveSpeed 40 and DifficultyRatio 2 the lunge speed is 40 * (5 -
            // 1) = 160, so the step takes SizeConstant / 320 seconds.
            if (attackData.TargetDistance.Length < General.SizeConstant)
            {
                if (attackData.TargetDistance != CCPoint.Zero)
                {
                    CCPoint distance = attackData.TargetDistance / attackData.TargetDistance.Length * General.SizeConstant / 2f;
                    float time = distance.Length / (this.MoveSpeed * (5f - (Settings.DifficultyRatio / 2f)));
                    this.RunAction(new CNEaseSineOut(new CNMoveBy(time, distance, this.LevelLayer)));
                    this.MyShouldCreateSlideShadow = true;
                }

                // Swing sequence: sound, fast stroke, 0.15 s hold, second sound, follow-through,
                // then ActionEnded with Attack1. Parts three and four end with the same sequence.
                this.RunAction(
                    new CCSequence(
                        new CNPlaySound("SwordSwing1", Settings.PlaySound),
                        (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part2],
                        new CCDelayTime(0.15f),
                        new CNPlaySound("SwordSwing2", Settings.PlaySound),
                        (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part3],
                        new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack1)));

                // Returning here keeps the run branch below from starting as well.
                return;
            }

            // A far target makes the boss run and stop half a SizeConstant short of it. With S for
            // SizeConstant, a target at (3S, 0) gives runDistance (2.5S, 0) and a run time of 2.5S
            // / 160 at MoveSpeed 40. TargetDistance is left at (S/2, 0) for part three. Its length
            // is at least S here, so the division is never by zero.
            this.RunAction(this.GetActionListFromDirection(this.Direction)[ItemAnimations.Run]);

            // Run to the player.
            CCPoint runDistance = attackData.TargetDistance - ((attackData.TargetDistance / attackData.TargetDistance.Length) * (General.SizeConstant / 2f));
            float runTime = runDistance.Length / (this.MoveSpeed * 4f);
            attackData.TargetDistance -= runDistance;
            this.RunAction(
                new CCSequence(
                    new CNMoveBy(runTime, runDistance, this.LevelLayer),
                    new CCCallFuncND(this.BeginAttackPart3, attackData)));

            this.MyShouldCreateSlideShadow = true;
        }

        protected void BeginAttackPart3(CCNode sender, object data)
        {
            AttackData attackData = (AttackData)data;
            // Clears the run animation and any lunge before the next move is chosen.
            this.StopAllActions();

            // Higher difficulty makes the slide rarer. With DifficultyRatio 1 the roll must exceed
            // 60 to slide; otherwise the boss swings where it stopped.
            if (this.MyRandom.Next(100) > 50 + (Settings.DifficultyRatio * 10))
            {
                // The slide continues along the same line for the remaining distance plus one
                // SizeConstant. With TargetDistance (S/2, 0) it moves (1.5S, 0), ending one
                // SizeConstant past the spot it aimed at.
                CCPoint distance = attackData.TargetDistance / attackData.TargetDistance.Length;
                distance *= attackData.TargetDistance.Length + General.SizeConstant;
                float time = distance.Length / (this.MoveSpeed * 4f);

                this.RunAction(
                    new CCSequence(
                        new CNMoveBy(time, distance, this.LevelLayer),
                        new CCCallFuncND(this.BeginAttackPart4, attackData)));

                this.RunAction(this.GetActionListFromDirection(this.Direction)[ItemAnimations.Slide]);
                // CurrentAction is Hit for the length of the slide; part four sets it to Attack.
                this.CurrentAction = EnemyActions.Hit;

                return;
            }

            this.RunAction(
                new CCSequence(
                    new CNPlaySound("SwordSwing1", Settings.PlaySound),
                    (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part2],
                    new CCDelayTime(0.15f),
                    new CNPlaySound("SwordSwing2", Settings.PlaySound),
                    (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part3],
                    new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack1)));
        }

        protected void BeginAttackPart4(CCNode sender, object data)
        {
            this.CurrentAction = EnemyActions.Attack;
            if (this.TargetPlayer != null)
            {
                // Re-aims at the player's current position, since the player may have moved during
                // the slide.
                CCPoint distance = this.TargetPlayer.RealPosition - this.RealPosition;
                this.Direction = GetDirectionFromRatio(distance, false);

                // The boss lunges only if the player is farther than half a SizeConstant, and the
                // lunge is capped at one SizeConstant. A player 3S away gives a lunge of length S.
                if (distance.Length > General.SizeConstant / 2f)
                {
                    if (distance.Length > General.SizeConstant)
                    {
                        distance /= distance.Length;
                        distance *= General.SizeConstant;
                    }

                    float time = distance.Length / (this.MoveSpeed * (5f - (Settings.DifficultyRatio / 2f)));
                    this.RunAction(new CNEaseSineOut(new CNMoveBy(time, distance, this.LevelLayer)));
                }

                this.RunAction(
                    new CCSequence(
                        new CNPlaySound("SwordSwing1", Settings.PlaySound),
                        (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part2],
                        new CCDelayTime(0.15f),
                        new CNPlaySound("SwordSwing2", Settings.PlaySound),
                        (CCFiniteTimeAction)this.GetActionListFromDirection(this.Direction)[ItemAnimations.Attack1Part3],
                        new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack1)));
            }
            else
            {
                // Without a target the attack ends at once, with no swing.
                this.ActionEnded(this, EnemyActions.Attack);
            }
        }

        public override void ActionEnded(CCNode sender, object data)
        {
            // The trail is switched off, and its last position reset, only when CurrentAction is
            // Attack at this point. In any other state the flag is left as it was.
            if (this.CurrentAction == EnemyActions.Attack)
            {
                this.MyShouldCreateSlideShadow = false;
                this.MyLastSlideShadowPosition = CCPoint.Zero;
            }

            base.ActionEnded(sender, data);
        }

        public override float GetTargetRingDistance(int ringNo)
        {
            // Every ring gets the same distance, three quarters of a SizeConstant.
            return General.SizeConstant * 0.75f;
        }

        public override void UpdateAttackState(float time)
        {
            base.UpdateAttackState(time);

            if (this.MyShouldCreateSlideShadow)
            {
                this.CheckAndCreateSlideShadow();
            }
        }

        private void CheckAndCreateSlideShadow()
        {
            // A new afterimage is made once the boss is more than half a SizeConstant from the
            // previous one.
            if (this.MyShouldCreateSlideShadow && CCPoint.Distance(this.MyLastSlideShadowPosition, this.Position) > General.SizeConstant / 2)
            {
                // The copy takes the current frame, anchor, flip and position so that it lines up
                // with the boss. It is drawn at opacity 96 in mid grey.
                CCSprite shadow = new CCSprite(this.DisplayFrame);

                shadow.AnchorPoint = this.AnchorPoint;
                shadow.FlipX = this.FlipX;
                shadow.FlipY = this.FlipY;
                shadow.Position = this.Position;

                shadow.Opacity = 96;
                shadow.Color = new CCColor3B(128, 128, 128);

                // Added to the boss's parent at the boss's z-order, so it stays where it was made
                // instead of moving with the boss.
                this.Parent.AddChild(shadow, this.ZOrder);

                CCFadeTo fade = new CCFadeTo(0.25f, 0);
                CCTintTo tint = new CCTintTo(0.25f, 0, 0, 0);
                CCRemoveSelf remove = new CCRemoveSelf(true);

                // Fades out and tints to black together over 0.25 s, then removes itself with
                // cleanup.
                CCSequence action = new CCSequence(new CCSpawn(fade, tint), remove);
                shadow.RunAction(action);

                this.MyLastSlideShadowPosition = this.Position;

                this.UpdateDust(1.0f);
            }
        }

        public override bool CanJumpByHit()
        {
            return false;
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // An Action command whose value starts with FirstEntry is handled here and reported as
            // handled; every other command goes to the base class.
            if (command.Name == "Action"
                && command.Value.StartsWith("FirstEntry"))
            {
                this.RunFirstEntryAnimation();

                return true;
            }

            return base.ProcessSingleCommand(command);
        }

        private void RunFirstEntryAnimation()
        {
            List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();
            actions.Add(new CNPlaySound("SwordSwing1", Settings.PlaySound));
            // Plays the wind-up, the stroke twice with its own sounds, and then the
            // follow-through.
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack1Part1]);
            actions.Add(new CNPlaySound("SwordSwing2", Settings.PlaySound));
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack1Part2]);
            actions.Add(new CNPlaySound("SwordSwing2", Settings.PlaySound));
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack1Part2]);
            actions.Add(new CNPlaySound("SwordSwing3", Settings.PlaySound));
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack1Part3]);
            // Shows the idle frame without stopping actions, so this sequence goes on to its delay
            // and to the ProcessCommands call that resumes command handling.
            actions.Add(new CCCallFunc(this.IdleWithoutActionStop));
            actions.Add(new CCDelayTime(0.25f));
            actions.Add(new CCCallFunc(ProcessCommands));

            CCSequence sequence = new CCSequence(actions.ToArray());
            this.RunAction(sequence);
            // The boss state and the 350 energy are set at once, before the sequence has played.
            this.BossState = MidBossState.Boss;
            this.Energy = 350;
        }

        private void IdleWithoutActionStop()
        {
            this.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shinobi_Idle_DownRight_0.png");
        }

        protected override void AnimateHitEnded()
        {
            // The death sound plays before the base class finishes the hit.
            if (this.Energy <= 0
                && Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShinobiDeath");
            }

            base.AnimateHitEnded();
        }
        #endregion
    }
}
