/*
 * An enemy ninja sprite with three attacks chosen by the player's distance, a tumble dodge,
 * shuriken throwing, and a burrow cycle that hides it underground. The walk state runs Surface →
 * Burrow → Underground → Emerge → Surface. ChangeWalkState starts each half of the cycle, and the
 * callback at the end of the Burrow or Emerge animation (WalkStateChanged) finishes it. While the
 * ninja is not on the surface, walking in Burrow and Emerge, idling, attacking and being hit are
 * switched off. The host sends tumbles and walk-state changes to peers, and peers replay them
 * through ProcessMultiPlayerCommand. A "Sneak" command fades the ninja in, crawls it to one point
 * and then jumps it to a second point.
 */
namespace SyteVik
{
    using Cocos2D;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class CNEnemyNinjaSprite : CNEnemySpriteBase
    {
        /// <summary>
        /// Starts at Surface. WalkStateChanged sets Underground or Surface when the Burrow or
        /// Emerge animation finishes, and ChangeWalkState sets Burrow or Emerge.
        /// </summary>
        public EnemyNinjaWalkStates WalkState { get; set; }
        /// <summary>
        /// Shuriken speed in level units per second, because ThrowItem repeats a one-second move of
        /// ThrowDirection times this value.
        /// </summary>
        protected float MyThrowSpeed = 320f;

        public CNEnemyNinjaSprite(CNLevel levelLayer) : base(levelLayer)
        {
            this.InitEnemyNinja();
        }

        private void InitEnemyNinja()
        {
            base.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("EnemyNinja_Walk_Right_0.png"));
            base.IsAntialiased = false;
            // Bottom-centre anchor, so Position marks the base of the sprite rather than its
            // middle.
            base.AnchorPoint = new CCPoint(0.5f, 0f);
            this.CreateDirectionAnimations(base.MyUpAnimations, ItemDirections.Up);
            this.CreateDirectionAnimations(base.MyUpRightAnimations, ItemDirections.UpRight);
            this.CreateDirectionAnimations(base.MyRightAnimations, ItemDirections.Right);
            this.CreateDirectionAnimations(base.MyDownRightAnimations, ItemDirections.DownRight);
            this.CreateDirectionAnimations(base.MyDownAnimations, ItemDirections.Down);
            base.CurrentAction = EnemyActions.Idle;
            base.Energy = 150;
            base.MoveSpeed = 65f;
            this.WalkState = EnemyNinjaWalkStates.Surface;
            base.MyAnchorDiff = new CCPoint(0f, 6f);
            base.MyBlockSound = "PunchBlock";
        }

