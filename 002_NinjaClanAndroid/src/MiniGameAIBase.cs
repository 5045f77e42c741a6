/*
 * Shared base for mini-game controllers. The constructor builds two hidden "ready" sprites on the
 * level's UI layer, loads collision shapes and preloads sounds. Subclasses then call ShowReadyLogo
 * for the intro and HideReadyLogo to fade it out; HideReadyLogo calls ReadyToPlay, which raises
 * MiniGameStarted, and starts the mini-game music. When play ends, RunPostGameAnimation runs,
 * either directly or through a multiplayer IsGameOver event. It celebrates, waits five seconds and
 * calls GameEnded, which records the unlock and restores the main-game music and UI. Multiplayer
 * messages are assembled in MyMultiplayerData and sent with a rolling byte message number.
 */
using Cocos2D;
using CocosDenshion;
using Microsoft.AppCenter.Analytics;
using ExitGames.Client.Photon;

using System;
using System.Collections.Generic;
using Xamarin.Essentials;


namespace SyteVik
{
    public class MiniGameAIBase : AIBase
    {
        protected CCSprite MyReadyLogo;
        protected CCSprite MyReadyGlowLogo;
        /// <summary>
        /// These two textures are assigned only in the constructor's runtime-texture branch.
        /// Otherwise they stay null, and the sprites use a frame from the sprite frame cache.
        /// </summary>
        protected CCTexture2D MyReadyTexture;
        protected CCTexture2D MyReadyGlowTexture;
        /// <summary>
        /// Becomes true only when the ready logo's fade-in finishes, about 1.25 seconds after
        /// ShowReadyLogo starts. Nothing here resets it to false.
        /// </summary>
        protected bool MyReadyLogoIsShown;
        protected CCFastRandom MyRandom;

        /// <summary>
        /// Counter stamped on every outgoing message. As a byte it wraps from 255 back to 0.
        /// </summary>
        protected byte MyMPMessageNo;
        /// <summary>
        /// Scratch payload. Callers add their own keys, and then SendMultiPlayerData adds the
        /// message number and event type, sends the table and clears it.
        /// </summary>
        protected Hashtable MyMultiplayerData = new Hashtable();

        public bool IsGameOver { get; set; }

