/*
 * Scripted cave-stage events of the level: ending a mid-boss entrance, random rocks falling into
 * the play area, distant lava rocks, a dragon flying over a rope bridge, a dragon rising from
 * lava, the level 2 end-boss entrance and the start of a falling-platform sequence. Most event
 * starts pause players and scrolling, pan the camera with MoveScreenToEventPoint, and chain steps
 * through cocos2d action sequences of CCDelayTime and CCCallFunc or CCCallFuncN callbacks. Most
 * event ends pan back to ScrollPosition and call ResumeLevelAfterAnimation. Play-area rock falls
 * loop through a tagged sequence on PGamePlayLayer, while distant lava rocks are driven by
 * per-frame countdowns in UpdateLavaRockFall. The bridge event passes its dragon through the
 * layer's UserData, and the rope's saved ZOrder through the rope's UserData, from start to
 * per-frame update to finish.
 */
using System.Linq;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework.Media;

namespace SyteVik
{
    public partial class CNLevel : CCLayerColor
    {

        #region Level 1 Mid Boss Entry

        /// <summary>
        /// Needs an AI whose exact type is MidSamuraiAI in AI.Members, with its sprite as the first
        /// member; if none is found, tSprite stays null when it is used below.
        /// </summary>
        private void EndLevel1MidBossEntry()
        {
            // End the boss entry

            CNMidSamuraiSprite tSprite = null;
            foreach (AIBase tAI in AI.Members)
            {
                // An exact type comparison, so an AI of a class derived from MidSamuraiAI does not
                // match here, unlike the is-test used for the end boss.
                if (tAI.GetType() == typeof(MidSamuraiAI))
                {
                    tSprite = (CNMidSamuraiSprite)tAI.Members[0];
                    break;
                }
            }

            tSprite.StopPlayerStaring();

            AI.PausePlayers(false, false);
            AI.PauseEnemies(false, false);

            // Pans back to the current scroll position over 1 second; the 1 second delay below
            // makes the level resume only once this pan has had time to finish.
            MoveScreenToEventPoint(ScrollPosition, 1f, 0f, true); 

            CCDelayTime tDelay = new CCDelayTime(1f);
            CCCallFunc tResumeLevel = new CCCallFunc(ResumeLevelAfterAnimation);

            PGamePlayLayer.RunAction(new CCSequence(tDelay, tResumeLevel));

            // Resume music
            if (Settings.PlayMusic) { CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f; }
        }

        #endregion Level 1 Mid Boss Entry

        #region Level 2 Falls Cave Rocks

        /// <summary>
        /// Picks a random point in a GameAreaSize box anchored at the visible screen's min corner,
        /// e.g. MinX 200 and width 480 give X in 200..679 because Next(n) returns 0..n-1. The point
        /// is used only if it lies inside a Custom1 polygon. On a miss, the method only sets the
        /// queued flag and returns, so the fall loop is not restarted here. On a hit, it animates
        /// the rock and schedules the next fall.
        /// </summary>
        private void FallCaveRockIntoPlayArea()
        {
            // Check if play area is visible
            CCRect tScreen = GetVisibleScreenRect();
            CCPoint tRockPosition = new CCPoint(tScreen.MinX + MyRandom.Next((int)General.GameAreaSize.Width), tScreen.MinY + MyRandom.Next((int)General.GameAreaSize.Height));
            bool tIsPointInPolygon = false;
            // The Custom1 polygons are the area a rock may land in; the loop stops at the first
            // polygon that contains the point.
            foreach (Collision tCollision in PPolygons[PolygonTypes.Custom1])
            {
                if (tCollision.IsPointInPolygon(tRockPosition, tCollision.Points.ToArray()))
                {
                    tIsPointInPolygon = true;
                    break;
                }
            }

            // Return if point is not in polygon - mark that a rock falls into player area in que
            if (!tIsPointInPolygon)
            {
                HasPlayAreaFallCaveRockInQue = true;
                return;
            }

            // Mark that rock is not in que
            HasPlayAreaFallCaveRockInQue = false;

            // Run the animation
            AnimateCaveRockIntoPlayArea(tRockPosition);

            // Restart cave rock fall
            RunCaveFallRockAnimation();
        }