        /// <summary>
        /// Builds one direction's animation table, which GetActionListFromDirection later looks up
        /// by ItemAnimations key. The burrow-related entries exist only in the Down table, so every
        /// underground animation must be fetched with ItemDirections.Down.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = base.GetDirectionPrefix(direction, true);
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(base.CreateAnimation("EnemyNinja", "Idle", directionPrefix, 0.25f, 0, 3)));
            // Wrapped in CCSpeed so WalkItem can set the playback rate to match the movement ratio
            // on every call.
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(base.CreateAnimation("EnemyNinja", "Walk", directionPrefix, 0.075f, 0, 3)), 1f));
            animations.Add(ItemAnimations.Hit, base.CreateAnimation("EnemyNinja", "Hit", directionPrefix, 0.15f, 0, 0));
            animations.Add(ItemAnimations.Fall, base.CreateAnimation("EnemyNinja", "Fall", directionPrefix, 0.05f, 0, 4));
            animations.Add(ItemAnimations.Attack1Part1, base.CreateAnimation("EnemyNinja", "Attack1", directionPrefix, 0.05f, 0, 0));
            animations.Add(ItemAnimations.Attack1Part2, base.CreateAnimation("EnemyNinja", "Attack1", directionPrefix, 0.05f, 1, 5));
            animations.Add(ItemAnimations.Attack2Part1, base.CreateAnimation("EnemyNinja", "Attack2", directionPrefix, 0.05f, 0, 0));
            animations.Add(ItemAnimations.Attack2Part2, base.CreateAnimation("EnemyNinja", "Attack2", directionPrefix, 0.05f, 1, 5));
            // The trailing CCCallFuncND fires ActionEnded once the tumble frames finish, and the
            // Tumble check in ActionEnded then returns the ninja to idle.
            animations.Add(ItemAnimations.TumbleFront, new CCSequence(base.CreateAnimation("EnemyNinja", "Tumble", directionPrefix, 0.05f, 0, 6), new CCCallFuncND(new Action<CCNode, object>(this.ActionEnded), ItemAnimations.TumbleFront)));
            // Uses the same Tumble frames as TumbleFront, with the range arguments swapped from
            // 0..6 to 6..0.
            animations.Add(ItemAnimations.TumbleBack, new CCSequence(base.CreateAnimation("EnemyNinja", "Tumble", directionPrefix, 0.05f, 6, 0), new CCCallFuncND(new Action<CCNode, object>(this.ActionEnded), ItemAnimations.TumbleBack)));
            animations.Add(ItemAnimations.Block, base.CreateAnimation("EnemyNinja", "Block", directionPrefix, 0.05f, 0, 2));
            animations.Add(ItemAnimations.Stand, base.CreateAnimation("EnemyNinja", "Stand", directionPrefix, 0.5f, 0, 0));
            animations.Add(ItemAnimations.Throw, base.CreateAnimation("EnemyNinja", "Attack1", directionPrefix, 0.05f, 0, 0));
            animations.Add(ItemAnimations.Crawl, new CCRepeatForever(base.CreateAnimation("EnemyNinja", "Crawl", directionPrefix, 0.1f, 0, 3)));
            // A frame delay of float.Epsilon makes this pose take almost no time, so the CCJumpBy
            // in CreateJumpAfterCrawlAnimation starts almost at once.
            animations.Add(ItemAnimations.Jump, base.CreateAnimation("EnemyNinja", "Jump", directionPrefix, float.Epsilon, 0, 0));
            if (direction == ItemDirections.Down)
            {
                // When the burrow frames end, WalkStateChanged receives Underground, which
                // completes the Surface → Underground half of the cycle.
                animations.Add(ItemAnimations.Burrow, new CCSequence(base.CreateAnimation("EnemyNinja", "Burrow", directionPrefix, 0.05f, 0, 7), new CCCallFuncND(new Action<CCNode, object>(this.WalkStateChanged), EnemyNinjaWalkStates.Underground)));
                animations.Add(ItemAnimations.UndergroundWalk, new CCSpeed(new CCRepeatForever(base.CreateAnimation("EnemyNinja", "Burrow", directionPrefix, 0.075f, 8, 11)), 1f));
                // When the emerge frames end, WalkStateChanged receives Surface, which restores
                // the shadow and attack sight.
                animations.Add(ItemAnimations.Emerge, new CCSequence(base.CreateAnimation("EnemyNinja", "Emerge", directionPrefix, 0.05f, 0, 8), new CCCallFuncND(new Action<CCNode, object>(this.WalkStateChanged), EnemyNinjaWalkStates.Surface)));
                animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(base.CreateAnimation("EnemyNinja_GroundPunch_Counter", 0.05f, 0, 7)), 1f));
            }
        }

        /// <summary>
        /// Chooses an attack from the distance to the player (S stands for General.SizeConstant).
        /// Beyond S the ninja throws a shuriken 0.25 s into the throw animation, along the unit
        /// vector; for example (3,4)/5 = (0.6,0.8). Between S/2 and S it lunges. At S/2 or closer
        /// it uses the short Attack2 with no movement.
        /// </summary>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            if (playerDistance.Length > General.SizeConstant)
            {
                CCDelayTime action = new CCDelayTime(0.25f);
                CCCallFuncND throwCall = new CCCallFuncND(new Action<CCNode, object>(this.ThrowItem), playerDistance / playerDistance.Length);
                CCCallFuncND end = new CCCallFuncND(new Action<CCNode, object>(this.ActionEnded), ItemAnimations.Throw);
                CCSequence sequence = new CCSequence(action, throwCall, end);
                this.RunAction(sequence);
                // Runs alongside the delay sequence above, so the throw pose plays while the
                // delayed ThrowItem and ActionEnded calls wait.
                this.RunAction(this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Throw]);
            }
            else if (playerDistance.Length > (General.SizeConstant / 2f))
            {
                if (playerDistance.Length > General.SizeConstant)
                {
                    playerDistance = (playerDistance / playerDistance.Length) * General.SizeConstant;
                }
                // Overshoots the target by 10%. For a distance of 0.75S the value becomes 0.825S;
                // the ninja first steps back 0.0825S over 0.2 s, then BeginAttackPart2 drives it
                // forward the full 0.825S over 0.5 s.
                playerDistance += playerDistance / 10f;
                AttackData data = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
                this.RunAction(new CNEaseSineOut(new CNMoveBy(0.2f, -playerDistance / 10f, base.LevelLayer, true)));
                // AttackData carries the attack kind and the lunge vector through CCCallFuncND's
                // object payload into BeginAttackPart2.
                this.RunAction(new CCSequence(new CCFiniteTimeAction[] { (CCAnimate)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Attack1Part1], new CCDelayTime(0.15f), new CCCallFuncND(new Action<CCNode, object>(this.BeginAttackPart2), data) }));
            }
            else
            {
                AttackData data2 = new AttackData(ItemAnimations.Attack2Part1, CCPoint.Zero);
                this.RunAction(new CCSequence(new CCFiniteTimeAction[] { (CCAnimate)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Attack2Part1], new CCDelayTime(0.35f), new CCCallFuncND(new Action<CCNode, object>(this.BeginAttackPart2), data2) }));
            }
            // The swing sound plays for all three branches, the throw included.
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }
        }

        /// <summary>
        /// Second half of an attack: the base handling runs first, then Attack1 gets the forward
        /// lunge plus its follow-through frames, and Attack2 only its closing frames. Each ends by
        /// calling ActionEnded with the full attack name.
        /// </summary>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);
            AttackData data2 = (AttackData)data;
            if (data2.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                this.RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, data2.TargetDistance, base.LevelLayer, true)));
                this.RunAction(new CCSequence(new CCFiniteTimeAction[] { (CCAnimate)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Attack1Part2], new CCDelayTime(0.2f), new CCCallFuncND(new Action<CCNode, object>(this.ActionEnded), ItemAnimations.Attack1) }));
            }
            else
            {
                this.RunAction(new CCSequence(new CCFiniteTimeAction[] { (CCAnimate)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Attack2Part2], new CCCallFuncND(new Action<CCNode, object>(this.ActionEnded), ItemAnimations.Attack2) }));
            }
        }

        /// <summary>
        /// Dodge roll. All running actions are stopped, then the ninja moves half of MoveSpeed
        /// scaled by the ratio over 0.4 s; with MoveSpeed 65 and moveX 1 that is 32.5 units. The
        /// tumble frames play facing directionFromRatio.
        /// </summary>
        public void TumbleNinja(float moveX, float moveY, bool changeDirection = true)
        {
            ItemAnimations tumbleFront = ItemAnimations.TumbleFront;
            ItemDirections directionFromRatio = this.GetDirectionFromRatio(moveX, moveY, false);
            this.StopAllActions();
            CCPoint point = new CCPoint((((base.MoveSpeed / 2f) * moveX)), (((base.MoveSpeed / 2f) * moveY)));
            CNMoveBy action = new CNMoveBy(0.4f, point, base.LevelLayer, true);
            this.RunAction(action);
            // The TumbleFront sequence ends by calling ActionEnded, and because CurrentAction is
            // Tumble by then, that call ends in IdleItem.
            this.RunAction(this.GetActionListFromDirection(directionFromRatio, changeDirection)[tumbleFront]);
            if (changeDirection)
            {
                base.Direction = directionFromRatio;
            }
            base.CurrentAction = EnemyActions.Tumble;
            base.UpdateDust(1f);
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerTumble");
            }
            // Only the host broadcasts the roll. A peer that receives it calls this same method
            // with the same ratios, and since the peer is not the host it does not send it again.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                base.MultiplayerData.Add(CNMultiPlayerData.TumbleMoveX, moveX);
                base.MultiplayerData.Add(CNMultiPlayerData.TumbleMoveY, moveY);
                this.SendMultiPlayerData(CNMultiPlayerData.TumbleMove, false, false);
            }
        }

        /// <summary>
        /// Any animation that ends while tumbling sends the ninja straight back to idle instead of
        /// through the base end-of-action handling.
        /// </summary>
        public override void ActionEnded(CCNode sender, object data)
        {
            if (base.CurrentAction == EnemyActions.Tumble)
            {
                this.IdleItem();
            }
            else
            {
                base.ActionEnded(sender, data);
            }
        }

        /// <summary>
        /// Runs each pass over the shurikens this ninja has thrown. An item is removed when it
        /// leaves the visible screen, hits a player, hits a level border, or has no running actions
        /// left. Hit tests run only when this instance is the AI decider; other instances rely on
        /// the screen, border and action checks.
        /// </summary>
        public override void UpdateThrownItems()
        {
            CCRect screenRect = base.LevelLayer.GetVisibleScreenRect();
            for (int i = 0; i < base.ThrownItems.Count; i++)
            {
                bool flag = false;
                CNThrowItem item = base.ThrownItems[i];
                // Redrawn by y each pass, so a shuriken lower on screen gets a higher z-order and
                // is drawn in front.
                item.Parent.ReorderChild(item, General.ZOrderStart - ((int)item.PositionY));
                if (item.CanHurt)
                {
                    if (!screenRect.ContainsPoint(item.Position))
                    {
                        flag = true;
                    }
                    else
                    {
                        if (Settings.IsAIDecider())
                        {
                            foreach (CNPlayerSprite player2 in AI.Players)
                            {
                                // Players already dying, being hit or falling are skipped, so one
                                // shuriken cannot hit a player who is still reacting.
                                if (((((player2.CurrentPlayerAction != PlayerActions.Death) && (player2.CurrentPlayerAction != PlayerActions.Hit)) && (player2.CurrentPlayerAction != PlayerActions.Fall)) && base.CheckShapeCollision(item.Position, player2.Position, item.Collision, player2.Collision, item.FlipX, player2.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey(item.ShapeName), player2.GetBodyPolygons())))
                                {
                                    PlayerActions actions = player2.CheckThrownItemHit(true);
                                    // A result of None ends the player loop without flagging the
                                    // item, so the shuriken keeps flying and no other player is
                                    // tested this pass.
                                    if (actions == PlayerActions.None)
                                    {
                                        break;
                                    }
                                    player2.AnimateThrownItemHit(actions, base.GetFacingDirection(base.GetDirectionFromRatio(item.ThrowDirection.X, item.ThrowDirection.Y, false)), 5, true);
                                    this.ProcessPlayerThrownItemHit(item, player2, actions);
                                    // Peers receive the item id, the player's reaction, the fixed
                                    // energy of 5 and the player number, so they can apply the
                                    // same hit.
                                    if (!Settings.IsLocalPlay())
                                    {
                                        base.MultiplayerData.Add(MultiPlayerDataCode.ThrownItemId, item.ItemId);
                                        base.MultiplayerData.Add(MultiPlayerDataCode.PlayerAction, (int)actions);
                                        base.MultiplayerData.Add(MultiPlayerDataCode.AttackEnergy, 5);
                                        base.MultiplayerData.Add(MultiPlayerDataCode.AttackedPlayerNo, player2.MultiPlayerNo);
                                        this.SendMultiPlayerData(CNEnemySpriteBase.MultiPlayerDataCode.PlayerItemThrownHit, false, false);
                                    }
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        if (!flag)
                        {
                            flag = base.LevelLayer.CheckBorderCollision(item.Position - item.AnchorDiff, CCPoint.Zero, false, false).Collided;
                        }
                    }
                }
                if (!flag)
                {
                    // Items that cannot hurt, or that passed every check above, are dropped once
                    // all their actions have finished.
                    flag = item.NumberOfRunningActions() == 0;
                }
                if (flag)
                {
                    base.ThrownItems.Remove(item);
                    item.RemoveFromParentAndCleanup(true);
                    // Steps the index back because Remove shifted the next item into slot i.
                    i--;
                }
            }
        }

        private void ThrowItem(CCNode sender, object data)
        {
            // data is the unit direction vector built in BeginAttack.
            CCPoint point = (CCPoint)data;
            ItemDirections direction = this.GetDirectionFromRatio(point, false);
            string directionPrefix = base.GetDirectionPrefix(direction, true);
            // The shuriken starts half a SizeConstant above the ninja's base and copies the
            // ninja's tint.
            CNThrowItem item = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shuriken_Throw_All_0.png"), this, new CCPoint(0f, 10f))
            {
                ShapeName = "Shuriken_All",
                ThrowDirection = point,
                ItemType = ThrowItems.Shuriken,
                Position = this.Position + new CCPoint(0f, General.SizeConstant / 2f),
                Color = this.Color
            };
            // Added one z step below its own y-based order, so it is drawn just behind whatever is
            // level with it.
            base.Parent.AddChild(item, General.ZOrderStart - ((int)item.PositionY) - 1);
            CCRepeatForever forever = new CCRepeatForever(new CNMoveBy(1f, item.ThrowDirection * this.MyThrowSpeed, base.LevelLayer, false));
            item.RunAction(forever);
            item.RunAction(new CCRepeatForever(base.CreateAnimation("Shuriken", "Throw", "All", 0.05f, 0, 1)));
            base.ThrownItems.Add(item);
            if (Settings.PlaySound)
            {
                // The sound id is kept on the item so its effect can be referred to later.
                item.SoundId = CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenThrow");
            }
        }

        /// <summary>
        /// Moves the ninja by (moveX, moveY) and keeps the walk loop in step. While burrowing or
        /// emerging it does nothing. Underground it always uses the Down table's UndergroundWalk,
        /// because only that table has the entry.
        /// </summary>
        public override void WalkItem(float moveX, float moveY, float moveSpeedRatio, ItemDirections direction = ItemDirections.None, bool reverse = false, bool omitBorders = false)
        {
            switch (this.WalkState)
            {
                case EnemyNinjaWalkStates.Burrow:
                case EnemyNinjaWalkStates.Emerge:
                    return;
            }
            ItemDirections directionFromRatio = direction != ItemDirections.None ? direction : this.GetDirectionFromRatio(moveX, moveY, false);
            if (reverse)
            {
                directionFromRatio = base.GetFacingDirection(directionFromRatio);
            }
            CCSpeed action = (CCSpeed)this.GetActionListFromDirection((this.WalkState == EnemyNinjaWalkStates.Surface) ? directionFromRatio : ItemDirections.Down, false)[(this.WalkState == EnemyNinjaWalkStates.Surface) ? ItemAnimations.Walk : ItemAnimations.UndergroundWalk];
            action.Speed = moveSpeedRatio;
            // The loop is restarted only when the direction, the reverse flag or the action
            // changes, or when nothing is running. Without this guard the animation would restart
            // from frame 0 on every call.
            if (((base.Direction != directionFromRatio) || (reverse != this.MyWalkingReverse)) || ((base.CurrentAction != EnemyActions.Walk) || (base.NumberOfRunningActions() == 0)))
            {
                base.UpdateWalkAction(directionFromRatio, reverse ? action.ReverseSpeed() : action);
                this.MyWalkingReverse = reverse;
            }
            CCPoint point = new CCPoint(moveX, moveY);
            if (!omitBorders)
            {
                CollisionResult result = base.LevelLayer.CheckBorderCollision(base.RealPosition, point, false, false);
                // If the move would hit a border, the ninja is moved by the collision's minimum
                // translation instead. If it is already colliding without a pending hit, it does
                // not move this call.
                if (result.WillCollide)
                {
                    base.RealPosition += result.MinimumTranslationVector;
                }
                else if (!result.Collided)
                {
                    base.RealPosition += point;
                }
            }
            else
            {
                base.RealPosition += point;
            }
            // Same y-based z-ordering as the thrown items, so the ninja sorts correctly against
            // other sprites.
            base.Parent.ReorderChild(this, General.ZOrderStart - ((int)base.RealPosition.Y));
        }

        /// <summary>
        /// Starts the next half of the burrow cycle. Emerge and Burrow are set here, and Surface
        /// and Underground are set by WalkStateChanged when the animation ends. A call made during
        /// Burrow or Emerge does nothing after StopAllActions.
        /// </summary>
        public void ChangeWalkState()
        {
            this.StopAllActions();
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                // The state is sent before it changes. The peer sets its WalkState to that value
                // and calls this method, so both sides make the same transition.
                base.MultiplayerData.Add(CNMultiPlayerData.EnemyNinjaWalkState, (int)this.WalkState);
                this.SendMultiPlayerData(CNMultiPlayerData.EnemyNinjaWalkStateChange, true, false);
            }
            if (this.WalkState == EnemyNinjaWalkStates.Underground)
            {
                base.CurrentAction = EnemyActions.Fall;
                this.RunAction(this.GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Emerge]);
                this.WalkState = EnemyNinjaWalkStates.Emerge;
            }
            else if (this.WalkState == EnemyNinjaWalkStates.Surface)
            {
                base.CurrentAction = EnemyActions.Fall;
                this.RunAction(this.GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.Burrow]);
                this.WalkState = EnemyNinjaWalkStates.Burrow;
                // Underground the ninja casts no shadow and leaves attack sight. WalkStateChanged
                // restores both once it is back on the surface.
                base.Shadow.Visible = false;
                base.InAttackSight = false;
            }
        }

        /// <summary>
        /// Callback from the last step of the Burrow and Emerge sequences; data is the state that
        /// has just been reached.
        /// </summary>
        private void WalkStateChanged(CCNode sender, object data)
        {
            base.CurrentAction = EnemyActions.Walk;
            this.WalkState = (EnemyNinjaWalkStates)data;
            if (this.WalkState == EnemyNinjaWalkStates.Surface)
            {
                base.Shadow.Visible = true;
                base.InAttackSight = true;
            }
        }

        /// <summary>
        /// Idle is applied only on the surface, so an underground ninja is not switched to the
        /// surface idle animation.
        /// </summary>
        public override void IdleItem()
        {
            if (this.WalkState == EnemyNinjaWalkStates.Surface)
            {
                base.IdleItem();
            }
        }

        /// <summary>
        /// Underground and mid-transition the ninja cannot be hit, blocks nothing and reports None.
        /// </summary>
        public override EnemyActions CheckPlayerHit(CNItemSpriteBase player, bool canBlock = true)
        {
            if (this.WalkState == EnemyNinjaWalkStates.Surface)
            {
                return base.CheckPlayerHit(player, canBlock);
            }
            return EnemyActions.None;
        }

        public override EnemyActions CheckThrownItemHit()
        {
            if (this.WalkState == EnemyNinjaWalkStates.Surface)
            {
                return base.CheckThrownItemHit();
            }
            return EnemyActions.None;
        }

        /// <summary>
        /// Attacks are started only from the surface.
        /// </summary>
        public override void AttackItem()
        {
            if (this.WalkState == EnemyNinjaWalkStates.Surface)
            {
                base.AttackItem();
            }
        }

        /// <summary>
        /// Parses "Sneak,AxB,CxD", for example "Sneak,10x20,30x40", into a crawl target of (10,20)
        /// and a jump target of (30,40). Invariant culture keeps '.' as the decimal separator on
        /// every device locale. Other commands are passed to the base.
        /// </summary>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if ((command.Name == "Action") && command.Value.StartsWith("Sneak"))
            {
                string[] strArray = command.Value.Split(new char[] { ',' });
                string[] strArray2 = strArray[1].Split(new char[] { 'x' });
                string[] strArray3 = strArray[2].Split(new char[] { 'x' });
                this.CreateSneakEntryAnimation(new CCPoint(Convert.ToSingle(strArray2[0], CultureInfo.InvariantCulture), Convert.ToSingle(strArray2[1], CultureInfo.InvariantCulture)), new CCPoint(Convert.ToSingle(strArray3[0], CultureInfo.InvariantCulture), Convert.ToSingle(strArray3[1], CultureInfo.InvariantCulture)));
                return true;
            }
            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// Sneak entry: the ninja fades in over 0.5 s, crawls to crawlPosition at a fifth of
        /// MoveSpeed (13 units/s, so 130 units takes 10 s), then the jump callback takes over. The
        /// crawl loop is delayed by the fade's duration so it starts when the move does.
        /// </summary>
        private void CreateSneakEntryAnimation(CCPoint crawlPosition, CCPoint jumpPosition)
        {
            base.Paused = true;
            base.CurrentAction = EnemyActions.Walk;
            base.Shadow.Visible = false;
            // The z-order comes from the level's scroll position rather than the ninja's own y.
            base.Parent.ReorderChild(this, General.ZOrderStart - ((int)-base.LevelLayer.ScrollPosition.Y));
            CCPoint point = crawlPosition - base.RealPosition;
            base.Direction = this.GetDirectionFromRatio(point, false);
            base.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("EnemyNinja_Crawl_" + base.GetDirectionPrefix(base.Direction, true) + "_0.png");
            base.Visible = true;
            base.Opacity = 0;
            CCFadeTo action = new CCFadeTo(0.5f, 0xff);
            CCMoveBy crawlMove = new CCMoveBy(point.Length / (base.MoveSpeed / 5f), point);
            CCCallFuncND end = new CCCallFuncND(new Action<CCNode, object>(this.CreateJumpAfterCrawlAnimation), jumpPosition);
            this.RunAction(new CCSequence(action, crawlMove, end));
            CCDelayTime time = new CCDelayTime(action.Duration);
            this.RunAction(new CCSequence(time, (CCRepeatForever)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Crawl]));
        }

        /// <summary>
        /// Stops the crawl loop, then jumps to the target. Both the arc height and the distance
        /// equal the gap, and the jump lasts gap / MoveSpeed; a 130-unit gap gives a 130-high arc
        /// over 2 s. Landing sound and stand pose follow, and then either remaining commands run or
        /// a pause is queued.
        /// </summary>
        private void CreateJumpAfterCrawlAnimation(CCNode sender, object data)
        {
            this.StopAllActions();
            CCPoint point = (CCPoint)data - base.RealPosition;
            float length = point.Length;
            CNPlaySound sound = new CNPlaySound("PlayerJump", Settings.PlaySound);
            CCAnimate jumpAnimation = (CCAnimate)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Jump];
            CCJumpBy jump = new CCJumpBy(length / base.MoveSpeed, point, length, 1);
            CNPlaySound sound2 = new CNPlaySound("PlayerLand", Settings.PlaySound);
            CCAnimate standAnimation = (CCAnimate)this.GetActionListFromDirection(base.Direction, true)[ItemAnimations.Stand];
            CCFiniteTimeAction action = null;
            if (base.Commands.Count == 0)
            {
                action = new CNPause((base.Commands.Count != 0));
            }
            else
            {
                action = new CCCallFunc(new Action(this.ProcessCommands));
            }
            CCSequence action2 = new CCSequence(sound, jumpAnimation, jump, sound2, standAnimation, action);
            this.RunAction(action2);
            // The shadow stays hidden from the start of the crawl and reappears after one jump
            // duration.
            CCDelayTime time = new CCDelayTime(jump.Duration);
            CCShow show = new CCShow();
            base.Shadow.RunAction(new CCSequence(time, show));
        }

        /// <summary>
        /// Base handling gets the event first. This class handles only tumble and walk-state
        /// events, and it returns NotProcessed for any other code so the result still reports that
        /// the event went unhandled.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            MultiPlayerProcessState state = base.ProcessMultiPlayerCommand(eventData);
            if (state == MultiPlayerProcessState.NotProcessed)
            {
                state = MultiPlayerProcessState.Processed;
                switch ((byte)eventData.Data[MultiPlayerDataCode.CreationType])
                {
                    case CNMultiPlayerData.TumbleMove:
                        {
                            float moveX = (float)eventData.Data[CNMultiPlayerData.TumbleMoveX];
                            float moveY = (float)eventData.Data[CNMultiPlayerData.TumbleMoveY];
                            this.TumbleNinja(moveX, moveY, true);
                            break;
                        }

                    case CNMultiPlayerData.EnemyNinjaWalkStateChange:
                        {
                            EnemyNinjaWalkStates states = (EnemyNinjaWalkStates)eventData.Data[CNMultiPlayerData.EnemyNinjaWalkState];
                            // The sent value is the sender's state before its change, so
                            // ChangeWalkState repeats the same transition here.
                            this.WalkState = states;
                            this.ChangeWalkState();
                            break;
                        }

                    default:
                        state = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }
            return state;
        }
    }

    /// <summary>
    /// Payload passed through CCCallFuncND from BeginAttack to BeginAttackPart2: which first part
    /// ran and the lunge vector, which is zero for Attack2.
    /// </summary>
    public class AttackData
    {
        public ItemAnimations AttackAnimation { get; set; }

        public CCPoint TargetDistance { get; set; }

        public AttackData(ItemAnimations attackAnimation, CCPoint targetDistance)
        {
            this.AttackAnimation = attackAnimation;
            this.TargetDistance = targetDistance;
        }
    }
}
