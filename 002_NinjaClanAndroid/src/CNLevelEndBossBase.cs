/*
 * Runs the shared behaviour of an end-of-level boss: a screen-bottom energy bar, player "staring",
 * a circular push-out border, thrown-item hits, death and bonus collectibles, and network sync.
 * Setting Energy redraws the bar, and toggling Paused slides the bar in or out and starts or stops
 * its opacity check. Energy falling below zero goes through DeductEnergy to RunDeathAnimation,
 * which sets MyDeathAnimationRunning so the death starts once. DeathAnimationFinished then queues
 * a celebration and ResumeAfterDeathAnimation, which spawns collectibles and later calls
 * RemoveCollectiblesAndPronounceDead to set Death. On networked games the AI-deciding device or
 * the host sends the death commands, and ProcessMultiPlayerCommand replays them on other devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNLevelEndBossBase : CNEnemySpriteBase
    {
        #region Fields

        /// <summary>
        /// The bar frame lives on the UI layer, not under the boss, so Cleanup must remove it
        /// separately.
        /// </summary>
        CCSprite MyEnergyBarSprite;
        /// <summary>
        /// A red layer one unit wide, anchored at its right edge, whose ScaleX is the width in
        /// units of lost energy.
        /// </summary>
        CCLayerColor MyEnergyBarLayer;

        /// <summary>
        /// The energy the bar treats as 100%, set by SetEnergy; UpdateEnergyBar divides by it.
        /// </summary>
        protected float MyFullEnergy;
        /// <summary>
        /// Players closer than this to the stare point are walked away; 0 means they only turn to
        /// face it.
        /// </summary>
        protected float MyStareDistance;
        protected float MyBorderRadius;

        /// <summary>
        /// (0,0) means "stare at the boss itself"; any other value is a fixed point from the
        /// PlayerStaring command.
        /// </summary>
        protected CCPoint MyStarePosition = CCPoint.Zero;
        /// <summary>
        /// Boss position at the previous staring update, used to tell whether the boss has stopped
        /// moving.
        /// </summary>
        protected CCPoint MyEnemyLastStarePosition = CCPoint.Zero;
        /// <summary>
        /// Offset from Position to the centre of the circle that UpdateBorderState keeps players
        /// out of.
        /// </summary>
        protected CCPoint MyBorderCenter = CCPoint.Zero;

        /// <summary>
        /// Shared empty list that GetBodyPolygons returns during attack-like actions.
        /// </summary>
        List<List<CCPoint>> MyEmptyBodyPolygons = new List<List<CCPoint>>();

        protected bool MyDeathAnimationRunning;

        #endregion

        #region Properties

        public override bool Paused
        {
            get
            {
                return base.Paused;
            }
            set
            {
                // The bar only slides when the paused state really changes, so repeated sets don't
                // replay its animation; unpausing shows it and pausing hides it.
                if (HasEnergyBar && value != base.Paused)
                    ShowHideEnergyBar(!value);

                base.Paused = value;
            }
        }

        public override int Energy
        {
            get
            {
                return base.Energy;
            }
            set
            {
                // Writing the base first means UpdateEnergyBar reads the new value.
                base.Energy = value;

                if (HasEnergyBar)
                    UpdateEnergyBar();
            }
        }

        public bool HasEnergyBar
        {
            get;
            set;
        }

        #endregion

        public CNLevelEndBossBase(CNLevel levelLayer, bool hasEnergyBar = true)
            : base(levelLayer)
        {
            HasEnergyBar = hasEnergyBar;

            if (HasEnergyBar)
                InitEnergyBar();

            // Higher difficulty lowers both hit energies, e.g. DifficultyRatio 1.5 gives 60 - 15 =
            // 45 and 30 - (int)7.5 = 23.
            MyHitEnergy = 60 - (int)(Settings.DifficultyRatio * 10.0f);
            MyThrownHitEnergy = 30 - (int)(Settings.DifficultyRatio * 5.0f);

            if (Settings.PlayMusic)
                levelLayer.PreLoadSound("LevelComplete");
        }

        void InitEnergyBar()
        {
            // The bar starts hidden; ShowHideEnergyBar makes it visible when the boss is unpaused.
            MyEnergyBarSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Boss_EnergyBar_Full.png"));
            MyEnergyBarSprite.Visible = false;

            // Two units smaller than the frame's height and placed at (width - 2, 1), so the red
            // fill sits inside a one-unit border and grows leftward from its right anchor.
            MyEnergyBarLayer = new CCLayerColor(new CCColor4B(255, 0, 0), 1, MyEnergyBarSprite.ContentSize.Height - 2);
            MyEnergyBarLayer.AnchorPoint = new CCPoint(1, 0);
            MyEnergyBarLayer.Position = new CCPoint(MyEnergyBarSprite.ContentSize.Width - 2, 1);
            MyEnergyBarLayer.ScaleX = 0.0f;
            
            MyEnergyBarSprite.AddChild(MyEnergyBarLayer);

            LevelLayer.UILayer.AddChild(MyEnergyBarSprite);
        }

        protected void SetEnergy(int energy)
        {
            // Full energy is set before Energy so the bar redraw triggered by the Energy setter
            // divides by the new maximum and shows an empty fill.
            MyFullEnergy = energy;
            Energy = energy;
        }

        /// <summary>
        /// Dims the bar to half opacity while any player or unpaused enemy item overlaps it, so it
        /// doesn't hide them.
        /// </summary>
        void UpdateBossUIOpacity(float time)
        {
            bool blocked = false;
            // Converts the bar's UI-layer box into play-area coordinates by rescaling and
            // subtracting the scroll offset, so it can be compared with sprite positions.
            float scale = General.ScreenScale / General.GameAreaScale;
            CCRect desiredEnergyBarRect = new CCRect(MyEnergyBarSprite.BoundingBox.Origin.X * scale - LevelLayer.ScrollPosition.X, 
                                       MyEnergyBarSprite.BoundingBox.Origin.Y * scale - LevelLayer.ScrollPosition.Y,
                                       MyEnergyBarSprite.BoundingBox.Size.Width * scale, 
                                       MyEnergyBarSprite.BoundingBox.Size.Height * scale);

            //check against players
            foreach (CNPlayerSprite player in AI.Players)
            {
                CCRect playerRect = new CCRect(player.PositionX == float.NaN ? 0 : player.PositionX, player.PositionY == float.NaN ? 0 : player.PositionY,
                                       player.ContentSize.Width, player.ContentSize.Height);
                
                if (playerRect.IntersectsRect(desiredEnergyBarRect))
                {
                    blocked = true;
                    break;
                }
            }

            //check against enemy items
            foreach (AIBase ai in AI.Members)
            {
                if (ai is EnemyAIBase)
                {
                    // Each member of an enemy AI is cast to CNItemSpriteBase.
                    foreach (CNItemSpriteBase item in ai.Members)
                    {
                        if (item.Paused)
                            continue;

                        CCRect playerRect = new CCRect(item.PositionX == float.NaN ? 0 : item.PositionX, item.PositionY == float.NaN ? 0 : item.PositionY,
                                                item.ContentSize.Width, item.ContentSize.Height);

                        if (playerRect.IntersectsRect(desiredEnergyBarRect))
                        {
                            blocked = true;
                            break;
                        }
                    }
                }

                // Leaves the outer loop too once an inner hit is found.
                if (blocked)
                    break;
            }

            byte newOpacity = 255;

            if (blocked)
                newOpacity = 128;

            // Assigned only on change, so an unchanged opacity is not written each frame.
            if (MyEnergyBarSprite.Opacity != newOpacity)
                MyEnergyBarSprite.Opacity = newOpacity;
        }

        void ShowHideEnergyBar(bool show)
        {
            if (show)
            {
                MyEnergyBarSprite.Visible = true;
                MyEnergyBarSprite.AnchorPoint = new CCPoint(0, 0);
                // Centred horizontally and parked two bar-heights below the screen; the move up by
                // three heights ends with the bar one height above the bottom edge.
                MyEnergyBarSprite.Position = new CCPoint((General.ScreenSize.Width - MyEnergyBarSprite.ContentSize.Width) / 2, -MyEnergyBarSprite.ContentSize.Height * 2);
                
                var barAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(0, 3 * MyEnergyBarSprite.ContentSize.Height)));
                MyEnergyBarSprite.RunAction(barAction);

                // The overlap check runs only while the bar is shown and is unscheduled in the
                // hide branch.
                Schedule(UpdateBossUIOpacity);

                if (Settings.PlayMusic)
                {
                    // Showing the bar also switches to the looping boss music at half volume.
                    CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
                    CCSimpleAudioEngine.SharedEngine.PlayBackgroundMusic("MiniMusic2", true);
                }
            }
            else
            {
                var barAction = new CNEaseSineOut(new CCMoveBy(0.25f, new CCPoint(0, -3 * MyEnergyBarSprite.ContentSize.Height)));
                var barHideAction = new CCHide();
                // The hide runs after the slide-down so the bar leaves the screen before it is
                // hidden.
                MyEnergyBarSprite.RunAction(new CCSequence(barAction, barHideAction));

                Unschedule(UpdateBossUIOpacity);
            }
        }

        void UpdateEnergyBar()
        {
            // Stops a running scale so quick successive hits don't fight over ScaleX.
            MyEnergyBarLayer.StopAllActions();

            // Lost energy as a fraction of the full energy times the inner width; e.g. full 200,
            // Energy 150 and frame width 102 give 50 / 200 * 100 = 25. Negative energy counts as
            // 0.
            float newWidth = (((float)(MyFullEnergy - (Energy < 0 ? 0 : Energy)) / MyFullEnergy) * (MyEnergyBarSprite.ContentSize.Width - 2));
            // The width is cut to a whole number, so the fill moves in one-unit steps.
            CCScaleTo barAction = new CCScaleTo(0.1f, (int)newWidth, MyEnergyBarLayer.ScaleY);
            MyEnergyBarLayer.RunAction(barAction);
        }

        public void StartPlayerStaring()
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                // Players waiting for user input keep their current action.
                if (player.IsWaitingUserInputToContinue())
                    continue;

                player.ResetPlayerAction();
            }

            // Cleared so the first update does not see the boss as stationary from an old
            // position.
            MyEnemyLastStarePosition = CCPoint.Zero;

            Schedule(UpdatePlayersStaring);
        }

        public void StopPlayerStaring()
        {
            Unschedule(UpdatePlayersStaring);
        }

        void UpdatePlayersStaring(float time)
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                if (player.CurrentPlayerAction == PlayerActions.Death)
                    continue;

                // A zero stare point means players face the boss's live position.
                CCPoint realPlayerPosition = (MyStarePosition.X == 0 && MyStarePosition.Y == 0) ? RealPosition : MyStarePosition;
                CCPoint directionPoint = realPlayerPosition - player.RealPosition;

                bool updateDirection = false;

                if (MyStareDistance > 0)
                {
                    float distance = directionPoint.Length;

                    // Inside the stare distance the player is pushed straight away from the point
                    // at a quarter of MoveSpeed per second, scaled by the frame time.
                    if (distance < MyStareDistance)
                    {
                        directionPoint /= directionPoint.Length;
                        directionPoint *= (time * CNPlayerSprite.MoveSpeed / 4);

                        player.WalkPlayer(-directionPoint.X, -directionPoint.Y, 0.25f, false, true, true);
                    }
                    else
                    {
                        // Past the distance a moving player goes idle when more than one unit
                        // beyond it or when the boss has not moved since last frame; otherwise the
                        // player only turns.
                        if (player.CurrentPlayerAction != PlayerActions.Idle && (distance > MyStareDistance + 1 || MyEnemyLastStarePosition == RealPosition))
                            player.IdlePlayer(ItemDirections.None);
                        else
                            updateDirection = true;
                    }
                }
                else
                    updateDirection = true;

                if (updateDirection)
                {
                    ItemDirections newDirection = GetDirectionFromRatio(directionPoint, false);

                    if (player.Direction != newDirection)
                    {
                        // Converts the vector to degrees measured clockwise from straight up:
                        // (0,1) gives 0 and (1,0) gives 90.
                        float newDegrees = -1.0f * CCMathHelper.ToDegrees((float)Math.Atan2(directionPoint.Y, directionPoint.X)) + 90;

                        // Treats the direction's integer value as degrees and turns the player
                        // only when the angle is more than 5 degrees off it, which keeps facing
                        // from flickering near a boundary.
                        if ((newDegrees < (int)newDirection && (int)newDirection - newDegrees > 5.0f) ||
                            (newDegrees > (int)newDirection && newDegrees - (int)newDirection > 5.0f))
                                player.SetDirection(newDirection);
                    }
                }
            }

            // Stored after all players so each compares against the same previous position.
            MyEnemyLastStarePosition = RealPosition;
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Action" && command.Value.StartsWith("PlayerStaring"))
            {
                // Value format is "PlayerStaring,Start[,distance[,XxY]]", e.g.
                // "PlayerStaring,Start,40,100x200" walks players away within 40 units of
                // (100,200); a second field other than "Start" stops staring.
                string[] values = command.Value.Split(new char[] { ',' }, StringSplitOptions.None);

                if (values[1] == "Start")
                {
                    // Invariant culture so a decimal point parses the same under any device
                    // locale.
                    if (values.Length > 2)
                        MyStareDistance = Convert.ToSingle(values[2], System.Globalization.CultureInfo.InvariantCulture);
                    else
                        MyStareDistance = 0;

                    if (values.Length > 3)
                    {
                        string[] pointValues = values[3].Split(new char[] { 'x' }, StringSplitOptions.None);

                        MyStarePosition = new CCPoint(Convert.ToSingle(pointValues[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(pointValues[1], System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                        MyStarePosition = CCPoint.Zero;

                    StartPlayerStaring();
                }
                else
                    StopPlayerStaring();

                // Returns false after handling, without passing the command to the base.
                return false;
            }

            return base.ProcessSingleCommand(command);
        }

        protected virtual void DeductEnergy(int energy)
        {
            // Damage past zero clamps to 0 and triggers death, e.g. Energy 10 minus 15. Exactly
            // reaching 0 (10 minus 10) goes through the else branch, and death then comes from the
            // next call, where Energy == 0 holds.
            if (Energy == 0 || Energy - energy < 0)
            {
                Energy = 0;

                if (Settings.IsAIDecider())
                {
                    //update other devices about death
                    if (!Settings.IsLocalPlay())
                        SendMultiPlayerData(MutliPlayerCommands.BossDeathAnimation, true);

                    // The running flag keeps a second fatal hit from restarting the death
                    // animation.
                    if (!MyDeathAnimationRunning)
                        RunDeathAnimation();
                }
            }
            else
                Energy -= energy;
        }

        protected void RunDeathAnimation()
        {
            RunDeathAnimation(false);
        }

        protected virtual void RunDeathAnimation(bool remoteCall)
        {
            // The flag is set first so commands and hits that arrive during the rest of this
            // method see the death as running.
            MyDeathAnimationRunning = true;
            AI.PausePlayers(true, true);
            // Setting Paused also slides the energy bar out through the property setter.
            Paused = true;
            LevelLayer.PauseScroll = true;

            StopAllActions();

            if (Settings.PlayMusic)
            {
                var fadeAction = new CNFadeMusic(0.0f, true, 0.05f);
                LevelLayer.GamePlayLayer.RunAction(fadeAction);
            }
        }

        protected virtual void DeathAnimationFinished()
        {
            // Players are freed from staring before they celebrate.
            StopPlayerStaring();

            List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();

            if (Settings.PlayMusic)
                actions.Add(new CNFadeMusic(0.0f, true, 0.5f));

            // The sequence runs on LevelLayer: fade the music, play the level-complete sound,
            // celebrate, wait 7 seconds, then resume.
            actions.Add(new CNPlaySound("LevelComplete", Settings.PlayMusic, -1));
            actions.Add(new CCCallFunc(RunPlayersCelebrationAnimation));
            actions.Add(new CCDelayTime(7));
            actions.Add(new CCCallFunc(ResumeAfterDeathAnimation));
            LevelLayer.RunAction(new CCSequence(actions.ToArray()));
        }

        void RunPlayersCelebrationAnimation()
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                // Dead players are skipped.
                if (player.CurrentPlayerAction == PlayerActions.Death) //do not run celebrate action if player is death
                    continue;

                player.StopAllActions();
                // Celebration always faces down, and the ActionEnded callback receives Celebrate
                // as its data when the animation finishes.
                player.RunAction(new CCSequence(player.GetActionListFromDirection(ItemDirections.Down)[ItemAnimations.Celebrate],
                                              new CCCallFuncND(player.ActionEnded, ItemAnimations.Celebrate)));
            }
        }

        protected virtual void ResumeAfterDeathAnimation()
        {
            LevelLayer.ResumeLevelAfterAnimation();

            // Only the AI-deciding device spawns the bonus items.
            if (Settings.IsAIDecider())
                ShowBonusCollectibles();

            // Custom1 makes GetBodyPolygons return an empty list while the bonus phase runs.
            CurrentAction = EnemyActions.Custom1;
        }

        public void UpdateBorderState()
        {
            // Does nothing while the boss is jumping higher than a quarter of SizeConstant.
            if (JumpOffset > General.SizeConstant / 4)
                return;

            foreach (CNPlayerSprite player in AI.Players)
            {
                if (player.IsGameOverForPlayer() || player.CurrentPlayerAction == PlayerActions.Fall || player.CurrentPlayerAction == PlayerActions.Death)
                    continue;

                // Uses Position plus the centre offset, not RealPosition, as the circle centre.
                CCPoint direction = (Position + MyBorderCenter) - player.RealPosition;

                float distance = direction.Length;
                
                if (distance < MyBorderRadius)
                {
                    // Moves the player out along the line from the centre to the edge, e.g. radius
                    // 50 and distance 30 push 20 units further away.
                    CCPoint newPosition = player.RealPosition - (direction / distance * (MyBorderRadius - distance));

                    // The push is skipped when the new spot would hit the level border, so the
                    // player is never moved into a wall.
                    if (! LevelLayer.CheckBorderCollision(newPosition, CCPoint.Zero).Collided)
                        player.RealPosition = newPosition;
                }
            }
        }

        void ShowBonusCollectibles()
        {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            
            // Item count is 7 + 2 per player + random.Next(2 + players + (int)DifficultyRatio);
            // e.g. 2 players and ratio 1 give 11 + random.Next(5). Each item spawns 0.1 seconds
            // later than the one before it.
            for (int i = 7 + AI.Players.Count * 2 + random.Next(2 + AI.Players.Count + (int)(Settings.DifficultyRatio)); i > 0; i-- )
            {
                CCDelayTime delay = new CCDelayTime(i * 0.1f);
                CCCallFunc callFunc = new CCCallFunc(CreateACollectibleItem);
                RunAction(new CCSequence(delay, callFunc));
            }

            // E.g. ratio 1 with 2 players removes the leftovers after 8 seconds.
            CCDelayTime removeDelay = new CCDelayTime((float)(5.0f + Settings.DifficultyRatio + AI.Players.Count));
            CCCallFunc removeCallFunc = new CCCallFunc(RemoveCollectiblesAndPronounceDead);
            RunAction(new CCSequence(removeDelay, removeCallFunc));
        }

        void CreateACollectibleItem()
        {
            CCPoint position = CCPoint.Zero;

            do
            {
                // Random point inside the visible game area, found by undoing the scroll offset;
                // it is retried until it is clear of the level border.
                position = new CCPoint(-LevelLayer.ScrollPosition.X + CCRandom.Next((int)General.GameAreaSize.Width), 
                                        -LevelLayer.ScrollPosition.Y + CCRandom.Next((int)General.GameAreaSize.Height));
            }
            while (LevelLayer.CheckBorderCollision(position, CCPoint.Zero).Collided);

            // The last flag is true only for a networked host.
            LevelLayer.CreateCollectibleItem(position, -1, -1, !Settings.IsLocalPlay() && CNMultiPlayer.IsHost, true);

            CreateSmokeAction(position);
        }

        void RemoveCollectiblesAndPronounceDead()
        {
            // Collectibles are members of the BarrelAI; only those playing the Collect animation
            // are removed.
            var barrelAI = AI.GetAIFromType(typeof(BarrelAI)) as BarrelAI;

            for (int i = 0; i < barrelAI.Members.Count; i++)
            {
                CNBarrelSprite barrel = barrelAI.Members[i] as CNBarrelSprite;

                if (barrel.CurrentAnimation == ItemAnimations.Collect)
                {
                    CreateSmokeAction(barrel.Position);

                    barrelAI.Members.RemoveAt(i);
                    barrel.RemoveFromParentAndCleanup(true);

                    // Steps back after RemoveAt so the item that moved into slot i is checked.
                    i--;
                }
            }

            // Death here is what PreProcessMultiPlayerCommand checks to stop processing further
            // boss commands.
            CurrentAction = EnemyActions.Death;

            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                SendMultiPlayerData(MutliPlayerCommands.BossDetectedDeathAnimation, true);
        }

        void CreateSmokeAction(CCPoint position)
        {
            CCSprite tempSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Smoke_All_0.png"));
            tempSprite.AnchorPoint = new CCPoint(0.5f, 0);
            tempSprite.Position = position;

            // Z-order falls as Y rises, so lower sprites draw in front, matching the scene's depth
            // sorting.
            LevelLayer.PlayAreaLayer.AddChild(tempSprite, General.ZOrderStart - (int)tempSprite.Position.Y + 1);

            // Six frames at 0.1 seconds each, after which the sprite removes itself.
            CCAnimate animateSprite = General.CreateAnimation("Common", "Smoke", "All", 0.1f, 0, 6);
            var removeAction = new CCRemoveSelf();
            CCSequence sequenceAction = new CCSequence(animateSprite, removeAction);

            tempSprite.RunAction(sequenceAction);

            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("MagicalAppearance");
        }
        
        #region Multiplayer Methods

        public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            // While the boss is being hit, every command except the death animation is rejected.
            if (CurrentAction == EnemyActions.Hit && eventData.No != MutliPlayerCommands.BossDeathAnimation)
                return false;

            // Accepted without being processed here.
            if (eventData.No == MutliPlayerCommands.BossDetectCollectible)
                return true;

            //while boss death animation is running or boss is paused, only the detected death command is processed
            if (CurrentAction != EnemyActions.Death &&
                    (!MyDeathAnimationRunning || eventData.No == MutliPlayerCommands.BossDetectedDeathAnimation) &&
                    (!Paused || eventData.No == MutliPlayerCommands.BossDetectedDeathAnimation))
            {
                ProcessMultiPlayerCommand(eventData);
            }

            return true;
        }

        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            // The base gets the command first; the boss handles it when the base did not, or when
            // the base blocks execution while paused.
            MultiPlayerProcessState returnValue = base.ProcessMultiPlayerCommand(eventData);

            if (returnValue == MultiPlayerProcessState.NotProcessed ||
                (Paused && returnValue == MultiPlayerProcessState.BlocksMultiplayerExecution))
            {
                returnValue = MultiPlayerProcessState.Processed;

                switch ((byte)eventData.Data[ParameterCodes.CommandNo])
                {
                    case MutliPlayerCommands.BossDetectedDeathAnimation:
                        if (CurrentAction != EnemyActions.Death)
                            RemoveCollectiblesAndPronounceDead();
                        break;

                    case MutliPlayerCommands.BossDeathAnimation:
                        // The true argument marks the death as coming from another device.
                        if (!MyDeathAnimationRunning)
                            RunDeathAnimation(true);
                        break;

                    default:
                        // Commands other than the two boss-death commands are reported as not
                        // processed.
                        returnValue = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }

            return returnValue;
        }

        #endregion

        #region Thrown Items

        public override void UpdateThrownItems()
        {
            CCRect visibleRect = LevelLayer.GetVisibleScreenRect();

            for (int j = 0; j < ThrownItems.Count; j++)
            {
                bool removeItem = false;

                CNThrowItem item = ThrownItems[j];

                // Re-sorted by Y each frame for items that move through depth.
                if (item.UpdateZOrder)
                    item.Parent.ReorderChild(item, General.ZOrderStart - (int)item.PositionY);

                if (item.CanHurt)
                {
                    // Items that leave the visible screen are removed before any collision test.
                    if (item.RemoveBeyondBorder && !visibleRect.ContainsPoint(item.Position))
                        removeItem = true;
                    else
                    {
                        // Only players with PlayerManager 0 that aren't dead, hit or falling and
                        // haven't been hit by this item are tested against the item's shape.
                        foreach (CNPlayerSprite player in AI.Players)
                        {
                            //check player collision
                            if (player.PlayerManager == 0 &&
                                    !item.HitItems.Contains(player) && 
                                    player.CurrentPlayerAction != PlayerActions.Death &&
                                    player.CurrentPlayerAction != PlayerActions.Hit &&
                                    player.CurrentPlayerAction != PlayerActions.Fall &&
                                    CheckShapeCollision(item.Position, player.Position,
                                                        item.Collision, player.Collision, item.FlipX, player.FlipX,
                                                        CNShapeCache.SharedShapeCache.ShapeFromKey(item.ShapeName),
                                                        player.GetBodyPolygons()))
                            {
                                PlayerActions hitType = player.CheckThrownItemHit(item.CanBlocked);

                                // A None result leaves the item in flight and stops checking other
                                // players this frame.
                                if (hitType == PlayerActions.None)
                                    break;

                                // The hit direction comes from the throw vector, and the damage is
                                // MyThrownHitEnergy.
                                player.AnimateThrownItemHit(hitType, GetFacingDirection(GetDirectionFromRatio(item.ThrowDirection.X, item.ThrowDirection.Y, false)), MyThrownHitEnergy, true);
                                ProcessPlayerThrownItemHit(item, player, hitType);

                                item.HitItems.Add(player);

                                //update other devices
                                if (!Settings.IsLocalPlay())
                                {
                                    // Carries the item id, hit type, damage and player number so
                                    // other devices can replay the hit.
                                    MultiplayerData.Add(ParameterCodes.Parameter5, item.ItemId);
                                    MultiplayerData.Add(ParameterCodes.Parameter1, (int)hitType);
                                    MultiplayerData.Add(ParameterCodes.Parameter2, MyThrownHitEnergy);
                                    MultiplayerData.Add(ParameterCodes.Parameter4, player.MultiPlayerNo);

                                    SendMultiPlayerData(MutliPlayerCommands.BossThrownItemHitPlayer, false);
                                }

                                removeItem = true;
                                break;
                            }
                        }
                    }

                    if (!removeItem && item.RemoveBeyondBorder)
                        removeItem = LevelLayer.CheckBorderCollision(item.Position - item.AnchorDiff, CCPoint.Zero).Collided;
                }

                // IsBeingRemoved stops an item from being removed twice.
                if (removeItem && !item.IsBeingRemoved)
                {
                    RemoveThrownItem(item);
                    // Steps back so index j is checked again, which keeps the next item from being
                    // skipped when removal shrinks the list.
                    j--;
                }
            }
        }

        #endregion

        public void UpdateTargetPlayer()
        {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());

            // With 2 players the threshold is 60, so a roll above 60 out of random.Next(100) picks
            // a new random target, which may be the same player.
            if (random.Next(100) > (70 - AI.Players.Count * 5)) //if AI Players count is lower, there is more probability to stay other player still
                TargetPlayer = GetRandomPlayer(false);
        }

        protected CNPlayerSprite GetRandomPlayer(bool returnNull = true)
        {
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());

            // With no players, returnNull false keeps the current target instead of null.
            if (AI.Players.Count > 0)
                return AI.Players[random.Next(AI.Players.Count)];
            else
                return returnNull ? null : TargetPlayer;
        }

        protected void KillAllRemainingEnemies()
        {
            foreach (AIBase ai in AI.Members)
            {
                // Skips non-enemy AIs and the boss's own ItemAI.
                if (!(ai is EnemyAIBase) || ai == ItemAI)
                    continue;

                foreach (CNEnemySpriteBase enemy in ai.Members)
                {
                    enemy.StopAllActions();
                    enemy.CurrentAction = EnemyActions.Idle;//stop chase target
                    // A 100000 energy hit from the boss kills each remaining enemy.
                    enemy.AnimatePlayerHit(this, 100000, true);
                }
            }
        }

        public override void ActionEnded(CCNode sender, object data)
        {
            // After each attack the AI-deciding device may choose a new target.
            if (Settings.IsAIDecider() && CurrentAction == EnemyActions.Attack)
                UpdateTargetPlayer();

            base.ActionEnded(sender, data);
        }

        protected override void UpdateJumpState(float time)
        {
            // A jump time of 0 means the time has run out.
            if (MyJumpTime == 0)
                CurrentAction = EnemyActions.None;//do not allow to jump again when time runs out

            base.UpdateJumpState(time);

            // in AddJump method, MyJumpTime will be reset. if it is -1, it means it is not reset, so set idle item
            if (MyJumpTime == -1 && !MyDeathAnimationRunning && !Paused)
                IdleItem();
        }

        public override List<List<CCPoint>> GetBodyPolygons()
        {
            // During these actions the boss returns no body polygons, so checks against its body
            // find nothing.
            switch (CurrentAction)
            {
                case EnemyActions.Attack:
                case EnemyActions.Throw:
                case EnemyActions.Alarm:
                case EnemyActions.Custom1:
                case EnemyActions.Custom2:
                case EnemyActions.Custom3:
                    return MyEmptyBodyPolygons;
            }

            return base.GetBodyPolygons();
        }

        public override void Cleanup()
        {
            // The bar is removed only if it is still attached, and then set to null so a repeated
            // Cleanup skips it.
            if (MyEnergyBarSprite != null && MyEnergyBarSprite.Parent != null)
            {
                MyEnergyBarSprite.RemoveFromParentAndCleanup(true);
                MyEnergyBarSprite = null;
            }

            base.Cleanup();
        }
    }
}