        /// <summary>
        /// Builds one falling rock with its shadow and a ground marker. The rock starts
        /// GameAreaSize.Height directly above fallPosition with a bottom-centre anchor. After 0.3 s
        /// it plays a fall sound, drops onto fallPosition over 1.5 s, calls RockFallenIntoGround
        /// with itself, plays the explosion sound, runs nine shatter frames at 0.1 s each (0.9 s)
        /// and removes itself. The landing therefore comes 1.8 s after the call.
        /// </summary>
        private void AnimateCaveRockIntoPlayArea(CCPoint fallPosition)
        {
            // Create a rock sprite
            CNEnemySpriteBase tRock = new CNEnemySpriteBase(this);
            tRock.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingCaveRock.png");
            tRock.AnchorPoint = new CCPoint(0.5f, 0);
            tRock.Position = new CCPoint(fallPosition.X, fallPosition.Y + General.GameAreaSize.Height);
            tRock.Tag = 9996;
            // A lower landing Y gives a higher z, e.g. Y 100 puts the rock 100 above ZOrderStart -
            // 200, so nearer rocks draw in front.
            PPlayAreaLayer.AddChild(tRock, General.ZOrderStart - (int)fallPosition.Y);

            // Create a rock sprite - resize it to make it appear like shadow on the cave floor
            tRock.Shadow.Visible = false;
            tRock.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CaveRock_Shadow.png");
            tRock.Shadow.Scale = 0.5f;
            tRock.Shadow.Position = fallPosition;
            
            // Create a marker to indicate the fall
            CCSprite tMarker = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingRock_Marker.png"));
            tMarker.Position = fallPosition;
            tMarker.IsAntialiased = false;
            // int.MaxValue keeps the marker above every other child of the ground layer.
            PGroundLayer.AddChild(tMarker, int.MaxValue);

            // Run animation
            CCDelayTime tDelay_Shadow = new CCDelayTime(0.3f);
            CCShow tShow_Shadow = new CCShow();
            CNEaseSineOut tScale_Shadow = new CNEaseSineOut(new CCScaleTo(1.5f, 1.25f));
            CCHide tHide_Shadow = new CCHide();
            CCSequence tSequence_Shadow = new CCSequence(tDelay_Shadow, tShow_Shadow, tScale_Shadow, tHide_Shadow);
            tRock.Shadow.RunAction(tSequence_Shadow);

            CCDelayTime tDelay = new CCDelayTime(0.3f);
            
            // Next(2) yields 0 or 1, so the sound name ends in 1 or 2, played at one eighth of the
            // effects volume.
            CNPlaySound tPlay = new CNPlaySound("LavaFlakeFall" + (1 + MyRandom.Next(2)).ToString(), Settings.PlaySound, CCSimpleAudioEngine.SharedEngine.EffectsVolume / 8f);

            // The offset is (0, -GameAreaSize.Height) because of how the rock was placed above, so
            // the rock ends exactly on fallPosition.
            CNEaseSineIn tMove = new CNEaseSineIn(new CCMoveBy(1.5f, fallPosition - tRock.Position));
            CNEaseSineIn tRotate = new CNEaseSineIn(new CCRotateTo(1.5f, 0));
            CCSpawn tSpawn = new CCSpawn(tMove, tRotate);

            CCCallFuncN tFlakeFallen = new CCCallFuncN(RockFallenIntoGround);

            CNPlaySound tExplosion = new CNPlaySound("LavaFlakeExplosion", Settings.PlaySound, -1);
            CCAnimation tAnimation = new CCAnimation();
            tAnimation.DelayPerUnit = 0.1f;
            
            for (int i = 0; i <= 8; i++)
            {
                tAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingCaveRock_Shatter_" + i + ".png"));
            }        

            CCAnimate tRockBreak = new CCAnimate(tAnimation);

            // Passing true also cleans up the rock's actions on removal. The marker below uses the
            // default constructor.
            CCRemoveSelf tRemoveSequence = new CCRemoveSelf(true);

            CCSequence tRockSequence = new CCSequence(tDelay, tPlay, tSpawn, tFlakeFallen, tExplosion, tRockBreak, tRemoveSequence);
            tRock.RunAction(tRockSequence);

            // The marker blinks 2 times, then 4 times, 0.75 s each. It is removed after 1.5 s,
            // while the rock is still dropping.
            CCBlink tBlink = new CCBlink(0.75f, 2);
            CCBlink tBlink2 = new CCBlink(0.75f, 4);
            CCRemoveSelf tRemoveMarker = new CCRemoveSelf();
            CCSequence tSequenceMarker = new CCSequence(tBlink, tBlink2, tRemoveMarker);
            tMarker.RunAction(tSequenceMarker);

            // Send multiplayer data
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                MyMPData.Add(ParameterCode.X, fallPosition.X);
                MyMPData.Add(ParameterCode.Y, fallPosition.Y);
                SendMultiPlayerData(LevelMultiPlayerDataType.Cave2_FallCaveRockIntoPlayArea, true, false);
            }
        }

        /// <summary>
        /// Only runs where Settings.IsAIDecider() is true. It waits 5 s, plus 0..5 s, plus
        /// 0..DifficultyRatio/20 s (e.g. ratio 40 gives 5 to 12 s), then calls
        /// FallCaveRockIntoPlayArea. A successful fall calls back here, which forms the repeating
        /// loop.
        /// </summary>
        private void RunCaveFallRockAnimation()
        {
            // Only game AI decides the rock fall            
            if (!Settings.IsAIDecider()) { return; }

            // Get duration
            float tDuration = 5f + (float)MyRandom.NextDouble() * 5f + (float)(MyRandom.NextDouble() * (Settings.DifficultyRatio / 20f));

            // Run action
            CCDelayTime tDelay = new CCDelayTime(tDuration);
            CCCallFunc tFall = new CCCallFunc(FallCaveRockIntoPlayArea);
            CCSequence tSequence = new CCSequence(tDelay, tFall);
            // The tag lets this pending sequence be found or stopped by tag on PGamePlayLayer; the
            // falling rock sprite uses the same tag value.
            tSequence.Tag = 9996;

            PGamePlayLayer.RunAction(tSequence);
        }

