/*
 * Drives a sword-wielding mid-level boss. It builds per-direction animation tables, then runs each
 * attack as a two-stage chain: BeginAttack shows a wind-up pose, waits, and passes an AttackData
 * to BeginAttackPart2, which may slide the sprite toward the player and plays the strike before
 * calling ActionEnded. ActionEnded decides whether a landed hit continues a power-attack chain
 * through AttackItem or hands control back to the base class. While a slide runs,
 * UpdateAttackState leaves fading afterimages behind the sprite. A FirstEntry command plays a
 * scripted three-swing intro that also switches the sprite into boss state with more energy.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNMidSamuraiSprite : CNLevelMidBossBase
    {
        /// <summary>
        /// Per-instance generator seeded once in InitSamurai; BeginAttack uses it to decide whether
        /// a power chain starts and which single strike is played.
        /// </summary>
        protected CCFastRandom MyRandom = null;

        /// <summary>
        /// True while a strike is sliding the sprite toward its target. BeginAttackPart2 sets it,
        /// ActionEnded clears it, and UpdateAttackState polls it to spawn afterimages.
        /// </summary>
        protected bool MyShouldCreateSlideShadow;
        /// <summary>
        /// Where the last afterimage was dropped; it starts at zero, so the first check measures
        /// from the origin.
        /// </summary>
        protected CCPoint MyLastSlideShadowPosition = CCPoint.Zero;
        /// <summary>
        /// While a power chain is active, each hit that lands starts the next strike instead of
        /// ending the attack. MyPowerAttackCount holds the follow-up strikes still allowed and is
        /// set to 3 when a chain starts.
        /// </summary>
        protected bool MyPowerAttackActive;
        protected int MyPowerAttackCount;
        protected float MyPowerAttackCountDown = -1;
        /// <summary>
        /// Which strike (1, 2 or 3) BeginAttack plays next; ActionEnded cycles it 1→2→3→1 during a
        /// chain.
        /// </summary>
        protected int MyNextAttack = 1;

        public CNMidSamuraiSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            this.InitSamurai();
        }

        private void InitSamurai()
        {
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Samurai_Walk_Right_0.png"));
            this.IsAntialiased = false;
            // Anchored at bottom centre, so Position is the point under the feet.
            this.AnchorPoint = new CCPoint(0.5f, 0f);

            // Only five directions get tables here. Each call fills the dictionary passed in with
            // Add, which throws on a duplicate key if the same table is filled twice.
            this.CreateDirectionAnimations(this.MyUpAnimations, ItemDirections.Up);
            this.CreateDirectionAnimations(this.MyUpRightAnimations, ItemDirections.UpRight);
            this.CreateDirectionAnimations(this.MyRightAnimations, ItemDirections.Right);
            this.CreateDirectionAnimations(this.MyDownRightAnimations, ItemDirections.DownRight);
            this.CreateDirectionAnimations(this.MyDownAnimations, ItemDirections.Down);

            // Starting energy before the intro; RunFirstEntryAnimation raises it to 350.
            this.Energy = 250;
            this.MoveSpeed = 40;
            this.CurrentAction = EnemyActions.Idle;
            this.MyAnchorDiff = new CCPoint(0, 7);

            this.MyRandom = new CCFastRandom((int)General.GetRandomSeed());
            this.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_2.png");
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            String prefix = this.GetDirectionPrefix(direction, true);

            // Idle plays frames 0 to 3 and then 3 back to 0, so the loop ping-pongs with no jump
            // from the last frame to the first.
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(new CCSequence(this.CreateAnimation("Samurai", "Idle", prefix, 0.1f, 0, 3), this.CreateAnimation("Samurai", "Idle", prefix, 0.1f, 3, 0))));
            // A single frame with a near-zero delay, repeated forever, holds the block pose still.
            animations.Add(ItemAnimations.Block, new CCRepeatForever(this.CreateAnimation("Samurai", "Block", prefix, float.Epsilon, 0, 0)));
            // The CCSpeed wrapper runs at rate 1, so the walk playback rate can be changed later
            // without rebuilding the animation.
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(this.CreateAnimation("Samurai", "Walk", prefix, 0.15f, 0, 3)), 1));

            // Each attack is split in two. Part 1 is frame 0 only, the wind-up pose held during
            // BeginAttack's pause. Part 2 plays frames 1 to 4 as the strike in BeginAttackPart2.
            animations.Add(ItemAnimations.Attack1Part1, this.CreateAnimation("Samurai", "Attack1", prefix, 0.075f, 0, 0));
            animations.Add(ItemAnimations.Attack1Part2, this.CreateAnimation("Samurai", "Attack1", prefix, 0.075f, 1, 4));
            animations.Add(ItemAnimations.Attack2Part1, this.CreateAnimation("Samurai", "Attack2", prefix, 0.075f, 0, 0));
            animations.Add(ItemAnimations.Attack2Part2, this.CreateAnimation("Samurai", "Attack2", prefix, 0.075f, 1, 4));
            animations.Add(ItemAnimations.Attack3Part1, this.CreateAnimation("Samurai", "Attack3", prefix, 0.075f, 0, 0));
            animations.Add(ItemAnimations.Attack3Part2, this.CreateAnimation("Samurai", "Attack3", prefix, 0.075f, 1, 4));

            animations.Add(ItemAnimations.Hit, this.CreateAnimation("Samurai", "Hit", prefix, 0.075f, 1, 0));
            animations.Add(ItemAnimations.Fall, this.CreateAnimation("Samurai", "Fall", prefix, 0.05f, 0, 4));
            animations.Add(ItemAnimations.Stand, this.CreateAnimation("Samurai", "Stand", prefix, 0.5f, 0, 0));

            // Only the Down table gets a JumpDown entry, so looking that key up by indexer in any
            // other direction's table would throw KeyNotFoundException.
            if (direction == ItemDirections.Down)
            {
                animations.Add(ItemAnimations.JumpDown, this.CreateAnimation("Samurai", "Jump", prefix, float.Epsilon, 0, 0));
            }
        }

        /// <summary>
        /// playerDistance is the vector to the player and becomes the strike's slide distance. If
        /// the player is already within half of SizeConstant, the strike is made in place instead.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            AttackData data = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
            if (playerDistance.Length <= General.SizeConstant / 2f)
            {
                data.TargetDistance = CCPoint.Zero;
            }

            //Is this gonna be a consecutive attack?
            if (!this.MyPowerAttackActive)
            {
                // A new choice is made only when no chain is running; mid-chain, ActionEnded has
                // already advanced MyNextAttack. A chain starts when the roll beats 25 -
                // DifficultyRatio * 25: at ratio 0 that means values 26 to 99 (74 of 100), at
                // ratio 1 values 1 to 99. Otherwise strike 1 or 2 is picked, so strike 3 appears
                // only inside a chain.
                Int32 onlyOneAttack = this.MyRandom.Next(100);
                if (onlyOneAttack > 25 - Settings.DifficultyRatio * 25)
                {
                    this.MyPowerAttackActive = true;
                    this.MyPowerAttackCount = 3;
                    this.MyNextAttack = 1;
                }
                else
                {
                    this.MyNextAttack = 1 + this.MyRandom.Next(2);
                }
            }

            // Every case runs the same wind-up: the part-1 pose, a 0.25 s pause, then
            // BeginAttackPart2 with the data. Only the stored AttackAnimation differs, and no case
            // matches a value outside 1 to 3.
            switch (this.MyNextAttack)
            {
                case 1:
                    this.RunAction(
                        new CCSequence(
                            (CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack1Part1],
                            new CCDelayTime(0.25f),
                            new CCCallFuncND(this.BeginAttackPart2, data)));
                    break;
                case 2:
                    data.AttackAnimation = ItemAnimations.Attack2Part1;
                    this.RunAction(
                        new CCSequence(
                            (CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack2Part1],
                            new CCDelayTime(0.25f),
                            new CCCallFuncND(this.BeginAttackPart2, data)));
                    break;
                case 3:
                    data.AttackAnimation = ItemAnimations.Attack3Part1;
                    this.RunAction(
                        new CCSequence(
                            (CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack3Part1],
                            new CCDelayTime(0.25f),
                            new CCCallFuncND(this.BeginAttackPart2, data)));
                    break;
            }

            if (Settings.PlaySound)
            {
                // The wind-up sound plays at once, alongside the pose.
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }
        }

        protected override void BeginAttackPart2(CCNode sender, Object data)
        {
            // The base handling runs before the slide and strike are set up.
            base.BeginAttackPart2(sender, data);

            AttackData attackData = (AttackData)data;
            float moveDuration = 0;

            if (attackData.TargetDistance != CCPoint.Zero)
            {
                // Slide speed is MoveSpeed scaled by 5 - DifficultyRatio / 2. With MoveSpeed 40
                // and ratio 0 that gives 200 units/s, so a 100-unit target takes 0.5 s. The slide
                // runs as its own action, in parallel with the strike sequence built below.
                moveDuration = attackData.TargetDistance.Length / (this.MoveSpeed * (5f - Settings.DifficultyRatio / 2f));
                this.RunAction(new CNEaseSineOut(new CNMoveBy(moveDuration, attackData.TargetDistance, this.LevelLayer, true)));
                // Setting this flag also makes the strike knock the target down, because the
                // fall-down flag computed next is true for any sliding strike and for strike 3.
                this.MyShouldCreateSlideShadow = true;
            }

            //override standard flag because boss attacks should be unblockable
            this.MyAttackCausesFallDown = this.MyShouldCreateSlideShadow || attackData.AttackAnimation == ItemAnimations.Attack3Part1;

            //create attack sequence
            List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();
            // Each branch queues a sound, the part-2 strike animation, then ActionEnded with the
            // finished attack's id; strike 3 uses a different swing sound.
            if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                actions.Add(new CNPlaySound("SwordSwing1", Settings.PlaySound));
                actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack1Part2]);
                actions.Add(new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack1));
            }
            else if (attackData.AttackAnimation == ItemAnimations.Attack2Part1)
            {
                actions.Add(new CNPlaySound("SwordSwing1", Settings.PlaySound));
                actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack2Part2]);
                actions.Add(new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack2));
            }
            else
            {
                actions.Add(new CNPlaySound("SwordSwing2", Settings.PlaySound));
                actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack3Part2]);
                actions.Add(new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack3));
            }

            //insert delay for move duration
            if (moveDuration > 0 && moveDuration > actions[0].Duration)
            {
                // When the slide outlasts the first action (the sound), a delay is inserted at
                // index 2, after the strike animation and before ActionEnded. This holds
                // ActionEnded back until the slide is over. For example, a 0.5 s slide with a
                // zero-length sound action adds a 0.5 s delay.
                actions.Insert(2, new CCDelayTime(moveDuration - actions[0].Duration));
            }

            this.RunAction(new CCSequence(actions.ToArray()));
        }

        /// <summary>
        /// Runs when a strike finishes and decides whether a power chain goes on.
        /// </summary>
        public override void ActionEnded(CCNode sender, Object data)
        {
            if (this.CurrentAction == EnemyActions.Attack)
            {
                //reset state
                this.MyShouldCreateSlideShadow = false;
                // Slide state is reset so a later strike that doesn't move neither drops
                // afterimages nor inherits the slide's fall-down effect.
                this.MyLastSlideShadowPosition = CCPoint.Zero;
            }

            // A chain continues only if the previous strike landed (HitItems not empty); a miss
            // ends it.
            if (this.CurrentAction == EnemyActions.Attack && this.HitItems.Count > 0)
            {
                if (this.MyPowerAttackActive && this.MyPowerAttackCount > 0)
                {
                    // Trace from a chain start (count 3, strike 1) with every hit landing: strikes
                    // 1, 2, 3 and 1 play while the count goes 3→2→1→0, and the fourth hit ends the
                    // chain. A chain is therefore up to four strikes. Base ActionEnded is skipped
                    // on this path, so the attack state stays in place between strikes.
                    this.MyPowerAttackCount--;
                    this.MyNextAttack++;

                    //start over
                    if (this.MyNextAttack > 3)
                    {
                        this.MyNextAttack = 1;
                    }

                    // A short 0.05 s gap comes before AttackItem is called to start the next
                    // strike.
                    CCDelayTime waitTime = new CCDelayTime(0.05f);
                    CCCallFunc callBack = new CCCallFunc(this.AttackItem);
                    this.RunAction(new CCSequence(waitTime, callBack));
                }
                else
                {
                    // Any ending other than a continued chain clears the power state before the
                    // base handling, so the next BeginAttack rolls afresh.
                    if (this.MyPowerAttackActive)
                    {
                        this.MyPowerAttackActive = false;
                    }

                    base.ActionEnded(sender, data);
                }
            }
            else
            {
                if (this.MyPowerAttackActive)
                {
                    this.MyPowerAttackActive = false;
                }

                base.ActionEnded(sender, data);
            }
        }

        /// <summary>
        /// Every ring number gets the same distance: three quarters of SizeConstant.
        /// </summary>
        public override float GetTargetRingDistance(Int32 ringNo)
        {
            return General.SizeConstant * 0.75f;
        }

        public override void UpdateAttackState(float time)
        {
            base.UpdateAttackState(time);

            // Afterimages are checked once per attack-state update, and only while a slide is
            // flagged.
            if (this.MyShouldCreateSlideShadow)
            {
                this.CheckAndCreateSlideShadow();
            }
        }

        private void CheckAndCreateSlideShadow()
        {
            // A new afterimage drops each time the sprite has moved more than half of SizeConstant
            // since the last one; the first check measures from the zero origin.
            if (this.MyShouldCreateSlideShadow && CCPoint.Distance(this.MyLastSlideShadowPosition, this.Position) > General.SizeConstant / 2f)
            {
                // The copy freezes the current frame, anchor, flips and position. It is
                // semi-transparent (96 of 255) and grey-tinted, and sits in the same parent at the
                // boss's z-order.
                CCSprite slideShadow = new CCSprite(this.DisplayFrame);
                slideShadow.AnchorPoint = this.AnchorPoint;
                slideShadow.FlipX = this.FlipX;
                slideShadow.FlipY = this.FlipY;
                slideShadow.Position = this.Position;
                slideShadow.Opacity = 96;
                slideShadow.Color = new CCColor3B(128, 128, 128);
                this.Parent.AddChild(slideShadow, this.ZOrder);

                CCFadeTo fadeAction = new CCFadeTo(0.25f, 0);
                CCTintTo tintAction = new CCTintTo(0.25f, 0, 0, 0);
                CCRemoveSelf selfRemove = new CCRemoveSelf(true);
                // The copy fades and darkens together over 0.25 s and then removes itself, so
                // afterimages need no other cleanup.
                CCSequence autoRemove = new CCSequence(new CCSpawn(fadeAction, tintAction), selfRemove);

                slideShadow.RunAction(autoRemove);
                this.MyLastSlideShadowPosition = this.Position;

                this.UpdateDust(1);
            }
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // Any Action command whose value begins with FirstEntry starts the intro and returns
            // true; every other command goes to the base class.
            if (command.Name == "Action" && command.Value.StartsWith("FirstEntry"))
            {
                this.RunFirstEntryAnimation();
                return true;
            }

            return base.ProcessSingleCommand(command);
        }

        private void RunFirstEntryAnimation()
        {
            // Three swings in strike order 1, 2, 3. Each has its sound and both animation parts
            // back to back with no wind-up pause, then a reset to the idle frame and a 0.25 s
            // pause.
            List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();
            actions.Add(new CNPlaySound("SwordSwing1", Settings.PlaySound));
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack1Part1]);
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack1Part2]);
            actions.Add(new CCCallFunc(this.IdleWithoutActionStop));
            actions.Add(new CCDelayTime(0.25f));

            actions.Add(new CNPlaySound("SwordSwing1", Settings.PlaySound));
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack2Part1]);
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack2Part2]);
            actions.Add(new CCCallFunc(this.IdleWithoutActionStop));
            actions.Add(new CCDelayTime(0.25f));

            actions.Add(new CNPlaySound("SwordSwing2", Settings.PlaySound));
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack3Part1]);
            actions.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack3Part2]);
            actions.Add(new CCCallFunc(this.IdleWithoutActionStop));
            actions.Add(new CCDelayTime(0.25f));

            // ProcessCommands is called only after the whole intro sequence has finished.
            actions.Add(new CCCallFunc(this.ProcessCommands));
            this.RunAction(new CCSequence(actions.ToArray()));
            
            // Boss state and 350 energy take effect at once, while the intro is still playing.
            this.BossState = MidBossState.Boss;
            this.Energy = 350;
        }

        private void IdleWithoutActionStop()
        {
            // Only the displayed frame is swapped; running actions, including the intro sequence
            // that calls this, keep going.
            this.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Samurai_Idle_Down_0.png");
        }

        public override Boolean CanJumpByHit()
        {
            return false;
        }

        public override void IdleItem(Boolean remoteRequest = false, ItemAnimations idleAnimation = ItemAnimations.Idle, Byte runTimes = 1)
        {
            // About one idle in five plays a roar: values 81 to 99 pass, 19 of 100. The sound-name
            // suffix is 1 or 2.
            if (Settings.PlaySound && CCRandom.Next(100) > 80)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("MidSamuraiRoar" + (1 + CCRandom.Next(2)));
            }

            base.IdleItem(remoteRequest, idleAnimation, runTimes);
        }

        protected override void AnimateHitEnded()
        {
            // The death cry plays when a hit animation ends with no energy left, before the base
            // handling.
            if (this.Energy <= 0 && Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("MidSamuraiDeath");
            }

            base.AnimateHitEnded();
        }
    }
}
