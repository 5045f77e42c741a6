/*
 * Drives a sorcerer enemy: it builds its animations for each direction, picks a ranged or a close
 * attack by distance to the player, moves its fireballs and checks them for hits, and handles the
 * scripted reveal and the teleport. A far target gets Attack1Part1 and Attack1Part2, then
 * ShootFireball, which queues itself again while MyFireballCount stays above zero and ends with
 * Attack1Part3 and ActionEnded. A near target gets Attack2Part1, a delay, then BeginAttackPart2,
 * which queues Attack2Part2 and ActionEnded. Each fireball goes into ThrownItems, where
 * UpdateThrownItems removes it on a hit, off screen, on a border collision or when it has no
 * running actions. In multiplayer only the host sends the teleport, and other peers replay it
 * through ProcessMultiPlayerCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using System.Xml.Linq;


namespace SyteVik
{
    /// <summary>
    /// Enemy walking, counterring and attacking logic
    /// </summary>
    public class CNSorcererSprite : CNEnemySpriteBase
    {
        /// <summary>
        /// BeginAttack sets this to true in the ranged branch and false in the melee branch.
        /// UpdateAttackState reads it to skip base attack-state processing for the whole fireball
        /// volley, including the wind-up frames.
        /// </summary>
        private bool MyIsFireballShoot;
        /// <summary>
        /// Fireballs left in the current volley. BeginAttack sets it to 1 to 3, and each
        /// ShootFireball call lowers it by one, chaining another shot while it is still above zero.
        /// </summary>
        private int MyFireballCount;
        /// <summary>
        /// Seeded once in InitSorcerer and used only to roll the volley size.
        /// </summary>
        private CCFastRandom MyRandom;
        /// <summary>
        /// Each fireball runs a repeated 1.0 second CNMoveBy over its unit direction times this
        /// value, so fireballs travel 160 units per second.
        /// </summary>
        private float MyThrowSpeed = 160;

        public CNSorcererSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            // Runs after the base constructor has finished, so the inherited direction
            // dictionaries and other base members are used only after base initialisation.
            InitSorcerer();
        }

        /// <summary>
        /// Initializes the sorcerer
        /// </summary>
        private void InitSorcerer()
        {
            // The first idle frame becomes the initial display frame before any animation runs.
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Sorcerer_Idle_Right_0.png"));
            // Turn AntiAliasing off to prevent artifacts when rotating (these are caused by texture coordinates being outside the texture)
            this.IsAntialiased = false;
            // Horizontal centre and bottom edge, so Position marks the sorcerer's feet.
            this.AnchorPoint = new CCPoint(0.5f, 0);

            // Create direction specific animations
            this.CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            this.CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            this.CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            this.CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            this.CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            // Set energy and state
            this.Energy = 100;
            this.CurrentAction = EnemyActions.Idle;
            MyAnchorDiff = new CCPoint(0f, 10);
            // The random source is created last and is only read when an attack begins.
            MyRandom = new CCFastRandom((int)General.GetRandomSeed());
        }

        /// <summary>
        /// Creates all sorcerer animations for given direction
        /// </summary>
        /// <param name="animations"></param>
        /// <param name="direction"></param>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            // The prefix is the direction part of every frame name built below, so each direction
            // dictionary gets its own action instances.
            string directionPrefix = GetDirectionPrefix(direction, true);

            // Each different animation must be copied because otherwise all animation refs will point to the same instance
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("Sorcerer", "Idle", directionPrefix, 0.15f, 0, 3)));
            // Walk reuses the idle frames but is wrapped in CCSpeed at 1.0, so its playback rate
            // can be changed while Idle cannot.
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Sorcerer", "Idle", directionPrefix, 0.15f, 0, 3)), 1.0f));
            // Attack1 is split into frames 0-3, 4-7 and 8 so ShootFireball can replay Part2
            // between shots and close the volley with the single Part3 frame.
            animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Sorcerer", "Attack1", directionPrefix, 0.075f, 0, 3));
            animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Sorcerer", "Attack1", directionPrefix, 0.075f, 4, 7));
            animations.Add(ItemAnimations.Attack1Part3, CreateAnimation("Sorcerer", "Attack1", directionPrefix, 0.15f, 8, 8));
            // Attack2 has a one-frame wind-up (frame 0) and a strike (frames 1-5), joined later by
            // BeginAttackPart2.
            animations.Add(ItemAnimations.Attack2Part1, CreateAnimation("Sorcerer", "Attack2", directionPrefix, 0.075f, 0, 0));
            animations.Add(ItemAnimations.Attack2Part2, CreateAnimation("Sorcerer", "Attack2", directionPrefix, 0.075f, 1, 5));
            animations.Add(ItemAnimations.Hit, CreateAnimation("Sorcerer", "Hit", directionPrefix, 0.15f, 0, 0));
            animations.Add(ItemAnimations.Fall, CreateAnimation("Sorcerer", "Fall", directionPrefix, 0.05f, 0, 6));
            // Stand plays the Rise frames.
            animations.Add(ItemAnimations.Stand, CreateAnimation("Sorcerer", "Rise", directionPrefix, 0.125f, 0, 3));

            // Only the Down dictionary gets CounterGroundPunch, so indexing another direction's
            // dictionary with that key would throw KeyNotFoundException.
            if (direction == ItemDirections.Down)
            {
                // Counter animation is available only when facing down
                animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(CreateAnimation("Sorcerer_GroundPunch_Counter", 0.05f, 0, 7)), 1.0f));
            }
        }

        /// <summary>
        /// Makes the attack start from the enemy AI behavior
        /// </summary>
        /// <param name="playerDistance">Distance to the player</param>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            // Shoot fireball it target is far enough
            if (playerDistance.Length > General.SizeConstant / 2)
            {
                // Volley size comes from one roll of 0-99 against thresholds that rise by 20 for
                // each unit of DifficultyRatio. With a ratio of 0, the thresholds are 40 and 55: a
                // roll of 30 gives 1 fireball, 50 gives 2, and 70 gives 3.
                MyFireballCount = 1;
                int extraCount = MyRandom.Next(100);
                if (extraCount > 40 + 20 * Settings.DifficultyRatio)
                {
                    MyFireballCount++;
                }
                if (extraCount > 55 + 20 * Settings.DifficultyRatio)
                {
                    MyFireballCount++;
                }

                // The first shot fires only after both wind-up parts finish, which takes 8 frames
                // at 0.075s, or 0.6s.
                CCCallFunc callFunc = new CCCallFunc(ShootFireball);
                CCSequence attackActions = new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1] as CCAnimate, GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2] as CCAnimate, callFunc);
                RunAction(attackActions);
                // The flag stays true until the next BeginAttack, covering the whole volley.
                MyIsFireballShoot = true;
            }
            // Otherwise deal close attack
            else
            {
                // The zero distance is unused here; BeginAttackPart2 only checks the animation to
                // decide whether to queue the second stage.
                AttackData attackData = new AttackData(ItemAnimations.Attack2Part1, CCPoint.Zero);
                // One 0.075s wind-up frame plus a 0.425s pause gives 0.5s before the strike
                // begins.
                RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part1] as CCAnimate, new CCDelayTime(0.425f), new CCCallFuncND(BeginAttackPart2, attackData)));
                MyIsFireballShoot = false;
            }

            // The same swing sound plays for both branches as soon as the attack is queued.
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }
        }

        /// <summary>
        /// Begins attack second set
        /// </summary>
        /// <param name="sender">Launching item</param>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            // The base handling runs first, and this override then chains the next stage.
            base.BeginAttackPart2(sender, data);
            AttackData attackData = (AttackData)data;

            // If this was for first part, add second part
            if (attackData.AttackAnimation == ItemAnimations.Attack2Part1)
            {
                // Five strike frames at 0.075s take 0.375s, followed by a 0.525s hold before
                // ActionEnded reports Attack2.
                RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack2Part2] as CCAnimate, new CCDelayTime(0.525f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
            }
        }

        public override void UpdateAttackState(float time)
        {
            // Only process attack state if fireball is not shot
            if (!MyIsFireballShoot)
            {
                // During a volley the base attack-state update is skipped entirely.
                base.UpdateAttackState(time);
            }
        }

        #region Decider behavior

        /// <summary>
        /// Shoots fireball for current direction and fire count
        /// </summary>
        private void ShootFireball()
        {
            // Get throw direction after which reset direction
            CCPoint throwDirection = TargetPlayer.RealPosition - RealPosition;
            // Normalising to unit length lets MyThrowSpeed alone set how fast the fireball flies.
            throwDirection /= throwDirection.Length;

            // The sorcerer turns toward the target's current position before every shot, so later
            // shots in a volley follow a moving player.
            Direction = GetDirectionFromRatio(throwDirection, false);
            string directionPrefix = GetDirectionPrefix(Direction, true);

            // The frame and ShapeName share the direction prefix. UpdateThrownItems uses ShapeName
            // to look up the collision shape in CNShapeCache.
            CNThrowItem fireball = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Fireball_" + directionPrefix + ".png"), this,
                new CCPoint(0, 10));
            fireball.ShapeName = "Fireball_" + directionPrefix;
            fireball.ThrowDirection = throwDirection;
            // The fireball spawns half a SizeConstant above the sorcerer's feet.
            fireball.Position = this.Position + new CCPoint(0,General.SizeConstant/2);
            fireball.FlipX = FlipX;
            fireball.Color = Color;
            // The z order is based on Y, minus one so the fireball draws behind items at the same
            // Y. UpdateThrownItems reorders it each update without the extra offset.
            Parent.AddChild(fireball, General.ZOrderStart - (int)fireball.PositionY - 1);
            // The move repeats forever, so a fireball never stops on its own; only
            // UpdateThrownItems removes it.
            CCRepeatForever Action = new CCRepeatForever(new CNMoveBy(1.0f, fireball.ThrowDirection * MyThrowSpeed, this.LevelLayer, false, int.MinValue));
            fireball.RunAction(Action);
            ThrownItems.Add(fireball);
            MyFireballCount--;

            if (MyFireballCount > 0)
            {
                ItemDirections newDirection = GetDirectionFromRatio(throwDirection, false);
                if (Direction != newDirection)
                {
                    Direction = newDirection;
                }

                // Between shots, Part2 replays (4 frames, 0.3s), then a 0.15s pause, then
                // ShootFireball runs again and aims anew.
                CCDelayTime delayAction = new CCDelayTime(0.15f);
                CCCallFunc shootAction = new CCCallFunc(ShootFireball);

                CCSequence fireballAttackAction = new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2] as CCAnimate,
                    delayAction, shootAction);
                RunAction(fireballAttackAction);
            }
            else
            {
                // After the last shot, the single Part3 frame holds for 0.15s and ActionEnded
                // reports Attack1.
                CCSequence attackActions = new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part3] as CCAnimate,
                    new CCCallFuncND(ActionEnded, ItemAnimations.Attack1));
                RunAction(attackActions);
            }
        }

        /// <summary>
        /// Updates thrown items state for this sprite
        /// </summary>
        public override void UpdateThrownItems()
        {
            // The visible rectangle is read once per update and used for every fireball.
            CCRect visibleScreen = LevelLayer.GetVisibleScreenRect();
            // Removal shifts later items down one place, so i is decreased after each removal to
            // avoid skipping the next fireball.
            for (int i = 0; i < ThrownItems.Count; i++)
            {
                // Reset remove
                bool remove = false;
                CNThrowItem throwingItem = ThrownItems[i];

                // Refrehs render order
                throwingItem.Parent.ReorderChild(throwingItem, General.ZOrderStart - (int)throwingItem.PositionY);

                if (!visibleScreen.ContainsPoint(throwingItem.Position))
                {
                    remove = true;
                }
                else
                {
                    // Check player hits
                    if (Settings.IsAIDecider())
                    {
                        for (int j = 0; j < AI.Players.Count; j++)
                        {
                            CNPlayerSprite targetPlayer = AI.Players[j];
                            // Players already dead, hit or falling are skipped, so a fireball
                            // cannot strike them again during their reaction.
                            if (targetPlayer.CurrentPlayerAction != PlayerActions.Death && 
                                targetPlayer.CurrentPlayerAction != PlayerActions.Hit && 
                                targetPlayer.CurrentPlayerAction != PlayerActions.Fall &&
                                CheckShapeCollision(throwingItem.Position, targetPlayer.Position, throwingItem.Collision, targetPlayer.Collision, throwingItem.FlipX, targetPlayer.FlipX,
                                    CNShapeCache.SharedShapeCache.ShapeFromKey(throwingItem.ShapeName),
                                    targetPlayer.GetBodyPolygons()))
                            {
                                PlayerActions playerAction = targetPlayer.CheckThrownItemHit(true);
                                // When the hit result is Death, the player loop stops without
                                // animating the player or marking the fireball. The border and
                                // running-action checks below still decide whether the fireball is
                                // removed.
                                if (playerAction == PlayerActions.Death)
                                {
                                    break;
                                }

                                // The player's reaction direction comes from the fireball's flight
                                // direction, not from the sorcerer's facing. The value 5 is the
                                // same state later sent as TargetPlayerState.
                                targetPlayer.AnimateThrownItemHit(playerAction, GetFacingDirection(GetDirectionFromRatio(throwingItem.ThrowDirection.X, throwingItem.ThrowDirection.Y, false)), 5, true);

                                ProcessPlayerThrownItemHit(throwingItem, targetPlayer, playerAction);

                                // Send multiplayer message if needed
                                if (!Settings.IsLocalPlay())
                                {
                                    // The message identifies the fireball by ItemId and the player
                                    // by MultiPlayerNo, along with the resulting action and state,
                                    // so peers can apply the same hit.
                                    MultiplayerData.Add(RoomEventDataParameterTypes.EnemyItemAttackItemRef, throwingItem.ItemId);
                                    MultiplayerData.Add(RoomEventDataParameterTypes.TargetPlayerAction, (int)playerAction);
                                    MultiplayerData.Add(RoomEventDataParameterTypes.TargetPlayerState, 5);
                                    MultiplayerData.Add(RoomEventDataParameterTypes.TargetPlayerRef, targetPlayer.MultiPlayerNo);
                                    SendMultiPlayerData(RoomEventTransmissionType.EnemyItemHits);
                                }

                                // After a hit, the break means one fireball affects at most one
                                // player.
                                remove = true;
                                break;
                            }
                        }
                    }

                    // Check if item is in collision
                    CollisionResult borderResult;
                    if (!remove)
                    {
                        // The border check uses the fireball position minus its AnchorDiff, which
                        // is the offset given when the fireball was created.
                        borderResult = LevelLayer.CheckBorderCollision(throwingItem.Position - throwingItem.AnchorDiff, CCPoint.Zero, false, false);
                        remove = borderResult.Collided;
                    }
                }

                // Remove if animation has stopped or out of view
                if (!remove)
                {
                    // A fireball with no running actions is also dropped.
                    remove = throwingItem.NumberOfRunningActions() == 0;
                }

                // Remove thrown item
                if (remove)
                {
                    ThrownItems.Remove(throwingItem);
                    // Passing true to RemoveFromParentAndCleanup also stops the fireball's running
                    // move action.
                    throwingItem.RemoveFromParentAndCleanup(true);
                    i--;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets distance for current target for current ring
        /// </summary>
        /// <param name="ringNo">Ring number, starting from 0</param>
        /// <returns>Distance to target</returns>
        public override float GetTargetRingDistance(int ringNo)
        {
            // Rings are spaced 1.5 SizeConstant apart: ring 0 is at distance 0 and ring 2 is at 3
            // SizeConstant.
            return General.SizeConstant * 1.5f * ringNo;
        }

        #region Special command processing

        /// <summary>
        /// Processes single command
        /// </summary>
        /// <param name="command">Command to process</param>
        /// <returns>True if action was success, false if pausing on hazard</returns>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // Only the "Reveal" prefix is checked; any text after it is ignored.
            if (command.Name == "Action" && command.Value.StartsWith("Reveal"))
            {
                RevealSorcerer();
                return true;
            }
            else
            {
                return base.ProcessSingleCommand(command);
            }
        }

        /// <summary>
        /// Reveal sorcerer
        /// </summary>
        private void RevealSorcerer()
        {
            // The AI is paused and the sprite starts fully transparent, then fades in over 0.25s
            // before the follow-up action runs.
            Paused = true;
            Visible = true;
            Opacity = 0;
            CCFadeTo fadeIn = new CCFadeTo(0.25f, 255);
            CCFiniteTimeAction unpause = null;
            // With no queued commands, a CNPause (given false in this branch) follows the fade.
            // Otherwise ProcessCommands continues the script after the fade.
            if (Commands.Count == 0)
            {
                unpause = new CNPause(Commands.Count == 0 ? false : true);
            }
            else
            {
                unpause = new CCCallFunc(ProcessCommands);
            }
            RunAction(new CCSequence(fadeIn, unpause));

            // Reveal shadow
            Shadow.Opacity = 0;
            // The shadow fades in over the same 0.25s as the body.
            CCFadeTo shadowFadeIn = new CCFadeTo(0.25f, 255);
            Shadow.RunAction(shadowFadeIn);

            if (Settings.PlaySound)
            {
                // The effect plays at half volume without looping; TransportSorcerer uses the same
                // sound.
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterTransport", false, 0.5f);
            }
        }

        /// <summary>
        /// Teleports the sorcerer to TargetPosition, which the caller must set first, as
        /// ProcessMultiPlayerCommand does. The sorcerer is idled and held in Fall while it fades
        /// out over 0.25s, then TransportSorcererPart2 moves it and fades it back in.
        /// </summary>
        public void TransportSorcerer()
        {
            IdleItem();
            CurrentAction = EnemyActions.Fall;

            CCFadeTo fadeOut = new CCFadeTo(0.25f, 0);
            CCCallFunc transport = new CCCallFunc(TransportSorcererPart2);
            RunAction(new CCSequence(fadeOut, transport));

            // Smoothly move shadow out of the way
            CCFadeTo shadowFadeOut = new CCFadeTo(0.25f, 0);
            Shadow.RunAction(shadowFadeOut);

            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("EvilMasterTransport", false, 0.5f);
            }

            // Send multiplayer message
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                // Only the host broadcasts the destination. A non-host that receives it and calls
                // this method does not send it back.
                MultiplayerData.Add(RoomEventDataParameterTypes.TargetPositionX, TargetPosition.X);
                MultiplayerData.Add(RoomEventDataParameterTypes.TargetPositionY, TargetPosition.Y);
                SendMultiPlayerData(RoomEventTransmissionType.SorcererTransport);
            }
        }

        private void TransportSorcererPart2()
        {
            // The shadow is moved to the same point while both are still transparent, so the jump
            // is not visible.
            RealPosition = TargetPosition;
            Shadow.Position = this.RealPosition;
            CCFadeTo fadeIn = new CCFadeTo(0.25f, 255);
            CCCallFunc changeState = new CCCallFunc(ChangeFallStateToWalk);
            RunAction(new CCSequence(fadeIn, changeState));

            // Smoothly move shadow into view
            CCFadeTo shadowFadeIn = new CCFadeTo(0.25f, 255);
            Shadow.RunAction(shadowFadeIn);
        }

        private void ChangeFallStateToWalk()
        {
            // Ends the Fall state held during the teleport, once the fade-in has finished.
            CurrentAction = EnemyActions.Walk;
        }

        #endregion

        #region Multiplayer support

        /// <summary>
        /// Processes multiplayer command
        /// </summary>
        /// <param name="eventData">Event data for command</param>
        /// <returns>Process state</returns>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            // Only events the base leaves unprocessed are examined here.
            MultiPlayerProcessState state = base.ProcessMultiPlayerCommand(eventData);
            if (state == MultiPlayerProcessState.NotProcessed)
            {
                state = MultiPlayerProcessState.Processed;
                byte eventType = (byte)eventData.Data[RoomEventDataParameterTypes.EventType];
                switch (eventType)
                {
                    case RoomEventTransmissionType.SorcererTransport:
                        // The coordinates are unboxed as float, matching the float TargetPosition
                        // components that TransportSorcerer sends.
                        TargetPosition = new CCPoint((float)eventData.Data[RoomEventDataParameterTypes.TargetPositionX], (float)eventData.Data[RoomEventDataParameterTypes.TargetPositionY]);
                        TransportSorcerer();
                        break;
                    default:
                        // Unknown event types are returned as NotProcessed so the caller can try
                        // other handlers.
                        state = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }

            // If we did not have opacity, force opacity set to full
            if (state == MultiPlayerProcessState.Processed && Opacity != 255)
            {
                Opacity = 255;
            }

            return state;
        }

        #endregion  
    }
}
