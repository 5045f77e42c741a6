/*
 * A mid-boss that picks one of several hammer attacks based on how far away the player is, and
 * performs a jump-in entry when given a command. BeginAttack chooses the attack and plays its
 * wind-up frames, then hands an AttackData to BeginAttackPart2 after a short delay.
 * BeginAttackPart2 moves the boss toward the target and plays the strike frames. The jump attack
 * goes on to JumpAttackLanded for the impact effect and the recovery frames. Each attack path
 * finishes with ActionEnded. The "FirstEntry" action command runs the same jump frames as a
 * scripted entry, switches the boss into its boss state and then resumes command processing.
 */
using System;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNHammerManSprite : CNLevelMidBossBase
    {
        protected CCFastRandom MyRandom;
        /// <summary>
        /// Attack number from 1 to 4 chosen in BeginAttack, where 4 is the jump attack.
        /// </summary>
        protected int MyNextAttack = 1;
        /// <summary>
        /// Only read here, where it makes an attack knock the player down.
        /// </summary>
        protected bool MyShouldCreateSlideShadow = false;
        protected bool MyPowerAttackActive = false;
        protected float MyPowerAttackCountDown = -1;
        protected int MyPowerAttackCount = 0;
        protected CCPoint MyLastSlideShadowPosition = CCPoint.Zero;

        public CNHammerManSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            this.InitHammerMan();
        }

        private void InitHammerMan()
        {
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache
                   .SpriteFrameByName("HammerBoss_Walk_Right_0.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0);
  
            // Animations are built for these five directions only.
            this.CreateDirectionAnimations(this.MyUpAnimations, ItemDirections.Up);
            this.CreateDirectionAnimations(this.MyUpRightAnimations, ItemDirections.UpRight);
            this.CreateDirectionAnimations(this.MyRightAnimations, ItemDirections.Right);
            this.CreateDirectionAnimations(this.MyDownRightAnimations, ItemDirections.DownRight);
            this.CreateDirectionAnimations(this.MyDownAnimations, ItemDirections.Down);

            this.Energy = 250;
            this.MoveSpeed = 40f;
            this.CurrentAction = EnemyActions.Idle;

            this.MyAnchorDiff = new CCPoint(0, 12f);
            // Random source used for choosing between close-range attacks.
            this.MyRandom = new CCFastRandom((int)General.GetRandomSeed());

            this.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_2.png");
        }

        protected override void CreateDirectionAnimations(System.Collections.Generic.Dictionary<ItemAnimations,
            CCAction> animations, ItemDirections direction)
        {
            string dirString = GetDirectionPrefix(direction, true);
            // Idle plays frames 0 to 3 and then 3 back to 0, so the repeat loops without a jump
            // between frames.
            CCSequence seqTemp = new CCSequence(
                this.CreateAnimation("HammerBoss", "Idle", dirString, 0.1f, 0, 3),
                this.CreateAnimation("HammerBoss", "Idle", dirString, 0.1f, 3, 0)
            );
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(seqTemp));

            animations.Add(ItemAnimations.Block,
                new CCRepeatForever(this.CreateAnimation("HammerBoss", "Block", dirString, float.Epsilon, 0, 0)));
            // Walk is wrapped in CCSpeed at rate 1, which lets its playback speed be changed
            // without rebuilding the animation.
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(
                this.CreateAnimation("HammerBoss", "Walk", dirString, 0.15f, 0, 3)), 1f));
            animations.Add(ItemAnimations.Attack1Part1, this.CreateAnimation("HammerBoss", "Attack1", dirString,
                0.075f, 0, 1));
            animations.Add(ItemAnimations.Attack1Part2, this.CreateAnimation("HammerBoss", "Attack1", dirString,
                0.075f, 2, 5));
            animations.Add(ItemAnimations.Attack2Part1, this.CreateAnimation("HammerBoss", "Attack2", dirString, 0.075f, 0, 1));
            animations.Add(ItemAnimations.Attack2Part2, this.CreateAnimation("HammerBoss", "Attack2", dirString, 0.075f, 2, 5));
            animations.Add(ItemAnimations.Attack3Part1, this.CreateAnimation("HammerBoss", "Attack3", dirString, 0.075f, 0, 1));
            animations.Add(ItemAnimations.Attack3Part2, this.CreateAnimation("HammerBoss", "Attack3", dirString, 0.075f, 2, 5));
            animations.Add(ItemAnimations.Attack4Part1, this.CreateAnimation("HammerBoss", "JumpAttack", dirString, 0.075f, 0, 1));
            animations.Add(ItemAnimations.Attack4Part2, this.CreateAnimation("HammerBoss", "JumpAttack", dirString, 0.075f, 2, 4));
            // A frame time of 0.3 holds the landing pose longer than the other jump frames.
            animations.Add(ItemAnimations.Attack4Part3, this.CreateAnimation("HammerBoss", "JumpAttack", dirString, 0.3f, 5, 5));
            animations.Add(ItemAnimations.Attack4Part4, this.CreateAnimation("HammerBoss", "JumpAttack", dirString, 0.075f, 6, 6));
            animations.Add(ItemAnimations.Hit, this.CreateAnimation("HammerBoss", "Hit", dirString, 0.075f, 1, 0));
            animations.Add(ItemAnimations.Fall, this.CreateAnimation("HammerBoss", "Fall", dirString, 0.05f, 0, 4));
            animations.Add(ItemAnimations.Stand, this.CreateAnimation("HammerBoss", "Stand", dirString, 0.5f, 0, 0));
            // The jump-down pose exists only for the Down direction.
            if (direction == ItemDirections.Down)
                animations.Add(ItemAnimations.JumpDown, this.CreateAnimation("HammerBoss", "Jump", dirString, float.Epsilon, 0, 0));
        }

        protected override void BeginAttack(CCPoint playerDistance)
        {
            // Attack 1 is the default. When MyNextAttack comes out as 1, the switch below leaves
            // this animation unchanged.
            AttackData data = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
            // Beyond 1.5 size units the jump attack is used, which also matches the target ring
            // distance returned by GetTargetRingDistance.
            if (playerDistance.Length > General.SizeConstant * 1.5f)
                this.MyNextAttack = 4;
            else
            {
                if (playerDistance.Length > General.SizeConstant / 2f)
                    this.MyNextAttack = 1 + this.MyRandom.Next(2);
                else
                {
                    // Within half a size unit the target distance is cleared, so BeginAttackPart2
                    // attacks in place without moving.
                    data.TargetDistance = CCPoint.Zero;
                    this.MyNextAttack = 1 + this.MyRandom.Next(2);
                }
            }
            switch (this.MyNextAttack)
            {
                case 2:
                    data.AttackAnimation = ItemAnimations.Attack2Part1;
                    break;
                case 3:
                    data.AttackAnimation = ItemAnimations.Attack3Part1;
                    break;
                case 4:
                    data.AttackAnimation = ItemAnimations.Attack4Part1;
                    break;
            }

            // Plays the wind-up frames, waits 0.25 s, and only then starts the strike with the
            // same AttackData.
            this.RunAction(new CCSequence((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[data.AttackAnimation],
                new CCDelayTime(0.25f),
                new CCCallFuncND(this.BeginAttackPart2, data)));
            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
        }

        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);
            AttackData data2 = (AttackData)data;
            float num = 0f;
            if (data2.TargetDistance != CCPoint.Zero)
            {
                // Move time is distance divided by a speed that falls as difficulty rises. For
                // example, 60 units with MoveSpeed 40 and DifficultyRatio 2 gives 60 / (40 × 4) =
                // 0.375 s.
                num = data2.TargetDistance.Length / (this.MoveSpeed *
                    (5f - Settings.DifficultyRatio / 2f));
                CNMoveBy action = new CNMoveBy(num, data2.TargetDistance, this.LevelLayer, true);
                // Ground attacks slide with a sine ease-out. The jump attack adds an arc a quarter
                // of the sprite's height tall and moves linearly.
                if (data2.AttackAnimation != ItemAnimations.Attack4Part1)
                    this.RunAction(new CNEaseSineOut(action));
                else
                {
                    this.JumpEnemy(num, this.ContentSize.Height / 4f);
                    RunAction(action);
                }
            }

            // Attack 3 always knocks the player down, and the other attacks do so only while the
            // slide-shadow flag is set.
            this.MyAttackCausesFallDown = this.MyShouldCreateSlideShadow || data2.AttackAnimation == ItemAnimations.Attack3Part1;

            System.Collections.Generic.List<CCFiniteTimeAction> list =
                new System.Collections.Generic.List<CCFiniteTimeAction>();
            if (data2.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack1Part2]);
                list.Add(new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack1));
            }
            else if (data2.AttackAnimation == ItemAnimations.Attack2Part1)
            {
                list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack2Part2]);
                list.Add(new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack2));
            }
            else if (data2.AttackAnimation == ItemAnimations.Attack3Part1)
            {
                list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack3Part2]);
                list.Add(new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack3));
            }
            else
            {
                // Any attack other than 1 to 3, meaning the jump, goes on to JumpAttackLanded
                // instead of ending right away.
                list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack4Part2]);
                list.Add(new CCCallFunc(this.JumpAttackLanded));
            }
            if (Settings.PlaySound)
            {
                if (data2.AttackAnimation == ItemAnimations.Attack4Part1)
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("HammerManRoar1");
                else
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("HammerManRoar2");
            }
            // When the move outlasts the strike animation, a delay after that animation keeps
            // ActionEnded or the landing from running before the boss arrives. For example, a
            // 0.375 s move with a 0.3 s animation inserts 0.075 s.
            if ((num > 0f) && (num > list[0].Duration))
                list.Insert(1, new CCDelayTime(num - list[0].Duration));
            this.RunAction(new CCSequence(list.ToArray()));
        }

        private void JumpAttackLanded()
        {
            // The impact effect and the ground sound come first, then the hold and recovery
            // frames, and ActionEnded is reported last.
            this.ShowImpactAnimation();
            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("RockBumpGround");
            var animate = (CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack4Part3];
            var animatedelay = (CCAnimate)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Attack4Part4];
            this.RunAction(new CCSequence(animate, animatedelay,
                new CCCallFuncND(this.ActionEnded, ItemAnimations.Attack4)));
        }

        private void ShowImpactAnimation()
        {
            // The effect starts from the sprite's anchor offset and moves toward the hammer's side
            // for each direction. Facing Right, (0,12) + (12,8) gives (12,20).
            CCPoint textureOffset = this.MyAnchorDiff;
            switch (this.Direction)
            {
                case ItemDirections.Down:
                    textureOffset += new CCPoint(0, -2f);
                    break;
                case ItemDirections.DownLeft:
                    textureOffset += new CCPoint(-12, -2f);
                    break;
                case ItemDirections.DownRight:
                    textureOffset += new CCPoint(12, -2f);
                    break;
                case ItemDirections.Left:
                    textureOffset += new CCPoint(-12, 8f);
                    break;
                case ItemDirections.Right:
                    textureOffset += new CCPoint(12, 8f);
                    break;
                case ItemDirections.Up:
                    textureOffset += new CCPoint(0, 20f);
                    break;
                case ItemDirections.UpLeft:
                    textureOffset += new CCPoint(-12, 20f);
                    break;
                case ItemDirections.UpRight:
                    textureOffset += new CCPoint(12f, 20f);
                    break;
            }
            CCSprite impactSprite = new CCSprite(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HammerBoss_JumpImpact_0.png"));
            impactSprite.Position = this.RealPosition + textureOffset;
            // The impact sprite is added to the boss's parent with a z-order taken from its own Y,
            // and it removes itself when its animation ends.
            this.Parent.AddChild(impactSprite, General.ZOrderStart - (int)impactSprite.Position.Y);
            CCAnimate animate = this.CreateAnimation("HammerBoss_JumpImpact", 0.075f, 0, 3);
            CCRemoveSelf removeAction = new CCRemoveSelf();
            impactSprite.RunAction(new CCSequence(animate, removeAction));
        }

        public override float GetTargetRingDistance(int ringNo)
        {
            // Every ring uses the same distance, the same threshold that triggers the jump attack.
            return General.SizeConstant * 1.5f;
        }

        public override bool CanJumpByHit()
        {
            return false;
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // Any "Action" value that begins with "FirstEntry" starts the entry sequence and
            // counts as handled.
            if ((command.Name == "Action") && command.Value.StartsWith("FirstEntry"))
            {
                this.RunFirstEntryAnimation();
                return true;
            }
            else
                return base.ProcessSingleCommand(command);
        }

        private void RunFirstEntryAnimation()
        {
            System.Collections.Generic.List<CCFiniteTimeAction> list = new System.Collections.Generic.List<CCFiniteTimeAction>();
            list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack4Part1]);
            list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack4Part2]);
            // The sounds and the impact effect run at the moment the jump lands, between the
            // strike frames and the held landing frames.
            list.Add(new CNPlaySound("RockBumpGround", Settings.PlaySound));
            list.Add(new CNPlaySound("HammerManRoar1", Settings.PlaySound));
            list.Add(new CCCallFunc(this.ShowImpactAnimation));
            list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack4Part3]);
            list.Add((CCAnimate)this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Attack4Part4]);
            list.Add(new CCCallFunc(this.IdleWithoutActionStop));
            list.Add(new CCDelayTime(0.25f));
            // Command processing resumes only after the entry sequence and a 0.25 s pause, so
            // later commands wait for the landing.
            list.Add(new CCCallFunc(this.ProcessCommands));
            CCSequence action = new CCSequence(list.ToArray());
            this.RunAction(action);
            // The boss state and raised energy take effect as soon as the entry starts, before its
            // animation finishes.
            this.BossState = MidBossState.Boss;
            this.Energy = 350;
        }

        private void IdleWithoutActionStop()
        {
            // Sets the idle frame directly without stopping any action, so the entry sequence that
            // calls this keeps running to its delay and ProcessCommands.
            this.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HammerBoss_Idle_Right_0.png");
        }

        protected override void AnimateHitEnded()
        {
            // The death roar plays only when this hit left no energy, and it plays before the base
            // handling runs.
            if (this.Energy <= 0)
            {
                if (Settings.PlaySound)
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("HammerManDeath");
            }
            base.AnimateHitEnded();
        }
    }
}
