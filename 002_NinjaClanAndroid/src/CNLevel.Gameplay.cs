using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Cocos2D;
using CocosDenshion;
using Color = Microsoft.Xna.Framework.Color;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace SyteVik
{
    public partial class CNLevel : CCLayerColor
    {
        #region Sound Load Methods

        void LoadItemSounds(string itemType)
        {
            switch (itemType)
            {
                case "Ninja":
                    PreLoadSound("PlayerTumble");
                    PreLoadSound("ItemCollect");

                    PreLoadSound("PlayerJump");
                    PreLoadSound("PlayerLand");

                    PreLoadSound("SwordSwing1");
                    PreLoadSound("SwordSwing2");
                    PreLoadSound("SwordSwing3");
                    PreLoadSound("SwordSwing4");
                    PreLoadSound("SwordSwingBack");
                    PreLoadSound("SwordHit1");
                    PreLoadSound("SwordHit2");
                    PreLoadSound("SwordHit3");
                    PreLoadSound("SwordBlock");

                    PreLoadSound("ShurikenThrow");
                    PreLoadSound("ShurikenHit");

                    PreLoadSound("PunchHit1");
                    PreLoadSound("PunchHit2");
                    PreLoadSound("PunchHit3");
                    PreLoadSound("PunchBlock");

                    PreLoadSound("BodyFall");

                    PreLoadSound("Male1Pain1");
                    PreLoadSound("Male1Shout1");
                    PreLoadSound("Male1Shout2");
                    PreLoadSound("Male1Shout3");

                    PreLoadSound("Female1Pain1");
                    PreLoadSound("Female1Shout1");
                    PreLoadSound("Female1Shout2");
                    PreLoadSound("Female1Shout3");

                    PreLoadSound("Male2Pain1");
                    PreLoadSound("Male2Shout1");
                    PreLoadSound("Male2Shout2");
                    PreLoadSound("Male2Shout3");

                    PreLoadSound("Male3Pain1");
                    PreLoadSound("Male3Shout1");
                    PreLoadSound("Male3Shout2");
                    PreLoadSound("Male3Shout3");

                    PreLoadSound("Lightning1");
                    PreLoadSound("Lightning2");
                    PreLoadSound("VolcanoCrumbleHigh");
                    PreLoadSound("RockExplode1");
                    PreLoadSound("TarouDragonFlame");
                    PreLoadSound("GroundImpact");

                    break;
                case "Soldier1":
                case "Soldier2":
                    PreLoadSound("Enemy1Pain1");
                    PreLoadSound("Enemy1Shout1");
                    PreLoadSound("Enemy1Shout2");
                    PreLoadSound("Enemy1Shout3");
                    PreLoadSound("Enemy1Shout4");
                    PreLoadSound("SoldierPoint");
                    PreLoadSound("SoldierLaugh");
                    
                    break;
                case "Samurai":
                    PreLoadSound("MidSamuraiRoar1");
                    PreLoadSound("MidSamuraiRoar2");
                    PreLoadSound("MidSamuraiDeath");

                    break;
                case "ClawNinja":
                    PreLoadSound("SplashIn");
                    PreLoadSound("SplashOut");

                    PreLoadSound("ClawNinjaSpinAttack");
                    PreLoadSound("MagicalAppearance");
                    break;
                case "Horse_Soldier":
                    PreLoadSound("HorseWalk");
                    PreLoadSound("HorseWhinny1");
                    PreLoadSound("HorseWhinny2");
                    PreLoadSound("HorseWhinny3");
                    
                    break;
                case "Spider":
                    PreLoadSound("SpiderWalk");
                    PreLoadSound("SpiderBite");
                    break;
                case "Wolf":
                    PreLoadSound("WolfAttack");
                    PreLoadSound("WolfDeath");
                    PreLoadSound("WolfGrowl");
                    break;
                case "GiantSpider":
                    PreLoadSound("SpiderWalk");
                    PreLoadSound("SpiderBite");

                    PreLoadSound("GiantSpiderShout");
                    PreLoadSound("GiantSpiderHiss");
                    PreLoadSound("GroundImpact");
                    PreLoadSound("GiantSpiderSpit");
                    PreLoadSound("GiantSpiderSpitSplat");
                    break;

                case "Sorcerer":
                    PreLoadSound("EvilMasterTransport");
                    break;
                case "Skeleton":
                    PreLoadSound("SkeletonHit1");
                    PreLoadSound("SkeletonHit2");
                    PreLoadSound("SkeletonHit3");
                    PreLoadSound("SkeletonRevive");
                    break;
                case "Scarecrow_Up":
                case "Scarecrow_Down":
                case "Scarecrow_DownRight":
                    PreLoadSound("BarrelHit");
                    break;
                case "GiantDragon":
                    PreLoadSound("GiantDragonShout");
                    PreLoadSound("DragonFlap");
                    PreLoadSound("CliffDragonFire");
                    PreLoadSound("HorseBreath");
                    break;
                case "HammerMan":
                    PreLoadSound("HammerManRoar1");
                    PreLoadSound("HammerManRoar2");
                    PreLoadSound("HammerManDeath");
                    PreLoadSound("RockBumpGround");
                    break;
                case "Shinobi":
                    PreLoadSound("ShinobiRoar1");
                    PreLoadSound("ShinobiRoar2");
                    PreLoadSound("ShinobiDeath");
                    break;
                case "Bird":
                    PreLoadSound("BirdFlyAway");
                    PreLoadSound("BirdChirp1");
                    PreLoadSound("BirdChirp2");
                    break;
                case "Barrel":
                    PreLoadSound("BarrelHit");
                    PreLoadSound("BarrelShred");
                    break;
                case "Rock":
                case "CaveRock":
                    PreLoadSound("SplashIn");
                    PreLoadSound("RockRoll");
                    PreLoadSound("RockExplode1");
                    break;
                case "GalleyMaster":
                    PreLoadSound("Whip1");
                    PreLoadSound("Whip2");
                    PreLoadSound("Whip3");
                    break;
                case "Cart":
                    PreLoadSound("HorseWalk");
                    break;
                case "Shop":
                    PreLoadSound("ShopDoorOpen");
                    PreLoadSound("ShopDoorClose");
                    break;
                case "Captain":
                    PreLoadSound("CaptainAttack1");
                    PreLoadSound("CaptainAttack2");
                    PreLoadSound("CaptainDeath");
                    PreLoadSound("CaptainEntry");
                    PreLoadSound("CaptainHit1");
                    PreLoadSound("CaptainHit2");
                    PreLoadSound("CaptainLaugh");
                    PreLoadSound("CaptainWhistle");

                    PreLoadSound("TentacleSlam");
                    PreLoadSound("OctopusAppear");
                    PreLoadSound("OctopusAttack1");
                    PreLoadSound("OctopusAttack2");
                    break;
                case "WereWolf":
                    PreLoadSound("WereWolfAttack");
                    PreLoadSound("WereWolfBite");
                    PreLoadSound("WereWolfDeath");
                    PreLoadSound("WereWolfGrowl");
                    PreLoadSound("WereWolfHowl");
                    PreLoadSound("WereWolfPreTransform");
                    PreLoadSound("WereWolfPreTransform2");
                    PreLoadSound("WereWolfTransform");

                    PreLoadSound("HorseWalk");
                    break;
                case "MansionSamurai":
                    PreLoadSound("Armor1");
                    PreLoadSound("Armor2");

                    PreLoadSound("MansionSamuraiAttack1");
                    PreLoadSound("MansionSamuraiAttack2");
                    PreLoadSound("MansionSamuraiHit1");
                    PreLoadSound("MansionSamuraiHit2");
                    PreLoadSound("MansionSamuraiDeath1");
                    PreLoadSound("MansionSamuraiDeath2");
                    break;
                case "EvilMaster":
                    PreLoadSound("EvilMasterAttack");
                    PreLoadSound("EvilMasterDeath1");
                    PreLoadSound("EvilMasterDeath2");
                    PreLoadSound("EvilMasterDeath3");
                    PreLoadSound("EvilMasterHit1");
                    PreLoadSound("EvilMasterHit2");
                    PreLoadSound("EvilMasterLaugh");
                    PreLoadSound("EvilMasterTorchPutOff");

                    PreLoadSound("EvilMasterHmm");
                    PreLoadSound("EvilMasterElectricLoop");               
                    PreLoadSound("EvilMasterTorchFire");
                    PreLoadSound("EvilMasterTransport");

                    PreLoadSound("VolcanoCrumbleHigh");
                    PreLoadSound("LavaFlakeExplosion");
                    PreLoadSound("Lightning1");
                    PreLoadSound("Lightning2");
                    break;
                case "MansionDoor_Single_Exterior":
                case "MansionDoor_Single_Dark":
                case "MansionDoor_Single_Light":
                case "MansionDoor_Double_Exterior":
                case "MansionDoor_Double_Dark":
                case "MansionDoor_Double_Light":

                    PreLoadSound("MansionDoorOpen");
                    PreLoadSound("MansionDoorClose");
                    break;
                case "Snake":
                    PreLoadSound("SnakeHiss1");
                    PreLoadSound("SnakeHiss2");
                    PreLoadSound("SnakeHiss3");
                    PreLoadSound("SnakeHiss4");

                    PreLoadSound("RockExplode1");
                    break;
                case "GroundHole":
                    PreLoadSound("MountaiShake");
                    PreLoadSound("RockExplode1");
                    break;
                    
            }

        }

        public void PreLoadSound(string soundName)
        {
            if (!Settings.PlaySound)
            {
                return;
            }

            if (!MyLoadedSounds.Contains(soundName))
            {
                CCSimpleAudioEngine.SharedEngine.PreloadEffect(soundName);

            }

            if (!MyNewLoadedSounds.Contains(soundName))
            {
                MyNewLoadedSounds.Add(soundName);
            }
        }

        public void ClearAllLoadedSounds()
        {
        }

        #endregion

        #region Gameplay Action Methods

        public CNBarrelSprite CreateCollectibleItem(CCPoint position, int randomCollectible = -1, int itemId = -1, bool shouldSendMultiplayer = false, bool shouldShowSmoke = false)
        {
            CNBarrelSprite aBarrelSprite = new CNBarrelSprite(BarrelTypes.Regular, this);
            aBarrelSprite.Position = position;
            if (itemId == -1)
            {
                SecondaryItemIdCounter++;
                aBarrelSprite.ItemId = SecondaryItemIdCounter;
            }
            else
            {
                aBarrelSprite.ItemId = itemId;
            }

            PlayAreaLayer.AddChild(aBarrelSprite, General.ZOrderStart - (int)aBarrelSprite.PositionY);
            aBarrelSprite.BarrelCrashed(randomCollectible, false);
            AI.AddItemToAI(aBarrelSprite, this);
            
            if (shouldShowSmoke)
            {
                CreateSmokeAction(position);
            }


            
            if (shouldSendMultiplayer)
            {
                MyMPData.Add(ParameterCode.int16, aBarrelSprite.RandomCollectible);
                MyMPData.Add(ParameterCode.X, aBarrelSprite.Position.X);
                MyMPData.Add(ParameterCode.Y, aBarrelSprite.Position.Y);
                MyMPData.Add(ParameterCode.int5, aBarrelSprite.ItemId);
                if (shouldShowSmoke)
                {
                    MyMPData.Add(ParameterCode.Boolean, shouldShowSmoke);
                }
                CNMultiPlayer.SendData(true, MyMPData, OtherGameEvents.CreateCollectibleItem);
                MyMPData.Clear();
            }
            

            return aBarrelSprite;
        }

        public CNBarrelSprite CreateCollectibleItem(CCPoint position, int randomCollectible = -1, int itemId = -1, float delay = 0.0f, float duration = 0.0f, bool shouldSendMultiplayer = false)
        {
            CNBarrelSprite aBarrelSprite = CreateCollectibleItem(position, randomCollectible, itemId, false, false);
            aBarrelSprite.Opacity = 0;

            CCDelayTime delayAnimation = new CCDelayTime(delay);
            CCFadeTo fadeInAnimation = new CCFadeTo(0.125f, 255);
            CCDelayTime waitAnimation = new CCDelayTime(duration - 0.25f);
            CCFadeTo fadeOutAnimation = new CCFadeTo(0.125f, 0);
            CCCallFuncN removeFromParent = new CCCallFuncN(RemoveCollectibleItem);

            CCSequence fadeInOutAnimation = new CCSequence(delayAnimation, fadeInAnimation, waitAnimation, fadeOutAnimation, removeFromParent);
            aBarrelSprite.RunAction(fadeInOutAnimation);

            if (shouldSendMultiplayer)
            {
                MyMPData.Add(ParameterCode.int16, aBarrelSprite.RandomCollectible);
                MyMPData.Add(ParameterCode.X, aBarrelSprite.Position.X);
                MyMPData.Add(ParameterCode.Y, aBarrelSprite.Position.Y);
                MyMPData.Add(ParameterCode.int5, aBarrelSprite.ItemId);
                MyMPData.Add(ParameterCode.float4, delay);
                MyMPData.Add(ParameterCode.float11, duration);
                CNMultiPlayer.SendData(true, MyMPData, OtherGameEvents.CreateCollectibleItem);
                MyMPData.Clear();
            }
            return aBarrelSprite;
        }

        void RemoveCollectibleItem(CCNode node)
        {
            CNBarrelSprite aCollectibleItem = (CNBarrelSprite)node;
            aCollectibleItem.ItemAI.Members.Remove(aCollectibleItem);
            aCollectibleItem.RemoveFromParentAndCleanup(true);        
        }

        void CreateSmokeAction(CCPoint position)
        {
            CCSprite smokeAction = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Smoke_All_0.png"));
            smokeAction.AnchorPoint = new CCPoint(0.5f, 0);
            smokeAction.Position = position;
            PlayAreaLayer.AddChild(smokeAction, General.ZOrderStart - (int)smokeAction.Position.Y + 1);

            CCAnimate smokeAnimation = General.CreateAnimation("Common", "Smoke", "All", 0.1f, 0, 6);
            CCRemoveSelf removeFromParentAndCleanUp = new CCRemoveSelf();
            CCSequence smokeAnimationSequence = new CCSequence(smokeAnimation, removeFromParentAndCleanUp);
            smokeAction.RunAction(smokeAnimationSequence);

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("MagicalAppearance");
            }
        }

        #endregion

        #region Gameover & Highscores Methods

        public void EndDemoMode()
        {
            RaiseLevelEvent(LevelEventsMethods.DemoCompleted);
        }
        #endregion

        #region MultiPlayer Methods

        public MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            MultiPlayerProcessState processState = MultiPlayerProcessState.Processed;

            byte eventCode = (byte)CNMultiPlayer.LastEventData[ParameterCode.EventType];
            switch (eventCode)
            {
                case OtherGameEvents.DropDistanceRock:
                    {
                        float rockStartX = (float)CNMultiPlayer.LastEventData[ParameterCode.X];
                        float rockStartY = (float)CNMultiPlayer.LastEventData[ParameterCode.Y];
                        float rockFallDistance = (float)CNMultiPlayer.LastEventData[ParameterCode.RockFallDistance];
                        AnimateFallDistanceRockIntoPlayArea(new CCPoint(rockStartX, rockStartY), rockFallDistance, true, true);
                    }
                    break;
                case OtherGameEvents.DropCaveRock:
                    {
                        float rockStartX = (float)CNMultiPlayer.LastEventData[ParameterCode.X];
                        float rockStartY = (float)CNMultiPlayer.LastEventData[ParameterCode.Y];
                        AnimateCaveRockIntoPlayArea(new CCPoint(rockStartX, rockStartY));
                    }
                    break;
                case PlayerEvents.PlayerAttackEnemy:
                    {
                        CNPlayerSprite aHitPlayer = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[ParameterCode.PlayerNo]);
                        int hitEnergy = (int)CNMultiPlayer.LastEventData[ParameterCode.Energy];
                        int playerEnergy = (int)CNMultiPlayer.LastEventData[ParameterCode.PlayerEnergy];
                        int lifeCount = (int)CNMultiPlayer.LastEventData[ParameterCode.LifeCount];
                        bool shouldFall = (bool)CNMultiPlayer.LastEventData[ParameterCode.ShouldFall];
                        CCPoint hitPosition = new CCPoint((float)CNMultiPlayer.LastEventData[ParameterCode.X], (float)CNMultiPlayer.LastEventData[ParameterCode.Y]);

                        if (aHitPlayer != null && !aHitPlayer.Paused)
                        {
                            aHitPlayer.SetPlayerLifeCount(lifeCount);
                            if (aHitPlayer.Energy != playerEnergy)
                            {
                                aHitPlayer.Energy = playerEnergy;
                            }
                            HitLevelItemToPlayer(aHitPlayer, hitPosition, hitEnergy, shouldFall);
                        }
                    }
                    break;
                case EnemyEvents.EnemyFreeze:
                    {
                        CNEnemySpriteBase aHitEnemy = AI.GetMultiPlayerItem((int)CNMultiPlayer.LastEventData[ParameterCode.ItemId]) as CNEnemySpriteBase;

                        if (aHitEnemy != null && !aHitEnemy.Paused)
                        {
                            int hitEnergy = (int)CNMultiPlayer.LastEventData[ParameterCode.Energy];
                            CCPoint hitPosition = new CCPoint((float)CNMultiPlayer.LastEventData[ParameterCode.X], (float)CNMultiPlayer.LastEventData[ParameterCode.Y]);
                            bool shouldFall = (bool)CNMultiPlayer.LastEventData[ParameterCode.ShouldFall];
                            HitLevelItemToEnemy(aHitEnemy, hitPosition, hitEnergy, shouldFall);
                        }
                    }

                    break;
                default:
                    processState = MultiPlayerProcessState.NotProcessed;
                    break;
            }

            return processState;
        }

        public void SendMultiPlayerData(byte eventCode, bool reliable = false, bool sendAll = false)
        {
            MyMPMessageNo++;
            MyMPData.Add(ParameterCode.MessageNo, MyMPMessageNo);
            MyMPData.Add(ParameterCode.EventType, eventCode);

            CNMultiPlayer.SendData(reliable, MyMPData, RespondGameEvents.OtherGameEvents, sendAll);
            MyMPData.Clear();
        }

        void HitLevelItemToPlayer(CNPlayerSprite player, CCPoint position, int energy, bool shouldFall = true)
        {
            PlayerActions hitResult = player.CheckEnemyHit();
            if (hitResult == PlayerActions.Hit)
            {
                CCPoint anOffset = position - player.RealPosition;
                player.Direction = player.GetDirectionFromRatio(anOffset.X, anOffset.Y, false);

                int playerEnergy = player.Energy;
                int lifeCount = player.GetPlayerLifeCount();

                player.AnimateEnemyHit(hitResult, player.Direction, energy, shouldFall);
                CCPoint hitCenter = (position + player.RealPosition) / 2.0f;

                player.CreateAttackHitAnimation(hitCenter, General.ZOrderStart - (int)hitCenter.Y, CCMathHelper.ToDegrees(CCPoint.ToAngle(anOffset)), 1.0f, true);

                if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                {
                    MyMPData.Add(ParameterCode.PlayerNo, player.MultiPlayerNo);
                    MyMPData.Add(ParameterCode.Energy, energy);
                    MyMPData.Add(ParameterCode.ShouldFall, shouldFall);
                    MyMPData.Add(ParameterCode.PlayerEnergy, playerEnergy);
                    MyMPData.Add(ParameterCode.LifeCount, lifeCount);
                    MyMPData.Add(ParameterCode.X, hitCenter.X);
                    MyMPData.Add(ParameterCode.Y, hitCenter.Y);
                    SendMultiPlayerData(PlayerEvents.PlayerAttackEnemy, false, false);
                }
            }
        }

        void HitLevelItemToEnemy(CNEnemySpriteBase enemy, CCPoint position, int energy, bool shouldFall = true, float flyOffRatio = 0.0f)
        {
            CCPoint anOffset = position - enemy.RealPosition;
            enemy.Direction = enemy.GetDirectionFromRatio(anOffset.X, anOffset.Y, false);

            enemy.AnimatePlayerHit(enemy, energy, shouldFall, false, flyOffRatio > 0.0f, flyOffRatio);
            CCPoint hitCenter = (position + enemy.RealPosition) / 2.0f;

            enemy.CreateAttackHitAnimation(hitCenter, General.ZOrderStart - (int)hitCenter.Y, CCMathHelper.ToDegrees(CCPoint.ToAngle(anOffset)), 1.0f, true);

            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                MyMPData.Add(ParameterCode.Energy, energy);
                MyMPData.Add(ParameterCode.ItemId, enemy.ItemId);
                MyMPData.Add(ParameterCode.ShouldFall, shouldFall);
                MyMPData.Add(ParameterCode.X, hitCenter.X);
                MyMPData.Add(ParameterCode.Y, hitCenter.Y);
                SendMultiPlayerData(EnemyEvents.EnemyFreeze, false, false);
            }
        }
        #endregion

        #region GameOver & Highscore Methods

        public void SubmitHighScore()
        {
            int highScore = 0;

            //get the highest score
            foreach (CNPlayerSprite aPlayer in AI.Players)
            {
                if (Settings.GameMode > GameModes.Unlimited || aPlayer.PlayerIndex <= General.VirtualGamePadPlayerIndex)
                {
                    if (Settings.GameMode < GameModes.MultiPlayer || aPlayer.PlayerManager != PlayerManagers.Remote)
                    {
                        if (aPlayer.GetPlayerCurrentScore() > highScore)
                        {
                            highScore = aPlayer.GetPlayerCurrentScore();
                        }
                    }
                }
            }
            //if a dead player has highest score, use it
            foreach (CNPlayerSprite aPlayer in AI.DeadPlayers)
            {
                if (Settings.GameMode > GameModes.Unlimited || aPlayer.PlayerIndex <= General.VirtualGamePadPlayerIndex)
                {
                    if (Settings.GameMode < GameModes.MultiPlayer || aPlayer.PlayerManager != PlayerManagers.Remote)
                    {
                        if (aPlayer.GetPlayerCurrentScore() > highScore)
                        {
                            highScore = aPlayer.GetPlayerCurrentScore();
                        }
                    }
                }
            }

            if (Settings.HighScores[General.GameType] < highScore)
            {
                Settings.HighScores[General.GameType] = highScore;
                Settings.SaveSettings();
                if (General.GameType == GameType.Main)
                {
                    CNOnlineManager.SetLeaderboardScore(General.OnlineItemIds[OnlineItems.MainLeaderBoard], highScore);
                }
                else
                {
                    CNOnlineManager.SetLeaderboardScore(General.OnlineItemIds[(OnlineItems)Enum.Parse(typeof(OnlineItems), string.Concat("MiniLeaderBoard", ((int)General.GameType).ToString()))], highScore);
                }
                MyHasHighScore = true;
            }
            else
            {
                MyHasHighScore = false;
            }
        }

        void ShowGameOverMenu()
        {
            CNEaseSineIn aMoveByAction = new CNEaseSineIn(new CCMoveBy(1.0f, new CCPoint(0, General.ScreenSize.Height / 8.0f)));
            MyGameOverLogo.RunAction(aMoveByAction);

            RaiseLevelEvent(LevelEventsMethods.GameOverShown);
        }


        #endregion

        #region Cleanup

        public override void Cleanup()
        {
            CleanLevel();

            AI.PlayerAIStates.Clear();

            foreach (CNPlayerSprite aPlayer in AI.Players)
            {
                aPlayer.Cleanup();
            }
            AI.Players.Clear();

            foreach (CNPlayerSprite aPlayer in AI.DeadPlayers)
            {
                aPlayer.Cleanup();
            }
            AI.DeadPlayers.Clear();

            if(MyGameOverTexture != null)
            {
                MyGameOverTexture.Dispose();
                MyGameOverTexture = null;
            }

            if (MyGameOverGlowTexture != null)
            {
                MyGameOverGlowTexture.Dispose();
                MyGameOverGlowTexture = null;
            }

            base.Cleanup();
        }
        #endregion
    }
}
