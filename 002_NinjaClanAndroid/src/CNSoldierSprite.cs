/*
 * Builds and drives a soldier enemy whose sprite frames, attack timing and extra horse animations
 * depend on its soldier number. Construction fills one animation dictionary per direction from
 * frame names like "Soldier3_Walk_Right_0.png", and the attack, guard and idle code later look
 * animations up in those dictionaries by ItemAnimations key. Attacks run in two phases linked by
 * CCCallFuncND: a long lunge when the player is farther than half of General.SizeConstant,
 * otherwise a short strike. A "Guard" command pauses the soldier until a player enters its range,
 * then it points, wakes the other paused enemies and stands sitting ones up. Collision shapes map
 * soldier numbers 3 to 8 onto Soldier1's shape keys.
 */
#pragma warning disable CS0618 // Type or member is obsolete
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using CocosDenshion;
using Cocos2D;
using Microsoft.Xna.Framework;

#endregion

namespace SyteVik
{
    /// <summary>
    /// Enemy sprite whose look and attack timing are chosen by SoldierNo; movement, command queues
    /// and multiplayer sync come from CNEnemySpriteBase.
    /// </summary>
    public class CNSoldierSprite : CNEnemySpriteBase
    {
        #region Properties

        /// <summary>
        /// Selects the "Soldier{n}" frame prefix; odd numbers also get horse animations, a shorter
        /// first attack phase and the "PunchHit2" hit sound.
        /// </summary>
        public int SoldierNo { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="levelLayer">Reference to the level layer.</param>
        public CNSoldierSprite(int soldierNo, CNLevel levelLayer)
            : base(levelLayer)
        {
            // Must be set before InitSoldier, because every frame name and animation choice built
            // there reads SoldierNo.
            SoldierNo = soldierNo;
            InitSoldier();
        }

        /// <summary>
        ///     Initializes this soldier sprite.
        /// </summary>
        private void InitSoldier()
        {
            // The starting frame for soldier 3 is "Soldier3_Walk_Right_0.png", so that frame must
            // exist in the shared cache before construction.
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Soldier" + SoldierNo + "_Walk_Right_0.png"));
            IsAntialiased = false;
            // Bottom-centre anchor, so Position marks the soldier's feet rather than the middle of
            // the frame.
            AnchorPoint = new CCPoint(0.5f, 0f);
            // Only these five directions get dictionaries here; UpdateGuardState pairs Direction
            // Left with FlipX = true.
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);
            Energy = 100;
            CurrentAction = EnemyActions.Idle;
            MyAnchorDiff = new CCPoint(0, 6);

            // Different sword sounds for every others.
            if (SoldierNo % 2 == 1)
                MyHitSound = "PunchHit2";
        }

