/*
 * Runs a level-end boss enemy with three attack types. It bites when the target is close and spits
 * a web ball when the target is farther away. It makes chains of jump attacks that land on a
 * chosen player. It shouts to spawn small spiders inside a cave rectangle set by level commands,
 * and it plays a scripted death walk to the screen centre. Each attack is a cocos2d action
 * sequence whose callbacks (BeginAttackPart2, StartAttackJump, EndAttackJump, ActionEnded) drive
 * the next step. In network play the host sends shout, jump and spawn events, and
 * ProcessMultiPlayerCommand replays them on the other side. While MyInJumpAttack is set, direction
 * changes, idling, hit reactions and incoming network commands are blocked.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;
using System.Globalization;

namespace SyteVik {
    public class CNGiantSpiderSprite : CNLevelEndBossBase {

        /// <summary>
        /// Id of the looping walk sound effect, or -1 when none is playing. Only the CurrentAction
        /// setter starts or stops it.
        /// </summary>
        private int MyWalkSoundId = -1;
        /// <summary>
        /// Starts at int.MinValue in InitGiantSpider. ResetJumpAttackCounter later gives it a
        /// random value based on difficulty.
        /// </summary>
        public float JumpAttackCounter { get; set; }
        /// <summary>
        /// Number of jumps left in the current jump-attack chain. ActionEnded lowers it after each
        /// Attack3 and starts another JumpAttack while it stays positive.
        /// CheckOpponentInFacingDirection also reads it.
        /// </summary>
        public float JumpAttackCount { get; set; }
        /// <summary>
        /// Starts at int.MinValue. ResetShoutCounter gives it a new random value, and
        /// CallSmallSpiders calls that method after each shout.
        /// </summary>
        public float ShoutCounter { get; set; }
        public bool ShouldRotateForJumpAttack { get; set; }

        /// <summary>
        /// Both rectangles stay zero until a "CaveEntryArea" or "SpiderJumpArea" command is
        /// processed. Spawned spiders are placed inside the cave entry rectangle.
        /// </summary>
        private CCRect MyCaveEntryAreaRect = CCRect.Zero;
        private CCRect MySpiderJumpAreaRect = CCRect.Zero;
        /// <summary>
        /// True from StartAttackJump until ActionEnded runs for any action.
        /// </summary>
        private bool MyInJumpAttack;

        /// <summary>
        /// Travel time of a web ball is the shot length divided by this speed. For example, a
        /// 480-unit shot takes 1.5.
        /// </summary>
        private float MyShootSpeed = 320;
        /// <summary>
        /// Each half of a jump takes half the jump length divided by this speed. StartAttackJump
        /// raises that time to at least 0.35.
        /// </summary>
        private float MyJumpSpeed = 160;

        /// <summary>
        /// Tracks the single looping walk sound. Switching to Walk with no sound playing starts it
        /// at half the effects volume. Switching to anything else stops it and sets the id back to
        /// -1. The base value is always assigned, whether or not sound is enabled.
        /// </summary>
        public override EnemyActions CurrentAction {
            get => base.CurrentAction;
            set {
                if(Settings.PlaySound) {
                    if(Settings.PlaySound && value == EnemyActions.Walk && MyWalkSoundId == -1) {
                        MyWalkSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("SpiderWalk", true, CCSimpleAudioEngine.SharedEngine.EffectsVolume / 2);
                    } else if(value != EnemyActions.Walk && MyWalkSoundId > -1) {
                        CCSimpleAudioEngine.SharedEngine.StopEffect(MyWalkSoundId);
                        MyWalkSoundId = -1;
                    }
                }
                base.CurrentAction = value;
            }
        }

        /// <summary>
        /// The attack point sits half a SizeConstant above the base attack position. The sprite is
        /// anchored at its bottom edge, so this moves the point up onto the body.
        /// </summary>
        public override CCPoint AttackPosition {
            get {
                return base.AttackPosition + new CCPoint(0, General.SizeConstant / 2);
            }
        }

        public CNGiantSpiderSprite(CNLevel levelLayer) : base(levelLayer, true) {
            InitGiantSpider();
        }

        /// <summary>
        /// Sets the boss's frames, animations and stats. The energy depends on player count and
        /// difficulty. For example, with two players and a DifficultyRatio of 1, energy is 1000 +
        /// 500 - 150 = 1350.
        /// </summary>
        private void InitGiantSpider() {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GiantSpider_Walk_Right_0.png"));
            IsAntialiased = false;
            AnchorPoint = new CCPoint(0.5f, 0);
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);
            // This goes through the overridden setter. No walk sound is playing yet, so nothing is
            // stopped here.
            CurrentAction = EnemyActions.Idle;
            JumpAttackCounter = int.MinValue;
            ShoutCounter = int.MinValue;
            ShouldRotateForJumpAttack = false;
            JumpAttackCount = 0;
            // The bite and the jump landing cannot be blocked by players.
            MyAttackCanBeBlocked = false;
            SetEnergy(1000 + AI.Players.Count * 250 - (int)(Settings.DifficultyRatio * 150));
            MyAnchorDiff = new CCPoint(0, 16);
            MoveSpeed *= 1.25f;
            MyBorderCenter = new CCPoint(0, 38);
            MyBorderRadius = 26;
            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_4.png");
            Shadow.AnchorPoint = new CCPoint(0.5f, 0);
        }

        /// <summary>
        /// Builds the animation table for one direction. Idle shows only the first walk frame, with
        /// an epsilon delay. Walk is wrapped in a CCSpeed so the death walk can slow it down and
        /// stop it by tag. Stand reuses the Fall frames, going from frame 5 to frame 0.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction) {
            string directionText = GetDirectionPrefix(direction, true);
            animations.Add(ItemAnimations.Idle, CreateAnimation("GiantSpider", "Walk", directionText, float.Epsilon, 0, 0));
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("GiantSpider", "Walk", directionText, 0.15f, 0, 3)), 1));
            animations.Add(ItemAnimations.Hit, CreateAnimation("GiantSpider", "Hit", directionText, 0.1f, 0, 1));
            animations.Add(ItemAnimations.Fall, CreateAnimation("GiantSpider", "Fall", directionText, 0.075f, 0, 5));
            animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("GiantSpider", "Attack", directionText, 0.1f, 0, 0));
            animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("GiantSpider", "Attack", directionText, 0.1f, 1, 5));
            animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("GiantSpider", "RangedAttack", directionText, 0.05f, 0, 1));
            animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("GiantSpider", "RangedAttack", directionText, 0.05f, 2, 7));
            animations.Add(ItemAnimations.Stand, CreateAnimation("GiantSpider", "Fall", directionText, 0.075f, 5, 0));
            // The Shout and Attack3 (jump) animations exist only in the Down table. Any lookup of
            // these keys must therefore use ItemDirections.Down, as ShoutSpider, JumpAttack and
            // StartAttackJump do.
            if(direction == ItemDirections.Down) {
                // The shout plays frames 3 to 9 twice. It then calls CallSmallSpiders before the
                // closing frames 10 to 13, so spiders appear in the middle of the shout.
                animations.Add(ItemAnimations.Shout, new CCSequence(new CCFiniteTimeAction[] {
                    CreateAnimation("GiantSpider", "Shout", directionText, 0.1f, 0, 2),
                    CreateAnimation("GiantSpider", "Shout", directionText, 0.1f, 3, 9),
                    CreateAnimation("GiantSpider", "Shout", directionText, 0.1f, 3, 9),
                    new CCCallFunc(CallSmallSpiders),
                    CreateAnimation("GiantSpider", "Shout", directionText, 0.1f, 10, 13)
                }));
                animations.Add(ItemAnimations.Attack3Part1, CreateAnimation("GiantSpider", "Jump", directionText, 0.1f, 0, 2));
                animations.Add(ItemAnimations.Attack3Part2, CreateAnimation("GiantSpider", "Jump", directionText, float.Epsilon, 3, 3));
                animations.Add(ItemAnimations.Attack3Part3, CreateAnimation("GiantSpider", "Jump", directionText, 0.1f, 4, 7));
            }
        }

        /// <summary>
        /// The passed distance is ignored. It is recomputed from the sprite's mid-height to the
        /// target player. Within 1.25 SizeConstant the boss bites; otherwise it spits a web. The
        /// wind-up delay grows with DifficultyRatio. BeginAttackPart2 then receives an AttackData
        /// naming the branch that was chosen.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance) {
            playerDistance = TargetPlayer.RealPosition - (Position + new CCPoint(0, ContentSize.Height / 2));
            MyHitEnergy = (int)(60 - Settings.DifficultyRatio * 10);
            MyAttackCausesFallDown = false;
            MyHitSound = "SwordHit1";
            if(playerDistance.Length < General.SizeConstant * 1.25f) { //Melee attack
                AttackData data = new AttackData(ItemAnimations.Attack1Part1, CCPoint.Zero);
                // Between 1 and 1.25 SizeConstant the boss lunges. The distance is stretched by a
                // tenth and the boss first backs off by a tenth of that. BeginAttackPart2 then
                // moves it forward by the stretched distance. Example: at 1.1 S the stored lunge
                // is 1.21 S and the back-off is 0.121 S, so the net move is about 1.09 S.
                if(playerDistance.Length > General.SizeConstant) {
                    playerDistance += playerDistance / 10;
                    data.TargetDistance = playerDistance;
                    RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10, LevelLayer, true, int.MinValue)));
                }
                RunAction(new CCSequence(new CCFiniteTimeAction[] {
                    (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
                    new CCDelayTime(0.4f + Settings.DifficultyRatio * 0.1f),
                    new CCCallFuncND(BeginAttackPart2, data)
                }));
                if(Settings.PlaySound) {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("GiantSpiderHiss");
                }
            } else { //Web attack
                // The full vector to the player is kept so ShootWebBall can send the ball exactly
                // that far.
                AttackData data = new AttackData(ItemAnimations.Attack2Part1, playerDistance);
                RunAction(new CCSequence(new CCFiniteTimeAction[] {
                    (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1],
                    new CCDelayTime(0.4f + Settings.DifficultyRatio * 0.1f),
                    new CCCallFuncND(BeginAttackPart2, data)
                }));
            }
            // This swing sound plays for both the bite and the web branch. The hiss above is added
            // only for the bite.
            if(Settings.PlaySound) {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }
        }

        /// <summary>
        /// Second half of an attack, chosen by the first-part animation stored in AttackData. Each
        /// branch ends with ActionEnded and the matching attack key.
        /// </summary>
        protected override void BeginAttackPart2(CCNode sender, object data) {
            base.BeginAttackPart2(sender, data);
            AttackData attackData = (AttackData)data;
            if(attackData.AttackAnimation == ItemAnimations.Attack1Part1) {
                // A zero TargetDistance means the target was already within one SizeConstant, so
                // the bite happens without a lunge.
                if(attackData.TargetDistance != CCPoint.Zero) {
                    RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, attackData.TargetDistance, LevelLayer, true, int.MinValue)));
                }
                RunAction(new CCSequence(new CCFiniteTimeAction[] {
                    (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2],
                    new CCDelayTime(0.35f),
                    new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)
                }));
                if(Settings.PlaySound) {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("SpiderBite");
                }
            } else if(attackData.AttackAnimation == ItemAnimations.Attack2Part1) {
                RunAction(new CCSequence(new CCFiniteTimeAction[] {
                    (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2],
                    new CCDelayTime(0.15f),
                    new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)
                }));
                // The web ball is launched at the same moment the second spit animation starts,
                // not when that animation ends.
                ShootWebBall(attackData.TargetDistance);
            }
        }

        /// <summary>
        /// Target rings are spaced two SizeConstants apart. For example, ring 3 lies at 6
        /// SizeConstant.
        /// </summary>
        public override float GetTargetRingDistance(int ringNo) {
            return General.SizeConstant * 2 * ringNo;
        }

        /// <summary>
        /// Handles level commands specific to this boss. An "Action" starting with "Shout" runs the
        /// scripted shout. Other Action values go to the base class. The two area commands do not
        /// reach the base class and return false.
        /// </summary>
        protected override bool ProcessSingleCommand(CNCommand command) {
            switch(command.Name) {
                case "Action":
                    if(command.Value.StartsWith("Shout")) {
                        ShoutSpider(true);
                        return true;
                    }
                    break;
                case "CaveEntryArea":
                    // The value holds two corners separated by 'x'. The rectangle starts at the
                    // first corner and its size is the second corner minus the first. For example,
                    // "100x200x300x260" gives origin (100,200) and size 200 by 60. Invariant
                    // culture keeps the decimal point fixed regardless of device locale.
                    string[] cmd7 = command.Value.Split('x');
                    MyCaveEntryAreaRect = new CCRect(Convert.ToSingle(cmd7[0], CultureInfo.InvariantCulture), Convert.ToSingle(cmd7[1], CultureInfo.InvariantCulture), Convert.ToSingle(cmd7[2], CultureInfo.InvariantCulture) - Convert.ToSingle(cmd7[0], CultureInfo.InvariantCulture), Convert.ToSingle(cmd7[3], CultureInfo.InvariantCulture) - Convert.ToSingle(cmd7[1], CultureInfo.InvariantCulture));
                    return false;
                case "SpiderJumpArea":
                    string[] cmd8 = command.Value.Split('x');
                    MySpiderJumpAreaRect = new CCRect(Convert.ToSingle(cmd8[0], CultureInfo.InvariantCulture), Convert.ToSingle(cmd8[1], CultureInfo.InvariantCulture), Convert.ToSingle(cmd8[2], CultureInfo.InvariantCulture) - Convert.ToSingle(cmd8[0], CultureInfo.InvariantCulture), Convert.ToSingle(cmd8[3], CultureInfo.InvariantCulture) - Convert.ToSingle(cmd8[1], CultureInfo.InvariantCulture));
                    return false;
            }
            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// The scripted shout (isCommand) pauses the item and plays the Down shout. It then shows
        /// Idle in demo mode, runs a CNPause if the command queue is empty, or resumes
        /// ProcessCommands otherwise. The gameplay shout sets the action to Hit and, when this is
        /// the host, tells peers to play the same shout.
        /// </summary>
        public void ShoutSpider(bool isCommand = false) {
            StopAllActions();
            if(isCommand) {
                // CallSmallSpiders checks Paused, so in network play a scripted shout spawns no
                // spiders and only resets the shout timer.
                Paused = true;
                Visible = true;
                CurrentAction = EnemyActions.None;
                CCSequence sequence1 = (CCSequence)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Shout];
                CCCallFuncND b = new CCCallFuncND(ActionEnded, ItemAnimations.Shout);
                CCFiniteTimeAction animation;
                // Demo mode ends the demo two seconds after the shout starts. That timer runs
                // alongside the shout sequence.
                if(Settings.DemoMode) {
                    animation = (CCAnimate)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Idle];
                } else {
                    if(Commands.Count == 0) {
                        animation = new CNPause(Commands.Count != 0);
                    } else {
                        animation = new CCCallFunc(ProcessCommands);
                    }
                }
                CCSequence sequence = new CCSequence(sequence1, animation);
                RunAction(sequence);
                if(Settings.DemoMode) {
                    CCDelayTime delayTime = new CCDelayTime(2);
                    CCCallFunc callEndDemo = new CCCallFunc(LevelLayer.EndDemoMode);
                    RunAction(new CCSequence(delayTime, callEndDemo));
                }
            } else {
                CurrentAction = EnemyActions.Hit;
                RunAction(new CCSequence(new CCFiniteTimeAction[] {
                    (CCSequence)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Shout],
                    new CCCallFuncND(ActionEnded, ItemAnimations.Shout)
                }));
                if(!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
                    SendMultiPlayerData(CNMultiPlayerData.GiantSpiderShout, true);
                }
            }
            if(Settings.PlaySound) {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("GiantSpiderShout");
            }
        }

        /// <summary>
        /// Called from inside the Shout animation. Only the AI decider spawns spiders. Other peers
        /// receive the spawn count through the GiantSpiderCallSpiders event instead.
        /// </summary>
        private void CallSmallSpiders() {
            if(!Settings.IsLocalPlay() && Paused) {
                ResetShoutCounter();
                return;
            }
            if(Settings.IsAIDecider()) {
                CallSmallSpiders(-1);
            }
        }

        /// <summary>
        /// A count of -1 picks a random number: 1 + players + random.Next(1 + players, plus 1 with
        /// ExtraEnemy). For two players without ExtraEnemy, that is 3 + random.Next(3). A count
        /// received over the network is used as given. Any result of zero or less is raised to 1.
        /// </summary>
        private void CallSmallSpiders(int spiderCount = -1) {
            if(Settings.DemoMode) {
                return;
            }
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            int number = spiderCount == -1 ? 1 + AI.Players.Count + random.Next(1 + AI.Players.Count + (Settings.ExtraEnemy ? 1 : 0)) : spiderCount;
            if(number <= 0) {
                number = 1;
            }
            // The host sends the chosen count, so clients spawn the same number of spiders through
            // CallSmallSpiders(count).
            if(!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
                MultiplayerData.Add(CNMultiPlayerData.GiantSpiderCallSpiderCount, number);
                SendMultiPlayerData(CNMultiPlayerData.GiantSpiderCallSpiders, true);
            }
            float delay = 0;
            while(number > 0) {
                float caveEntryAreaStartX = MyCaveEntryAreaRect.MinX;
                float caveEntryAreaStartY = MyCaveEntryAreaRect.MinY;
                // Local play picks a random point in the cave rectangle and a random extra delay
                // per spider. Network play uses the rectangle's centre and a fixed 0.25 step,
                // which need no random numbers.
                float x1 = caveEntryAreaStartX + (Settings.IsLocalPlay() ? random.Next((int)MyCaveEntryAreaRect.Size.Width) : (int)MyCaveEntryAreaRect.Size.Width / 2);
                float y1 = caveEntryAreaStartY + (Settings.IsLocalPlay() ? random.Next((int)MyCaveEntryAreaRect.Size.Height) : (int)MyCaveEntryAreaRect.Size.Height / 2);
                CNSpiderSprite spider = new CNSpiderSprite(LevelLayer);
                spider.SetDirection(ItemDirections.Down);
                spider.RealPosition = new CCPoint(x1, y1);
                // Z-order falls as Y rises, so spiders lower on screen draw in front.
                LevelLayer.PlayAreaLayer.AddChild(spider, General.ZOrderStart - (int)spider.PositionY);
                // The pre-increment gives each spider a new id from the level's counter.
                spider.ItemId = ++LevelLayer.ItemIdCounter;
                AI.AddItemToAI(spider, LevelLayer);
                // Each spider first waits its staggered delay. It then walks by 0 horizontally and
                // by minus the cave height vertically. The delay is written with invariant culture
                // so its decimal point is kept regardless of locale.
                spider.Commands.Add(new CNCommand("Action", "Delay," + delay.ToString(CultureInfo.InvariantCulture)));
                spider.Commands.Add(new CNCommand("Action", "Walk,1,0x-" + ((int)MyCaveEntryAreaRect.Size.Height).ToString(CultureInfo.InvariantCulture) + ",True"));
                spider.ProcessCommands();
                delay += Settings.IsLocalPlay() ? (float)random.NextDouble() : 0.25f;
                number--;
            }
            ResetShoutCounter();
        }

        /// <summary>
        /// The ball starts at the boss's mid-height and uses frames chosen by direction. It moves
        /// along the given vector at MyShootSpeed, then RemoveThrownItem is called. It is added to
        /// ThrownItems and cannot be blocked.
        /// </summary>
        private void ShootWebBall(CCPoint shootDirection) {
            string directionPrefix = GetDirectionPrefix(Direction, true);
            CCSpriteFrame arrowFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WebBall_" + directionPrefix + ".png");
            CNThrowItem arrow = new CNThrowItem(arrowFrame, this, CCPoint.Zero);
            arrow.ShapeName = "WebBall_Attack";
            arrow.Position = Position + new CCPoint(0, ContentSize.Height / 2);
            arrow.FlipX = FlipX;
            arrow.RemoveBeyondBorder = false;
            // The ball is drawn one z step behind an item at the same Y.
            Parent.AddChild(arrow, General.ZOrderStart - (int)arrow.PositionY - 1);
            arrow.CanBlocked = false;
            CNMoveBy move = new CNMoveBy(shootDirection.Length / MyShootSpeed, shootDirection, LevelLayer);
            CCCallFuncN remove = new CCCallFuncN(RemoveThrownItem);
            CCSequence attackSeq = new CCSequence(move, remove);
            arrow.RunAction(attackSeq);
            ThrownItems.Add(arrow);
            if(Settings.PlaySound) {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("GiantSpiderSpit");
            }
        }

        /// <summary>
        /// Thrown items are removed in two stages. On the first call, while the item can still
        /// hurt, it plays the splat animation, stops hurting, and schedules this method again. The
        /// second call finds CanHurt false and passes the item to the base removal.
        /// </summary>
        protected override void RemoveThrownItem(CCNode sender) {
            CNThrowItem item = (CNThrowItem)sender;
            if(item.CanHurt) {
                item.StopAllActions();
                CCAnimate animation = CreateAnimation("WebBall_Explode", 0.075f, 0, 7);
                CCCallFuncN remove = new CCCallFuncN(RemoveThrownItem);
                item.RunAction(new CCSequence(animation, remove));
                item.CanHurt = false;
                if(Settings.PlaySound) {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("GiantSpiderSpitSplat");
                }
            } else {
                base.RemoveThrownItem(sender);
            }
        }

        /// <summary>
        /// Prepares one jump. Direction is forced to Down because only that table has Attack3
        /// animations. HitItems is cleared so each jump in a chain can hit players again. The host
        /// tells peers to run the same preparation.
        /// </summary>
        public void JumpAttack() {
            StopAllActions();
            HitItems.Clear();
            Direction = ItemDirections.Down;
            CCAnimate attackAnim = (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack3Part1];
            CCCallFunc startJump = new CCCallFunc(StartAttackJump);
            RunAction(new CCSequence(attackAnim, startJump));
            CurrentAction = EnemyActions.Jump;
            if(!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
                SendMultiPlayerData(CNMultiPlayerData.GiantSpiderPrepareJumpAttack, true);
            }
        }

        /// <summary>
        /// Only the AI decider picks the landing target. Others wait for the GiantSpiderJumpAttack
        /// event that carries the vector.
        /// </summary>
        private void StartAttackJump() {
            if(!Settings.IsAIDecider()) {
                return;
            }
            CNPlayerSprite targetPlayer = GetRandomPlayer(true);
            // With no player to target, the count is set to 1. ActionEnded then lowers it to 0 and
            // the chain stops instead of starting another jump.
            if(targetPlayer == null) {
                JumpAttackCount = 1;
                ActionEnded(this, ItemAnimations.Attack3);
                return;
            } else {
                TargetPlayer = targetPlayer;
            }
            StartAttackJump(targetPlayer.RealPosition - RealPosition);
        }

        /// <summary>
        /// Splits the jump into two equal halves, an ease-in rise and an ease-out fall. Each half
        /// takes half the length divided by MyJumpSpeed, but at least 0.35. For example, a 192-unit
        /// jump gives 96 / 160 = 0.6 per half, so 1.2 in total. An 80-unit jump would give 0.25,
        /// which is raised to 0.35.
        /// </summary>
        private void StartAttackJump(CCPoint targetDistance) {
            MyInJumpAttack = true;
            StopAllActions();
            CCPoint targetDistanceHalf = targetDistance / 2;
            float jumpTime = (targetDistanceHalf.Length) / MyJumpSpeed;
            if(jumpTime < 0.35f) {
                jumpTime = 0.35f;
            }
            // The airborne height is half the sprite's height, over the full jump time.
            JumpEnemy(jumpTime * 2, ContentSize.Height / 2);
            CNEaseSineIn moveUp = new CNEaseSineIn(new CNMoveBy(jumpTime, targetDistanceHalf, LevelLayer));
            CNEaseSineOut moveDown = new CNEaseSineOut(new CNMoveBy(jumpTime, targetDistanceHalf, LevelLayer));
            CCCallFunc fallDown = new CCCallFunc(EndAttackJump);
            RunAction(new CCSequence(moveUp, moveDown, fallDown));
            Direction = ItemDirections.Down;
            RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack3Part2]);
            CurrentAction = EnemyActions.JumpAttack;
            // The host sends the full vector, and peers start the same jump from it through
            // ProcessMultiPlayerCommand.
            if(!Settings.IsLocalPlay() && CNMultiPlayer.IsHost) {
                MultiplayerData.Add(CNMultiPlayerData.JumpMoveX, targetDistance.X);
                MultiplayerData.Add(CNMultiPlayerData.JumpMoveY, targetDistance.Y);
                SendMultiPlayerData(CNMultiPlayerData.GiantSpiderJumpAttack, true);
            }
        }

        /// <summary>
        /// Landing turns the jump into a hit that knocks players down and ignores their facing. The
        /// int cast applies to DifficultyRatio before the multiplication, so a ratio of 1.5 gives
        /// 75 - 15 = 60.
        /// </summary>
        private void EndAttackJump() {
            MyHitEnergy = 75 - (int)Settings.DifficultyRatio * 15;
            MyAttackCausesFallDown = true;
            MyHitSound = "PunchHit2";
            CurrentAction = EnemyActions.Attack;
            MyAttackDiscardsPlayerFacing = true;
            CCAnimate fallDown = (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack3Part3];
            CCDelayTime delay = new CCDelayTime(0.1f * Settings.DifficultyRatio);
            CCCallFuncND end = new CCCallFuncND(ActionEnded, ItemAnimations.Attack3);
            RunAction(new CCSequence(fallDown, delay, end));
            // The impact effect is placed a quarter of the sprite height above its anchor.
            ShowJumpImpact(Position + new CCPoint(0, ContentSize.Height / 4));
        }

        /// <summary>
        /// Every finished action clears MyInJumpAttack. After an Attack3 on the AI decider, the
        /// jump count is lowered and another JumpAttack starts while jumps remain. The base
        /// ActionEnded runs only when the chain does not continue.
        /// </summary>
        public override void ActionEnded(CCNode sender, object data) {
            ItemAnimations action = (ItemAnimations)data;
            MyInJumpAttack = false;
            if(Settings.IsAIDecider() && action == ItemAnimations.Attack3) {
                MyAttackDiscardsPlayerFacing = false;
                JumpAttackCount--;
                if(JumpAttackCount > 0) {
                    JumpAttack();
                    return;
                }
            }
            base.ActionEnded(sender, data);
        }

        /// <summary>
        /// The impact sprite goes on the ground layer, removes itself after five frames, and shakes
        /// the screen.
        /// </summary>
        private void ShowJumpImpact(CCPoint position) {
            CCSprite globe = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GiantSpider_Impact_0.png"));
            globe.AnchorPoint = new CCPoint(0.5f, 0.5f);
            globe.Position = position;
            LevelLayer.GroundLayer.AddChild(globe, General.ZOrderStart - (int)globe.PositionY - 1);
            CCAnimate animation = CreateAnimation("GiantSpider_Impact", 0.075f, 0, 4);
            CCRemoveSelf remove = new CCRemoveSelf();
            globe.RunAction(new CCSequence(animation, remove));
            if(Settings.PlaySound) {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("GroundImpact");
            }
            LevelLayer.ShakeScreen(0.3f, 1.0f, 1.0f);
        }

        /// <summary>
        /// Sets a new jump timer: a base value by difficulty plus NextDouble * 5 plus a second
        /// term. That term is 2.5 * NextDouble * (int)Difficulty / 100. A difficulty not listed in
        /// the switch gets a base of 0. Each call seeds a new generator from General.GetRandomSeed.
        /// </summary>
        public void ResetJumpAttackCounter() {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            float timeVar = (float)random.NextDouble() * 5 + 2.5f * (float)random.NextDouble() * (int)Settings.Difficulty / 100;
            float baseTime = 0;
            switch(Settings.Difficulty) {
                case Difficulties.Normal:
                    baseTime = 6;
                    break;
                case Difficulties.Hard:
                    baseTime = 5;
                    break;
                case Difficulties.Easy:
                    baseTime = 7.5f;
                    break;
            }
            baseTime += timeVar;
            JumpAttackCounter = baseTime;
        }
        /// <summary>
        /// Chain length is 1 plus random.Next(3) on Hard, or 1 plus random.Next(2) on Normal and
        /// Easy. More jumps are added when energy is below half, and more again below a quarter.
        /// </summary>
        public void SetJumpAttackCount() {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            int baseCount = 1;
            switch(Settings.Difficulty) {
                case Difficulties.Hard:
                    baseCount += random.Next(3);
                    break;
                case Difficulties.Normal:
                case Difficulties.Easy:
                    baseCount += random.Next(2);
                    break;
            }
            float energyRatio = Energy / MyFullEnergy;
            if(energyRatio < 0.25f) {
                baseCount += random.Next(3);
            } else if(energyRatio < 0.5f) {
                baseCount += random.Next(2);
            }
            JumpAttackCount = baseCount;
        }

        /// <summary>
        /// Works like ResetJumpAttackCounter, but Hard shouts much sooner (base 2.5) than Normal
        /// (5) and Easy (7.5).
        /// </summary>
        public void ResetShoutCounter() {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            float timeVar = (float)random.NextDouble() * 5 + 2.5f * (float)random.NextDouble() * (int)Settings.Difficulty / 100;
            float baseTime = 0;
            switch(Settings.Difficulty) {
                case Difficulties.Normal:
                    baseTime = 5;
                    break;
                case Difficulties.Hard:
                    baseTime = 2.5f;
                    break;
                case Difficulties.Easy:
                    baseTime = 7.5f;
                    break;
            }
            baseTime += timeVar;
            ShoutCounter = baseTime;
        }

        /// <summary>
        /// The boss always loses the energy. A player hitter becomes the target. It never moves
        /// from the hit. Only a falling hit that does not kill it, landing while it idles or walks
        /// and is not jumping, interrupts it with the Hit animation. AnimateHitEnded runs after a
        /// 0.25 pause.
        /// </summary>
        public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0) {
            if(player is CNPlayerSprite) {
                UpdateTargetPlayer((CNPlayerSprite)player);
            }
            DeductEnergy(energy);
            if(shouldFall && Energy > 0) {
                if(CurrentAction == EnemyActions.Idle || CurrentAction == EnemyActions.Walk) {
                    if(!MyInJumpAttack) {
                        StopAllActions();
                        CCDelayTime delay = new CCDelayTime(0.25f);
                        CCCallFunc end = new CCCallFunc(AnimateHitEnded);
                        CCFiniteTimeAction animation = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
                        RunAction(new CCSequence(animation, delay, end));
                        CurrentAction = EnemyActions.Hit;
                    }
                }
            }
        }

        /// <summary>
        /// Thrown items only drain energy; they play no hit reaction.
        /// </summary>
        public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy) {
            DeductEnergy(energy);
        }

        /// <summary>
        /// Hits never push or lift this boss.
        /// </summary>
        public override bool CanMoveByHit() {
            return false;
        }
        public override bool CanJumpByHit() {
            return false;
        }


        /// <summary>
        /// After the base death handling, every remaining enemy is killed. The boss then walks in
        /// three legs to the middle of the visible area, hissing and shaking before each leg. At
        /// the end it gives a full shout, a loud rumble and a fall. The sequence finishes in
        /// RunPostDeathAnimation.
        /// </summary>
        protected override void RunDeathAnimation(bool remoteCall) {
            base.RunDeathAnimation(remoteCall);
            KillAllRemainingEnemies();
            CCAnimate walk = CreateAnimation("GiantSpider_DeathShake_Down", 0.075f, 0, 1);
            CCAnimate walkLoudRumble = CreateAnimation("GiantSpider_DeathShakeHigh_Down", 0.075f, 0, 1);
            CCAnimate fallDown = CreateAnimation("GiantSpider_DeathFall", 0.075f, 0, 5);
            ((CCSpeed)MyDownAnimations[ItemAnimations.Walk]).Tag = 99;

            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            // ScrollPosition is negated to give the world point at the centre of the screen.
            CCPoint middleOfScreen = -LevelLayer.ScrollPosition + General.GameAreaSize / 2;
            // Each of the first two legs covers a third of the offset to the centre. Local play
            // adds a random vertical jitter of 20 - random.Next(40). The third leg covers whatever
            // remains, so the boss ends exactly at the centre. Example: from x 100 to centre x
            // 400, the legs end at 200, 300 and 400.
            float dx = (middleOfScreen.X - RealPosition.X) / 3;
            float dy = (middleOfScreen.Y - RealPosition.Y) / 3;
            CCPoint targetPoint1 = Settings.IsLocalPlay() ? RealPosition + new CCPoint(dx, 20 - random.Next(40)) : RealPosition + new CCPoint(dx, dy);
            CCPoint targetPoint2 = Settings.IsLocalPlay() ? targetPoint1 + new CCPoint(dx, 20 - random.Next(40)) : targetPoint1 + new CCPoint(dx, dy);
            CCPoint distance1 = targetPoint1 - RealPosition;
            CCPoint distance2 = targetPoint2 - targetPoint1;
            CCPoint distance3 = middleOfScreen - targetPoint2;

            CNPlaySound shout = new CNPlaySound("GiantSpiderHiss", Settings.PlaySound);
            // Each leg first shakes in place four times, then starts the slowed walk animation,
            // moves, and stops it.
            CCFiniteTimeAction walkAnimation1 = new CCRepeat((CCAnimate)walk.Copy(), 4);
            CCCallFuncND setWalk1 = new CCCallFuncND(UpdateDeathWalkAnimation, true);
            // The walk runs at half MoveSpeed, so a leg's time is its length divided by MoveSpeed
            // / 2.
            CCFiniteTimeAction walk1 = new CNMoveBy(distance1.Length / (MoveSpeed / 2), distance1, LevelLayer, false, int.MinValue);
            CCCallFuncND stopWalk1 = new CCCallFuncND(UpdateDeathWalkAnimation, false);
            CNPlaySound shout2 = new CNPlaySound("GiantSpiderHiss", Settings.PlaySound);
            CCFiniteTimeAction walkAnimation2 = new CCRepeat((CCAnimate)walk.Copy(), 4);
            CCCallFuncND setWalk2 = new CCCallFuncND(UpdateDeathWalkAnimation, true);
            CCFiniteTimeAction walk2 = new CNMoveBy(distance2.Length / (MoveSpeed / 2), distance2, LevelLayer, false, int.MinValue);
            CCCallFuncND stopWalk2 = new CCCallFuncND(UpdateDeathWalkAnimation, false);
            CNPlaySound shout3 = new CNPlaySound("GiantSpiderHiss", Settings.PlaySound);
            CCFiniteTimeAction walkAnimation3 = new CCRepeat((CCAnimate)walk.Copy(), 4);
            CCCallFuncND setWalk3 = new CCCallFuncND(UpdateDeathWalkAnimation, true);
            CCFiniteTimeAction walk3 = new CNMoveBy(distance3.Length / (MoveSpeed / 2), distance3, LevelLayer, false, int.MinValue);
            CCCallFuncND stopWalk3 = new CCCallFuncND(UpdateDeathWalkAnimation, false);
            CNPlaySound shout4 = new CNPlaySound("GiantSpiderShout", Settings.PlaySound);
            CCSequence soundAndAnimation = new CCSequence(
                CreateAnimation("GiantSpider", "Shout", "Down", 0.1f, 0, 2),
                CreateAnimation("GiantSpider", "Shout", "Down", 0.1f, 3, 9),
                CreateAnimation("GiantSpider", "Shout", "Down", 0.1f, 3, 9)
            );
            // The high-rumble shake plays four times before the body-fall sound and the fall
            // animation.
            CCFiniteTimeAction walkAnimation4 = new CCRepeat(walkLoudRumble, 4);
            CNPlaySound bodyFall = new CNPlaySound("BodyFall", Settings.PlaySound);
            CCCallFunc postAnimation = new CCCallFunc(RunPostDeathAnimation);
            CCSequence deathAnimation = new CCSequence(shout
                , walkAnimation1, setWalk1, walk1, stopWalk1
                , shout2, walkAnimation2, setWalk2, walk2, stopWalk2
                , shout3, walkAnimation3, setWalk3, walk3, stopWalk3
                , shout4, soundAndAnimation, walkAnimation4, bodyFall, fallDown, postAnimation
            );
            RunAction(deathAnimation);
            StartPlayerStaring();
        }

        /// <summary>
        /// True slows the Down walk to half speed, runs it and sets Walk, which also starts the
        /// walk sound. False sets Idle, which stops the sound, and removes the walk action by its
        /// tag 99.
        /// </summary>
        private void UpdateDeathWalkAnimation(CCNode sender, object data) {
            if((bool)data) {
                CCSpeed speed = (CCSpeed)MyDownAnimations[ItemAnimations.Walk];
                speed.Speed = 0.5f;
                RunAction(speed);
                CurrentAction = EnemyActions.Walk;
            } else {
                CurrentAction = EnemyActions.Idle;
                StopActionByTag(99);
            }
        }

        /// <summary>
        /// Leaves an animated blood stain on the ground layer when blood is enabled. In every case
        /// it then signals DeathAnimationFinished.
        /// </summary>
        private void RunPostDeathAnimation() {
            if(Settings.BloodEnabled) {
                CCSprite blood = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GiantSpider_BloodStain_0.png"));
                blood.AnchorPoint = AnchorPoint;
                blood.Position = Position;
                blood.IsAntialiased = false;
                LevelLayer.GroundLayer.AddChild(blood);
                CCAnimate anim = CreateAnimation("GiantSpider_BloodStain", 0.1f, 0, 15);
                blood.RunAction(anim);
            }
            DeathAnimationFinished();
        }

        /// <summary>
        /// Only events the base class leaves unprocessed are handled here. Each boss event replays
        /// the matching local method. An unknown command number leaves the state as NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData) {
            MultiPlayerProcessState state = base.ProcessMultiPlayerCommand(eventData);
            if(state == MultiPlayerProcessState.NotProcessed) {
                state = MultiPlayerProcessState.Processed;
                byte action = (byte)eventData.Data[ParameterCodes.CommandNo];
                switch(action) {
                    case CNMultiPlayerData.GiantSpiderShout:
                        ShoutSpider();
                        break;
                    case CNMultiPlayerData.GiantSpiderPrepareJumpAttack:
                        JumpAttack();
                        break;
                    case CNMultiPlayerData.GiantSpiderJumpAttack:
                        // The jump vector arrives as two separate values, read back as floats.
                        float x = (float)eventData.Data[CNMultiPlayerData.JumpMoveX];
                        float y = (float)eventData.Data[CNMultiPlayerData.JumpMoveY];
                        StartAttackJump(new CCPoint(x, y));
                        break;
                    case CNMultiPlayerData.GiantSpiderCallSpiders:
                        int count = (int)eventData.Data[CNMultiPlayerData.GiantSpiderCallSpiderCount];
                        CallSmallSpiders(count);
                        break;
                    default:
                        state = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }
            return state;
        }

        /// <summary>
        /// While jumps remain in a chain, every opponent counts as in the facing direction.
        /// </summary>
        public override bool CheckOpponentInFacingDirection(CCPoint myPosition, CCPoint opponentPosition) {
            if(JumpAttackCount > 0) {
                return true;
            } else {
                return base.CheckOpponentInFacingDirection(myPosition, opponentPosition);
            }
        }

        /// <summary>
        /// While jumping and not dying, network commands are refused before processing so the jump
        /// can finish undisturbed.
        /// </summary>
        public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData) {
            if(CurrentAction != EnemyActions.Death && MyInJumpAttack) {
                return false;
            }
            return base.PreProcessMultiPlayerCommand(eventData);
        }

        /// <summary>
        /// Direction is locked during a jump, so the Down facing set by the jump stays in place.
        /// </summary>
        public override void SetDirection(ItemDirections direction) {
            if(!MyInJumpAttack) {
                base.SetDirection(direction);
            }
        }

        /// <summary>
        /// Idling is ignored during a jump so the jump actions keep running.
        /// </summary>
        public override void IdleItem() {
            if(!MyInJumpAttack) {
                base.IdleItem();
            }
        }
    }
}