        public MiniGameAIBase(CNLevel levelLayer)
            : base(levelLayer)
        {
            // Languages whose enum value is at or below Portuguese get a texture rendered at
            // runtime from the translated Ready sentence. All other languages use a prebuilt
            // GetReady_<language name>.png frame looked up in the sprite frame cache.
            if ((int)(Settings.Language) <= (int)Languages.Portuguese)
            {
                MyReadyTexture = General.CreateLatinLogoTexture(
                    Translation.Sentences[SentenceDefinitions.Ready], false);
                MyReadyLogo = new CCSprite(MyReadyTexture);
            }
            else
            {
                MyReadyLogo = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GetReady_" +
                    Enum.GetName(typeof(Languages), Settings.Language) + ".png"));
            }
            MyReadyLogo.Position = new CCPoint(
                General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
            // Both sprites start hidden and centred on screen; ShowReadyLogo reveals them.
            MyReadyLogo.Visible = false;
            MyReadyLogo.IsAntialiased = false;
            MyLevelLayer.UILayer.AddChild(MyReadyLogo);

            if ((int)(Settings.Language) <= (int)Languages.Portuguese)
            {
                MyReadyGlowTexture = General.CreateLatinLogoTexture(
                    Translation.Sentences[SentenceDefinitions.Ready], true);
                MyReadyGlowLogo = new CCSprite(MyReadyGlowTexture);
            }
            else
            {
                // In this branch the glow sprite uses the same frame as the plain logo, so the two
                // differ only in the actions run on them.
                MyReadyGlowLogo = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GetReady_" +
                    Enum.GetName(typeof(Languages), Settings.Language) + ".png"));
            }
            MyReadyGlowLogo.Position = new CCPoint(
                General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
            MyReadyGlowLogo.Visible = false;
            MyReadyGlowLogo.IsAntialiased = false;
            MyLevelLayer.UILayer.AddChild(MyReadyGlowLogo);

            MyReadyLogoIsShown = false;
            IsGameOver = false;

            // Seeded once per mini-game from General.GetRandomSeed, for subclasses to draw from.
            MyRandom = new CCFastRandom((int)(General.GetRandomSeed()));

            // BarrelBody shapes are always loaded; MiniGameBody shapes are loaded only outside
            // campaign play.
            CNShapeCache.SharedShapeCache.AddShapesFromFile("Content/Collision/BarrelBody.xml");
            if (!Settings.IsCampaignPlay())
            {
                CNShapeCache.SharedShapeCache.AddShapesFromFile("Content/Collision/MiniGameBody.xml");
            }

            // MiniGameComplete is preloaded under the music setting because RunPostGameAnimation
            // also plays it under PlayMusic rather than PlaySound.
            if (Settings.PlayMusic)
            {
                CCSimpleAudioEngine.SharedEngine.PreloadEffect("MiniGameComplete");
            }
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PreloadEffect("LavaFlakeRise1");
                CCSimpleAudioEngine.SharedEngine.PreloadEffect("Gong");
                // Like the MiniGameBody shapes, these two effects are preloaded only outside
                // campaign play.
                if (!Settings.IsCampaignPlay())
                {
                    CCSimpleAudioEngine.SharedEngine.PreloadEffect("MagicalAppearance");
                    CCSimpleAudioEngine.SharedEngine.PreloadEffect("MiniGameCheer");
                }
            }

            // The on-screen pad is hidden but left enabled during mini-games, except in
            // DojoFightMiniGameAI. GameEnded makes it visible again.
            if (General.VirtualGamePad != null &&
                CNMenuManager.InputType == MenuInputTypes.VirtualGamePad &&
                !(this is DojoFightMiniGameAI))
            {
                General.VirtualGamePad.GamePadVisible = false;
                General.VirtualGamePad.GamePadEnabled = true;
            }
        }

        /// <summary>
        /// Runs the intro. The glow sprite shrinks from scale 4 to 1 over one second, leaving
        /// fading ghost copies behind, and then the plain logo fades in with a gong. The actions on
        /// the two sprites run in parallel, so the whole intro takes about 1.25 seconds.
        /// </summary>
        protected void ShowReadyLogo()
        {
            float duration = 1f;

            MyReadyGlowLogo.Scale = (4f);
            MyReadyGlowLogo.Visible = true;
            var playSound = new CNPlaySound("LavaFlakeRise1", Settings.PlaySound);
            var easeRate = new CNEaseSineIn(new CCScaleTo(duration, 1f));
            var hide = new CCHide();
            // The rising sound starts first, then the eased shrink runs, and then the glow sprite
            // is hidden.
            MyReadyGlowLogo.RunAction(new CCSequence(playSound, easeRate, hide));

            var delay = new CCDelayTime(0.125f);
            var createEffect = new CCCallFunc(CreateGlowFadeEffect);
            // The repeat count is duration / 0.125 + 1 = 1 / 0.125 + 1 = 9, so ghosts spawn at
            // 0.125, 0.25 ... 1.125 seconds. The last one comes after the glow sprite is hidden
            // and copies its final scale of 1.
            var repeatEvent = new CCRepeat(new CCSequence(delay, createEffect),
                Convert.ToUInt32((double)duration / delay.Duration) + 1);
            // This second action runs alongside the shrink sequence on the same sprite.
            MyReadyGlowLogo.RunAction(repeatEvent);

            // Starting at opacity 0 means CCShow reveals an invisible logo. The fade then raises
            // it to 255 over 0.25 seconds.
            MyReadyLogo.Opacity = (0);
            var readyDelay = new CCDelayTime(duration);
            var readyPlaySound = new CNPlaySound("Gong", Settings.PlaySound);
            var readyShow = new CCShow();
            var readyFadeIn = new CCFadeTo(duration / 4f, 255);
            var readyShown = new CCCallFunc(ReadyLogoIsShown);
            // The one-second delay matches the glow's shrink, so the gong sounds as the glow
            // reaches its final scale.
            MyReadyLogo.RunAction(new CCSequence(readyDelay, readyPlaySound, readyShow, readyFadeIn, readyShown));
        }

        /// <summary>
        /// Stops any current track before starting the looping MiniMusic1 at half volume. Does
        /// nothing when music is off.
        /// </summary>
        protected void StartMusic()
        {
            if (Settings.PlayMusic)
            {
                if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
                {
                    CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
                }
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = (0.5f);
                CCSimpleAudioEngine.SharedEngine.PlayBackgroundMusic("MiniMusic1", true);
            }
        }

        /// <summary>
        /// Fades the ready logo out over 0.25 seconds, raises MiniGameStarted through ReadyToPlay
        /// and then removes the logo from its parent. Music starts at once, not after the fade.
        /// </summary>
        protected void HideReadyLogo()
        {
            var hideReadyFadeOut = new CCFadeTo(0.25f, 0);
            var gameStarted = new CCCallFunc(ReadyToPlay);
            var removeLogo = new CCRemoveSelf();
            MyReadyLogo.RunAction(new CCSequence(hideReadyFadeOut, gameStarted, removeLogo));

            StartMusic();
        }

        /// <summary>
        /// Callback at the end of ShowReadyLogo's fade-in; sets the flag that subclasses can check
        /// before hiding the logo.
        /// </summary>
        private void ReadyLogoIsShown()
        {
            MyReadyLogoIsShown = true;
        }

        /// <summary>
        /// Overrides need to keep the base call if MiniGameStarted must still be raised.
        /// </summary>
        protected virtual void ReadyToPlay()
        {
            MyLevelLayer.RaiseLevelEvent(LevelEventsMethods.MiniGameStarted);
        }

        /// <summary>
        /// Called at the end of RunPostGameAnimation's sequence. The check compares exact types, so
        /// only these seven concrete classes unlock an achievement; a class derived from one of
        /// them matches none.
        /// </summary>
        protected virtual void GameEnded()
        {
            Type gameType = this.GetType();
            if (gameType == typeof(RockAvoidMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked1]);
                // A negative high score is raised to 0 and saved. Scores already at 0 or above are
                // left alone, so repeated completions save only once.
                if (Settings.HighScores[SyteVik.GameType.RockAvoid] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.RockAvoid] = 0;
                    Settings.SaveSettings();
                }
            }
            else if (gameType == typeof(WallCrushMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked2]);
                if (Settings.HighScores[SyteVik.GameType.WallCrush] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.WallCrush] = 0;
                    Settings.SaveSettings();
                }
            }
            else if (gameType == typeof(BridgeRunnerMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked3]);
                if (Settings.HighScores[SyteVik.GameType.BridgeRunner] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.BridgeRunner] = 0;
                    Settings.SaveSettings();
                }
            }
            else if (gameType == typeof(FlappyDragonMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked4]);
                if (Settings.HighScores[SyteVik.GameType.FlappyDragon] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.FlappyDragon] = 0;
                    Settings.SaveSettings();
                }
            }
            else if (gameType == typeof(CliffJumpMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked5]);
                if (Settings.HighScores[SyteVik.GameType.CliffJump] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.CliffJump] = 0;
                    Settings.SaveSettings();
                }
            }
            else if (gameType == typeof(DojoFightMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked6]);
                if (Settings.HighScores[SyteVik.GameType.DojoFight] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.DojoFight] = 0;
                    Settings.SaveSettings();
                }
            }
            else if (gameType == typeof(WallJumpMiniGameAI))
            {
                CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked7]);
                if (Settings.HighScores[SyteVik.GameType.WallJump] < 0)
                {
                    Settings.HighScores[SyteVik.GameType.WallJump] = 0;
                    Settings.SaveSettings();
                }
            }

            // Paired with the AI.PausePlayers(true, true) call at the start of
            // RunPostGameAnimation, with the first argument flipped.
            AI.PausePlayers(false, true);
            // Control returns to the main game. The looping LevelMusic<LevelNo> track replaces the
            // mini-game music, and each player's UI is refreshed for the new game type.
            General.GameType = GameType.Main;
            if (Settings.PlayMusic)
            {
                if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
                {
                    CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
                }
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = (0.5f);
                CCSimpleAudioEngine.SharedEngine.PlayBackgroundMusic("LevelMusic" + Settings.LevelNo.ToString(), true);
            }
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.ChangeUIDependingOnGameType();
            }

            // Shows the pad again after the constructor hid it.
            if (General.VirtualGamePad != null && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
            {
                General.VirtualGamePad.GamePadVisible = true;
            }
        }

        /// <summary>
        /// Adds one short-lived ghost of the glow sprite to the same parent, at the glow's current
        /// scale and position. The ghost fades over 0.25 seconds and then removes itself with
        /// cleanup.
        /// </summary>
        private void CreateGlowFadeEffect()
        {
            var tempGlowLogo = new CCSprite(MyReadyGlowLogo.Texture, MyReadyGlowLogo.TextureRect);
            tempGlowLogo.Scale = (MyReadyGlowLogo.Scale);
            tempGlowLogo.Position = (MyReadyGlowLogo.Position);
            tempGlowLogo.IsAntialiased = false;
            MyReadyGlowLogo.Parent.AddChild(tempGlowLogo);

            var fadeOut = new CCFadeTo(0.25f, 0);
            var removeLogo = new CCRemoveSelf(true);
            tempGlowLogo.RunAction(new CCSequence(fadeOut, removeLogo));
        }

        /// <summary>
        /// Moves up to count sprites from one layer to another, shifting each by positionDiff; the
        /// default count moves all of them. Every child of sourceLayer must be a CNSprite, or the
        /// cast throws.
        /// </summary>
        protected void TransferSpritesBetweenLayers(CNLevelLayer sourceLayer,
            CNLevelLayer destinationLayer, CCPoint positionDiff, int count = int.MaxValue)
        {
            while (count > 0 && sourceLayer.ChildrenCount > 0)
            {
                // Always takes the first child, because removing it shifts the rest forward.
                CNSprite tile = (CNSprite)sourceLayer.Children[0];
                // Passing false keeps the sprite's running actions, so it carries on animating on
                // the new layer.
                tile.RemoveFromParentAndCleanup(false);

                if (positionDiff.X != 0 || positionDiff.Y != 0)
                {
                    tile.Position = (tile.Position + positionDiff);
                }

                // The z order is the sprite's Tag when the destination omits depth sorting.
                // Otherwise it is ZOrderStart minus Y, so a sprite at Y 100 gets a higher order
                // than one at Y 200 and draws over it.
                destinationLayer.AddTileChild(tile, destinationLayer.OmitZOrder ?
                    tile.Tag : General.ZOrderStart - (int)(tile.PositionY));
                count--;
            }
        }

        /// <summary>
        /// Builds one sequence on the level layer: an optional music fade, the completion jingle,
        /// the player celebrations, a five-second wait and then GameEnded. Because the sequence
        /// runs on MyLevelLayer, stopping the players' own actions does not interrupt it.
        /// </summary>
        protected void RunPostGameAnimation()
        {
            AI.PausePlayers(true, true);
            List<CCFiniteTimeAction> actionList = new List<CCFiniteTimeAction>();

            if (Settings.PlayMusic)
            {
                actionList.Add(new CNFadeMusic(0f, true));
            }

            actionList.Add(new CNPlaySound("MiniGameComplete", Settings.PlayMusic));
            actionList.Add(new CCCallFunc(RunPlayersCelebrationAnimation));
            actionList.Add(new CCDelayTime(5f));
            actionList.Add(new CCCallFunc(GameEnded));

            MyLevelLayer.RunAction(new CCSequence(actionList.ToArray()));
        }

        /// <summary>
        /// Dead players are skipped. For each other player, current actions are stopped and the
        /// down-facing Celebrate animation runs; then ActionEnded is told it finished and the
        /// player goes idle.
        /// </summary>
        private void RunPlayersCelebrationAnimation()
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                if (player.CurrentPlayerAction != PlayerActions.Death)
                {
                    player.StopAllActions();
                    // The Celebrate entry must be a CCSequence, or this cast throws.
                    player.RunAction(new CCSequence((CCSequence)player.GetActionListFromDirection(ItemDirections.Down)
                        [ItemAnimations.Celebrate], new CCCallFuncND(player.ActionEnded, ItemAnimations.Celebrate),
                        new CCCallFuncN(CallPlayerIdleAfterCelebration)));
                }
            }
        }

        private void CallPlayerIdleAfterCelebration(object sender)
        {
            ((CNPlayerSprite)sender).IdlePlayer();
        }

        /// <summary>
        /// Handles only the IsGameOver event, starting the post-game animation on this peer. Any
        /// other event returns NotProcessed, so an override can handle it after calling base.
        /// </summary>
        public virtual MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            MultiPlayerProcessState processState = MultiPlayerProcessState.NotProcessed;
            // The stored event type is unboxed as a byte, so it must have been sent as one, as
            // SendMultiPlayerData does.
            if ((byte)(CNMultiPlayer.LastEventData[MultiPlayerDataKeys.EventType])
                == MultiPlayerEvents.IsGameOver)
            {
                processState = MultiPlayerProcessState.Processed;
                RunPostGameAnimation();
            }
            return processState;
        }

        /// <summary>
        /// Callers fill MyMultiplayerData with their own keys first. This method then stamps the
        /// table with the next message number and the event code, sends it and empties it for the
        /// next message. Because Add is used, MessageNo and EventType must not already be in the
        /// table.
        /// </summary>
        public void SendMultiPlayerData(byte eventCode, bool reliable = false, bool sendAll = false)
        {
            MyMPMessageNo++;
            MyMultiplayerData.Add(MultiPlayerDataKeys.MessageNo, MyMPMessageNo);
            MyMultiplayerData.Add(MultiPlayerDataKeys.EventType, eventCode);
            CNMultiPlayer.SendData(reliable, MyMultiplayerData, PhotonEventCodes.MultiPlayerMessage, sendAll);
            // Runs only after SendData returns; if SendData throws, the payload stays in the
            // table.
            MyMultiplayerData.Clear();
        }

        /// <summary>
        /// Empty hook; subclasses override it to control the given player.
        /// </summary>
        public virtual void UpdatePlayerAI(CNPlayerSprite player)
        {
        }

        /// <summary>
        /// Only runtime-created textures are disposed; logos taken from sprite frames leave both
        /// fields null. The fields are set to null after disposal, so a second call skips them.
        /// </summary>
        public override void CleanUp()
        {
            if (MyReadyTexture != null)
            {
                MyReadyTexture.Dispose();
                MyReadyTexture = null;
            }
            if (MyReadyGlowTexture != null)
            {
                MyReadyGlowTexture.Dispose();
                MyReadyGlowTexture = null;
            }
            base.CleanUp();
        }
    }
}