        /// <summary>
        /// Arms both lava-rock countdowns and turns both flags on, so that UpdateLavaRockFall
        /// starts spawning rocks. The first play-area rock comes after 10..15 s plus up to
        /// DifficultyRatio/20 s. The first distant rock comes within 0..3 s.
        /// </summary>
        private void RunThrowingLavaRocksFromCave()
        {
            // Setup variables
            MyCaveLavaGamePlayAreaFallCounter = 10f + (float)MyRandom.NextDouble() * 5f + (float)(MyRandom.NextDouble() * (Settings.DifficultyRatio / 20f));
            MyCaveLavaAreaFallCounter = (float)MyRandom.NextDouble() * 3f;
            HasCaveLavaRocks = true;
            HasPlayAreaCaveLavaRocks = true;
        }

        /// <summary>
        /// Spawns one rock on the sprite tagged 9990 in the Cave layer, at a random X in
        /// 0..ScreenWidth-1 and Y in the lower half of the screen. A small lava splash starts right
        /// away one rock height below it. With fallToPlayArea the rock rises and hands off to
        /// FallDistanceRockIntoPlayArea; otherwise it arcs down and becomes a splash itself.
        /// </summary>
        private void CreateCaveDistantRockFallAnimation(bool fallToPlayArea)
        {
            // The cave layer
            CCSprite tCave = (CCSprite)GetLevelLayerWithName("Cave").GetChildByTag(9990);

            // Create a rock sprite
            CCSprite tRockSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DistantRock.png"));
            tCave.AddChild(tRockSprite, int.MaxValue);
            int tFallPosition_X = MyRandom.Next((int)General.ScreenSize.Width);
            int tFromHeight = MyRandom.Next((int)General.ScreenSize.Height / 2);
            tRockSprite.Position = new CCPoint(tFallPosition_X, tFromHeight);

            // Create a lava splash
            CCSprite tLavaSplash = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LavaSplash_Small_0.png"));
            tLavaSplash.AnchorPoint = new CCPoint(0.5f, 0);
            tLavaSplash.Position = tRockSprite.Position - new CCPoint(0, tRockSprite.ContentSize.Height);
            tCave.AddChild(tLavaSplash, int.MaxValue);

            // Eight splash frames at 0.15 s each run for 1.2 s, after which the splash removes
            // itself.
            CCAnimation tAnimation = new CCAnimation();
            tAnimation.DelayPerUnit = 0.15f;

            for (int i = 0; i <= 7; i++)
            {
                tAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LavaSplash_Small_" + i + ".png"));
            }

            CCAnimate tAnimate = new CCAnimate(tAnimation);
            CCRemoveSelf tRemove = new CCRemoveSelf();
            tLavaSplash.RunAction(new CCSequence(tAnimate, tRemove));

            if (fallToPlayArea)
            {
                // Rain from above
                CCMoveBy tMove = new CCMoveBy(0.75f, new CCPoint(0, 65 + tRockSprite.ContentSize.Height));
                CCCallFunc tFunc = new CCCallFunc(FallDistanceRockIntoPlayArea);
                CCCallFuncN tRemove_2 = new CCCallFuncN(RemoveDistantRockSprite);
                CCSequence tSequence = new CCSequence(tMove, tFunc, tRemove_2);
                tRockSprite.RunAction(tSequence);
            }
            else
            {
                // Throw from distance
                int tJumpHeight = (int)(MyRandom.NextDouble() * 130);
                int tJumpDistance = (int)(tJumpHeight * MyRandom.NextDouble());
                if (tFallPosition_X < 0) { tJumpDistance *= -1; }
                // The jump lasts 1.5 to 2.5 s, ends (distance, -height) from the start and peaks
                // 30 + height/3 above its path, e.g. 60 for height 90.
                CCJumpBy tJump = new CCJumpBy(1.5f + (float)MyRandom.NextDouble(), new CCPoint(tJumpDistance, -tJumpHeight), 30 + (tJumpHeight / 3), 1);

                // After landing, the rock sprite itself plays the eight splash frames before
                // RemoveDistantRockSprite is called with it.
                CCAnimation tAnimation_2 = new CCAnimation();
                tAnimation_2.DelayPerUnit = 0.15f;

                for (int i = 0; i <= 7; i++)
                {
                    tAnimation_2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LavaSplash_Small_" + i + ".png"));
                }

                CCAnimate tAnimate_2 = new CCAnimate(tAnimation_2);
                CCCallFuncN tRemove_2 = new CCCallFuncN(RemoveDistantRockSprite);
                tRockSprite.RunAction(new CCSequence(tJump, tAnimate_2, tRemove_2));

                // Runs alongside the jump and uses the jump's own duration, so the rock makes
                // exactly one full turn while in flight.
                CCRotateBy tRotate = new CCRotateBy(tJump.Duration, 360);
                tRockSprite.RunAction(tRotate);
            }

            // Use dist rocks list as position marker
            tRockSprite.UserData = CCPoint.Zero;
            MyDistantRocks.Add(tRockSprite);
        }

