/*
 * Runs scripted level sequences with chained cocos2d actions instead of timers. A
 * self-rescheduling loop drops rocks from above onto random points of the play area. A palace-gate
 * cutscene marches enemies away and deletes them, and a chamber-door cutscene plays the door
 * opening. Screen pans move each scrolling layer, and a game-over flow shows a glowing logo and
 * then leaves to a menu or ranks mini-game players with medals. Cutscenes pause players and
 * scrolling through AI.PausePlayers and PauseScroll, and they hand control back only when the last
 * action of a sequence calls ResumeLevelAfterAnimation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using CocosDenshion;
using Android.Content.PM;
using Android.Content;

namespace SyteVik
{
#pragma warning disable 0168, 0219, 0414
    public partial class CNLevel : CCLayerColor
    {
        /// <summary>
        /// When the random point hits a border, this sets HasPlayAreaFallPalaceRockInQue and
        /// returns before RunPalaceFallRockAnimation at the end, so this method schedules the next
        /// drop only after a successful one.
        /// </summary>
        void FallPalaceRockIntoPlayArea()
        {
            var screenRect = GetVisibleScreenRect();
            // Random.Next(n) yields 0 to n-1, so the point lies inside the visible rect's
            // lower-left corner plus one game-area size.
            var rockPoint = new CCPoint(screenRect.MinX + MyRandom.Next((int)General.GameAreaSize.Width), screenRect.MinY + MyRandom.Next((int)General.GameAreaSize.Height));
            // A zero move vector makes this a test of the point itself against the level borders.
            var collision = CheckBorderCollision(rockPoint, CCPoint.Zero, false, false);

            if (collision.Collided)
            {
                HasPlayAreaFallPalaceRockInQue = true;
                return;
            }
            else
            {
                HasPlayAreaFallPalaceRockInQue = false;
            }

            // The rock is anchored at its bottom centre and starts one game-area height straight
            // above its landing point, so the later move is purely vertical.
            var item = new CNEnemySpriteBase(this);
            item.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FinalBoss_FallingRock_0.png");
            item.AnchorPoint = new CCPoint(0.5f, 0);
            item.Position = new CCPoint(rockPoint.X, rockPoint.Y + General.GameAreaSize.Height);
            item.Tag = 9996;
            // The int.MaxValue z-order draws the falling rock above every other play-area child.
            PPlayAreaLayer.AddChild(item, int.MaxValue);
            // The shadow waits hidden at the landing point; after the same 0.3 s delay as the rock
            // it appears and grows from 0.5 to full scale over the 1.5 s fall, then hides on
            // impact.
            item.Shadow.Visible = false;
            item.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_3.png");
            item.Shadow.Scale = 0.5f;
            item.Shadow.Position = rockPoint;

            var delay = new CCDelayTime(0.3f);
            var show = new CCShow();
            var shadowScale = new CNEaseSineOut(new CCScaleTo(1.5f, 1f));
            var shadowHide = new CCHide();
            var shadowSequence = new CCSequence(delay, show, shadowScale, shadowHide);
            item.Shadow.RunAction(shadowSequence);

            var delay2 = new CCDelayTime(0.3f);
            // Next(2) returns 0 or 1, so the fall sound is variant 1 or 2, played at one eighth of
            // the current effects volume.
            var sound = new CNPlaySound("LavaFlakeFall" + (1 + MyRandom.Next(2)), Settings.PlaySound, CCSimpleAudioEngine.SharedEngine.EffectsVolume / 8f);
            // The move delta is computed from the start position set above, so the move ends
            // exactly on rockPoint.
            var moveRock = new CNEaseSineIn(new CNMoveBy(1.5f, rockPoint - item.Position, this));
            var rotateRock = new CNEaseSineIn(new CCRotateTo(1.5f, 0f));
            var spawnRock = new CCSpawn(moveRock, rotateRock);
            var rockFalling = new CCCallFuncN(RockFallenIntoGround);
            var sound2 = new CNPlaySound("LavaFlakeExplosion", Settings.PlaySound);
            var fragmentation = General.CreateAnimation("FinalBoss_FallingRock_Shatter", 0.1f, 0, 9);
            var changePatent = new CCCallFuncN(ChangeShatteredRockPatent);
            // The shatter frames play on the same sprite after landing, and
            // ChangeShatteredRockPatent runs last, once the rock is debris.
            var rockSequence = new CCSequence(delay2, sound, spawnRock, rockFalling, sound2, fragmentation, changePatent);
            item.RunAction(rockSequence);

            // The next drop is scheduled right away, not after this rock lands, so several rocks
            // can be in the air at once.
            RunPalaceFallRockAnimation();
        }

        void RunPalaceFallRockAnimation()
        {
            // NextDouble is in [0,1), so the gap between drops is 0.35 s up to just under 1.35 s;
            // the action runs on PGamePlayLayer, not on any rock.
            var createRock = new CCDelayTime(0.35f + (float)MyRandom.NextDouble());
            var fallRock = new CCCallFunc(FallPalaceRockIntoPlayArea);
            var rockSequence = new CCSequence(createRock, fallRock);
            PGamePlayLayer.RunAction(rockSequence);
        }

        /// <summary>
        /// Cleanup false keeps the node's running actions when it leaves the play-area layer, so
        /// the shattered rock can be moved under the ground layer and drawn there.
        /// </summary>
        void ChangeShatteredRockPatent(CCNode sender)
        {
            sender.RemoveFromParentAndCleanup(false);
            PGroundLayer.AddChild(sender);
        }

        /// <summary>
        /// Both pans below are started now and run side by side on each layer: the first moves down
        /// by scrollY over 1 s, the second waits 2.75 s and returns over 1 s, ending at 3.75 s.
        /// </summary>
        void RunPalaceDoorClosingAnimation(float scrollY)
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;
            if (Settings.PlayMusic) {
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;
            }
            MoveScreenToEventPoint(ScrollPosition - new CCPoint(0f, scrollY), 1f, 0f, true);

            // Each enemy starts later than the one before: delay begins at 0.25 s and grows by a
            // random 0 to under 0.5 s per enemy.
            var delay = 0.25f;
            var actionList = new List<CCFiniteTimeAction>();

            foreach (AIBase ai in AI.Members) {
                if (ai is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase es in ai.Members)
                    {
                        if (es is CNSoldierSprite)
                        {
                            // Only soldiers are stopped here and play the point sound and a
                            // downward point animation twice; other enemies just wait their delay.
                            es.StopAllActions();
                            actionList.Add(new CCDelayTime(delay));
                            actionList.Add(new CNPlaySound("SoldierPoint", Settings.PlaySound));
                            actionList.Add(new CCRepeat((CCAnimate)es.GetActionListFromDirection(ItemDirections.Down, false)[ItemAnimations.Point], 2));
                        }
                        else
                        {
                            actionList.Add(new CCDelayTime(delay));
                        }

                        // Every enemy's sequence ends in CreatePalaceEnemyWalkAction, which sends
                        // it walking up after its pointing or waiting.
                        actionList.Add(new CCCallFuncN(CreatePalaceEnemyWalkAction));
                        es.RunAction(new CCSequence(actionList.ToArray()));
                        delay += (float)MyRandom.NextDouble() / 2f;
                        // The sequence was built from ToArray, so clearing the shared list only
                        // readies it for the next enemy.
                        actionList.Clear();
                    }
                }
            }

            var createDungeo = new CCDelayTime(1.5f);
            var doorSound = new CNPlaySound("DungeonClose", Settings.PlaySound, 0.5f);
            var closingAction = General.CreateAnimation("PalaceGate_Closing", 0.075f, 0, 9);
            var slowDoorGate = new CCDelayTime(1.5f);
            var allowResuming = new CCCallFunc(ResumeAfterPalaceDoorClosed);
            // After 1.5 s the gate plays its sound and closing frames, holds 1.5 s, and then
            // ResumeAfterPalaceDoorClosed deletes the enemies and resumes play.
            PTaggedItems[ItemTags.PalaceGate].RunAction(new CCSequence(createDungeo, doorSound, closingAction, slowDoorGate, allowResuming));

            MoveScreenToEventPoint(ScrollPosition, 1f, 2.75f, true);
        }

        void ResumeAfterPalaceDoorClosed()
        {
            foreach (AIBase ai in AI.Members)
            {
                if (ai is EnemyAIBase)
                {
                    // Taking index 0 off the list before removing the sprite from the scene
                    // empties each enemy list without modifying a collection during foreach.
                    while (ai.Members.Count > 0)
                    {
                        var member = (CNEnemySpriteBase)ai.Members[0];
                        ai.Members.RemoveAt(0);
                        member.RemoveFromParentAndCleanup(true);
                    }
                }
            }

            if (Settings.PlayMusic)
            {
                // Restores the volume lowered to 0.25 when the gate cutscene began.
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
            }
            ResumeLevelAfterAnimation();
        }

        /// <summary>
        /// Walks the enemy up by half the game-area height at 40 units per second; with a height of
        /// 320 the target is (0,160), length 160, so the move lasts 4 s.
        /// </summary>
        void CreatePalaceEnemyWalkAction(CCNode sender)
        {
            var item = (CNEnemySpriteBase)sender;
            var TargetPosition = new CCPoint(0, General.GameAreaSize.Height / 2);
            // This runs from inside the enemy's own sequence, so StopAllActions also ends that
            // sequence; only the walk animation and move added below keep running.
            item.StopAllActions();
            var action = (CCSpeed)item.GetActionListFromDirection(ItemDirections.Up, true)[ItemAnimations.Walk];
            var moveAction = new CNMoveBy(TargetPosition.Length / 40, TargetPosition, this);
            item.RunAction(action);
            item.RunAction(moveAction);
        }

        void RunChamberDoorOpeningAnimation()
        {
            // Unlike the palace cutscene, no screen pan runs here; only the door's sequence ends
            // with the resume call, while the reflection plays the same frame timing in parallel.
            AI.PausePlayers(true, false);
            PauseScroll = true;

            var doorAnimation = General.CreateAnimation("Chamber_Door_Opening", 0.075f, 0, 9);
            var revAnimation = General.CreateAnimation("Chamber_Door_OpeningReflection", 0.075f, 0, 9);
            var allowResuming = new CCCallFunc(ResumeLevelAfterAnimation);
            var door = PTaggedItems[ItemTags.ChamberDoor];
            PTaggedItems[ItemTags.ChamberDoorReflection].RunAction(revAnimation);
            door.RunAction(new CCSequence(doorAnimation, allowResuming));

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("DungeonOpen", false, 0.5f);
            }
        }

        /// <summary>
        /// Layers with zero ScrollSpeed are static backdrops and are left in place; the air layer
        /// is only moved when it is not in its Normal state.
        /// </summary>
        public void MoveScreenToEventPoint(CCPoint position, float moveDuration = 1f, float delay = 0f, bool ease = true)
        {

            foreach (var levelLayer in MyLevelLayers)
            {
                if (levelLayer.ScrollSpeed != CCPoint.Zero)
                {
                    CreateScreenMoveAnimationForLevelLayer(levelLayer, position, moveDuration, delay, ease);
                }
            }

            if (MyAirState != AirLayerStates.Normal)
            {
                CreateScreenMoveAnimationForLevelLayer(MyAirLayer, position, moveDuration, delay, ease);
            }
        }

        /// <summary>
        /// Optional delay then the move, eased or linear; the target is the event position scaled
        /// by this layer's ScrollSpeed, so layers with different speeds move different distances.
        /// </summary>
        void CreateScreenMoveAnimationForLevelLayer(CNLevelLayer levelLayer, CCPoint position, float moveDuration = 1f, float delay = 0f, bool ease = true)
        {
            var actionList = new List<CCFiniteTimeAction>();

            if (delay > 0)
            {
                actionList.Add(new CCDelayTime(delay));
            }

            if (ease)
            {
                actionList.Add(new CNEaseSineOut(new CCMoveTo(moveDuration, position * levelLayer.ScrollSpeed)));
            }
            else
            {
                actionList.Add(new CCMoveTo(moveDuration, position * levelLayer.ScrollSpeed));
            }

            levelLayer.RunAction(new CCSequence(actionList.ToArray()));
            actionList.Clear();
        }

        public void ResumeLevelAfterAnimation()
        {
            // Undoes the pausing done by the cutscenes above; the two false flags match the call
            // signature used when pausing.
            AI.PausePlayers(false, false);
            PauseScroll = false;
        }

        public void CheckGameOver()
        {
            if (IsGameOver())
            {
                // The score is submitted on each call that finds the game over; only the revival
                // cleanup and logo are limited to the first time by the MyGameOverLogo null check.
                SubmitHighScore();

                if (MyGameOverLogo == null)
                {
                    var revivalEnded = true;
                    // The scan restarts from index 0 after each ended revival and stops only when
                    // a full pass finds no non-primary player still waiting, so no waiting revival
                    // outlasts game over.
                    while (revivalEnded)
                    {
                        revivalEnded = false;
                        for (int i = 0; i < AI.Players.Count; i++)
                        {
                            var player = AI.Players[i];
                            if (General.IsPrimaryPlayerIndex(player.PlayerIndex) == false && player.IsWaitingRevival)
                            {
                                player.EndRevivalState(false);
                                revivalEnded = true;
                                break;
                            }
                        }
                    }
                    ShowGameOverLogo();
                }
            }
        }

        public bool IsGameOver()
        {
            foreach (var player in AI.Players)
            {
                // In modes ordered at or after LocalTeams every player counts; otherwise only
                // primary players decide, so secondary players' states are ignored.
                if (Settings.GameMode >= GameModes.LocalTeams || General.IsPrimaryPlayerIndex(player.PlayerIndex))
                {
                    if (!player.IsGameOverForPlayer())
                    {
                        return false;
                    }
                }
            }

            // Also reached when no player counts, so an empty player list reads as game over.
            return true;
        }

        void ShowGameOverLogo()
        {
            // Relies on the declared order of Languages: values up to Spanish, plus Russian, get a
            // texture rendered from the translated text, and all others load a prebuilt frame
            // named after the language.
            if (Settings.Language <= Languages.Spanish || Settings.Language == Languages.Russian)
            {
                MyGameOverTexture = General.CreateLatinLogoTexture(Translation.Sentences[SentenceDefinitions.GameOver], false);
                MyGameOverLogo = new CCSprite(MyGameOverTexture);
            }
            else{
                MyGameOverLogo = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GameOver_" + Settings.Language.ToString() + ".png"));
            }
            MyGameOverLogo.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
            MyGameOverLogo.Visible = false;
            MyGameOverLogo.IsAntialiased = false;
            UILayer.AddChild(MyGameOverLogo);

            if (Settings.Language <= Languages.Spanish || Settings.Language == Languages.Russian)
            {
                // The true argument asks for the glow variant of the same text texture; other
                // languages reuse the plain logo frame for the glow.
                MyGameOverGlowTexture = General.CreateLatinLogoTexture(Translation.Sentences[SentenceDefinitions.GameOver], true);
                MyGameOverGlowLogo = new CCSprite(MyGameOverGlowTexture);
            }
            else{
                MyGameOverGlowLogo = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GameOver_" + Settings.Language.ToString() + ".png"));
            }
            MyGameOverGlowLogo.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
            MyGameOverGlowLogo.Visible = false;
            MyGameOverGlowLogo.IsAntialiased = false;
            UILayer.AddChild(MyGameOverGlowLogo);

            var duration = 1f;
            // The glow starts at four times size and shrinks to normal over 1 s, then hides,
            // before the main logo shows.
            MyGameOverGlowLogo.Scale = 4;
            MyGameOverGlowLogo.Visible = true;
            var glowZoomIn = new CNEaseSineIn(new CCScaleTo(duration, 1));
            var hideGlowLogo = new CCHide();
            MyGameOverGlowLogo.RunAction(new CCSequence(glowZoomIn, hideGlowLogo));

            var createGlow = new CCDelayTime(0.125f);
            var create = new CCCallFunc(CreateGlowFadeEffect);
            // 1 / 0.125 is 8, plus 1 gives 9 repeats, so echo copies spawn every 0.125 s for about
            // 1.125 s, slightly beyond the shrink.
            var repeatAction = new CCRepeat(new CCSequence(createGlow, create), Convert.ToUInt32(duration / createGlow.Duration) + 1);
            MyGameOverGlowLogo.RunAction(repeatAction);

            // The cast assumes the running scene is a GameScene; the menu is hidden only on
            // mobile, after an online game, when this device was not the invited one.
            var hideMenu = General.IsMobileGame &&
                ((GameScene)Cocos2D.CCDirector.SharedDirector.RunningScene).WasOnlineGame && CNOnlineManager.IsInvitedToGame == false;
            MyGameOverLogo.Opacity = 0;
            var delay = new CCDelayTime(duration);
            var show = new CCShow();
            var fadeIn = new CCFadeTo(0.25f, 255);
            // The main logo waits out the 1 s glow, fades in over 0.25 s, then holds 1 s when the
            // menu is hidden or 5 s otherwise before the finishing callback.
            var wait2 = new CCDelayTime(hideMenu ? 1 : 5);
            CCCallFunc finalize = null;
            // Campaign games end in the game-over menu or a fade to the menu scene; every other
            // mode goes to the mini-game results.
            if (Settings.GameMode == GameModes.LocalCampaign || Settings.GameMode == GameModes.OnlineCampaign) {
                if (hideMenu) {
                    finalize = new CCCallFunc(ShowGameOverMenu);
                } else {
                    finalize = new CCCallFunc(RunFadeToMenuAction);
                }
            } else {
                finalize = new CCCallFunc(ShowMiniGameResultsScreen);
            }
            MyGameOverLogo.RunAction(new CCSequence(delay, show, fadeIn, wait2, finalize));

            if (Settings.PlayMusic)
            {
                var fade = new CNFadeMusic(0f, true, 0.05f);
                RunAction(fade);
            }

            // Outside campaign play, the mini-game AI is told the game is over when there is one;
            // otherwise scrolling is frozen.
            if (!Settings.IsCampaignPlay())
            {
                if (AI.GetMiniGameAI() != null)
                {
                    AI.GetMiniGameAI().IsGameOver = true;
                }
                else
                {
                    PauseScroll = true;
                }
            }

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("GameOver");
            }

            if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
            {
                General.VirtualGamePad.GamePadEnabled = false;
            }
        }

        /// <summary>
        /// Each echo copies the glow's current scale and position and fades out over 0.25 s before
        /// removing itself; since the glow is shrinking, the echoes leave a trail of decreasing
        /// sizes.
        /// </summary>
        void CreateGlowFadeEffect()
        {
            var glow = new CCSprite(MyGameOverGlowLogo.Texture, MyGameOverGlowLogo.TextureRect);
            glow.Scale = MyGameOverGlowLogo.Scale;
            glow.Position = MyGameOverGlowLogo.Position;
            glow.IsAntialiased = false;
            MyGameOverGlowLogo.Parent.AddChild(glow);
            var fadeGlow = new CCFadeTo(0.25f, 0);
            var remove = new CCRemoveSelf(true);
            glow.RunAction(new CCSequence(fadeGlow, remove));
        }

        void RunFadeToMenuAction()
        {
            // A black full-layer overlay starts transparent and fades to opaque over 0.5 s before
            // the scene is replaced.
            var fade = new CCLayerColor(new CCColor4B(0, 0, 0));
            fade.Opacity = 0;
            AddChild(fade);
            var fadeInAction = new CCFadeTo(0.5f, 255);
            var goToMenu = new CCCallFunc(GoToMenuScene);
            fade.RunAction(new CCSequence(fadeInAction, goToMenu));
        }

        void GoToMenuScene()
        {
            CCDirector.SharedDirector.ReplaceScene(new MenuScene());
        }

        void ShowMiniGameResultsScreen()
        {
            var fade = new CCFadeTo(0.25f, 0);
            var hideLogo = new CCHide();
            MyGameOverLogo.RunAction(new CCSequence(fade, hideLogo));

            // Insertion sort by score, highest first: each player goes before the first entry with
            // a strictly lower score, else at the end, so ties keep arrival order; scores 10, 30,
            // 20 give [10], then [30,10], then [30,20,10].
            var winnerList = new List<CNPlayerSprite>();
            foreach (var item in AI.DeadPlayers)
            {
                for (int i = 0; i < winnerList.Count; i++)
                {
                    if (winnerList[i].GetPlayerCurrentScore() < item.GetPlayerCurrentScore())
                    {
                        winnerList.Insert(i, item);
                        break;
                    }
                }
                // Contains tells whether the loop above inserted the player; if not, nobody scored
                // lower and it is appended.
                if (winnerList.Contains(item) == false)
                {
                    winnerList.Add(item);
                }
            }

            for (int i = 0; i < winnerList.Count; i++)
            {
                var player = winnerList[i];
                string prize = String.Empty;
                // Only the top three ranks get a medal; prize stays empty for everyone else, and
                // they get nothing.
                switch (i)
                {
                    case 0:
                        prize = "Gold";
                        break;
                    case 1:
                        prize = "Silver";
                        break;
                    case 2:
                        prize = "Bronze";
                        break;
                    default:
                        break;
                }

                if (prize != String.Empty)
                {
                    var item = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prize + "Medal.png"), player, CCPoint.Zero);
                    item.ShapeName = "Medal";
                    item.Position = new CCPoint(player.UIBoundingBox.MidX, General.ScreenSize.Height / 2);
                    item.Visible = false;
                    UILayer.AddChild(item);

                    // Delays run in reverse rank, so the lowest medal appears first and gold last;
                    // with three players bronze shows at 0 s, silver at 0.225 s and gold at 0.45
                    // s.
                    var delay = new CCDelayTime((winnerList.Count - 1 - i) * 0.225f);
                    var show = new CCShow();
                    var sound = new CNPlaySound("MagicalAppearance", Settings.PlaySound);
                    var animation = new CCAnimation { DelayPerUnit = 0.075f };
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Medal_WhiteOut.png"));
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Medal_BlackOut.png"));
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prize + "Medal.png"));
                    var anim = new CCAnimate(animation);
                    var cheerSparkle = new CCCallFuncN(ShowMedalTorphySparkle);
                    item.RunAction(new CCSequence(delay, show, sound, anim, cheerSparkle));

                    if (MyHasHighScore && prize == "Gold")
                    {
                        // The three-frame flash lasts 0.225 s, so with three players the gold
                        // medal slides left a quarter of the player's UI width at 0.45 + 0.225 +
                        // 0.5 = 1.175 s, as the trophy appears a quarter width to the right.
                        var delay2 = new CCDelayTime(delay.Duration + anim.Duration + 0.5f);
                        var move = new CNEaseSineIn(new CCMoveBy(0.225f, new CCPoint(-player.UIBoundingBox.Size.Width / 4, 0)));
                        item.RunAction(new CCSequence(delay2, move));

                        var item2 = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy.png"), player, CCPoint.Zero);
                        item2.ShapeName = "Trophy";
                        item2.Position = new CCPoint(player.UIBoundingBox.MidX + player.UIBoundingBox.Size.Width / 4, General.ScreenSize.Height / 2);
                        item2.Visible = false;
                        UILayer.AddChild(item2);

                        var delay3 = new CCDelayTime((float)delay2.Duration);
                        var show2 = new CCShow();
                        var sound2 = new CNPlaySound("MiniGameCheer", Settings.PlaySound);
                        var animation2 = new CCAnimation { DelayPerUnit = 0.075f };
                        animation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy_WhiteOut.png"));
                        animation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy_BlackOut.png"));
                        animation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy.png"));
                        var anim2 = new CCAnimate(animation2);
                        var cheerSparkle2 = new CCCallFuncN(ShowMedalTorphySparkle);
                        item2.RunAction(new CCSequence(delay3, show2, sound2, anim2, cheerSparkle2));
                    }
                }
            }
            // The completion event is raised immediately, while the medal and trophy actions are
            // still running.
            RaiseLevelEvent(LevelEventsMethods.MiniGameCompleted);
        }

        /// <summary>
        /// Endless self-scheduling loop on the medal or trophy: a random point in its content box
        /// sparkles only if it falls inside one of the cached polygons named by ShapeName.
        /// </summary>
        void ShowMedalTorphySparkle(CCNode sender)
        {
            var item = (CNThrowItem)sender;
            var randomPoint = new CCPoint(MyRandom.Next((int)item.ContentSize.Width), MyRandom.Next((int)item.ContentSize.Height));
            var showSparkle = false;

            foreach (var shape in CNShapeCache.SharedShapeCache.ShapeFromKey(item.ShapeName))
            {
                if (item.Collision.IsPointInPolygon(randomPoint, shape.ToArray()))
                {
                    showSparkle = true;
                    break;
                }
            }

            if (showSparkle)
            {
                var sparkle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Sparkle_0.png"));
                sparkle.AnchorPoint = new CCPoint(0.5f, 0.5f);
                sparkle.Position = randomPoint;
                item.AddChild(sparkle);
                var animation = General.CreateAnimation("Sparkle", 0.075f, 0, 7);
                var remove = new CCRemoveSelf();
                sparkle.RunAction(new CCSequence(animation, remove));
            }

            // A miss retries after 0.001 s, so a sparkle shows almost at once; after a hit the
            // next attempt waits 0.25 s up to just under 2.25 s.
            var delay = new CCDelayTime(showSparkle ? 0.25f + (float)MyRandom.NextDouble() * 2 : 0.001f);
            var cheerSparkle = new CCCallFuncN(ShowMedalTorphySparkle);
            item.RunAction(new CCSequence(delay, cheerSparkle));
        }
    }
}
