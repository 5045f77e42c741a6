/*
 * Drives a horse enemy that can carry a soldier rider as a child sprite, so both animate and face
 * the same way. The horse owns the rider while mounted: every walk, idle, prance and attack starts
 * a matching rider animation. When the horse's Energy reaches zero, the horse falls and the rider
 * plays a fall sequence. The sequence ends in AnimateHitEnded, which moves the rider onto the
 * play-area layer as an independent AI enemy and clears MyHorseRider. A looping walk sound id and
 * a rear-up flag shared with multiplayer peers are the other state kept across calls.
 */
using Cocos2D;
using CocosDenshion;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyteVik
{
    public class CNHorseSprite : CNEnemySpriteBase
    {
        /// <summary>
        /// Rider of the horse.
        /// </summary>
        public HorseRider Rider { get; set; }

        /// <summary>
        /// Setting the direction also turns a mounted rider the same way and realigns the shadow;
        /// the shadow step is skipped while Shadow is still null.
        /// </summary>
        public override ItemDirections Direction
        {
            get { return base.Direction; }
            set
            {
                base.Direction = value;
                if (MyHorseRider != null)
                {
                    MyHorseRider.Direction = value;
                }
                if (Shadow != null)
                {
                    UpdateShadowAngle();
                }
            }
        }

        /// <summary>
        /// The soldier sprite riding this horse; null when the horse has no soldier rider and after
        /// the rider has been dismounted in AnimateHitEnded.
        /// </summary>
        private CNEnemySpriteBase MyHorseRider;

        private CCFastRandom MyRandom = new CCFastRandom((int) General.GetRandomSeed());

        /// <summary>
        /// Chooses the charge opening in BeginAttack: true means rear up first. It is set by the AI
        /// decider in AttackItem, or from peer data in ProcessMultiPlayerCommand.
        /// </summary>
        private bool MyShouldRearUp;

        /// <summary>
        /// Id of the looping walk sound, with int.MinValue meaning no sound is playing; every stop
        /// site resets it so WalkItem can start the loop again.
        /// </summary>
        private int MyWalkSoundId = int.MinValue;

        public CNHorseSprite(HorseRider rider, CNLevel levelLayer)
            : base(levelLayer)
        {
            Rider = rider;
            InitHorse();
        }

        private void InitHorse()
        {
            // The anchor at the bottom centre places the sprite's feet on its position, which the
            // rider's placement at half the width relies on.
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorseSoldier_Horse_Run_Right_0.png"));
            IsAntialiased = false;
            AnchorPoint = new CCPoint(0.5f, 0.0f);

            // Only five facing directions get their own animation sets here.
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            // A horse takes 200 energy of damage before it falls, while the dismounted rider later
            // gets 50.
            Energy = 200;
            CurrentAction = EnemyActions.Idle;
            MyAnchorDiff = new CCPoint(0.0f, 8.0f);

            if (Rider == HorseRider.Soldier)
            {
                int soldierType;

                if (Settings.IsLocalPlay())
                {
                    // Yields soldier type 1, 3, 5 or 7, from 1 + 0..3 times 2.
                    soldierType = 1 + MyRandom.Next(4)*2;
                }
                else
                {
                    // Without local play the type depends only on the shared item counter: % and *
                    // bind left to right, so a counter of 6 gives 1 + (6 % 4) * 2 = 5.
                    soldierType = 1 + LevelLayer.ItemIdCounter%4*2;
                }

                MyHorseRider = new CNSoldierSprite(soldierType, LevelLayer);
                // The mounted rider is paused and its own shadow hidden, so only the horse's
                // shadow shows until the rider is dismounted.
                MyHorseRider.Paused = true;
                MyHorseRider.Shadow.Visible = false;
                MyHorseRider.Position = new CCPoint(ContentSize.Width/2.0f, 0.0f);
                AddChild(MyHorseRider);
                // The rider takes the current counter value as its id and the counter is then
                // advanced, so the next item gets a new id.
                MyHorseRider.ItemId = LevelLayer.ItemIdCounter;
                LevelLayer.ItemIdCounter++;
            }

            Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorseShadow_Right.png");
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string str = GetDirectionPrefix(direction, true);
            // Idle and the looping run animations use 0.1 s per frame, and the move animations are
            // wrapped in CCSpeed at ratio 1.0 so their playback rate can be changed later.
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("HorseSoldier_Horse", "Idle", str, 0.1f, 0, 3)));
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("HorseSoldier_Horse", "Run", str, 0.1f, 0, 3)), 1.0f));
            animations.Add(ItemAnimations.HorseAttackRun, new CCSpeed(new CCRepeatForever(CreateAnimation("HorseSoldier_Horse", "AttackRun", str, 0.1f, 0, 3)), 1.0f));
            animations.Add(ItemAnimations.HorseRearUp, CreateAnimation("HorseSoldier_Horse", "RearUp", str, 0.15f, 0, 3));
            // Prance rears up over frames 0 to 2, prances, then passes the rear-up range as 2 to
            // 0, the reverse of the first part. It then calls ActionEnded with HorsePrance so the
            // rider can be reset.
            animations.Add(ItemAnimations.HorsePrance, new CCSequence(
                                                           CreateAnimation("HorseSoldier_Horse", "RearUp", str, 0.15f, 0, 2),
                                                           CreateAnimation("HorseSoldier_Horse", "Prance", str, 0.15f, 0, 3),
                                                           CreateAnimation("HorseSoldier_Horse", "RearUp", str, 0.15f, 2, 0),
                                                           new CCCallFuncND(ActionEnded, ItemAnimations.HorsePrance)
                                                           ));
            animations.Add(ItemAnimations.Fall, CreateAnimation("HorseSoldier_Horse", "Fall", str, 0.05f, 0, 6));
            // A hit reuses the rear-up frames at the faster 0.05 s per frame.
            animations.Add(ItemAnimations.Hit, CreateAnimation("HorseSoldier_Horse", "RearUp", str, 0.05f, 0, 3));
            // Attack1Part1 must stay a CCSequence because BeginAttack casts it to that type.
            animations.Add(ItemAnimations.Attack1Part1,
                           new CCSequence(
                               CreateAnimation("HorseSoldier_Horse", "RearUp", str, 0.15f, 0, 2),
                               CreateAnimation("HorseSoldier_Horse", "RearUp", str, 0.15f, 2, 0)
                               ));
        }

        /// <summary>
        /// The horse uses this to learn when a prance has finished, and then puts the rider back on
        /// its idle pose before the base handling runs.
        /// </summary>
        public override void ActionEnded(CCNode sender, object data)
        {
            var animation = (ItemAnimations) data;
            if (animation == ItemAnimations.HorsePrance)
            {
                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(MyHorseRider.GetActionListFromDirection(Direction, false)[ItemAnimations.HorseIdle]);
            }

            base.ActionEnded(sender, data);
        }

        /// <summary>
        /// When the horse is out of energy, this detaches the rider and places it in the level as a
        /// standalone enemy, then runs the base hit-end handling. When energy remains it only runs
        /// the base handling.
        /// </summary>
        protected override void AnimateHitEnded()
        {
            if (Energy <= 0)
            {
                // The rider is removed without cleanup and then re-added to the play-area layer.
                RemoveChild(MyHorseRider, false);
                // Keeps the rider's old position so the border check can test the move from the
                // old spot to the new one.
                CCPoint position = MyHorseRider.RealPosition;
                // Starts from half the horse's width left of the horse's RealPosition.
                MyHorseRider.RealPosition = new CCPoint(RealPosition.X - ContentSize.Width/2.0f, RealPosition.Y);
                // If the move would cross a border, the minimum translation vector pushes the
                // rider back. If no collision occurred, the old position is added as an offset. If
                // a collision already happened, the rider is put on the horse's own RealPosition.
                CollisionResult collisionResult = LevelLayer.CheckBorderCollision(MyHorseRider.RealPosition, position, false, false);
                if (collisionResult.WillCollide)
                {
                    MyHorseRider.RealPosition += collisionResult.MinimumTranslationVector;
                }
                else if (!collisionResult.Collided)
                {
                    MyHorseRider.RealPosition += position;
                }
                else
                {
                    MyHorseRider.RealPosition = RealPosition;
                }
                // The Z order falls as Y rises, so a rider lower on screen draws in front of items
                // above it.
                LevelLayer.PlayAreaLayer.AddChild(MyHorseRider, General.ZOrderStart - (int) MyHorseRider.RealPosition.Y);
                MyHorseRider.StopAllActions();
                // The rider stands up, and when the Stand animation ends its own ActionEnded
                // receives Stand.
                var callFunc = new CCCallFuncND(MyHorseRider.ActionEnded, ItemAnimations.Stand);
                MyHorseRider.RunAction(new CCSequence((CCFiniteTimeAction) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.Stand], callFunc));
                MyHorseRider.CurrentAction = EnemyActions.Fall;
                MyHorseRider.Shadow.Visible = true;
                MyHorseRider.TargetPlayer = TargetPlayer;
                MyHorseRider.Energy = 50;
                // Shadow, target, energy and AI registration turn the rider into a normal enemy.
                // Unpausing comes last, after all of these are set.
                AI.AddItemToAI(MyHorseRider, LevelLayer);
                MyHorseRider.Paused = false;
                // From here on MyHorseRider is null, which IdleItem checks and FlipX and Cleanup
                // tolerate.
                MyHorseRider = null;
            }

            base.AnimateHitEnded();
        }

        public override List<List<CCPoint>> GetBodyPolygons()
        {
            // Body shape keys have the form "Horse_" plus the direction prefix, read from the
            // shared shape cache.
            string item = GetDirectionPrefix(Direction, true);
            const string key = "Horse";
            return CNShapeCache.SharedShapeCache.ShapeFromKey(key + "_" + item);
        }

        public override List<List<CCPoint>> GetAttackPolygons()
        {
            // The attack area is the rider's, since the rider's weapon does the damage.
            return MyHorseRider.GetAttackPolygons();
        }

        public override EnemyActions CheckPlayerHit(CNItemSpriteBase player, bool canBlock = true)
        {
            // Player hits are never blocked, so each one counts as a hit.
            return EnemyActions.Hit;
        }

        /// <summary>
        /// Each hit only lowers Energy, clamped at zero, so a horse at 200 hit for 30 drops to 170
        /// with no animation. At zero, the horse turns toward the attacker and falls, the rider
        /// falls with it, and the dismount runs afterwards.
        /// </summary>
        public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0)
        {
            if (player is CNPlayerSprite)
            {
                // Only player sprites can become the horse's target.
                UpdateTargetPlayer((CNPlayerSprite)player);
            }
            Energy -= energy;
            if (Energy <= 0)
            {
                Energy = 0;
            }

            if (Energy <= 0)
            {
                StopAllActions();
                Direction = GetFacingDirection(player.Direction);
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Fall]);
                CurrentAction = EnemyActions.Fall;

                MyHorseRider.CurrentAction = EnemyActions.Fall;
                MyHorseRider.StopAllActions();

                var delay = new CCDelayTime(0.2f);
                var funcDataAnimateEnded = new CCCallFunc(AnimateHitEnded);
                var funcPositionAfterFall = new CCCallFunc(PositionRiderAfterFall);
                // The rider's sequence is HorseFall, then a position offset matching the fall
                // direction, then Fall, a 0.2 s pause, and finally AnimateHitEnded, which
                // dismounts it.
                MyHorseRider.RunAction(new CCSequence(
                    (CCFiniteTimeAction) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseFall],
                    funcPositionAfterFall,
                    (CCFiniteTimeAction) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.Fall],
                    delay, funcDataAnimateEnded));
                // Stops the walk loop so it doesn't keep playing under the fall.
                if (MyWalkSoundId > int.MinValue)
                {
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyWalkSoundId);
                    MyWalkSoundId = int.MinValue;
                }
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseWhinny3", false, 0.5f);
                }
            }
        }

        public override EnemyActions CheckThrownItemHit()
        {
            return EnemyActions.Hit;
        }

        /// <summary>
        /// Works the same way as a player hit, except that the horse keeps its current direction
        /// and no whinny is played; the thrower is cast to CNPlayerSprite.
        /// </summary>
        public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy = 5)
        {
            UpdateTargetPlayer((CNPlayerSprite) item.Thrower);
            Energy -= energy;
            if (Energy <= 0)
            {
                Energy = 0;
            }

            if (Energy <= 0)
            {
                StopAllActions();
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Fall]);
                CurrentAction = EnemyActions.Fall;

                MyHorseRider.CurrentAction = EnemyActions.Fall;
                MyHorseRider.StopAllActions();

                var delay = new CCDelayTime(0.2f);
                var funcDataAnimateEnded = new CCCallFunc(AnimateHitEnded);
                var funcPositionAfterFall = new CCCallFunc(PositionRiderAfterFall);
                MyHorseRider.RunAction(new CCSequence(
                    (CCFiniteTimeAction) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseFall],
                    funcPositionAfterFall,
                    (CCFiniteTimeAction) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.Fall],
                    delay, funcDataAnimateEnded));
                if (MyWalkSoundId > int.MinValue)
                {
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyWalkSoundId);
                    MyWalkSoundId = int.MinValue;
                }
            }
        }

        /// <summary>
        /// Moves the rider by a quarter or half of its content size opposite the fall direction;
        /// for a 64-wide rider falling Right, that is 32 to the left.
        /// </summary>
        private void PositionRiderAfterFall()
        {
            switch (Direction)
            {
                case ItemDirections.Down:
                    MyHorseRider.Position += new CCPoint(0, MyHorseRider.ContentSize.Height/4.0f);
                    return;
                case ItemDirections.DownLeft:
                    // DownLeft adds a quarter of both width and height, and UpRight below
                    // subtracts the same amounts.
                    MyHorseRider.Position += MyHorseRider.ContentSize/4.0f;
                    return;
                case ItemDirections.DownRight:
                    MyHorseRider.Position += new CCPoint(-MyHorseRider.ContentSize.Width/4, MyHorseRider.ContentSize.Height/4.0f);
                    return;
                case ItemDirections.Left:
                    MyHorseRider.Position += new CCPoint(MyHorseRider.ContentSize.Width/2.0f, 0);
                    return;
                case ItemDirections.Right:
                    MyHorseRider.Position += new CCPoint(-MyHorseRider.ContentSize.Width/2.0f, 0);
                    return;
                case ItemDirections.Up:
                    MyHorseRider.Position += new CCPoint(0, -MyHorseRider.ContentSize.Height/4.0f);
                    return;
                case ItemDirections.UpLeft:
                    MyHorseRider.Position += new CCPoint(MyHorseRider.ContentSize.Width/4.0f, -MyHorseRider.ContentSize.Height/4.0f);
                    return;
                case ItemDirections.UpRight:
                    MyHorseRider.Position -= MyHorseRider.ContentSize/4.0f;
                    return;
            }
        }

        /// <summary>
        /// Distances over three quarters of SizeConstant start a charge, and shorter ones a
        /// standing sword swing. If SizeConstant were 100, a distance of 150 is clamped to 100 and
        /// doubled to a 200 charge. A distance of 80 is just doubled to 160, and a distance of 60
        /// swings.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            MyHorseRider.StopAllActions();
            if (playerDistance.Length > (General.SizeConstant * 3.0f / 4.0f))
            {
                if (playerDistance.Length > General.SizeConstant)
                {
                    playerDistance = playerDistance / playerDistance.Length * General.SizeConstant;
                }

                playerDistance *= 2.0f;

                // Attack1Part1 marks the charge for BeginAttackPart2.
                var attackData = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
                if (MyShouldRearUp)
                {
                    // When rearing, the horse plays its rear-up sequence and only then starts the
                    // charge through BeginAttackPart2.
                    RunAction(new CCSequence((CCSequence) GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
                        new CCCallFuncND(BeginAttackPart2, attackData)));
                    MyHorseRider.StopAllActions();
                    MyHorseRider.RunAction(MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseAttack1Part1]);
                }
                else
                {
                    BeginAttackPart2(this, attackData);
                }
            }
            else
            {
                // For the close swing the horse stands idle while the rider draws back and waits
                // 0.425 s before BeginAttackPart2 runs.
                var attackData = new AttackData(ItemAnimations.Attack2Part1, CCPoint.Zero);
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Idle]);
                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(new CCSequence((CCAnimate) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseAttack2Part1],
                    new CCDelayTime(0.425f),
                    new CCCallFuncND(BeginAttackPart2, attackData)));
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
                }
            }
        }

        /// <summary>
        /// For a charge the horse moves by the stored distance while its walk animation loops, and
        /// its ActionEnded gets Attack1 on arrival. For a swing, ActionEnded gets Attack2 once the
        /// rider's strike finishes.
        /// </summary>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);
            var attackData = (AttackData) data;
            if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                // The move lasts 0.015 s per unit of distance: 3 s for a 200 charge. The rider
                // strikes after a third of that time, 0.005 s per unit, or 1 s.
                RunAction(new CCSequence(new CNMoveBy(attackData.TargetDistance.Length*0.015f, attackData.TargetDistance, LevelLayer),
                    new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
                // Runs the move and the looping walk animation side by side, as two separate
                // actions on the horse.
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Walk]);

                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(new CCSequence(new CCDelayTime(attackData.TargetDistance.Length*0.005f),
                    new CNPlaySound("SwordSwing1", Settings.PlaySound),
                    (CCAnimate) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseAttack2Part2]
                    ));
            }
            else
            {
                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(new CCSequence((CCAnimate) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseAttack2Part2],
                    new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
            }
        }

        public override void AttackItem()
        {
            if (MyWalkSoundId > int.MinValue)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyWalkSoundId);
                MyWalkSoundId = int.MinValue;
            }

            if (Settings.IsAIDecider())
            {
                // Next(100) gives 0 to 99, so with DifficultyRatio 1 the threshold is 70 and 29 of
                // 100 values rear up; with ratio 0 it is 80, giving 19.
                MyShouldRearUp = MyRandom.Next(100) > 80.0f - 10.0f *Settings.DifficultyRatio;
                if (!Settings.IsLocalPlay())
                {
                    // Peers receive this flag under key 177 and apply it in
                    // ProcessMultiPlayerCommand.
                    MultiplayerData.Add((byte) 177, MyShouldRearUp);
                }
            }
            base.AttackItem();
        }

        public override void WalkItem(float moveX, float moveY, float moveSpeedRatio, ItemDirections direction = ItemDirections.None, bool reverse = false, bool omitBorders = false)
        {
            bool shouldGetNewAction = false;
            // An explicit direction wins; otherwise the direction comes from the move ratios.
            ItemDirections newDirection = (direction != ItemDirections.None) ? direction : GetDirectionFromRatio(moveX, moveY, false);
            // This must be decided before base.WalkItem changes Direction and CurrentAction. A new
            // rider animation is needed on a change of direction, reverse or action, or when
            // nothing is running.
            if (Direction != newDirection || reverse != MyWalkingReverse || CurrentAction != EnemyActions.Walk || NumberOfRunningActions() == 0)
            {
                shouldGetNewAction = true;
            }
            if (Settings.PlaySound && MyWalkSoundId == int.MinValue)
            {
                // The walk loop starts once and keeps playing until an attack, idle or fall stops
                // it.
                MyWalkSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseWalk", true, 0.5f);
            }

            base.WalkItem(moveX, moveY, moveSpeedRatio, direction, reverse, omitBorders);
            if (shouldGetNewAction)
            {
                MyHorseRider.Direction = Direction;
                MyHorseRider.FlipX = FlipX;
                MyHorseRider.StopAllActions();
                // Uses the rider's cached run action, with its speed set to the walk speed ratio.
                var action = (CCSpeed) MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseRun];
                action.Speed = moveSpeedRatio;
                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(action);
            }
        }

        public override void IdleItem()
        {
            if (MyWalkSoundId > int.MinValue)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyWalkSoundId);
                MyWalkSoundId = int.MinValue;
            }

            // Without a rider, only the walk sound is stopped and the base idle handling is
            // skipped.
            if (MyHorseRider == null)
            {
                return;
            }

            // Next(100) > 90 holds for 91 to 99, so an AI-decided idle with a target prances
            // toward the player about 9 times in 100.
            if (Settings.IsAIDecider() && TargetPlayer != null && MyRandom.Next(100) > 90)
            {
                StopAllActions();
                ItemDirections newDirection = GetDirectionFromRatio(TargetPlayer.Position.X - Position.X, TargetPlayer.Position.Y - Position.Y, false);
                Direction = newDirection;
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.HorsePrance]);
                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorsePrance]);
                CurrentAction = EnemyActions.HorsePrance;

                if (Settings.PlaySound)
                {
                    // Picks HorseWhinny1 or HorseWhinny2.
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseWhinny" + (1 + MyRandom.Next(2)).ToString(), false, 0.5f);
                }
            }
            else
            {
                base.IdleItem();

                MyHorseRider.Direction = Direction;
                MyHorseRider.StopAllActions();
                MyHorseRider.RunAction(MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseIdle]);
            }
        }

        /// <summary>
        /// Horizontal directions and None keep the shadow at 0 degrees, vertical ones turn it 90,
        /// UpRight and DownLeft turn it -45, and the other diagonals fall to the default of 45.
        /// </summary>
        protected void UpdateShadowAngle()
        {
            switch (Direction)
            {
                case ItemDirections.None:
                case ItemDirections.Right:
                case ItemDirections.Left:
                    Shadow.Rotation = 0.0f;
                    break;
                case ItemDirections.Up:
                case ItemDirections.Down:
                    Shadow.Rotation = 90.0f;
                    break;
                case ItemDirections.UpRight:
                case ItemDirections.DownLeft:
                    Shadow.Rotation = -45.0f;
                    break;
                default:
                    Shadow.Rotation = 45.0f;
                    break;
            }
        }

        /// <summary>
        /// Hits never push the horse.
        /// </summary>
        public override bool CanMoveByHit()
        {
            return false;
        }

        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            // The rear-up flag is read only when the event's entry under key 30 equals 21, and it
            // comes from key 177, the key AttackItem writes.
            if (((byte) eventData.Data[(byte) 30]) == 21)
            {
                MyShouldRearUp = (bool) eventData.Data[(byte) 177];
            }
            return base.ProcessMultiPlayerCommand(eventData);
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // For a Walk action, the base handling runs first and then the rider's run animation
            // is restarted. The speed is parsed with the invariant culture, so a value of the form
            // Walk,1.5,AxB gives 1.5 whatever the device locale.
            if (command.Name == "Action" && command.Value.StartsWith("Walk"))
            {
                base.ProcessSingleCommand(command);
                string[] components = command.Value.Split(',');
                string[] move = components[2].Split('x');
                var speed = Convert.ToSingle(components[1], CultureInfo.InvariantCulture);

                CreateHorseRiderWalkAction(speed);
                // Returning true here bypasses the base's return value.
                return true;
            }

            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// Restarts the rider's cached run action at whatever Speed that action already has.
        /// </summary>
        private void CreateHorseRiderWalkAction(float speed)
        {
            var action = (CCSpeed)MyHorseRider.GetActionListFromDirection(Direction, true)[ItemAnimations.HorseRun];
            MyHorseRider.StopAllActions();
            MyHorseRider.RunAction(action);
        }

        public override float GetTargetRingDistance(int ringNo)
        {
            // Rings are spaced one SizeConstant apart, so ring 2 is at twice SizeConstant.
            return General.SizeConstant * ringNo;
        }

        public override bool CanJumpByHit()
        {
            return false;
        }

        public override bool FlipX
        {
            get { return base.FlipX; }
            set
            {
                base.FlipX = value;
                // The flip is forwarded only while the rider is still this horse's child; once
                // dismounted, it faces on its own.
                if (MyHorseRider != null && MyHorseRider.Parent == this)
                {
                    MyHorseRider.FlipX = value;
                }
                Shadow.FlipX = value;
            }
        }

        /// <summary>
        /// Drops the rider reference before the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            if (MyHorseRider != null)
            {
                MyHorseRider = null;
            }

            base.Cleanup();
        }
    }
}