        /// <summary>
        /// Counts both countdowns down by the frame time. When one reaches zero or below, it spawns
        /// a rock and draws a new interval. Each counter spawns at most one rock per call, however
        /// large time is. For example, a counter at 0.2 with time 0.5 goes to -0.3, spawns a rock
        /// and resets.
        /// </summary>
        private void UpdateLavaRockFall(float time)
        {
            if (HasCaveLavaRocks)
            {
                MyCaveLavaAreaFallCounter -= time;
                if (MyCaveLavaAreaFallCounter <= 0)
                {
                    CreateCaveDistantRockFallAnimation(false);
                    MyCaveLavaAreaFallCounter = (float)MyRandom.NextDouble() * 3f;
                }
            }

            if (HasPlayAreaCaveLavaRocks)
            {
                MyCaveLavaGamePlayAreaFallCounter -= time;
                if (MyCaveLavaGamePlayAreaFallCounter <= 0)
                {
                    CreateCaveDistantRockFallAnimation(true);
                    // Uses the same 10..15 s plus difficulty formula as
                    // RunThrowingLavaRocksFromCave.
                    MyCaveLavaGamePlayAreaFallCounter = 10f + (float)MyRandom.NextDouble() * 5f + (float)(MyRandom.NextDouble() * (Settings.DifficultyRatio / 20f));
                }
            }
        }

        #endregion Level 2 Falls Cave Rocks

        #region Level 2 Dragon Bridge Fly Animation

        /// <summary>
        /// Pauses players and scrolling and centres the camera on bridgeCenter. A black silhouette
        /// dragon at 1.5 scale starts one sprite height above the visible top. At 2 s it shouts and
        /// flies straight down past the screen over 2 s. At 4 s it calls
        /// DragonBridgeFlyAnimationFinished and removes itself. Meanwhile
        /// UpdateDragonBridgeFlyAttackState is scheduled to hit enemies it touches.
        /// </summary>
        private void CreateDragonBridgeFlyAnimation(CCPoint bridgeCenter)
        {
            // Reset players to idle and pause
            AI.PausePlayers(true, true);
            PauseScroll = true;

            // Dragon descends vertically and keeps playing fly animation. Position just above game screen  
            CCRect tVisibleScreen = GetVisibleScreenRect();
            CNItemSpriteBase tDragon = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FlyAlternate_Down_0.png"), this); 
            tDragon.AnchorPoint = new CCPoint(0.5f, 0);
            tDragon.Position = new CCPoint(bridgeCenter.X, tVisibleScreen.MaxY + tDragon.ContentSize.Height);
            tDragon.IsAntialiased = false;
            tDragon.Scale = 1.5f;
            tDragon.Color = new CCColor3B(0, 0, 0);
            tDragon.Direction = ItemDirections.Down;
            PlayAreaLayer.AddChild(tDragon);

            // Animate
            CCAnimation tAnimation = new CCAnimation();
            tAnimation.DelayPerUnit = 0.15f;
            for (int i = 0; i <= 4; i++)
            {
                tAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_FlyAlternate_Down_" + i + ".png"));
            }
            CCAnimate tAnimate = new CCAnimate(tAnimation);
            // Five frames at 0.15 s make 0.75 s, and four repeats cover about 3 s of the flight.
            tDragon.RunAction(new CCRepeat(tAnimate, 4));

            // Move screen
            MoveScreenToEventPoint(-bridgeCenter + (General.GameAreaSize / 2), 1f, 0f, true);

            // Descend on to the game screen
            CCDelayTime tDelay  = new CCDelayTime(2);
            CNPlaySound tPlaySound = new CNPlaySound("GiantDragonShout", Settings.PlaySound, 0.25f);
            // Travels the screen height plus its own height, so it ends fully below where it
            // started to enter.
            CNMoveBy tMove = new CNMoveBy(2f, new CCPoint(0, -(General.ScreenSize.Height + tDragon.ContentSize.Height)), this);
            CCCallFunc tFlyAnimationFinished = new CCCallFunc(DragonBridgeFlyAnimationFinished);
            CCRemoveSelf tRemove = new CCRemoveSelf();
            tDragon.RunAction(new CCSequence(tDelay, tPlaySound, tMove, tFlyAnimationFinished, tRemove));

            // Shrinks from 1.5 to 1 between 2 s and 3 s while descending.
            CCDelayTime tDelay_Scale = new CCDelayTime(2f);
            CNEaseSineOut tScale = new CNEaseSineOut(new CCScaleTo(1f, 1f));
            tDragon.RunAction(new CCSequence(tDelay_Scale, tScale));
            
            // Goes from black to full colour between 2.5 s and 3.25 s, holds 0.5 s, then starts
            // tinting back to black.
            CCDelayTime tDelay_Z = new CCDelayTime(2.5f);
            CCTintTo tTint = new CCTintTo(0.75f, 255, 255, 255);
            CCDelayTime tDelay_X = new CCDelayTime(0.5f);
            CCTintTo tTint_2 = new CCTintTo(0.75f, 0, 0, 0);
            tDragon.RunAction(new CCSequence(tDelay_Z, tTint, tDelay_X, tTint_2));

            // The layer's UserData holds the dragon and the dragon's UserData holds the bridge
            // centre. The update reads both every frame, and the finish callback clears them.
            UserData = tDragon;
            tDragon.UserData = bridgeCenter;

            // Fix z to always render above rope
            CNSprite tRope = PTaggedItems[ItemTags.CaveBridgeRope];
            // The rope's original ZOrder is stored boxed in its UserData and restored by the
            // finish callback with an (int) cast. That cast requires nothing else to overwrite the
            // rope's UserData during the event.
            tRope.UserData = tRope.ZOrder;
            tRope.ZOrder = int.MinValue;

            Schedule(UpdateDragonBridgeFlyAttackState);

            // Duck music
            if (Settings.PlayMusic) { CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f; }
        }