        /// <summary>
        ///     Creates enemy specific animation list for a given direction.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            // The same prefix is passed to every CreateAnimation call below, so all entries in one
            // dictionary share one direction.
            var directionPrefix = GetDirectionPrefix(direction, true);
            // A single frame (0 to 0) shown for float.Epsilon, used as a still pose rather than a
            // moving animation.
            animations.Add(ItemAnimations.Sleep, CreateAnimation("Soldier" + SoldierNo, "Walk", directionPrefix, float.Epsilon, 0, 0));
            // Four frames at 0.1 s give a 0.4 s loop, and the CCSpeed wrapper lets the walking
            // rate change without rebuilding it.
            animations.Add(ItemAnimations.Move, new CCSpeed(new CCRepeatForever(CreateAnimation("Soldier" + SoldierNo, "Walk", directionPrefix, 0.1f, 0, 3)), 1f));
            // Soldiers 1, 3, 5 and 7 split Attack1 into frames 0-1 and 2-3 at 0.075 s each. Every
            // other number holds frame 0 for 0.15 s, then plays frames 1-4. Attack2 is the same
            // for all of them.
            switch (SoldierNo)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                    animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Soldier" + SoldierNo, "Attack1", directionPrefix, 0.075f, 0, 1));
                    animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Soldier" + SoldierNo, "Attack1", directionPrefix, 0.075f, 2, 3));
                    animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("Soldier" + SoldierNo, "Attack2", directionPrefix, 0.15f, 0, 0));
                    animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("Soldier" + SoldierNo, "Attack2", directionPrefix, 0.075f, 1, 4));
                    break;
                default:
                    animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Soldier" + SoldierNo, "Attack1", directionPrefix, 0.15f, 0, 0));
                    animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Soldier" + SoldierNo, "Attack1", directionPrefix, 0.075f, 1, 4));
                    animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("Soldier" + SoldierNo, "Attack2", directionPrefix, 0.15f, 0, 0));
                    animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("Soldier" + SoldierNo, "Attack2", directionPrefix, 0.075f, 1, 4));
                    break;
            }
            animations.Add(ItemAnimations.Hurt, CreateAnimation("Soldier" + SoldierNo, "Hit", directionPrefix, 0.15f, 0, 0));
            // Six fall frames at 0.05 s, about 0.3 s in total.
            animations.Add(ItemAnimations.Hurt2, CreateAnimation("Soldier" + SoldierNo, "Fall", directionPrefix, 0.05f, 0, 5));
            animations.Add(ItemAnimations.Idle, CreateAnimation("Soldier" + SoldierNo, "Stand", directionPrefix, 0.5f, 0, 0));
            animations.Add(ItemAnimations.Point, CreateAnimation("Soldier" + SoldierNo, "Point", directionPrefix, 0.15f, 0, 3));
            animations.Add(ItemAnimations.Rejoice, CreateAnimation("Soldier" + SoldierNo, "Rejoice", directionPrefix, 0.15f, 0, 3));
            // Tumble and Lie exist only in the Right dictionary, so lookups of GroundPunch or Sit
            // must use the Right-based list.
            if (direction == ItemDirections.Right)
            {
                animations.Add(ItemAnimations.GroundPunch, CreateAnimation("Soldier" + SoldierNo, "Tumble", directionPrefix, 0.05f, 0, 3));
                animations.Add(ItemAnimations.Sit, CreateAnimation("Soldier" + SoldierNo, "Lie", directionPrefix, float.Epsilon, 0, 0));
            }
            if (direction == ItemDirections.Up)
            {
                // ClimbDown reuses the Climb frames with start 3 and end 0, the reverse order of
                // Climb.
                animations.Add(ItemAnimations.Climb, new CCSpeed(new CCRepeatForever(CreateAnimation("Soldier" + SoldierNo, "Climb", directionPrefix, 0.15f, 0, 3)), 1f));
                animations.Add(ItemAnimations.ClimbDown, new CCSpeed(new CCRepeatForever(CreateAnimation("Soldier" + SoldierNo, "Climb", directionPrefix, 0.15f, 3, 0)), 1f));
            }
            if (direction == ItemDirections.Down)
            {
                animations.Add(ItemAnimations.Jump, CreateAnimation("Soldier" + SoldierNo, "Jump", directionPrefix, float.Epsilon, 0, 0));
                // Uses the CreateAnimation overload without a direction prefix: one eight-frame
                // counter loop (frames 0 to 7) stored only under Down.
                animations.Add(ItemAnimations.GroundPunchCounter, new CCSpeed(new CCRepeatForever(CreateAnimation("Soldier" + SoldierNo + "_GroundPunch_Counter", 0.05f, 0, 7)), 1f));
            }
            // AfterGroundPunchCounter exists only for Up, Right and Down; a lookup in UpRight or
            // DownRight has no such key.
            if (direction == ItemDirections.Up || direction == ItemDirections.Right || direction == ItemDirections.Down)
                animations.Add(ItemAnimations.AfterGroundPunchCounter, CreateAnimation("Soldier" + SoldierNo, "Sit", directionPrefix, float.Epsilon, 0, 0));

            // Horse soldiers have extra animations.
            if (SoldierNo%2 == 1)
            {
                // These names add a "HorseSoldier_" prefix to the soldier name, e.g.
                // "HorseSoldier_Soldier3", so the horse frames are separate per soldier.
                animations.Add(ItemAnimations.HorseIdle, new CCRepeatForever(CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "Idle", directionPrefix, 0.1f, 0, 3)));
                animations.Add(ItemAnimations.HorseRun, new CCSpeed(new CCRepeatForever(CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "Run", directionPrefix, 0.1f, 0, 3)), 1f));
                animations.Add(ItemAnimations.HorseAttack3Part1, CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "RearUp", directionPrefix, 0.15f, 0, 3));
                // Rears up on this soldier's frames 0-2, prances, then lowers through frames 2-0.
                // The prance and lowering parts use the shared "HorseSoldier_Soldier" frames
                // without a number.
                animations.Add(ItemAnimations.HorseAttack3Part2, new CCSequence(CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "RearUp", directionPrefix, 0.15f, 0, 2),
                                                                                CreateAnimation("HorseSoldier_Soldier", "Prance", directionPrefix, 0.15f, 0, 3),
                                                                                CreateAnimation("HorseSoldier_Soldier", "RearUp", directionPrefix, 0.15f, 2, 0)));
                animations.Add(ItemAnimations.HorseHurt, CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "Hit", directionPrefix, 0.05f, 0, 3));
                animations.Add(ItemAnimations.HorseHurt2, CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "Fall", directionPrefix, 0.05f, 0, 1));
                // Rear up and back down, both from the shared unnumbered horse frames.
                animations.Add(ItemAnimations.HorseAttack1Part1, new CCSequence(CreateAnimation("HorseSoldier_Soldier", "RearUp", directionPrefix, 0.15f, 0, 2),
                                                                                CreateAnimation("HorseSoldier_Soldier", "RearUp", directionPrefix, 0.15f, 2, 0)));
                animations.Add(ItemAnimations.HorseAttack2Part1, CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "Attack", directionPrefix, 0.075f, 0, 0));
                animations.Add(ItemAnimations.HorseAttack2Part2, CreateAnimation("HorseSoldier_Soldier" + SoldierNo, "Attack", directionPrefix, 0.075f, 1, 3));
            }
        }

        /// <summary>
        ///     Do the soldier attack.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            // Beyond half of SizeConstant the soldier lunges with Attack1; nearer, it strikes in
            // place with Attack2.
            if (playerDistance.Length > General.SizeConstant/2f)
            {
                // Clamps the lunge to at most SizeConstant while keeping its direction; a vector
                // of length 2S becomes length S.
                if (playerDistance.Length > General.SizeConstant)
                    playerDistance = playerDistance/playerDistance.Length*General.SizeConstant;
                // Overshoots by 10%. A clamped vector d becomes 1.1d, and that value is stored as
                // the part-two target.
                playerDistance = playerDistance + (playerDistance/10f);
                var attackData = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
                // Wind-up step backwards by a tenth of the lunge (-0.11d) over 0.4 s, running
                // alongside the Attack1Part1 animation.
                RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance/10f, LevelLayer, true)));
                // After Attack1Part1 and a 0.25 s pause, BeginAttackPart2 gets attackData and
                // finishes the lunge.
                RunAction(new CCSequence((CCAnimate) GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1], new CCDelayTime(0.25f),
                                         new CCCallFuncND(BeginAttackPart2, attackData)));
            }
            else
            {
                // No movement for the close strike, so the target distance is CCPoint.Zero and the
                // hold before part two is longer (0.425 s).
                var attackData = new AttackData(ItemAnimations.Attack2Part1, CCPoint.Zero);
                RunAction(new CCSequence((CCAnimate) GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1], new CCDelayTime(0.425f),
                                         new CCCallFuncND(BeginAttackPart2, attackData)));
            }

            // Play sound.
            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
        }

        /// <summary>
        ///     Part 2 of the soldier attack has started.
        /// </summary>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            // Base behaviour runs first, before this class starts its own part-two actions.
            base.BeginAttackPart2(sender, data);

            // data is always the AttackData built in BeginAttack, and its AttackAnimation tells
            // which attack is running.
            var attackData = (AttackData) data;
            if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                // Moves forward by the stored 1.1d over 0.5 s. With the earlier 0.11d step back,
                // the net move is 0.99d, ending just short of where the lunge aimed.
                RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, attackData.TargetDistance, LevelLayer, true)));
                // ActionEnded gets the Attack1 key, not the part key, after a further 0.35 s
                // pause.
                RunAction(new CCSequence((CCAnimate) GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2], new CCDelayTime(0.35f),
                                         new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
            }
            else
                RunAction(new CCSequence((CCAnimate) GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2], new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
        }

        /// <summary>
        ///     Processes a single command from starting point.
        /// </summary>
        /// <param name="command">Command to be processed.</param>
        /// <returns>Returns true if the command was processed, otherwise false.</returns>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // Start guarding action.
            if (command.Name == "Action" && command.Value.StartsWith("Guard"))
            {
                // Expects a value of the form "Guard,<range>", e.g. "Guard,120.5", and needs a
                // second comma-separated field.
                var wait = command.Value.Split(',');
                // Invariant culture makes "120.5" parse the same on devices whose locale uses a
                // decimal comma.
                CreateGuardAction(Convert.ToSingle(wait[1], CultureInfo.InvariantCulture));
                return true;
            }

            // Every command other than a guard action falls through to the base handler.
            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        ///     Creates a guard action.
        /// </summary>
        private void CreateGuardAction(float guardRange)
        {
            // The guard stays paused but visible and idle until UpdateGuardState finds a player in
            // range.
            Paused = true;
            Visible = true;
            CurrentAction = EnemyActions.Idle;
            MyGuardRange = guardRange;
            // Runs UpdateGuardState every frame until it unschedules itself.
            Schedule(UpdateGuardState);
        }

        /// <summary>
        ///     Updates the guard state.
        /// </summary>
        /// <param name="dt">Time Delta.</param>
        private void UpdateGuardState(float dt)
        {
            // Checks players in AI.Players order; the first one found in range decides the
            // reaction and the loop breaks.
            foreach (var player in AI.Players)
            {
                // The range test is inclusive and uses straight-line distance between RealPosition
                // values, the same units as MyGuardRange.
                if (CCPoint.Distance(player.RealPosition, RealPosition) <= MyGuardRange)
                {
                    // Faces the player horizontally only; a player directly above still counts as
                    // the Right side.
                    if (player.PositionX < PositionX)
                    {
                        Direction = ItemDirections.Left;
                        FlipX = true;
                    }
                    else
                    {
                        Direction = ItemDirections.Right;
                        FlipX = false;
                    }
                    // Unscheduled before reacting, so the alert happens once per guard action.
                    Unschedule(UpdateGuardState);
                    if (IsSittingOrLaying())
                    {
                        // A sitting or lying guard first plays Stand, and only then does the
                        // CCCallFunc start the pointing routine.
                        var finiteTimeAction = (CCFiniteTimeAction) GetActionListFromDirection(Direction)[ItemAnimations.Stand];
                        var callFunc = new CCCallFunc(RunPointPlayerAction);
                        var sequence = new CCSequence(finiteTimeAction, callFunc);
                        RunAction(sequence);
                        // Step(0) advances the new sequence at once, so its first frame shows this
                        // tick instead of the next.
                        sequence.Step(0);
                    }
                    else
                        RunPointPlayerAction();
                    // Commands queued behind the guard command start only after the guard has been
                    // triggered.
                    if (Commands.Count > 0)
                        ProcessCommands();
                    break;
                }
            }
        }

        /// <summary>
        ///     Runs the point player soldier action.
        /// </summary>
        private void RunPointPlayerAction()
        {
            // The sequence plays the sound, points, unpauses the other enemies, points again, then
            // runs CNPause(false) and reports ActionEnded with Point.
            var playSound = new CNPlaySound("SoldierPoint", Settings.PlaySound);
            // Taken from the Right list, since Point is drawn facing right; the FlipX set in
            // UpdateGuardState mirrors it for left.
            var animation = (CCAnimate) GetActionListFromDirection(ItemDirections.Right)[ItemAnimations.Point];
            var resumeEnemies = new CCCallFunc(UnPauseEnemies);
            var animationAgain = (CCAnimate)GetActionListFromDirection(ItemDirections.Right)[ItemAnimations.Point];
            var pauseSoldier = new CNPause(false);
            var notifyDone = new CCCallFuncND(ActionEnded, ItemAnimations.Point);
            var sequence = new CCSequence(playSound, animation, resumeEnemies, animationAgain, pauseSoldier, notifyDone);
            RunAction(sequence);
            CreateSpeechBubble(BubbleIcons.Skull);
            // Puts the bubble a quarter of the width in from the side being faced, at three
            // quarters of the height. With a width of 40 it sits at x = 30 when flipped and x = 10
            // otherwise.
            MyBubbleSprite.Position = new CCPoint(FlipX ? (ContentSize.Width*3f/4f) : (ContentSize.Width/4f), (ContentSize.Height*3f/4f));
            MyBubbleSprite.FlipX = !FlipX;
            // Starts invisible at scale 0. It grows to full size in 0.1 s, stays 1 s, shrinks in
            // 0.1 s, and is then removed by CleanSpeechBubble, about 1.2 s in all.
            MyBubbleSprite.Scale = 0;
            AddChild(MyBubbleSprite);
            var scale = new CCScaleTo(0.1f, 1f);
            var delay = new CCDelayTime(1f);
            var descale = new CCScaleTo(0.1f, 0);
            var clean = new CCCallFunc(CleanSpeechBubble);
            var performance = new CCSequence(scale, delay, descale, clean);
            MyBubbleSprite.RunAction(performance);
            // One generator serves the whole loop, so each woken enemy gets its own random delay.
            var random = new CCFastRandom((int)General.GetRandomSeed());
            foreach (var soldier in AI.Members)
            {
                if (soldier is EnemyAIBase)
                {
                    // Alert all waiting enemies when point player soldier appears.
                    foreach (CNEnemySpriteBase mSoldier in soldier.Members)
                    {
                        // Only paused, visible members of enemy AIs are affected, the same filter
                        // UnPauseEnemies uses later.
                        if (mSoldier != this && mSoldier.Paused && mSoldier.Visible)
                        {
                            // Turns them the same way this soldier faces.
                            mSoldier.SetDirection(Direction);
                            if (mSoldier.IsSittingOrLaying())
                            {
                                mSoldier.StopAllActions();
                                // A delay between zero and the point animation's duration, so
                                // sleeping enemies get up at staggered times.
                                var delayAction = new CCDelayTime((float) random.NextDouble()*animation.Duration);
                                var idleAnimation = (CCFiniteTimeAction) mSoldier.GetActionListFromDirection(Direction)[ItemAnimations.Stand];
                                mSoldier.RunAction(new CCSequence(delayAction, idleAnimation));
                                mSoldier.HideSpeechBubble();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unpause all the other enemies.
        /// </summary>
        private void UnPauseEnemies()
        {
            // Runs between the two point animations. Other enemies resume while this soldier is
            // still pointing, and this soldier itself is not changed here.
            foreach (var soldier in AI.Members)
            {
                if (soldier is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase mSoldier in soldier.Members)
                    {
                        // Same filter as the alert loop, so an enemy hidden at alert time stays
                        // paused.
                        if (mSoldier != this && mSoldier.Paused && mSoldier.Visible)
                            mSoldier.Paused = false;
                    }
                }
            }
        }

        /// <summary>
        ///     Idles the item.
        /// </summary>
        /// <param name="remoteRequest">If set to <c>true</c> remote request.</param>
        public override void IdleItem(bool remoteRequest = false, ItemAnimations idleAnimation = ItemAnimations.Idle, byte runTimes = 1)
        {
            // Seeded freshly on each call; the random choices below matter only on the AI-deciding
            // side.
            var random = new CCFastRandom((int)General.GetRandomSeed());
            // Clears any running attack or movement before the idle pose is chosen.
            StopAllActions();

            // Stop and look at target player.
            var playerDirection = TargetPlayer != null ? GetDirectionFromRatio(TargetPlayer.RealPosition.X - RealPosition.X, TargetPlayer.RealPosition.Y - RealPosition.Y) : Direction;
            // Faces the target player in eight-way terms from the dx and dy of their positions;
            // with no target the current direction is kept.
            Direction = playerDirection;

            // Determine special idle behavior.
            bool changePauseTimer = false;
            byte times = 1;
            ItemAnimations idle = ItemAnimations.Idle;
            // Remote requests replay the animation and repeat count chosen by the deciding peer,
            // without rolling the random numbers again.
            if (remoteRequest)
            {
                idle = idleAnimation;
                times = runTimes;
                if (idle != ItemAnimations.Idle)
                    changePauseTimer = true;
            }
            else if (Settings.IsAIDecider() && TargetPlayer != null)
            {
                // Only the AI decider with a target rolls for special idles, and what the target
                // is doing changes the odds.
                switch (TargetPlayer.CurrentPlayerAction)
                {
                    case PlayerActions.ShowOff1:
                    case PlayerActions.ShowOff2:
                    case PlayerActions.ShowOff3:
                        // If Next(100) yields 0 to 99, only 96 to 99 pass, about a 4% chance to
                        // laugh at a showing-off player.
                        if (random.Next(100) > 95)
                        {
                            idle = ItemAnimations.Rejoice;
                            changePauseTimer = true;
                            // A second roll above 50 (51 to 99) repeats the animation twice,
                            // otherwise once.
                            times = random.Next(100) > 50 ? (byte) 2 : (byte) 1;
                            if (Settings.PlaySound)
                                CCSimpleAudioEngine.SharedEngine.PlayEffect("SoldierLaugh");
                        }
                        break;

                    default:
                        // Only 99 passes, about a 1% chance to point at a player doing anything
                        // else.
                        if (random.Next(100) > 98)
                        {
                            idle = ItemAnimations.Point;
                            changePauseTimer = true;
                            times = random.Next(100) > 50 ? (byte) 2 : (byte) 1;
                            if (Settings.PlaySound)
                                CCSimpleAudioEngine.SharedEngine.PlayEffect("SoldierPoint");
                        }
                        break;
                }
            }

            // Create idle animation.
            var idleAction = (CCAnimate) GetActionListFromDirection(playerDirection, true)[idle];
            // Plain Idle runs alone. A special animation runs once or times-fold, then settles on
            // the Idle pose taken from the list with the false flag.
            if (idle == ItemAnimations.Idle)
                RunAction(idleAction);
            else if (times == 1)
                RunAction(new CCSequence(idleAction, (CCAnimate) GetActionListFromDirection(playerDirection, false)[ItemAnimations.Idle]));
            else
                RunAction(new CCSequence(new CCRepeat(idleAction, times), (CCAnimate) GetActionListFromDirection(playerDirection, false)[ItemAnimations.Idle]));
            // Blocks the next action for the whole special animation. A Rejoice of four 0.15 s
            // frames is 0.6 s, so doubled it gives 1.2 s.
            if (changePauseTimer)
                ActionPauseTimer = idleAction.Duration*times;
            // Marked Idle even while Rejoice or Point is playing; ActionPauseTimer is what holds
            // the soldier.
            CurrentAction = EnemyActions.Idle;

            // Only the deciding peer in networked play sends its choice. The fields match
            // IdleItem's idleAnimation, runTimes and pause-timer values.
            if (Settings.IsAIDecider() && !Settings.IsLocalPlay())
            {
                MultiplayerData.Add(MultiplayerAttributes.IdleAnimation, (int)idle);
                MultiplayerData.Add(MultiplayerAttributes.IdleRunTimes, times);
                if (changePauseTimer)
                    MultiplayerData.Add(MultiplayerAttributes.ActionPauseTimer, ActionPauseTimer);
                // Sends the values added above as one EnemyRemoteAction message.
                SendMultiPlayerData(MultiplayerInstructions.EnemyRemoteAction);
            }
        }

        /// <summary>
        ///     Gets the body polygons.
        /// </summary>
        public override List<List<CCPoint>> GetBodyPolygons()
        {
            // Body shapes are keyed per direction but not per frame, so every frame of one pose
            // shares one shape.
            var prefix = GetDirectionPrefix(Direction, true);
            // Keeps only the text before the first underscore. "Soldier3_Walk_Right_0.png" gives
            // "Soldier3", and a null frame key gives "".
            var currentKey = DisplayFrame.FrameKey == null ? "" : DisplayFrame.FrameKey.Split('_')[0].Replace(".png", "");

            // Some of the soldiers need special care because they are copies of Soldier1.
            if (currentKey.Contains("Soldier3"))
                currentKey = currentKey.Replace("Soldier3", "Soldier1");
            else if (currentKey.Contains("Soldier5"))
                currentKey = currentKey.Replace("Soldier5", "Soldier1");
            else if (currentKey.Contains("Soldier7"))
                currentKey = currentKey.Replace("Soldier7", "Soldier1");
            else if (currentKey.Contains("Soldier4"))
                currentKey = currentKey.Replace("Soldier4", "Soldier1");
            else if (currentKey.Contains("Soldier6"))
                currentKey = currentKey.Replace("Soldier6", "Soldier1");
            else if (currentKey.Contains("Soldier8"))
                currentKey = currentKey.Replace("Soldier8", "Soldier1");
            // With an empty frame key the lookup key is just "_" plus the prefix.
            return CNShapeCache.SharedShapeCache.ShapeFromKey(currentKey + "_" + prefix);
        }

        /// <summary>
        ///     Gets the attack polygons.
        /// </summary>
        public override List<List<CCPoint>> GetAttackPolygons()
        {
            // Attack shapes are keyed per frame. "Soldier5_Attack1_Right_2.png" becomes
            // "Soldier5_Attack1_Right_2" and then "Soldier1_Attack1_Right_2" below.
            var currentKey = DisplayFrame.FrameKey == null ? "" : DisplayFrame.FrameKey.Replace(".png", "");

            // Some of the soldiers need special care because they are copies of Soldier1.
            if (currentKey.Contains("Soldier3"))
                currentKey = currentKey.Replace("Soldier3", "Soldier1");
            else if (currentKey.Contains("Soldier5"))
                currentKey = currentKey.Replace("Soldier5", "Soldier1");
            else if (currentKey.Contains("Soldier7"))
                currentKey = currentKey.Replace("Soldier7", "Soldier1");
            else if (currentKey.Contains("Soldier4"))
                currentKey = currentKey.Replace("Soldier4", "Soldier1");
            else if (currentKey.Contains("Soldier6"))
                currentKey = currentKey.Replace("Soldier6", "Soldier1");
            else if (currentKey.Contains("Soldier8"))
                currentKey = currentKey.Replace("Soldier8", "Soldier1");
            // Unlike body shapes, no direction suffix is added, since the frame key already
            // contains it.
            return CNShapeCache.SharedShapeCache.ShapeFromKey(currentKey);
        }

        #endregion

        #region Variables

        /// <summary>
        /// Guard trigger distance set by CreateGuardAction, in the same units as RealPosition
        /// distances.
        /// </summary>
        private float MyGuardRange;

        #endregion
    }
}
