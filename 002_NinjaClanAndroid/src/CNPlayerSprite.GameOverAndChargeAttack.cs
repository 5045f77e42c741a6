/*
 * Handles a player sprite's exit from play, its soul-rise and soul-return revival, game-over
 * tests, wall-crush and charge-attack states, and the multiplayer messages for these. Death ends
 * either in RemovePlayerFromGame, which moves the player into AI.DeadPlayers, or in a revival
 * through RunReturnSoulAnimation and EndSoulReturnAnimation, which restore energy and the stand
 * animation. The charge attack moves through StartChargeAttackCharge, direction updates,
 * DoChargeAttack and StopChargeAttackCharge, and these share MyChargeAttackState,
 * MyChargeMeterState and the loop sound id. Outgoing events are built in the shared MyMPData
 * dictionary, sent by SendMultiPlayerData and cleared. Incoming events pass through
 * PreProcessMultiPlayerCommand, which decides whether each one runs now.
 */
using Cocos2D;
using MonoGame.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyteVik
{
    public partial class CNPlayerSprite:CNItemSpriteBase
    {
        #region Logic

        /// <summary>
        /// Leaves a static copy of the current frame at the same position, anchor and flip in the
        /// parent, then detaches every enemy targeting this player. The player moves from Players
        /// to DeadPlayers only if still listed, so a second call adds no duplicate. CheckGameOver
        /// runs after the lists change, so it sees this player as dead, and the sprite is removed
        /// last.
        /// </summary>
        public void RemovePlayerFromGame()
        {
            
            // With no parent there is nothing to place the copy in, so no copy is made.
            if (Parent != null)
            {
                var ninjaDust = new CCSprite(DisplayFrame);
                ninjaDust.AnchorPoint = AnchorPoint;
                ninjaDust.Position = Position;
                ninjaDust.FlipX = FlipX;
                Parent.AddChild(ninjaDust);
            }

            FreeAssignedEnemies();
            if (AI.Players.Contains(this))
            {
                AI.PlayerAIStates.Remove(this);
                AI.Players.Remove(this);
                AI.DeadPlayers.Add(this);
            }
            LevelLayer.CheckGameOver();
            RemoveFromParentAndCleanup(true);
        }
        
        /// <summary>
        /// Walks every AI squad but only enemy squads, and clears TargetPlayer on each member that
        /// points at this player, so no enemy keeps chasing a removed sprite.
        /// </summary>
        private void FreeAssignedEnemies()
        {
            foreach (AIBase aISquad in AI.Members)
            {
                if (aISquad is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase member in aISquad.Members)
                    {
                        if (member.TargetPlayer == this)
                        {
                            member.TargetPlayer = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as a local request: only a local player's sprite acts on it.
        /// </summary>
        private void EndSoulRiseAnimation()
        {
            EndSoulRiseAnimation(false);
        }

        /// <summary>
        /// Runs only for the local player's sprite or when asked by a remote message, so a remote
        /// player's sprite waits for that message. It drops the soul sprite, zeroes continues and
        /// shows the game-over text. The end is broadcast only in networked campaign play and never
        /// for a remote request, so peers do not echo the message back.
        /// </summary>
        private void EndSoulRiseAnimation(bool remoteRequest)
        {
            if (this.PlayerManager == PlayerManagers.Local || (remoteRequest))
            {
                if (MySoulSprite != null)
                {
                    MySoulSprite.RemoveFromParentAndCleanup(true);
                    MySoulSprite = null;
                }
                MyContinueCount = 0;
                ShowGameOverText();
                if (!Settings.IsLocalPlay() && Settings.IsCampaignPlay() && !remoteRequest)
                {
                    MyMPData.Add(ByteKeys.HandleDeath, false);
                    SendMultiPlayerData(NetworkMessages.MultiPlayerEndEnemyDeathAnimation, true);
                }
            }
        }

        /// <summary>
        /// Pulls the soul back down onto the player, then finishes the revival. Without a soul
        /// sprite the revival finishes at once.
        /// </summary>
        private void RunReturnSoulAnimation()
        {
            if (MySoulSprite != null)
            {
                MySoulSprite.StopAllActions();
                MySoulSprite.UserData = false;
                // Restarts the SoulReturn frames with a float.Epsilon delay, running alongside the
                // sequence below on the same sprite.
                CCAnimate soulReturn = CreateAnimation(this.PlayerTypePrefix + "_SoulReturn", float.Epsilon);
                MySoulSprite.RunAction(soulReturn);

                // Fall time is height / MoveSpeed / 4: a soul 200 above the player with MoveSpeed
                // 100 falls for 0.5 seconds before the last frames and the callback.
                var height = MySoulSprite.PositionY - this.PositionY;
                var moveBy = new CNEaseSineIn(new CCMoveBy(height / MoveSpeed / 4, new CCPoint(0, -height)));
                var soulReturn1 = CreateAnimation(this.PlayerTypePrefix + "_SoulReturn", 0.075f, 1, 2);
                var callFunc = new CCCallFunc(EndSoulReturnAnimation);
                var sequence = new CCSequence(moveBy, soulReturn1, callFunc);
                MySoulSprite.RunAction(sequence);
            }
            else
            {
                this.EndSoulReturnAnimation();
            }
        }

        /// <summary>
        /// Clears the soul and continue text, then refills energy, spends the last life and plays
        /// SoulFlash followed by Stand. ActionEnded then gets Stand.
        /// </summary>
        private void EndSoulReturnAnimation()
        {
            if (MySoulSprite != null)
            {
                MySoulSprite.RemoveFromParentAndCleanup(true);
                MySoulSprite = null;
            }
            if (MyContinueLabel != null)
            {
                HideContinueText();
            }
            if (Settings.IsLocalPlay())
            {
                // Local play: a quarter of full energy plus CCRandom.Next of a quarter. With
                // MyFullEnergy 100 that is 25 plus Next(25), doubled for a PlayerIndex above
                // VirtualGamePadPlayerIndex.
                this.Energy = (((CNPlayerSprite.MyFullEnergy / 4) + Cocos2D.CCRandom.Next(CNPlayerSprite.MyFullEnergy / 4)) * (this.PlayerIndex > General.VirtualGamePadPlayerIndex ? 2 : 1));
            }
            else
            {
                // Networked play gives a fixed half of full energy, with no random part.
                this.Energy = (CNPlayerSprite.MyFullEnergy / 2);
            }

            UpdateEnergyBar();

            MyLifeCount = 0;
            UpdateLifeLabel();
            var flash = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.SoulFlash];
            var animate = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Stand];
            var callFunc = new CCCallFuncND(ActionEnded, ItemAnimations.Stand);
            var sequence = new CCSequence(flash, animate, callFunc);
            RunAction(sequence);
            // Shows the shadow again at full opacity.
            ShadowSprite.Opacity = 255;
            AI.CheckPlayerEnemies();
        }

        /// <summary>
        /// True when energy, lives and continues are all used up, or, outside campaign play, as
        /// soon as the player is in the Death action.
        /// </summary>
        public bool IsGameOverForPlayer()
        {
            return (this.Energy <= 0 && MyLifeCount <= 0 && MyContinueCount <= 0) ||
                (!Settings.IsCampaignPlay() && CurrentPlayerAction == PlayerActions.Death);
        }

        /// <summary>
        /// Leaves any open shop first, zeroes lives and continues, then applies a hit of 10000
        /// through the normal hit path, so no life or continue remains to revive the player
        /// afterwards.
        /// </summary>
        public void EndGameForPlayer()
        {
            if (MyShop != null)
            {
                ForcedExitFromShop();
            }
            MyLifeCount = 0;
            MyContinueCount = 0;
            UpdateLifeLabel();
            AnimateEnemyHit(PlayerActions.Hit, Direction, 10000, true);
        }

        /// <summary>
        /// Turns off the slide shadow and idles facing sideways: UpRight and DownRight become
        /// Right, UpLeft and DownLeft become Left, and any other direction is kept.
        /// </summary>
        private void WallCrushJumpEnded()
        {
            MyShouldCreateSlideShadow = false;
            var direction = Direction;
            switch (Direction)
            {
                case ItemDirections.UpRight:
                case ItemDirections.DownRight:
                    {
                        direction = ItemDirections.Right;
                        break;
                    }
                case ItemDirections.DownLeft:
                case ItemDirections.UpLeft:
                    {
                        direction = ItemDirections.Left;
                        break;
                    }
            }
            IdlePlayer(direction);
        }

        /// <summary>
        /// Subtracts the damage and clamps energy at 0, restarts the portrait's hit animation,
        /// refreshes the bar and plays a punch sound when sound is on.
        /// </summary>
        public void GetWallCrushHit(int energy)
        {
            Energy = Energy - energy;
            if (Energy <= 0)
            {
                Energy = 0;
            }
            MyPortraitSprite.StopAllActions();
            MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Hit]);
            this.UpdateEnergyBar();
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
            }
        }

        /// <summary>
        /// Re-runs BlockPlayer only when the input changes the facing, so holding one direction
        /// does not restart the block. MoveRatio is zeroed so blocking never moves the player.
        /// </summary>
        private void UpdateBlockDirection(CCPoint direction)
        {
            var directionTest = GetDirectionFromRatio(direction.X, direction.Y);
            if (directionTest != Direction)
            {
                Direction = directionTest;
                BlockPlayer(true);
            }
            MoveRatio = CCPoint.Zero;
        }

        /// <summary>
        /// Like the block update, but restarts the Lean animation on a facing change. The raw input
        /// is kept in LastMoveRatio, not MoveRatio, so the player does not move while charging.
        /// </summary>
        private void UpdateChargeAttackDirection(CCPoint direction)
        {
            var directionTest = GetDirectionFromRatio(direction.X, direction.Y);
            if (directionTest != Direction)
            {
                Direction = directionTest;
                StopAllActions();
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Lean]);
            }
            LastMoveRatio = new CCPoint(direction.X, direction.Y);
        }

        /// <summary>
        /// Levels below 4 show the fixed frame "SpecialMeter_&lt;level&gt;.png". Level 4 and above
        /// run the meter animation. Actions are stopped first so the animation ends when the level
        /// drops.
        /// </summary>
        private void UpdateSpecialAttackMeter()
        {
            MySpecialAttackMeterSprite.StopAllActions();
            if (MySpecialAttackLevel < 4)
            {
                var frame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SpecialMeter_" + MySpecialAttackLevel.ToString() + ".png");
                MySpecialAttackMeterSprite.DisplayFrame = frame;
            }
            else
            {
                MySpecialAttackMeterSprite.RunAction(MySpecialAttackAnimation);
            }
        }

        /// <summary>
        /// During a special attack or an active charge attack the player has no body polygons, so
        /// nothing can register a hit on the body.
        /// </summary>
        public override List<List<CCPoint>> GetBodyPolygons()
        {
            if (CurrentPlayerAction == PlayerActions.SpecialAttack ||
                (CurrentPlayerAction == PlayerActions.Attack && MyChargeAttackState == ChargeAttackState.Active))
            {
                return new List<List<CCPoint>>();
            }
            return base.GetBodyPolygons();
        }
        #endregion
        #region Animation

        /// <summary>
        /// The countdown resets to 1 only when the meter is idle, so charging again while the meter
        /// still moves keeps the current countdown. The player idles in the Lean pose for the
        /// direction faced.
        /// </summary>
        private void StartChargeAttackCharge()
        {
            if (MyChargeMeterState == ChargeMeterState.None)
            {
                MyChargeAttackCountDown = 1f;
            }

            MyChargeAttackState = ChargeAttackState.Charging;
            this.MyChargeMeterState = ChargeMeterState.Raise;
            this.CurrentPlayerAction = PlayerActions.Idle;
            StopAllActions();
            this.RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Lean]);
        }

        /// <summary>
        /// Resets the countdown and both charge states, redraws the meter and stops vibration only
        /// for a local player with vibration on. Idling with direction None happens only when idle
        /// is true.
        /// </summary>
        private void StopChargeAttackCharge(bool idle)
        {
            MyChargeAttackCountDown = 1f;
            MyChargeAttackState = ChargeAttackState.None;
            MyChargeMeterState = ChargeMeterState.None;
            UpdateChargeAttackMeter();
            if (PlayerManager == PlayerManagers.Local && Settings.VibrateGamePad)
            {
                StopVibration();
            }
            if (idle)
            {
                IdlePlayer(ItemDirections.None);
            }
        }
        #endregion

        #region Sound

        /// <summary>
        /// Stores the looping effect's id so DoChargeAttack can stop it. With sound off the stored
        /// id is left unchanged.
        /// </summary>
        private void PlayChargeAttackLoopSound()
        {
            if (Settings.PlaySound)
            {
                MyChargeAttackLoopSoundId = CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("PowerAttackLoop", true);
            }
        }
        #endregion

        /// <summary>
        /// Sets the meter to Fall once, stops the charge sprite action and hides it. The loop sound
        /// is stopped and the end sound played only when MyJumpTimer is -1. It then sets
        /// MyChargeAttackCount to 3 and NextAttack to 1 and returns AttackPlayer's result for a
        /// light attack. enemyId defaults to -1.
        /// </summary>
        public int DoChargeAttack(int enemyId=-1)
        {

            if (MyChargeMeterState != ChargeMeterState.Fall)
            {
                MyChargeMeterState = ChargeMeterState.Fall;
                this.UpdateChargeAttackMeter();
            }
            MyChargeAttackSprite.StopAction(MyChargeAttackAction);
            if (Settings.PlaySound && MyJumpTimer == -1f)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.StopEffect(MyChargeAttackLoopSoundId);
                MyChargeAttackLoopSoundId = -1;
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("PowerAttackEnd");
            }

            MyChargeAttackSprite.Visible = false;
            MyChargeAttackCount = 3;
            NextAttack = 1;
            return AttackPlayer(AttackType.Light, enemyId);
        }

        /// <summary>
        /// Counters, meters and the throw-item display are shown only in the Main game type. The
        /// hit-count label is only ever hidden here, and the charge meter timer is always hidden.
        /// The life label is changed only outside campaign play.
        /// </summary>
        public void ChangeUIDependingOnGameType()
        {

            bool show = General.GameType == GameType.Main;
            if (!show)
            {
                MyHitCountLabel.Visible = show;
            }
            this.MyThrowItemCountLabel.Visible = show;
            this.MyThrowItemXLabel.Visible = show;
            this.MyThrowItemSprite.Visible = show;
            this.MySpecialAttackMeterSprite.Visible = show;
            this.MyChargeAttackMeterBackgroundSprite.Visible = show;
            this.MyChargeAttackMeterTimer.Visible = false;
            if (!Settings.IsCampaignPlay())
            {
                this.MyLifeLabel.Visible = show;
            }
        }

        /// <summary>
        /// Callers fill MyMPData first. This adds the next message number and position data, sends,
        /// and clears the dictionary so the next message starts empty.
        /// </summary>
        private void SendMultiPlayerData(byte eventCode, bool reliable = false, bool sendAll = false)
        {
            MyMPMessageNo++;
            MyMPData.Add(ByteKeys.No, MyMPMessageNo);
            if (General.GameType == GameType.CliffJump || General.GameType == GameType.FlappyDragon)
            {
                CCPoint realPosition = RealPosition;
                MyMPData.Add(ByteKeys.PositionX, realPosition.X);
                MyMPData.Add(ByteKeys.PositionY, realPosition.Y);
            }
            else if (General.GameType == GameType.Main)
            {
                CCPoint realPosition2 = RealPosition;
                MyMPData.Add(ByteKeys.PositionX, realPosition2.X);
                MyMPData.Add(ByteKeys.PositionY, realPosition2.Y);
                
                MyMPData.Add(ByteKeys.Action, (int)CurrentPlayerAction);
                // Attack messages need NextAttack already in MyMPData. A combo count of N adds the
                // first N-1 recent attacks, up to three: for example 3 adds Attack1 and Attack2.
                if (eventCode == NetworkMessages.MultiPlayerAttackPlayer)
                {
                    int comboCount = (int)MyMPData[ByteKeys.NextAttack];
                    if (comboCount > 1)
                    {
                        MyMPData.Add(ByteKeys.Attack1, (int)MyRecentAttacks[0]);
                        if (comboCount > 2)
                        {
                            MyMPData.Add(ByteKeys.Attack2, (int)MyRecentAttacks[1]);
                            if (comboCount > 3)
                            {
                                MyMPData.Add(ByteKeys.Attack3, (int)MyRecentAttacks[2]);
                            }
                        }
                    }
                }
                if (eventCode == NetworkMessages.MultiPlayerChargeAttack)
                {
                    MyMPData.Add(ByteKeys.ChargeAttackState, (int)MyChargeAttackState);
                    MyMPData.Add(ByteKeys.MeterState, (int)MyChargeMeterState);
                }
            }
            CNMultiPlayer.SendData(reliable, MyMPData, eventCode, sendAll);
            MyMPData.Clear();
        }

        /// <summary>
        /// Decides whether a queued network event runs now. False leaves it unhandled for now, and
        /// true means it was taken, processed or not. The order of the tests matters: cliff jump,
        /// hits, the end of a death animation and the shop are checked before the general case.
        /// </summary>
        public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            if (!Paused && General.GameType == GameType.RockAvoid && eventData.No == NetworkMessages.MultiPlayerRockAvoidMove && CurrentPlayerAction == PlayerActions.Tumble)
            {
                return false;
            }
            if (!Paused && General.GameType == GameType.WallJump && eventData.No == NetworkMessages.MultiPlayerWallJump && MyWallJumpState == WallJumpState.Jump)
            {
                return false;
            }
            if (!Paused && General.GameType == GameType.CliffJump)
            {
                ProcessMultiPlayerCommand(eventData);
                return true;
            }
            if (CurrentPlayerAction != PlayerActions.Death && eventData.No == NetworkMessages.MultiPlayerPlayerHit)
            {
                ProcessMultiPlayerCommand(eventData);
                return true;
            }
            if (CurrentPlayerAction == PlayerActions.Death && eventData.No == NetworkMessages.MultiPlayerEndEnemyDeathAnimation)
            {
                if (Paused)
                {
                    return false;
                }
                ProcessMultiPlayerCommand(eventData);
                return true;
            }
            // Inside a shop only item pickups run. Every other event is taken without running.
            if (MyShop != null)
            {
                if (eventData.No == NetworkMessages.MultiPlayerGetItemPlayer)
                {
                    ProcessMultiPlayerCommand(eventData);
                }
                return true;
            }
            // While paused or dead, any event that reaches here returns true without running.
            if (!Paused && CurrentPlayerAction != PlayerActions.Death)
            {
                if (eventData.No == NetworkMessages.MultiPlayerEnemyHitByAttack || eventData.No == NetworkMessages.MultiPlayerEnemyHitByThrowItem || eventData.No == NetworkMessages.MultiPlayerSpecialAttackEnemyCollision)
                {
                    var member = (CNEnemySpriteBase)AI.GetMultiPlayerItem((int)eventData.Data[ByteKeys.EnemyId]);
                    if (member != null && !member.Paused)
                    {
                        
                        // An attack energy of int.MaxValue always applies. Otherwise the enemy
                        // must be fully opaque, not in Hit or Fall, and in attack sight.
                        if ((int)eventData.Data[ByteKeys.AttackEnergy] == int.MaxValue || (member.Opacity == 255 && member.CurrentAction != EnemyActions.Hit && member.CurrentAction != EnemyActions.Fall && member.InAttackSight))
                        {
                            ProcessMultiPlayerCommand(eventData);
                        }
                        else
                        {
                            // Moves the first queued event to the back so other events get a turn
                            // before this one is tried again.
                            if (MultiPlayerEventDatas.Count > 1)
                            {
                                var ev = MultiPlayerEventDatas[0];
                                MultiPlayerEventDatas.RemoveAt(0);
                                MultiPlayerEventDatas.Add(ev);
                            }
                            return false;
                        }
                    }
                }
                else
                {
                    // In Main and DojoFight, events wait while the player is blocking or throwing
                    // a shuriken.
                    switch (CurrentPlayerAction)
                    {
                        case PlayerActions.Block:
                        case PlayerActions.Shuriken:
                            {
                                if (General.GameType == GameType.Main || General.GameType == GameType.DojoFight)
                                {
                                    return false;
                                }
                                break;
                            }
                    }
                    ProcessMultiPlayerCommand(eventData);
                }
            }
            return true;
        }

    }



    
}
