/*
 * Fires arrows from a crossbow, tracks them while they can hurt, tests them against human players,
 * and mirrors shots and hits over multiplayer. ShootArrow builds an arrow sprite at the crossbow's
 * position and moves it along the shot vector. When the move ends, ChangeArrowHurtState makes the
 * arrow harmless, plays its landing frames, blinks it and lets it remove itself. UpdateThrownItems
 * runs over the live arrows: it re-sorts their draw order and drops any that leave the screen or
 * stop running actions. On a hit it calls ProcessPlayerThrownItemHit and queues a PlayerHit
 * message. Outgoing messages are collected in MultiplayerData and sent by SendMultiPlayerData,
 * which then empties it; ProcessMultiPlayerCommand replays Shoot and PlayerHit events received
 * from the peer.
 */
using System;
using Cocos2D;
using CocosDenshion;
using System.Collections.Generic;

namespace SyteVik
{
    public class CNCrossbowSprite : CNItemSpriteBase
    {
        // properties
        public ItemAnimations CurrentAnimation { get; set; }

        // fields
        private int MyThrownItemId = 0;

        // multiplayer
        protected byte MyMPMessageNo = 0;
        /// <summary>
        /// Pending key/value pairs for the next outgoing message; callers add their payload, then
        /// SendMultiPlayerData adds the header, sends and clears the table.
        /// </summary>
        public ExitGames.Client.Photon.Hashtable MultiplayerData
        {
            get { return PMultiPlayerData; }
        }
        private ExitGames.Client.Photon.Hashtable PMultiPlayerData = new ExitGames.Client.Photon.Hashtable();

        // random stuff
        CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());
        /// <summary>
        /// Base flight distance; ShootArrow adds up to a tenth more at random, so a unit-length
        /// direction travels between 80 and 88 units.
        /// </summary>
        float MyShootingRange = 80f;
        /// <summary>
        /// Every arrow flight takes this long whatever its distance, so longer shots fly faster.
        /// </summary>
        float MyShootingDuration = 0.5f;
        /// <summary>
        /// Separate random source for the range, so the reload-delay draws from MyRandom do not
        /// change it.
        /// </summary>
        CCFastRandom MyShootingRangeRandom = new CCFastRandom((int)General.GetRandomSeed());

        // constructors
        public CNCrossbowSprite(CNLevel levelLayer, ItemDirections direction) : base(levelLayer)
        {
            Direction = direction;
            // Direction must be set before InitCrossbow, which uses it to pick the starting frame
            // and build the animations.
            InitCrossbow();
        }

        /// <summary>
        /// Only MyRightAnimations is filled, and it is built for the constructor's direction;
        /// ShootArrow and the arrow callbacks read every animation from it.
        /// </summary>
        private void InitCrossbow()
        {
            // init crossbow
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CrossbowMechanism_Loaded" + "_" + GetDirectionPrefix(Direction, true) + "_" + "0" + ".png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0.5f);

            // animations
            CreateDirectionAnimations(this.MyRightAnimations, Direction);

