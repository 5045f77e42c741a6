using Cocos2D;
using CocosDenshion;
using ExitGames.Client.Photon;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;

#if !PSM && !ANDROID && !IOS
using Microsoft.Xna.Framework.Input.Touch;
#endif

#if PSM
using Microsoft.Xna.Framework.Input.Touch;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
#else
using CocosDenshion;
#endif

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
		#region Methods
        #region Event Methods
        public void ProcessGamePadButtonUpdate(CCGamePadButtonStatus backButton, CCGamePadButtonStatus startButton, CCGamePadButtonStatus systemButton, CCGamePadButtonStatus aButton, CCGamePadButtonStatus bButton, CCGamePadButtonStatus xButton, CCGamePadButtonStatus yButton, CCGamePadButtonStatus leftShoulder, CCGamePadButtonStatus rightShoulder)
        {
            if (PlayerManager == PlayerManagers.LocalPlayer)
            {
                if (MyShopActive && !Paused)
                {
                    if (MyShopSelectionIndex != -1 && (MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released && aButton == CCGamePadButtonStatus.Pressed || MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released && xButton == CCGamePadButtonStatus.Pressed))
                    {
                        ShopMenuItem tempItem = MyShopCurrentMenu.Items[MyShopSelectionIndex];

                        if (tempItem.SubMenu != null)
                        {
                            foreach (ShopMenuItem item in tempItem.SubMenu.Items)
                            {
                                switch (item.ItemType)
                                {
                                    case ShopItemTypes.ProgressItem:
                                        UpdateShopProgressItem(item);
                                        break;
                                    case ShopItemTypes.ThrowItem:
                                        CCLabelBMFont tempLabel = (CCLabelBMFont)item.MenuItem.GetChildByTag((int)item.ItemType);
                                        tempLabel.Text = (MyThrowItemCount + MyTempThrownItemCount).ToString();
                                        if (MyTempThrownItemCount == 0)
                                        {
                                            tempLabel.FntFile = "InGameNameFont.fnt";
                                        }
                                        else
                                        {
                                            tempLabel.FntFile = "InGameNameYellowFont.fnt";
                                        }
                                        break;
                                    case ShopItemTypes.MagicItem:
                                        CCLabelBMFont tempLabel1 = (CCLabelBMFont)item.MenuItem.GetChildByTag((int)item.ItemType);
                                        tempLabel1.Text = (MySpecialAttackLevel + MyTempSpecialAttackCount).ToString();
                                        if (MyTempSpecialAttackCount == 0)
                                        {
                                            tempLabel1.FntFile = "InGameNameFont.fnt";
                                        }
                                        else if (MySpecialAttackLevel + MyTempSpecialAttackCount == 4)
                                        {
                                            tempLabel1.FntFile = "InGameNameRedFont.fnt";
                                        }
                                        else
                                        {
                                            tempLabel1.FntFile = "InGameNameYellowFont.fnt";
                                        }
                                        break;
                                    case ShopItemTypes.LifeItem:
                                        CCLabelBMFont tempLabel2 = (CCLabelBMFont)item.MenuItem.GetChildByTag((int)item.ItemType);
                                        tempLabel2.Text = (MyLifeCount + MyTempLifeCount).ToString();
                                        if (MyTempLifeCount == 0)
                                        {
                                            tempLabel2.FntFile = "InGameNameFont.fnt";
                                        }
                                        else
                                        {
                                            tempLabel2.FntFile = "InGameNameYellowFont.fnt";
                                        }
                                        break;
                                }
                            }

                            if (MyShopCurrentMenu.ParentMenu == null)
                            {
                                MyShopBackExitButtonLabel.Text = Translation.Sentences[SentenceDefinitions.Back].Replace("ı", "i").ToUpperInvariant();
                            }

                            MyShopCurrentMenu.Layer.Visible = false;
                            MyShopCurrentMenu = tempItem.SubMenu;
                            MyShopCurrentMenu.Layer.Visible = true;
                            MyShopSelectionIndex = 0;
                            UpdateShopSelection();

                            if (Settings.PlaySound)
                            {
                                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
                            }
                        }
                    }
                    else if (MyButtonStates[Buttons.RightShoulder] == CCGamePadButtonStatus.Released && rightShoulder == CCGamePadButtonStatus.Pressed)
                    {
                        ProcessShopGamePadDirection(ItemDirections.Right);
                    }
                    else if (MyButtonStates[Buttons.LeftShoulder] == CCGamePadButtonStatus.Released && leftShoulder == CCGamePadButtonStatus.Pressed)
                    {
                        ProcessShopGamePadDirection(ItemDirections.Left);
                    }
                    else if (MyButtonStates[Buttons.B] == CCGamePadButtonStatus.Released && bButton == CCGamePadButtonStatus.Pressed || (MyShopSelectionIndex == -1 && (MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released && aButton == CCGamePadButtonStatus.Pressed || MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released && xButton == CCGamePadButtonStatus.Pressed)))
                    {
                        MyShopBackExitButton.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_button_disabled.png");

                        if (MyShopCurrentMenu.ParentMenu == null)
                        {
                            HideShopUI();
                        }
                        else
                        {
                            MyShopCurrentMenu.Layer.Visible = false;
                            MyShopCurrentMenu = MyShopCurrentMenu.ParentMenu;
                            MyShopCurrentMenu.Layer.Visible = true;
                            MyShopSelectionIndex = 0;

                            if (MyShopCurrentMenu.ParentMenu == null)
                            {
                                MyShopBackExitButtonLabel.Text = Translation.Sentences[SentenceDefinitions.Exit].Replace("ı", "i").ToUpperInvariant();
                            }

                            UpdateShopSelection();
                        }

                        if (Settings.PlaySound)
                        {
                            CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
                        }
                    }
                }
                else if (IsWaitingUserInputToContinue())
                {
                    if ((aButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released) || (xButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released))
                    {
                        RunReturnSoulAnimation();

                        if (!Settings.IsLocalPlay())
                        {
                            MyMPData.Add(ByteKeys.HandleDeath, true);

                            SendMultiPlayerData(MultiPlayerEvents.WaitingUserInputToContinue, true, false);
                        }
                    }
                    else if (bButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.B] == CCGamePadButtonStatus.Released)
                    {
                        EndSoulRiseAnimation();

                        if (!Settings.IsLocalPlay())
                        {
                            foreach (var item in AI.Players.Where(I => I.PlayerManager == PlayerManagers.Remote))
                            {
                                item.EndGameForPlayer();
                            }
                        }
                    }
                }
                else if (IsWaitingRevival)
                {
                    if ((aButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released || xButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released))
                    {
                        AskForRevival();
                    }
                }
                else if (!Paused)
                {
                    switch (General.GameType)
                    {
                        case GameType.Main:
                            {
                                if (xButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released && GetPlayerActionAvailability(CurrentPlayerAction == PlayerActions.Jump ? PlayerActions.AirAttack : PlayerActions.Attack))
                                {
                                    var attackResult = AttackPlayer(AttackType.Light, -1);
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        MyMPData.Add(ByteKeys.AttackType, (int)AttackType.Light);//AttackType
                                        MyMPData.Add(ByteKeys.NextAttack, NextAttack); //NextAttack
                                        MyMPData.Add(ByteKeys.EnemyId, attackResult); //AttackRange
                                        MyMPData.Add(ByteKeys.Direction, (int)Direction); //Direction
                                        MyMPData.Add(ByteKeys.MoveState, (int)PlayerMoveState);
                                        if (attackResult == -1)
                                        {
                                            MyMPData.Add(ByteKeys.MoveRatioX, LastMoveRatio.X);
                                            MyMPData.Add(ByteKeys.MoveRatioY, LastMoveRatio.Y);
                                        }
                                        else
                                        {
                                            var otherEnemy = AI.GetMultiPlayerItem(attackResult);

                                            MyMPData.Add(ByteKeys.TargetPositionX, otherEnemy.RealPosition.X); //AimX
                                            MyMPData.Add(ByteKeys.TargetPositionY, otherEnemy.RealPosition.Y); //AimY
                                        }

                                        SendMultiPlayerData(MultiPlayerEvents.AttackPlayer, false, false);
                                    }
                                }

                                if (yButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.Y] == CCGamePadButtonStatus.Released && CurrentPlayerAction == PlayerActions.Jump)
                                {
                                    var nextAttack = this.NextAttack;
                                    var attackResult = AttackPlayer(AttackType.Heavy, -1);
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        MyMPData.Add(ByteKeys.AttackType, (int)AttackType.Heavy);//AttackType
                                        MyMPData.Add(ByteKeys.NextAttack, nextAttack); //NextAttack
                                        MyMPData.Add(ByteKeys.EnemyId, attackResult); //AttackRange
                                        MyMPData.Add(ByteKeys.Direction, (int)Direction); //Direction
                                        MyMPData.Add(ByteKeys.MoveState, (int)PlayerMoveState);
                                        if (attackResult == -1)
                                        {
                                            MyMPData.Add(ByteKeys.MoveRatioX, LastMoveRatio.X);
                                            MyMPData.Add(ByteKeys.MoveRatioY, LastMoveRatio.Y);
                                        }
                                        else
                                        {
                                            var otherEnemy = AI.GetMultiPlayerItem(attackResult);

                                            MyMPData.Add(ByteKeys.TargetPositionX, otherEnemy.RealPosition.X); //AimX
                                            MyMPData.Add(ByteKeys.TargetPositionY, otherEnemy.RealPosition.Y); //AimY
                                        }

                                        SendMultiPlayerData(MultiPlayerEvents.AttackPlayer, false, false);
                                    }
                                }
                                else if (yButton == CCGamePadButtonStatus.Pressed && MyChargeAttackState == ChargeAttackState.None && GetPlayerActionAvailability(PlayerActions.Attack))
                                {
                                    StartChargeAttackCharge();
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.StartChargeAttackCharge, false, false);
                                    }
                                }
                                else if (yButton == CCGamePadButtonStatus.Released && MyButtonStates[Buttons.Y] == CCGamePadButtonStatus.Pressed && MyChargeAttackState == ChargeAttackState.Charging)
                                {
                                    StopChargeAttackCharge(false);

                                    var nextAttack = this.NextAttack;
                                    var attackResult = AttackPlayer(AttackType.Heavy, -1);
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        MyMPData.Add(ByteKeys.AttackType, (int)AttackType.Heavy);//AttackType
                                        MyMPData.Add(ByteKeys.NextAttack, nextAttack); //NextAttack
                                        MyMPData.Add(ByteKeys.EnemyId, attackResult); //AttackRange
                                        MyMPData.Add(ByteKeys.Direction, (int)Direction); //Direction
                                        MyMPData.Add(ByteKeys.MoveState, (int)PlayerMoveState);
                                        if (attackResult == -1)
                                        {
                                            MyMPData.Add(ByteKeys.MoveRatioX, LastMoveRatio.X);
                                            MyMPData.Add(ByteKeys.MoveRatioY, LastMoveRatio.Y);
                                        }
                                        else
                                        {
                                            var otherEnemy = AI.GetMultiPlayerItem(attackResult);

                                            MyMPData.Add(ByteKeys.TargetPositionX, otherEnemy.RealPosition.X); //AimX
                                            MyMPData.Add(ByteKeys.TargetPositionY, otherEnemy.RealPosition.Y); //AimY
                                        }

                                        SendMultiPlayerData(MultiPlayerEvents.AttackPlayer, false, false);
                                    }
                                }
                                else if (yButton == CCGamePadButtonStatus.Released && MyButtonStates[Buttons.Y] == CCGamePadButtonStatus.Pressed &&
                                    (MyChargeAttackState == ChargeAttackState.Active && CurrentPlayerAction == PlayerActions.Idle || PlayerAnimation == ItemAnimations.UpperCut && MyJumpTimer > 0))
                                {
                                    MyChargeAttackState = ChargeAttackState.Active;
                                    MyJumpPaused = MyJumpTimer > 0;

                                    if (MyAirAttackEnemyId > -1)
                                    {
                                        var air = AI.GetMultiPlayerItem(MyAirAttackEnemyId);

                                        if (air != null)
                                        {
                                            ((CNEnemySpriteBase)air).SetJumpPauseState(true);
                                        }
                                    }

                                    var attackResult = DoChargeAttack(MyJumpPaused ? MyAirAttackEnemyId : -1);

                                    if (PlayerManager == PlayerManagers.LocalPlayer && Settings.VibrateGamePad)
                                    {
                                        StopVibration();
                                    }

                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        MyMPData.Add(ByteKeys.EnemyId, attackResult);
                                        MyMPData.Add(ByteKeys.MoveRatioX, LastMoveRatio.X);
                                        MyMPData.Add(ByteKeys.MoveRatioY, LastMoveRatio.Y);

                                        SendMultiPlayerData(MultiPlayerEvents.ChargeAttackPlayer, false, false);
                                    }
                                }

                                if (leftShoulder == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.LeftShoulder] == CCGamePadButtonStatus.Released && !MySpecialAttackRunning && MySpecialAttackLevel > 0 && GetPlayerActionAvailability(PlayerActions.SpecialAttack))
                                {
                                    SpecialAttackPlayer();
                                }

                                if (bButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.B] == CCGamePadButtonStatus.Released)
                                {
                                    MySkipNextThrow = false;
                                }

                                if (MyThrowItemCount > 0)
                                {
                                    if (bButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.B] == CCGamePadButtonStatus.Pressed)
                                    {
                                        ++MyRopeCounter;
                                    }
                                    else
                                    {
                                        MyRopeCounter = 0;
                                    }

                                    if (MyRopeCounter == 10 || bButton == CCGamePadButtonStatus.Released && MyButtonStates[Buttons.B] == CCGamePadButtonStatus.Pressed)
                                    {
                                        if (GetPlayerActionAvailability(PlayerActions.Throw) && CurrentPlayerAction != PlayerActions.Throw)
                                        {
                                            if (!MySkipNextThrow)
                                            {
                                                ThrowItem(MyRopeCounter == 10);
                                                if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                                {
                                                    MyMPData.Add(ByteKeys.AttackId, MyThrowItemCount);

                                                    SendMultiPlayerData(MultiPlayerEvents.ThrowItem, false, false);
                                                }
                                            }
                                            else
                                            {
                                                MySkipNextThrow = false;
                                            }
                                        }
                                    }
                                }

                                if (aButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released && GetPlayerActionAvailability(PlayerActions.Jump) && CurrentPlayerAction != PlayerActions.Jump)
                                {
                                    JumpPlayer(1);
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.JumpPlayer, false, false);
                                    }
                                }

                                if (rightShoulder == CCGamePadButtonStatus.Pressed && GetPlayerActionAvailability(PlayerActions.Block))
                                {
                                    BlockPlayer(true);

                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.BlockPlayer, false, false);
                                    }
                                }
                                else if (rightShoulder == CCGamePadButtonStatus.Released && CurrentPlayerAction == PlayerActions.Block)
                                {
                                    BlockPlayer(false);

                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.BlockPlayer, false, false);
                                    }
                                }
                            }
                            break;
                        case GameType.DojoFight:
                            {
                                if (xButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released && GetPlayerActionAvailability(CurrentPlayerAction == PlayerActions.Jump ? PlayerActions.AirAttack : PlayerActions.Attack))
                                {
                                    var attackResult = AttackPlayer(AttackType.Light, -1);
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        MyMPData.Add(ByteKeys.AttackType, (int)AttackType.Light);//AttackType
                                        MyMPData.Add(ByteKeys.NextAttack, NextAttack); //NextAttack
                                        MyMPData.Add(ByteKeys.EnemyId, attackResult); //AttackRange
                                        MyMPData.Add(ByteKeys.Direction, (int)Direction); //Direction
                                        if (attackResult == -1)
                                        {
                                            MyMPData.Add(ByteKeys.MoveRatioX, LastMoveRatio.X);
                                            MyMPData.Add(ByteKeys.MoveRatioY, LastMoveRatio.Y);
                                        }
                                        else
                                        {
                                            var otherEnemy = AI.GetMultiPlayerItem(attackResult);

                                            MyMPData.Add(ByteKeys.TargetPositionX, otherEnemy.RealPosition.X); //AimX
                                            MyMPData.Add(ByteKeys.TargetPositionY, otherEnemy.RealPosition.Y); //AimY
                                        }

                                        SendMultiPlayerData(MultiPlayerEvents.AttackPlayer, false, false);
                                    }
                                }
                            }
                            break;
                        case GameType.FlappyDragon:
                            {
                                if ((xButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released || aButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released) && CurrentPlayerAction != PlayerActions.Fall)
                                {
                                    StopAllActions();
                                    FlapDragon();

                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.FlapDragon, false, false);
                                    }
                                }
                            }
                            break;
                        case GameType.WallJump:
                            {
                                if ((CurrentPlayerAction != PlayerActions.Death && (xButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.X] == CCGamePadButtonStatus.Released)) ||
                                    (aButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released))
                                {
                                    if (this.MyWallJumpState == WallJumpState.Run &&
                                        !Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.CustomEventForGameType, true, false);
                                    }

                                    WallJump();
                                }
                            }
                            break;
                        case GameType.BridgeRunner:
                            {
                                if (aButton == CCGamePadButtonStatus.Pressed && MyButtonStates[Buttons.A] == CCGamePadButtonStatus.Released && GetPlayerActionAvailability(PlayerActions.Jump) && CurrentPlayerAction != PlayerActions.Jump)
                                {
                                    JumpPlayer(0.75f);
                                    if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.LocalPlayer)
                                    {
                                        SendMultiPlayerData(MultiPlayerEvents.JumpPlayer, false, false);
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    return;
                }
            }

            MyButtonStates[Buttons.Back] = backButton;
            MyButtonStates[Buttons.Start] = startButton;
            MyButtonStates[Buttons.A] = aButton;
            MyButtonStates[Buttons.B] = bButton;
            MyButtonStates[Buttons.Y] = yButton;
            MyButtonStates[Buttons.X] = xButton;
            MyButtonStates[Buttons.LeftShoulder] = leftShoulder;
            MyButtonStates[Buttons.RightShoulder] = rightShoulder;
        }

        protected override void OnGamePadTriggerUpdate(float leftTriggerStrength, float rightTriggerStrength, PlayerIndex player)
        {
            base.OnGamePadTriggerUpdate(leftTriggerStrength, rightTriggerStrength, player);

            if (this.PlayerIndex != (int)player || Paused || PlayerManager == PlayerManagers.Remote)
            {
                return;
            }

            MyButtonStates[Buttons.LeftTrigger] = leftTriggerStrength < 0.5f ? CCGamePadButtonStatus.Released : CCGamePadButtonStatus.Pressed;
            MyButtonStates[Buttons.RightTrigger] = rightTriggerStrength < 0.5f ? CCGamePadButtonStatus.Released : CCGamePadButtonStatus.Pressed;
        }

        protected override void OnGamePadStickUpdate(CCGameStickStatus leftStick, CCGameStickStatus rightStick, PlayerIndex player)
        {
            base.OnGamePadStickUpdate(leftStick, rightStick, player);
            if (this.PlayerIndex != (int)player)
            {
                return;
            }

            ProcessGamePadStickUpdate(leftStick, rightStick);
        }

        public void ProcessGamePadStickUpdate(CCGameStickStatus leftStick, CCGameStickStatus rightStick)
        {
            if (PlayerManager == PlayerManagers.LocalPlayer)
            {
                if (MyShopActive && !Paused)
                {
                    if (leftStick.Direction.Y >= 0.5f &&
                        MoveRatio.Y < 0.5f)
                    {
                        ProcessShopGamePadDirection(ItemDirections.Up);
                    }
                    else if (leftStick.Direction.Y <= -0.5f &&
                        MoveRatio.Y > -0.5f)
                    {
                        ProcessShopGamePadDirection(ItemDirections.Down);
                    }
                    else if (leftStick.Direction.X >= 0.5f &&
                        MoveRatio.X < 0.5f)
                    {
                        ProcessShopGamePadDirection(ItemDirections.Right);
                    }
                    else if (leftStick.Direction.X <= -0.5f &&
                        MoveRatio.X > -0.5f)
                    {
                        ProcessShopGamePadDirection(ItemDirections.Left);
                    }

                    MoveRatio = leftStick.Direction;
                }
                else if (!Paused)
                {
                    var leftMoved = true;
                    var rightMoved = true;

                    if (System.Math.Abs(leftStick.Direction.Y) < 0.5f && System.Math.Abs(leftStick.Direction.X) < 0.5f)
                    {
                        leftMoved = false;
                    }

                    if (System.Math.Abs(rightStick.Direction.Y) < 0.5f && System.Math.Abs(rightStick.Direction.X) < 0.5f)
                    {
                        rightMoved = false;
                    }

                    if (!rightMoved && leftMoved && MyButtonStates[Buttons.LeftTrigger] == CCGamePadButtonStatus.Pressed)
                    {
                        rightMoved = true;
                        rightStick.Direction = leftStick.Direction;
                    }

                    if (General.GameType == GameType.Main)
                    {
                        if (leftMoved && MyButtonStates[Buttons.Y] == CCGamePadButtonStatus.Pressed && GetPlayerActionAvailability(PlayerActions.Attack))
                        {
                            MoveRatio = CCPoint.Zero;
                        }
                        else if (leftMoved && GetPlayerActionAvailability(PlayerActions.Walk))
                        {
                            MoveRatio = new CCPoint((float)System.Math.Round(leftStick.Direction.X, 1), (float)System.Math.Round(leftStick.Direction.Y, 1));
                        }
                        else if (leftMoved && (CurrentPlayerAction == PlayerActions.Block || (MyChargeAttackState != ChargeAttackState.None && CurrentPlayerAction == PlayerActions.Idle)))
                        {
                            MoveRatio = new CCPoint((float)System.Math.Round(leftStick.Direction.X, 1), (float)System.Math.Round(leftStick.Direction.Y, 1));
                        }
                        else if (PlayerIndex != General.VirtualGamePadPlayerIndex)
                        {
                            MoveRatio = CCPoint.Zero;
                        }

                        if (rightMoved && GetPlayerActionAvailability(PlayerActions.Tumble))
                        {
                            TumbleRatio = new CCPoint(rightStick.Direction.X, rightStick.Direction.Y);
                        }
                        else
                        {
                            TumbleRatio = CCPoint.Zero;
                        }

                        if (MoveRatio == CCPoint.Zero)
                        {
                            if (PlayerMoveState == PlayerMoveState.Running || PlayerMoveState == PlayerMoveState.BeginRun)
                            {
                                PlayerMoveState = PlayerMoveState.StopRun;
                                ResetPlayerRunCounter();
                            }
                            else
                            {
                                PlayerMoveState = PlayerMoveState.Walk;
                            }
                        }
                        else if ((leftStick.IsDown || MyButtonStates[Buttons.RightTrigger] == CCGamePadButtonStatus.Pressed) && CurrentPlayerAction == PlayerActions.Walk && PlayerMoveState == PlayerMoveState.Walk)
                        {
                            MyPlayerRunDelayCounter--;
                            if (MyPlayerRunDelayCounter == 0)
                            {
                                PlayerMoveState = PlayerMoveState.BeginRun;
                            }
                        }
                        else if (!leftStick.IsDown && MyButtonStates[Buttons.RightTrigger] == CCGamePadButtonStatus.Released && PlayerMoveState == PlayerMoveState.Running)
                        {
                            PlayerMoveState = PlayerMoveState.StopRun;
                            ResetPlayerRunCounter();
                        }
                        else if (PlayerMoveState == PlayerMoveState.StopRun)
                        {
                            PlayerMoveState = PlayerMoveState.Walk;
                        }
                        else if (PlayerMoveState == PlayerMoveState.BeginRun)
                        {
                            PlayerMoveState = PlayerMoveState.Running;
                        }
                    }
                    else if (General.GameType == GameType.RockAvoid || 
                        General.GameType == GameType.WallCrush || 
                        General.GameType == GameType.CliffJump || 
                        General.GameType == GameType.DojoFight)
                    {
                        if (leftMoved)
                        {
                            MoveRatio = new CCPoint((float)System.Math.Round(leftStick.Direction.X, 1), (float)System.Math.Round(leftStick.Direction.Y, 1));
                        }
                        else
                        {
                            MoveRatio = CCPoint.Zero;
                        }
                    }
                    else if (General.GameType == GameType.BridgeRunner)
                    {
                        if ((CurrentPlayerAction == PlayerActions.Fall && leftStick.Direction.Y > -0.5f) ||
                            (CurrentPlayerAction == PlayerActions.Walk && leftStick.Direction.Y <= -0.5f))
                        {
                            if (CurrentPlayerAction == PlayerActions.Fall && MyButtonStates[Buttons.DPadDown] == CCGamePadButtonStatus.Pressed)
                            {
                                return;
                            }

                            UpdateBridgeRunnerPlayerSlideState(CurrentPlayerAction == PlayerActions.Walk);
                        }

                        MyBridgeRunnerLeftStickY = leftStick.Direction.Y;
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