        /// <summary>
        /// Runs from the dragon's own sequence just before it removes itself. It clears both
        /// UserData links, stops the per-frame update that depends on them, resumes players,
        /// restores the rope's z, pans back and resumes the level after 1 s.
        /// </summary>
        private void DragonBridgeFlyAnimationFinished()
        {
            CNItemSpriteBase tDragon = (CNItemSpriteBase)UserData;
            tDragon.UserData = null;
            UserData = null;

            // Reset update
            Unschedule(UpdateDragonBridgeFlyAttackState);

            // Resume players and scroll
            AI.PausePlayers(false, false);

            MoveScreenToEventPoint(ScrollPosition, 1f, 0f, true);

            // Fix the rope z value
            CNSprite tRope = PTaggedItems[ItemTags.CaveBridgeRope];
            tRope.ZOrder = (int)tRope.UserData;

            // Move to normal mode
            CCDelayTime tDelay = new CCDelayTime(1);
            CCCallFunc tResumeLevel = new CCCallFunc(ResumeLevelAfterAnimation);

            PGamePlayLayer.RunAction(new CCSequence(tDelay, tResumeLevel));

            // Resume music
            if (Settings.PlayMusic) { CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f; }
        }
         
        /// <summary>
        /// The hit point is half the dragon's ContentSize height above its bottom-centre anchor,
        /// and the hit radius is that same half height. ContentSize ignores Scale. For example,
        /// height 200 gives a point 100 above the anchor with radius 100. Each enemy of every
        /// EnemyAIBase that is not already in Hit or Fall gets hit, so one enemy is hit once until
        /// its action changes.
        /// </summary>
        private void UpdateDragonBridgeFlyAttackState(float time)
        {
            // Get the dragon bridge sprite
            CNItemSpriteBase tDragon = (CNItemSpriteBase)UserData;
            CCPoint tBridgeCenter = (CCPoint)tDragon.UserData;
            CCPoint tPosition = new CCPoint(tDragon.PositionX, tDragon.PositionY + (tDragon.ContentSize.Height / 2));

            foreach (AIBase tSpriteAI in AI.Members)
            {
                if (tSpriteAI is EnemyAIBase)
                {

                    // Each member of an EnemyAIBase is cast to CNEnemySpriteBase by foreach; any
                    // member of another type would throw InvalidCastException.
                    foreach (CNEnemySpriteBase tEnemy in tSpriteAI.Members)
                    {
                        // Enemy should not be hit or down
                        if ((tEnemy.CurrentAction != EnemyActions.Hit) && (tEnemy.CurrentAction != EnemyActions.Fall))
                        {
                            // Check the dragon and soldier collision

                            if ((tEnemy.RealPosition - tPosition).Length < (tDragon.ContentSize.Height / 2))
                            {
                                // Some enemies below the bridge center fall off the bridge
                                bool tFallFromSky = tEnemy.RealPosition.Y < tBridgeCenter.Y && MyRandom.Next(100) > 50;
                                tEnemy.AnimatePlayerHit(tDragon, 10000, true, false, true, tFallFromSky ? 0.25f : 1);

                                if (tFallFromSky)
                                {
                                    // A falling enemy drops 1.5 SizeConstant over 1 s. At the same
                                    // time it swells to 1.25 scale in 0.5 s and then shrinks to
                                    // nothing over 1 s.
                                    CNEaseSineIn tMove = new CNEaseSineIn(new CCMoveBy(1f, new CCPoint(0, -General.SizeConstant * 1.5f)));
                                    tEnemy.RunAction(tMove);
                                    CNEaseSineOut tUp = new CNEaseSineOut(new CCScaleTo(0.5f, 1.25f));
                                    CNEaseSineIn tDown = new CNEaseSineIn(new CCScaleTo(1f, 0));
                                    tEnemy.RunAction(new CCSequence(tUp, tDown));
                                }

                                // The hit effect's z is the average of this layer's ZOrder and the
                                // enemy's.
                                tEnemy.CreateAttackHitAnimation(tEnemy.RealPosition, (ZOrder + tEnemy.ZOrder) / 2, tEnemy.CurrentAngle, 1f, false);

                                // Play sound
                                if (Settings.PlaySound) { CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2"); }
                            }
                        }
                    }
                }
            }
        }

        #endregion Level 2 Dragon Bridge Fly Animation

        #region Lavs Rise Dragon Emergance

        /// <summary>
        /// Pauses players and scrolling and pans down by three quarters of the game area height. On
        /// the Cave layer, bubbling lava and ripple sprites loop and then remove themselves. At 4 s
        /// an emerging bubble and the dragon body appear together. The body plays a splash sound,
        /// the emerge frames, five hover loops each with a flap sound, a shout and a fly-up frame.
        /// It then rises one screen height in 1 s and calls FinishCaveDragonEmergeAnimation with
        /// itself.
        /// </summary>
        private void RunDragonLavaRiseAnimation()
        {
            // Pause players and scroll
            AI.PausePlayers(true, true);
            PauseScroll = true;

            CNLevelLayer tCave = GetLevelLayerWithName("Cave");

            // Creaet the boiling lava sprite
            CCSprite tLavaBubble = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_LavaBubbles_0.png"));
            tLavaBubble.AnchorPoint = new CCPoint(0.5f, 0.5f);
            // All four sprites share this point, 5/16 of the screen height below the Cave layer's
            // origin.
            tLavaBubble.Position = new CCPoint(0, -General.ScreenSize.Height * 5 / 16);
            tCave.AddChild(tLavaBubble);

            // Create the lava ripple sprite
            CCSprite tLavaRipple = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_LavaRipple_0.png"));
            tLavaRipple.AnchorPoint = tLavaBubble.AnchorPoint;
            tLavaRipple.Position = tLavaBubble.Position;
            tCave.AddChild(tLavaRipple);

            // Create the emerging dragon body
            CCSprite tDragonBody = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_Emerge_0.png"));
            tDragonBody.AnchorPoint = new CCPoint(0.5f, 0f);
            tDragonBody.Position = tLavaBubble.Position;
            tDragonBody.Visible = false;
            tCave.AddChild(tDragonBody);

            // Create the emerging dragon bubble
            CCSprite tDragonBubble = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dragon_EmergeBubble_0.png"));
            tDragonBubble.AnchorPoint = tDragonBody.AnchorPoint;
            tDragonBubble.Position = tLavaBubble.Position;
            tDragonBubble.Visible = false;
            tCave.AddChild(tDragonBubble);


            // Lava fizz
            CCRepeat tRepeat_Fizz = new CCRepeat(General.CreateAnimation("Dragon_LavaBubbles", 0.2f, 0, 4), 6);
            CCHide tHide_Fizz = new CCHide();
            CCRemoveSelf tRemove_Fizz = new CCRemoveSelf();
            tLavaBubble.RunAction(new CCSequence(tRepeat_Fizz, tHide_Fizz, tRemove_Fizz));

            // Lava ripple
            CCRepeat tRepeat_Ripple = new CCRepeat(General.CreateAnimation("Dragon_LavaRipple", 0.2f, 0, 9), 3);
            CCHide tHide_Ripple = new CCHide();
            CCRemoveSelf tRemove_Ripple = new CCRemoveSelf();
            tLavaRipple.RunAction(new CCSequence(tRepeat_Ripple, tHide_Ripple, tRemove_Ripple));

            // Show bubble
            CCShow tShow_Bubble = new CCShow();
            CCDelayTime tDelay = new CCDelayTime(4f);
            CCAnimate tAnimate_Bubble = General.CreateAnimation("Dragon_EmergeBubble", 0.1f, 0, 3);
            CCRemoveSelf tRemove_Bubble = new CCRemoveSelf();
            tDragonBubble.RunAction(new CCSequence(tDelay, tShow_Bubble, tAnimate_Bubble, tRemove_Bubble));

            // Dragon body
            CCShow tShow_Dragon = new CCShow();
            CCDelayTime tDelay_Dragon = new CCDelayTime(4f);
            CNPlaySound tPlay_SplashOut = new CNPlaySound("SplashOut", Settings.PlaySound, 0.2f);
            CCAnimate tAnimate_Dragon = General.CreateAnimation("Dragon_Emerge", 0.075f, 0, 17);
            CCRepeat tWaiting_Dragon = new CCRepeat(new CCSequence(new CNPlaySound("DragonFlap", Settings.PlaySound, 0.1f), General.CreateAnimation("Dragon_Emerge_Hover", 0.15f, 0, 3)), 5);
            CNPlaySound tPlay_Warning = new CNPlaySound("GiantDragonShout", Settings.PlaySound, 0.1f);
            // A float.Epsilon frame delay makes this a near-instant switch to the fly-up frame
            // before the climb.
            CCAnimate tAnimate_Fly = General.CreateAnimation("Dragon_Emerge_FlyUp", float.Epsilon, 0, 0);
            CNEaseSineIn tMove_Dragon = new CNEaseSineIn(new CCMoveBy(1f, new CCPoint(0, General.ScreenSize.Height)));
            CCCallFuncN tFinish = new CCCallFuncN(FinishCaveDragonEmergeAnimation);
            tDragonBody.RunAction(new CCSequence(tDelay_Dragon, tShow_Dragon, tPlay_SplashOut,
                tAnimate_Dragon, tWaiting_Dragon, tPlay_Warning, tAnimate_Fly, tMove_Dragon, tFinish));

            // Move screen
            MoveScreenToEventPoint(ScrollPosition + new CCPoint(0, -General.GameAreaSize.Height * 3 / 4), 1f, 0f, true);

            // Duck music
            if (Settings.PlayMusic) { CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f; }
        }

        /// <summary>
        /// Removes the dragon body with cleanup, pans back to the scroll position and resumes the
        /// level 1 s later, restoring music volume to 0.5.
        /// </summary>
        private void FinishCaveDragonEmergeAnimation(CCNode sender)
        {
            sender.RemoveFromParentAndCleanup(true);

            // Move back to the scroll position
            MoveScreenToEventPoint(ScrollPosition, 1f, 0f, true);

            // Start level
            CCDelayTime tDelay = new CCDelayTime(1);
            CCCallFunc tResumeLevel = new CCCallFunc(ResumeLevelAfterAnimation);

            PGamePlayLayer.RunAction(new CCSequence(tDelay, tResumeLevel));

            // Set background music
            if (Settings.PlayMusic) { CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f; }
        }

        #endregion Lavs Rise Dragon Emergance

        #region Level 2 End Boss Entry

        /// <summary>
        /// Needs a GiantDragonAI in AI.Members, whose first member is the dragon sprite. It fades
        /// music out, pauses the dragon facing down and shifts the camera by the dragon's height
        /// above the visible top edge (dragon Y 1200 with MaxY 900 gives 300). The dragon then
        /// flies down with wing animation while tinting from black, and RunLevel2EndBossEntryPart2
        /// follows.
        /// </summary>
        private void RunLevel2EndBossEntry()
        {
            // Pause players and the level
            AI.PausePlayers(true, true);
            PauseScroll = true;

            // Fade music out
            if (Settings.PlayMusic)
            {
                CNFadeMusic tFade = new CNFadeMusic(0, true);
                PGamePlayLayer.RunAction(tFade);
            }

            // Get dragon
            CNGiantDragonSprite tDragon = null;
            foreach (AIBase tAI in AI.Members)
            {
                if (tAI is GiantDragonAI)
                {
                    tDragon = (CNGiantDragonSprite)tAI.Members[0];
                    break;
                }
            }
            tDragon.Paused = true;
            tDragon.SetDirection(ItemDirections.Down);
            tDragon.JumpEnemy(1, General.SizeConstant / 2, General.SizeConstant / 4, 1, -1);
            tDragon.JumpPaused = true;

            // The visible screen
            CCRect tVisibleScreen = GetVisibleScreenRect();

            // Move level to allow the Dragon to descend in the center of the screen
            MoveScreenToEventPoint(ScrollPosition - new CCPoint(0, tDragon.PositionY - tVisibleScreen.MaxY), 1f, 0f, true);

            // Start the dragon wings
            tDragon.RunAction(tDragon.GetActionListFromDirection(ItemDirections.Down)[ItemAnimations.Fly]);

            // Move dragon along the visible screen and display
            float tDistance = General.GameAreaSize.Height - General.SizeConstant * 2; // Dragon moves only to on screen distance
            CNMoveBy tMove = new CNMoveBy(tDistance / (General.SizeConstant * 4), new CCPoint(0, -tDistance), this);
            CCCallFuncN tContinue = new CCCallFuncN(RunLevel2EndBossEntryPart2);
            tDragon.RunAction(new CCSequence(tMove, tContinue));

            // Fade dragon
            tDragon.Color = new CCColor3B(0, 0, 0);
            CCTintTo tFade_Dragon = new CCTintTo(tMove.Duration / 2, 255, 255, 255);
            tDragon.RunAction(tFade_Dragon);

            // Hide shadow
            tDragon.Shadow.Opacity = 0;

            tDragon.StartPlayerStaring();

            // Play sound
            if (Settings.PlaySound) { CCSimpleAudioEngine.SharedEngine.PlayEffect("GiantDragonShout", false, 0.25f); }
        }

        /// <summary>
        /// Lets the dragon jump again, switches to hovering and eases it down at the same 4
        /// SizeConstant per second until it is 3 SizeConstant above ScrollPosition.Y. The camera
        /// pans back over the same time. For example, real Y 700, scroll Y 300 and SizeConstant 40
        /// give 280 units in 1.75 s. A separate delay of the same length then calls part 3.
        /// </summary>
        private void RunLevel2EndBossEntryPart2(CCNode sender)
        {
            CNGiantDragonSprite tDragon = (CNGiantDragonSprite)sender;

            // Allow the dragon to jump
            tDragon.JumpPaused = false;

            tDragon.RunAction(tDragon.GetActionListFromDirection(ItemDirections.Down)[ItemAnimations.Hover]);

            float tDistance = tDragon.RealPosition.Y - ScrollPosition.Y - (General.SizeConstant * 3); 

            CNEaseSineOut tMove = new CNEaseSineOut(new CNMoveBy(tDistance / (General.SizeConstant * 4), new CCPoint(0, -tDistance), this));
            tDragon.RunAction(tMove);

            tDragon.Shadow.RunAction(new CCFadeTo(tMove.Duration / 2, 255));

            MoveScreenToEventPoint(ScrollPosition, tMove.Duration, 0, true);

            // The eased move is run alone, so this parallel delay of equal length is what triggers
            // the next step when the descent ends.
            CCDelayTime tDelay = new CCDelayTime(tMove.Duration);
            CCCallFuncN tContinue = new CCCallFuncN(RunLevel2EndBossEntryPart3);
            tDragon.RunAction(new CCSequence(tDelay, tContinue));
        }

        /// <summary>
        /// Stops all the dragon's actions, including hover and any leftover tint, and sets it idle.
        /// It then shakes the screen and calls EndLevel2EndBossEntry after 1 s.
        /// </summary>
        private void RunLevel2EndBossEntryPart3(CCNode sender)
        {
            CNGiantDragonSprite tDragon = (CNGiantDragonSprite)sender;
            tDragon.StopAllActions();
            tDragon.IdleItem();

            ShakeScreen(0.5f, 0.5f);

            CCDelayTime tDelay = new CCDelayTime(1f);
            CCCallFuncN tContinue = new CCCallFuncN(EndLevel2EndBossEntry);
            tDragon.RunAction(new CCSequence(tDelay, tContinue));
        }

        /// <summary>
        /// The camera already reached ScrollPosition in part 2, so the level resumes straight away
        /// with no pan or delay. Before that, the dragon's staring, fly-by and hover counters are
        /// reset and it is unpaused.
        /// </summary>
        private void EndLevel2EndBossEntry(CCNode sender)
        {
            CNGiantDragonSprite tDragon = (CNGiantDragonSprite)sender;
            tDragon.StopPlayerStaring();
            tDragon.ResetFlyByAttackCounter();
            tDragon.ResetHoverStateCounter();

            tDragon.Paused = false;

            ResumeLevelAfterAnimation();
        }

        #endregion Level 2 End Boss Entry

        #region Level 3 Falling Platform

        /// <summary>
        /// Pauses players and scrolling and shakes the screen. Every living player turns toward the
        /// falling platform. It starts a looping shake sound and calls
        /// RunCaveFallingPlatformAnimationPart2 after 2 s.
        /// </summary>
        private void RunCaveFallingPlatformAnimation()
        {
            // Reset players to idle and pause
            AI.PausePlayers(true, true);
            PauseScroll = true;

            ShakeScreen(1.9f, 0.5f);

            CCPoint tPosition = PTaggedItems[ItemTags.CaveFallingPlatform].Position;

            // Players
            foreach (CNPlayerSprite tPlayer in AI.Players)
            {
                if (tPlayer.CurrentPlayerAction != PlayerActions.Death)
                {
                    tPlayer.SetDirection(tPlayer.GetDirectionFromRatio(tPosition - tPlayer.RealPosition, false));
                }
                // Next(100) > 25 holds for 26..99, so each player, dead or alive, has a 74 percent
                // chance to show a question bubble.
                if (MyRandom.Next(100) > 25) { tPlayer.ShowSpeechBubble(BubbleIcons.Question); } 
            }

            // Mountain shake sound
            int tSoundID = CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake", true);
            // The looping sound's id is stored under "MountainShake" so later steps can find it in
            // MyLoopingSounds.
            MyLoopingSounds.Add("MountainShake", tSoundID);

            // Continue
            CCDelayTime tDelay = new CCDelayTime(2);
            CCCallFunc tContinue = new CCCallFunc(RunCaveFallingPlatformAnimationPart2);
            PPlayAreaLayer.RunAction(new CCSequence(tDelay, tContinue));
        } 

        #endregion Falling Platform Animation
    }
}