            // initial button states
            CurrentAnimation = ItemAnimations.Idle;
        }

        /// <summary>
        /// Idle is a single frame shown with a near-zero delay. Throw plays the fire frames twice,
        /// first at 0.05 s and then at 0.075 s per frame. The reload frames are stored under the
        /// Lean key and the arrow's landing frames under Attack4. Attack4 runs on the arrows, not
        /// on the crossbow.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = GetDirectionPrefix(direction, true);

            // idle
            animations.Add(ItemAnimations.Idle, CreateAnimation("CrossbowMechanism_Loaded_" + directionPrefix, float.Epsilon, 0, 0));

            // throw
            animations.Add(ItemAnimations.Throw, new CCSequence
            (
                CreateAnimation("CrossbowMechanism_Fire_" + directionPrefix, 0.05f, 0, 1),
                CreateAnimation("CrossbowMechanism_Fire_" + directionPrefix, 0.075f, 0, 1)
            ));

            // load
            animations.Add(ItemAnimations.Lean, CreateAnimation("CrossbowMechanism_Reload_" + directionPrefix, 0.05f, 0, 6));
            animations.Add(ItemAnimations.Attack4, CreateAnimation("Arrow", "Shoot", directionPrefix, 0.125f, 1, 2));
        }

        /// <summary>
        /// FlipX is set only for Left; any other direction leaves the flip as it was.
        /// </summary>
        public override void SetDirection(ItemDirections direction)
        {
            this.Direction = direction;
            if (direction == ItemDirections.Left)
            {
                FlipX = true;
            }
        }

        /// <summary>
        /// A thrownItemId of -1 marks a local shot that takes the next local id; any other value is
        /// an id received from the peer, so both sides refer to the same arrow.
        /// </summary>
        public void ShootArrow(CCPoint shootDirection, int thrownItemId = -1)
        {
            // direction
            ItemDirections throwDirection = GetDirectionFromRatio(shootDirection, false);
            string directionPrefix = GetDirectionPrefix(throwDirection, true);

            // throw item
            CNThrowItem throwItem = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Arrow_Shoot" + "_" + directionPrefix + "_" + "0" + ".png"), this, CCPoint.Zero);
            if (thrownItemId == -1)
            {
                MyThrownItemId++;
                throwItem.ItemId = MyThrownItemId;
            }
            else
            {
                throwItem.ItemId = thrownItemId;
            }
            throwItem.ShapeName = "Arrow" + "_" + directionPrefix;
            throwItem.ThrowDirection = shootDirection;
            throwItem.Position = Position;

            // flip arrow image
            switch (throwDirection)
            {
                // Left-facing arrows reuse the right-facing frames mirrored.
                case ItemDirections.DownLeft:
                case ItemDirections.Left:
                case ItemDirections.UpLeft:
                    throwItem.FlipX = true;
                    break;
            }

            // set colour
            throwItem.Color = Color;
            // The arrow starts one z-order below the Y-based value that UpdateThrownItems assigns
            // to it on each update.
            Parent.AddChild(throwItem, General.ZOrderStart - (int)throwItem.PositionY - 1);

            // move arrow
            CNMoveBy arrowAction = new CNMoveBy(MyShootingDuration, shootDirection * (MyShootingRange + ((float)MyShootingRangeRandom.NextDouble() * (MyShootingRange / 10f))), LevelLayer);
            // Runs after the move finishes and receives the arrow as its sender.
            CCCallFuncN arrowAction2 = new CCCallFuncN(ChangeArrowHurtState);
            CCSequence arrowActionSeq = new CCSequence(arrowAction, arrowAction2);
            throwItem.RunAction(arrowActionSeq);

            // add to thrown item collection
            ThrownItems.Add(throwItem);

            // crossbow load animation
            CCDelayTime delayTime = new CCDelayTime((float)MyRandom.NextDouble());
            CCCallFunc changeToIdle = new CCCallFunc(ChangeAnimationToIdle);
            // Fire, pause, reload, then back to idle. CurrentAnimation reads Throw for this whole
            // sequence, until ChangeAnimationToIdle runs.
            RunAction(new CCSequence(MyRightAnimations[ItemAnimations.Throw], delayTime, MyRightAnimations[ItemAnimations.Lean], changeToIdle));
            CurrentAnimation = ItemAnimations.Throw;

            // sound
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }

            // multiplayer
            if ((!Settings.IsLocalPlay()) && Settings.IsAIDecider())
            {
                MultiplayerData.Add(MultiPlayerDataKeys.ShootDirectionX, shootDirection.X);
                MultiplayerData.Add(MultiPlayerDataKeys.ShootDirectionY, shootDirection.Y);
                // The receiver passes this id back into ShootArrow, so later PlayerHit messages
                // can find the arrow by id.
                MultiplayerData.Add(CNMultiPlayerData.ItemNo, throwItem.ItemId);  // shot item id
                SendMultiPlayerData(ItemMultiPlayerEventCode.Shoot, true);
            }
        }

        /// <summary>
        /// Last step of the shot sequence; the crossbow shows its loaded frame again.
        /// </summary>
        private void ChangeAnimationToIdle()
        {
            CurrentAnimation = ItemAnimations.Idle;
            RunAction(MyRightAnimations[ItemAnimations.Idle]);
        }

        /// <summary>
        /// Called when an arrow's flight ends or when a player blocks it. Removing the arrow from
        /// ThrownItems stops hit tests and culling. The arrow's own sequence then removes it:
        /// landing frames, a 1.5 s wait, 1 s of six blinks, then removal.
        /// </summary>
        private void ChangeArrowHurtState(CCNode sender)
        {
            CNThrowItem arrow = (CNThrowItem)sender;
            arrow.CanHurt = false;
            ThrownItems.Remove(arrow);

            CCDelayTime arrowActionDelay = new CCDelayTime(1.5f);
            CCBlink arrowBlinkAction = new CCBlink(1f, 6);
            CCRemoveSelf arrowRemoveSelf = new CCRemoveSelf();
            // The shared landing animation is copied, so each arrow runs its own instance.
            arrow.RunAction(new CCSequence(MyRightAnimations[ItemAnimations.Attack4].Copy(), arrowActionDelay, arrowBlinkAction, arrowRemoveSelf));
        }

        public override void UpdateThrownItems()
        {
            // Arrows that can still hurt are culled once their position leaves this visible
            // rectangle.
            CCRect cullRect = LevelLayer.GetVisibleScreenRect();
            for (int i = 0; i < ThrownItems.Count; i++)
            {
                bool removeItem = false;
                CNThrowItem item = ThrownItems[i];
                // Z-order follows screen Y on every update, so arrows lower on screen draw over
                // ones higher up.
                item.Parent.ReorderChild(item, General.ZOrderStart - (int)item.PositionY);
                if (item.CanHurt)
                {
                    if (!cullRect.ContainsPoint(item.Position))
                    {
                        removeItem = true;
                    }
                    else
                    {
                        // The loop stops at the first eligible human player whose shape overlaps
                        // the arrow, even if that player turns out not to be hit.
                        foreach (CNPlayerSprite player in AI.Players)
                        {
                            // Players already dying, reeling from a hit or falling are ignored, so
                            // one arrow cannot hit them again.
                            if ((player.PlayerManager == PlayerManagers.Human) &&
                                (player.CurrentPlayerAction != PlayerActions.Death) &&
                                (player.CurrentPlayerAction != PlayerActions.Hit) &&
                                (player.CurrentPlayerAction != PlayerActions.Fall) &&
                                (CheckShapeCollision(item.Position, player.Position, item.Collision, player.Collision, item.FlipX, player.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey(item.ShapeName), player.GetBodyPolygons())))
                            {
                                // None means the player took no hit, so the arrow stays in flight.
                                PlayerActions playerAction = player.CheckThrownItemHit(true);
                                if (playerAction != PlayerActions.None)
                                {
                                    // Strength 5 is used here and sent in the message, so the peer
                                    // plays the same reaction.
                                    player.AnimateThrownItemHit(playerAction, GetFacingDirection(GetDirectionFromRatio(item.ThrowDirection.X, item.ThrowDirection.Y)), 5, true);
                                    ProcessPlayerThrownItemHit(item, player, playerAction);

                                    if (!Settings.IsLocalPlay())
                                    {
                                        MultiplayerData.Add(MultiPlayerDataKeys.ThrownItemId, item.ItemId);
                                        MultiplayerData.Add(MultiPlayerDataKeys.ThrownItemHitType, (int)playerAction);
                                        MultiplayerData.Add(MultiPlayerDataKeys.ThrownItemHitStrength, 5);
                                        MultiplayerData.Add(MultiPlayerDataKeys.PlayerId, player.MultiPlayerNo);
                                        SendMultiPlayerData(ItemMultiPlayerEventCode.PlayerHit, false);
                                    }

                                    removeItem = true;
                                }
                                break;
                            }
                        }
                    }
                }
                // An arrow with no running actions left is dropped as well.
                if (!removeItem)
                {
                    removeItem = (item.NumberOfRunningActions() == 0);
                }
                if (removeItem)
                {
                    this.ThrownItems.Remove(item);
                    item.RemoveFromParentAndCleanup(true);
                    // Removal shifts the later items down one place, so the index steps back to
                    // visit the item that moved into slot i.
                    i--;
                }
            }
        }

        /// <summary>
        /// Places a hit effect halfway between the arrow's and the player's collision centres, at
        /// their average z-order. The final flag is true unless the hit was a block. A blocked
        /// arrow is made harmless through ChangeArrowHurtState.
        /// </summary>
        public void ProcessPlayerThrownItemHit(CNThrowItem item, CNPlayerSprite player, PlayerActions playerAction)
        {
            // Worked example: direction (1,0) gives atan2 = 0, so the angle is −0 − 90 = −90;
            // direction (0,1) gives 90, so the angle is −90 − 90 = −180.
            float hitAngle = -1f * CCMathHelper.ToDegrees((float)Math.Atan2(item.ThrowDirection.Y, item.ThrowDirection.X)) - 90f;
            CreateAttackHitAnimation((item.Collision.Center + player.Collision.Center) / 2, (item.ZOrder + player.ZOrder) / 2, hitAngle, 0.5f, (playerAction != PlayerActions.Block));

            if (playerAction == PlayerActions.Block)
            {
                ChangeArrowHurtState(item);
            }
        }

        // multiplayer events
        public virtual void SendMultiPlayerData(byte eventCode, bool reliable = false, bool sendAll = false)
        {
            // Byte counter, so it wraps from 255 back to 0.
            MyMPMessageNo++;
            MultiplayerData.Add(MultiPlayerDataKeys.MessageNo, MyMPMessageNo);  // message no

            MultiplayerData.Add(MultiPlayerDataKeys.ItemId, this.ItemId);
            MultiplayerData.Add(MultiPlayerDataKeys.MultiPlayerEventCode, eventCode);
            CNMultiPlayer.SendData(reliable, MultiplayerData, PlayerMultiPlayerEventCode.Item, sendAll);
            // Clearing after each send makes the next message start empty.
            MultiplayerData.Clear();
        }

        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            // The base class gets the first chance; this class handles the event only when the
            // base leaves it NotProcessed.
            MultiPlayerProcessState processState = base.ProcessMultiPlayerCommand(eventData);
            if (processState == MultiPlayerProcessState.NotProcessed)
            {
                processState = MultiPlayerProcessState.Processed;

                byte eventCode = (byte)eventData.Data[MultiPlayerDataKeys.MultiPlayerEventCode];
                byte receivedMessageNo = (byte)eventData.Data[MultiPlayerDataKeys.MessageNo];
                // Adopts the peer's message number, so the next local send continues from it.
                MyMPMessageNo = receivedMessageNo;
                switch (eventCode)
                {
                    case ItemMultiPlayerEventCode.Shoot:
                        // The casts assume the peer sent floats for the direction and an int for
                        // the id, as ShootArrow does.
                        CCPoint shootDirection = new CCPoint((float)eventData.Data[MultiPlayerDataKeys.ShootDirectionX], (float)eventData.Data[MultiPlayerDataKeys.ShootDirectionY]);
                        int thrownItemId = (int)eventData.Data[CNMultiPlayerData.ItemNo];
                        ShootArrow(shootDirection, thrownItemId);
                        break;
                    case ItemMultiPlayerEventCode.PlayerHit:
                        PlayerActions thrownItemHitType = (PlayerActions)eventData.Data[MultiPlayerDataKeys.ThrownItemHitType];
                        CNPlayerSprite playerSprite = AI.GetMultiPlayerPlayer((int)eventData.Data[MultiPlayerDataKeys.PlayerId]);
                        // An unknown player id is ignored, and the event still counts as
                        // Processed.
                        if (playerSprite != null)
                        {
                            int thrownItemHitStrength = (int)eventData.Data[MultiPlayerDataKeys.ThrownItemHitStrength];
                            int thrownhItemId = (int)eventData.Data[MultiPlayerDataKeys.ThrownItemId];
                            CNThrowItem thrownItem = GetThrownItemFromId(thrownhItemId);
                            // If no arrow with that id is found, the hit is ignored.
                            if (thrownItem != null)
                            {
                                playerSprite.AnimateThrownItemHit(thrownItemHitType, GetFacingDirection(GetDirectionFromRatio(thrownItem.ThrowDirection.X, thrownItem.ThrowDirection.Y)), thrownItemHitStrength, true);
                                ProcessPlayerThrownItemHit(thrownItem, playerSprite, thrownItemHitType);

                                // Unlike a local hit, the arrow is removed here at once.
                                ThrownItems.Remove(thrownItem);
                                thrownItem.RemoveFromParentAndCleanup(true);
                            }
                        }

                        break;
                    default:
                        // Unknown event codes are reported as NotProcessed.
                        processState = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }
            return processState;
        }
    }
}
