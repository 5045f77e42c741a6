/*
 * Builds the player sprite's special-attack effects, resolves their hits on enemies and runs the
 * per-update check of thrown items. Each Create...Animation method chains cocos2d actions on new
 * sprites. The ground punch and the dragon flame move forward in steps: they keep per-attack state
 * in MyGroundPunchStates or MyDragonFlameStates, keyed by attack number, and call themselves again
 * through CCCallFuncND callbacks. Tornadoes share one scheduled collision check through
 * MyDaikiTornados. Every hit test goes through CheckSpecialAttackItemEnemyCollision, which only
 * the local player runs and which forwards each hit to other players, and each effect path calls
 * DecreaseSpecialAttackCount once.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using SyteVik;
using ExitGames.Client.Photon;
using CocosDenshion;

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        // Ninja Lightning
        private void CreateNinjaLightningAnimation(int attackNo, CNEnemySpriteBase enemy = null)
        {
            // Lightning bolt number attackNo waits (attackNo - 1) special-attack delays, so bolt 1
            // strikes at once and bolt 3 after two delays. It then shows, plays one of two thunder
            // sounds, animates and hands over to RunNinjaLightningImpact for the hit. The attack
            // count is lowered when the bolt begins, not when it lands.
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            CNItemSpriteBase ninjaLightning = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ninja_LightningBolt_" + ((attackNo * 2) % 2).ToString() + ".png"), LevelLayer);
            ninjaLightning.AnchorPoint = new CCPoint(0.5f, 0);
            // Hidden until the CCShow step, so the bolt does not appear during its stagger delay.
            ninjaLightning.Visible = false;
            LevelLayer.PlayAreaLayer.AddChild(ninjaLightning);

            List<CCFiniteTimeAction> flashActions = new List<CCFiniteTimeAction>();

            flashActions.Add(new CCDelayTime((attackNo - 1) * General.SpecialAttackDelay));
            flashActions.Add(new CCCallFunc(DecreaseSpecialAttackCount));

            // With a target, a callback sets the position when the delay ends, so the bolt lands
            // where the enemy stands at that moment rather than where it stood when the attack
            // began.
            if (enemy != null)
            {
                flashActions.Add(new CCCallFuncND(UpdateNinjaLightningPosition, enemy));
            }
            else
            {
                // Without a target the bolt picks a random point inside the visible screen
                // rectangle right away; random.Next(w) gives 0 to w-1, so for an 800x480 view the
                // offset spans x 0..799 and y 0..479 from the rectangle origin.
                CCRect visibleScreenRect = LevelLayer.GetVisibleScreenRect();
                ninjaLightning.Position = new CCPoint(visibleScreenRect.Origin.X + random.Next((int)visibleScreenRect.Size.Width), visibleScreenRect.Origin.Y + random.Next((int)visibleScreenRect.Size.Height));
                // Z-order falls as Y rises, so sprites lower on screen draw in front; the same
                // rule is used for the depth-sorted play-area sprites here.
                LevelLayer.PlayAreaLayer.ReorderChild(ninjaLightning, General.ZOrderStart - (int)ninjaLightning.PositionY);
            }

            flashActions.Add(new CCShow());
            flashActions.Add(new CNPlaySound("Lightning" + (1 + (random.Next(2))), Settings.PlaySound));
            flashActions.Add(CreateAnimation("Ninja_LightningBolt", 0.1f, (attackNo * 2) % 2, (attackNo * 2) % 2 + 1));
            flashActions.Add(new CCCallFuncN(RunNinjaLightningImpact));
            CCSequence flashSequence = new CCSequence(flashActions.ToArray());
            ninjaLightning.RunAction(flashSequence);

            // A screen-sized black layer at alpha 160 darkens the scene. It appears after attackNo
            // delays, one delay later than its bolt, then fades to transparent over 0.2 s and
            // removes itself.
            CCLayerColor overlayLayer = new CCLayerColor(new CCColor4B(0, 0, 0, 160), General.ScreenSize.Width, General.ScreenSize.Height);
            overlayLayer.Visible = false;
            CCDelayTime overlayDelay = new CCDelayTime(attackNo * General.SpecialAttackDelay);
            CCShow overlayShow = new CCShow();
            CCFadeTo overlayFade = new CCFadeTo(0.2f, 0);
            CCRemoveSelf overlayRemove = new CCRemoveSelf();

            LevelLayer.AddChild(overlayLayer);
            overlayLayer.RunAction(new CCSequence(overlayDelay, overlayShow, overlayFade, overlayRemove));
        }

        /// <summary>
        /// Runs at the end of the bolt's delay; it moves the bolt onto the target's RealPosition
        /// and recomputes its depth from the new Y.
        /// </summary>
        private void UpdateNinjaLightningPosition(CCNode sender, object data)
        {
            CCSprite ninjaLightning = (CCSprite)sender;
            CNEnemySpriteBase target = (CNEnemySpriteBase)data;
            ninjaLightning.Position = target.RealPosition;
            LevelLayer.PlayAreaLayer.ReorderChild(ninjaLightning, General.ZOrderStart - (int)ninjaLightning.PositionY);
        }

        /// <summary>
        /// Turns the bolt into its impact: it drops 4 points, swaps to the first smoke frame and
        /// tests a strip centred on the bolt's base. The strip is as wide as the sprite and half
        /// its width tall, so it reaches a quarter width above and below. The smoke animation then
        /// plays and the sprite removes itself.
        /// </summary>
        private void RunNinjaLightningImpact(CCNode sender)
        {
            CNItemSpriteBase ninjaLightning = (CNItemSpriteBase)sender;
            ninjaLightning.PositionY -= 4;
            ninjaLightning.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ninja_LightningImpactSmoke_0.png");
            CCRect hitRectangle = new CCRect(ninjaLightning.PositionX - ninjaLightning.AnchorPoint.X * ninjaLightning.ContentSize.Width, ninjaLightning.PositionY - ninjaLightning.AnchorPoint.Y * ninjaLightning.ContentSize.Height - ninjaLightning.ContentSize.Width / 4, ninjaLightning.ContentSize.Width, ninjaLightning.ContentSize.Width / 2);
            CheckSpecialAttackItemEnemyCollision(ninjaLightning, hitRectangle);

            CCAnimate ninjaLightningImpactSmokeAnimate = CreateAnimation("Ninja_LightningImpactSmoke", 0.075f, 0, 10);
            CCRemoveSelf smokeRemove = new CCRemoveSelf();
            CCSequence smokeSequence = new CCSequence(ninjaLightningImpactSmokeAnimate, smokeRemove);
            ninjaLightning.RunAction(smokeSequence);
        }

        // Reina Ground Punch
        private void CreateReinaGroundPunchAnimation(int attackNo, CNEnemySpriteBase enemy = null)
        {
            // Starts an underground punch that tunnels outward from the player. The state records
            // either the enemy to chase or a random angle. It also records a start point a quarter
            // SizeConstant from the player along the chosen direction; with SizeConstant 64 and an
            // enemy straight to the right, the start is 16 points to the player's right. The
            // rumble loop starts here and its id is kept so the last step can stop it.
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            GroundPunchState groundPunchState = new GroundPunchState();

            CCPoint directionVector = CCPoint.Zero;

            if (enemy != null)
            {
                groundPunchState.Enemy = enemy;
                directionVector = enemy.RealPosition - RealPosition;
            }
            else
            {
                groundPunchState.DirectionAngle = random.Next(360);
                directionVector = CCPoint.RotateByAngle(new CCPoint(General.SizeConstant / 2, 0), CCPoint.Zero, groundPunchState.DirectionAngle);
            }

            groundPunchState.StartPoint = RealPosition + (directionVector / directionVector.Length * (General.SizeConstant / 4));
            groundPunchState.CurrentPoint = groundPunchState.StartPoint;

            if (Settings.PlaySound)
            {
                groundPunchState.SoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleHigh", true, 0.25f);
            }

            // Dictionary.Add throws if attackNo is already present, so an attack number must not
            // be reused while its earlier punch is still tunnelling.
            MyGroundPunchStates.Add(attackNo, groundPunchState);
            // The first step runs immediately; each later step is triggered by the previous tunnel
            // segment's callback.
            CreateNextGroundPunchAnimation(attackNo);
        }

        /// <summary>
        /// Moves one punch forward by SizeConstant/2 per call, either toward the enemy's current
        /// position, so a moving target is followed, or along the fixed random angle. The attack
        /// ends without a punch once the new point is more than 5 SizeConstant from the start. It
        /// erupts when the new point comes within one SizeConstant of the enemy or, with no enemy,
        /// more than 5 SizeConstant from the player. Otherwise it lays a tunnel segment that calls
        /// back here.
        /// </summary>
        private void CreateNextGroundPunchAnimation(int attackNo)
        {
            // A late callback for a punch that has already finished finds no state and stops here.
            if (!MyGroundPunchStates.ContainsKey(attackNo))
            {
                return;
            }

            GroundPunchState groundPunchState = MyGroundPunchStates[attackNo];
            CCPoint newPosition = CCPoint.Zero;

            if (groundPunchState.Enemy != null)
            {
                CCPoint directionVector = groundPunchState.Enemy.RealPosition - groundPunchState.CurrentPoint;
                newPosition = groundPunchState.CurrentPoint + (directionVector / directionVector.Length * (General.SizeConstant / 2));
            }
            else
            {
                newPosition = groundPunchState.CurrentPoint + CCPoint.RotateByAngle(new CCPoint(General.SizeConstant / 2, 0), CCPoint.Zero, groundPunchState.DirectionAngle);
            }

            // Range limit measured from the fixed start point. With no enemy and a player standing
            // still, step k sits k*S/2 from the start and k*S/2 + S/4 from the player. This test
            // would fire at k = 11, but the eruption test below fires first at k = 10, 5.25 S from
            // the player.
            if (CCPoint.Distance(newPosition, groundPunchState.StartPoint) > General.SizeConstant * 5)
            {
                // Clearing Enemy, removing the state and lowering the count happen on both
                // endings, so the dictionary entry and the count each drop once per punch.
                groundPunchState.Enemy = null;
                MyGroundPunchStates.Remove(attackNo);
                DecreaseSpecialAttackCount();

                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.StopEffect(groundPunchState.SoundId);
                }

                return;
            }

            bool stopPunching = false;

            if ((groundPunchState.Enemy != null && CCPoint.Distance(groundPunchState.Enemy.RealPosition, newPosition) <= General.SizeConstant) || (groundPunchState.Enemy == null && CCPoint.Distance(newPosition, RealPosition) > General.SizeConstant * 5))
            {
                stopPunching = true;
            }

            if (stopPunching)
            {
                // The eruption sprite is a CNItemSpriteBase, which carries the HitItems list that
                // the collision check reads and fills.
                CNItemSpriteBase groundPunch = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Reina_EarthPunch_0.png"), LevelLayer);
                groundPunch.AnchorPoint = new CCPoint(0.5f, 0.15f);
                groundPunch.Position = newPosition;
                LevelLayer.PlayAreaLayer.AddChild(groundPunch, General.ZOrderStart - (int)newPosition.Y);

                CCAnimate reinaPunchAnimAppear = CreateAnimation("Reina_EarthPunch", 0.075f, 0, 2);
                CCCallFuncN reinaPunchCallCheckEnemyCollision = new CCCallFuncN(CheckGroundPunchEnemyCollision);

                CCAnimate reinaPunchAnimHit = CreateAnimation("Reina_EarthPunch", 0.075f, 3, 8);

                CCDelayTime reinaPunchDelay = new CCDelayTime(0.5f);
                CCAnimate reinaPunchAnimDisappear = CreateAnimation("Reina_EarthPunch", 0.075f, 9, 15);

                CCRemoveSelf reinaRemoveSelf = new CCRemoveSelf();
                // Plays the appear frames, tests enemies once at the top of the rise, finishes the
                // hit frames, holds 0.5 s, sinks and removes itself.
                groundPunch.RunAction(new CCSequence(reinaPunchAnimAppear, reinaPunchCallCheckEnemyCollision, reinaPunchAnimHit, reinaPunchDelay, reinaPunchAnimDisappear, reinaRemoveSelf));

                groundPunchState.Enemy = null;
                MyGroundPunchStates.Remove(attackNo);
                DecreaseSpecialAttackCount();

                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("RockExplode1");
                    CCSimpleAudioEngine.SharedEngine.StopEffect(groundPunchState.SoundId);
                }
            }
            else
            {
                // A plain CCSprite on GroundLayer; tunnel marks take no part in hit tests.
                CCSprite groundPunch = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Reina_EarthTunnel_0.png"));
                groundPunch.AnchorPoint = new CCPoint(0.5f, 0.5f);
                groundPunch.Position = newPosition;
                LevelLayer.GroundLayer.AddChild(groundPunch);
                CCAnimate reinaTunnelAnimAppear = CreateAnimation("Reina_EarthTunnel", 0.025f, 0, 3);

                CCCallFuncND reinaTunnelCallPrepareNext = new CCCallFuncND(PrepareNextGroundPunchAnimation, attackNo);

                CCDelayTime reinaTunnelDelay = new CCDelayTime(0.5f);
                CCAnimate reinaTunnelAnimDisappear = CreateAnimation("Reina_EarthTunnel", 0.025f, 4, 8);

                CCRemoveSelf reinaRemoveSelf = new CCRemoveSelf();

                // The next step is requested right after the appear animation, so segments
                // overlap: each one stays for a 0.5 s delay plus its disappear frames while the
                // following ones are already laid.
                groundPunch.RunAction(new CCSequence(reinaTunnelAnimAppear, reinaTunnelCallPrepareNext, reinaTunnelDelay, reinaTunnelAnimDisappear, reinaRemoveSelf));

                // CurrentPoint only moves here; the eruption branch ends the attack, so it needs
                // no update.
                groundPunchState.CurrentPoint = newPosition;
            }
        }

        /// <summary>
        /// CCCallFuncND passes the attack number boxed as object; it is unboxed back to int here.
        /// </summary>
        private void PrepareNextGroundPunchAnimation(CCNode sender, object data)
        {
            CreateNextGroundPunchAnimation((int)data);
        }

        /// <summary>
        /// The hit box is a fixed 60 by 40 rectangle, offset 30 right and 8 up from the sprite's
        /// lower-left corner. Because of the 0.15 anchor, that corner sits 15% of the sprite's
        /// height below Position.
        /// </summary>
        private void CheckGroundPunchEnemyCollision(CCNode sender)
        {
            CNItemSpriteBase reinaPunch = (CNItemSpriteBase)sender;
            CCRect hitRectangle = new CCRect(reinaPunch.PositionX - reinaPunch.AnchorPoint.X * reinaPunch.ContentSize.Width + 30, reinaPunch.PositionY - reinaPunch.AnchorPoint.Y * reinaPunch.ContentSize.Height + 8, 60, 40);
            CheckSpecialAttackItemEnemyCollision(reinaPunch, hitRectangle);
        }

        // Daiki Tornado
        private void CreateDaikiTornadoAnimation(int attackNo, CNEnemySpriteBase enemy = null)
        {
            // Launches a tornado from the player's Position. It travels the vector to the enemy,
            // or 5 SizeConstant at a random angle. It shows after the attack's stagger delay and
            // joins the shared collision list once its appear frames finish. It then travels while
            // looping, leaves the list, plays the end sound, rewinds the appear frames and removes
            // itself.
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            CCPoint directionVector = CCPoint.Zero;

            if (enemy != null)
            {
                directionVector = enemy.RealPosition - RealPosition;
            }
            else
            {
                float rotationAngle = random.Next(360);
                directionVector = CCPoint.RotateByAngle(new CCPoint(General.SizeConstant * 5, 0), CCPoint.Zero, rotationAngle);
            }

            CNItemSpriteBase daikiTornadoAppear = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Tornado_Appear_0.png"), LevelLayer);
            daikiTornadoAppear.Visible = false;
            daikiTornadoAppear.AnchorPoint = new CCPoint(0.5f, 0);
            daikiTornadoAppear.Position = Position;
            LevelLayer.PlayAreaLayer.AddChild(daikiTornadoAppear, General.ZOrderStart - (int)daikiTornadoAppear.PositionY);

            CCDelayTime delay = new CCDelayTime((attackNo - 1) * General.SpecialAttackDelay);
            CCShow show = new CCShow();
            CCAnimate tornadoAppearAnimate = CreateAnimation("Tornado_Appear", 0.075f, 0, 5);
            CNPlaySound tornadoCallPlaySound = new CNPlaySound("PowerAttackStart", Settings.PlaySound);
            CCCallFuncN tornadoCallAddToCheckList = new CCCallFuncN(AddTornadoToCheckList);
            CCAnimate tornadoLoopAnimate = CreateAnimation("Tornado_Loop", 0.075f, 0, 7);
            // Travel time is the time to cover the distance at twice MoveSpeed, rounded up to
            // whole loops so the move ends together with the loop animation. For example, 500
            // points at MoveSpeed 100 needs 2.5 s. If one loop lasts 0.6 s that is 4.17 loops, so
            // 5 loops and a 3.0 s move, a little slower than 2 x MoveSpeed.
            uint repeatCount = (uint)Math.Ceiling(directionVector.Length / MoveSpeed / 2 / tornadoLoopAnimate.Duration);
            CNMoveBy tornadoDirectionMove = new CNMoveBy(repeatCount * tornadoLoopAnimate.Duration, directionVector, LevelLayer);
            // CCSpawn runs the move and the repeated loop side by side, and both last repeatCount
            // loop durations.
            CCSpawn tornadoMoveAnimation = new CCSpawn(tornadoDirectionMove, new CCRepeat(tornadoLoopAnimate, repeatCount));
            CCCallFuncN tornadoCallRemoveFromCheckList = new CCCallFuncN(RemoveTornadoFromCheckList);
            CNPlaySound tornadoCallPlaySound2 = new CNPlaySound("PowerAttackEnd", Settings.PlaySound);
            CCAnimate tornadoAppearAnimateRewind = CreateAnimation("Tornado_Appear", 0.075f, 5, 0);
            CCRemoveSelf tornadoAppearRemove = new CCRemoveSelf();
            CCSequence tornadoAppearSequence = new CCSequence(delay, show, tornadoCallPlaySound, tornadoAppearAnimate, tornadoCallAddToCheckList, tornadoMoveAnimation, tornadoCallRemoveFromCheckList, tornadoCallPlaySound2, tornadoAppearAnimateRewind, tornadoAppearRemove);
            daikiTornadoAppear.RunAction(tornadoAppearSequence);
        }

        /// <summary>
        /// Runs every frame while any tornado is in the list. The hit box is a 30-point strip along
        /// the bottom of each tornado, across its full width. HitItems keeps a tornado from
        /// striking the same enemy again on later frames.
        /// </summary>
        private void CheckTornadoCollisions(float time)
        {
            foreach (CNItemSpriteBase tornado in MyDaikiTornados)
            {
                CCRect hitRectangle = new CCRect(tornado.PositionX - tornado.AnchorPoint.X * tornado.ContentSize.Width, tornado.PositionY, tornado.ContentSize.Width, 30);
                CheckSpecialAttackItemEnemyCollision(tornado, hitRectangle);
            }
        }

        private void AddTornadoToCheckList(CCNode sender)
        {
            CNItemSpriteBase tornado = (CNItemSpriteBase)sender;

            // The first tornado to enter starts the shared per-frame check; later ones just join
            // the list.
            if (MyDaikiTornados.Count == 0)
            {
                Schedule(CheckTornadoCollisions);
            }

            MyDaikiTornados.Add(tornado);

            if (Settings.PlaySound)
            {
                // The looping sound id is stored on the tornado itself, so
                // RemoveTornadoFromCheckList can stop the matching sound.
                tornado.UserData = CCSimpleAudioEngine.SharedEngine.PlayEffect("PowerAttackLoop", true);
            }
        }

        private void RemoveTornadoFromCheckList(CCNode sender)
        {
            CNItemSpriteBase tornado = (CNItemSpriteBase)sender;
            MyDaikiTornados.Remove(tornado);
            DecreaseSpecialAttackCount();

            // Unschedules only when the last tornado has left, so overlapping tornadoes share one
            // running check.
            if (MyDaikiTornados.Count == 0)
            {
                Unschedule(CheckTornadoCollisions);
            }

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect((int)tornado.UserData);
            }
        }

        // Tarou Dragon Flame
        private void CreateTarouDragonAnimation(int attackNo, CCFastRandom random, CNEnemySpriteBase enemy = null)
        {
            // The first dragon of a burst pauses level scrolling, and the last flame impact
            // resumes it. The dragon slides in from a screen edge, then a flame walks in steps
            // from its mouth to the target. The random source is passed in rather than created
            // here.
            if (MyDragonFlameStates.Count == 0)
            {
                LevelLayer.PauseScroll = true;
            }

            CCRect visibleScreenRect = LevelLayer.GetVisibleScreenRect();
            CNItemSpriteBase tarouDragonSpecial = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Tarou_DragonSpecial_0.png"), LevelLayer);
            // An int.MaxValue z-order puts the dragon above every depth-sorted play-area sprite.
            LevelLayer.PlayAreaLayer.AddChild(tarouDragonSpecial, int.MaxValue);

            CCSprite tarouDragonSpecialShadow = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Tarou_DragonSpecial_Shadow.png"));
            LevelLayer.GroundLayer.AddChild(tarouDragonSpecialShadow, int.MaxValue);

            bool rightSide = true;
            float y = visibleScreenRect.MidY;

            CCPoint enemyPosition = CCPoint.Zero;

            if (enemy != null)
            {
                // rightSide true means the dragon enters from the left edge, so a target in the
                // left half of the screen is approached from that near edge.
                rightSide = enemy.RealPosition.X < visibleScreenRect.MidX;
                enemyPosition = enemy.RealPosition;
            }
            else
            {
                // Without a target, even attack numbers come from the left and odd ones from the
                // right. Each aims at a random X within half the game-area width of its own edge.
                // The target Y works out to MinY minus the dragon's height plus a random value
                // below the visible height.
                rightSide = (attackNo % 2 == 0);
                enemyPosition = new CCPoint(rightSide ? random.Next((int)General.GameAreaSize.Width / 2) + visibleScreenRect.MinX : visibleScreenRect.MaxX - random.Next((int)General.GameAreaSize.Width / 2), visibleScreenRect.MinY + tarouDragonSpecial.ContentSize.Height + random.Next((int)visibleScreenRect.Size.Height) - tarouDragonSpecial.ContentSize.Height * 2);
            }

            // The dragon's Y is jittered around the target's Y, since random.Next(4S) - 2S gives
            // -2S up to 2S - 1. It is then clamped so the whole sprite fits vertically on screen.
            y = enemyPosition.Y + random.Next((int)General.SizeConstant * 4) - General.SizeConstant * 2;

            if (y + tarouDragonSpecial.ContentSize.Height > visibleScreenRect.MaxY)
            {
                y = visibleScreenRect.MaxY - tarouDragonSpecial.ContentSize.Height;
            }
            else if (y < visibleScreenRect.MinY)
            {
                y = visibleScreenRect.MinY;
            }

            // Anchoring on the edge-facing side places the sprite just outside the visible
            // rectangle, and the 0.5 s move by its width brings it fully into view. The right-edge
            // version is mirrored with FlipX.
            if (rightSide)
            {
                tarouDragonSpecial.AnchorPoint = new CCPoint(1, 0);
            }
            else
            {
                tarouDragonSpecial.AnchorPoint = new CCPoint(0, 0);
                tarouDragonSpecial.FlipX = true;
            }

            // The shadow copies the anchor, flip and position, so it tracks the dragon on the
            // ground layer.
            tarouDragonSpecialShadow.AnchorPoint = tarouDragonSpecial.AnchorPoint;
            tarouDragonSpecialShadow.FlipX = tarouDragonSpecial.FlipX;

            tarouDragonSpecial.Position = new CCPoint(rightSide ? visibleScreenRect.MinX : visibleScreenRect.MaxX, y);
            tarouDragonSpecialShadow.Position = tarouDragonSpecial.Position;

            CNEaseSineOut tarouDragonMoveOut = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(tarouDragonSpecial.ContentSize.Width * (rightSide ? 1 : -1), 0)));
            CNPlaySound tarouDragonCallPlaySound = new CNPlaySound("TarouDragonFlame", Settings.PlaySound, 0.5f);
            CCCallFuncND tarouDragonCallPrepareNext = new CCCallFuncND(PrepareNextDragonFlameAnimation, attackNo);
            CCDelayTime tarouDragonDelay = new CCDelayTime(1.5f);
            CNEaseSineIn tarouDragonMoveIn = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(tarouDragonSpecial.ContentSize.Width * (rightSide ? -1 : 1), 0)));
            CCRemoveSelf tarouDragonSpecialRemove = new CCRemoveSelf();
            // The flame chain starts through PrepareNextDragonFlameAnimation as soon as the
            // slide-in ends. The dragon then holds for 1.5 s, slides back out and removes itself,
            // 2.5 s in all.
            CCSequence tarouDragonSpecialSequence = new CCSequence(tarouDragonMoveOut, tarouDragonCallPlaySound, tarouDragonCallPrepareNext, tarouDragonDelay, tarouDragonMoveIn, tarouDragonSpecialRemove);
            tarouDragonSpecial.RunAction(tarouDragonSpecialSequence);

            CNEaseSineOut tarouDragonShadowMoveOut = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(tarouDragonSpecialShadow.ContentSize.Width * (rightSide ? 1 : -1), 0)));
            CCDelayTime tarouDragonShadowDelay = new CCDelayTime(1f);
            CNEaseSineIn tarouDragonShadowMoveIn = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(tarouDragonSpecialShadow.ContentSize.Width * (rightSide ? -1 : 1), 0)));
            CCRemoveSelf tarouDragonSpecialShadowRemove = new CCRemoveSelf();
            // The shadow holds only 1 s, so it slides away half a second before the dragon (2.0 s
            // against 2.5 s).
            CCSequence tarouDragonSpecialShadowSequence = new CCSequence(tarouDragonShadowMoveOut, tarouDragonShadowDelay, tarouDragonShadowMoveIn, tarouDragonSpecialShadowRemove);
            tarouDragonSpecialShadow.RunAction(tarouDragonSpecialShadowSequence);

            DragonFlameState dragonFlameState = new DragonFlameState();
            // The flame starts 8 points back from the dragon's leading edge after its slide, and
            // 25 points up. From the left edge that is x = MinX + width - 8.
            dragonFlameState.StartPoint = tarouDragonSpecial.Position + new CCPoint((tarouDragonSpecial.ContentSize.Width - 8) * (rightSide ? 1 : -1), 25);
            dragonFlameState.CurrentPoint = dragonFlameState.StartPoint;
            dragonFlameState.EndPoint = enemyPosition;
            dragonFlameState.DestinationLength = (dragonFlameState.EndPoint - dragonFlameState.StartPoint).Length;
            dragonFlameState.Direction = (dragonFlameState.EndPoint - dragonFlameState.StartPoint) / dragonFlameState.DestinationLength;
            // The state is stored after the actions are queued, which works because the callback
            // that reads it fires only after the 0.5 s slide. Add throws on a duplicate attackNo.
            MyDragonFlameStates.Add(attackNo, dragonFlameState);
        }

        /// <summary>
        /// Moves the flame SizeConstant/4 toward EndPoint per call. Within SizeConstant/2 of the
        /// end it finishes with an impact; otherwise it draws a trail puff and books the next step
        /// 0.0125 s later. The window is twice the step, so the straight walk cannot pass it. With
        /// SizeConstant 64 and a 400-point path, it takes 24 steps of 16 points.
        /// </summary>
        private void CreateNextDragonFlameAnimation(int attackNo)
        {
            DragonFlameState dragonFlameState = MyDragonFlameStates[attackNo];
            CCPoint nextPoint = dragonFlameState.CurrentPoint + dragonFlameState.Direction * (General.SizeConstant / 4);

            if (CCPoint.Distance(nextPoint, dragonFlameState.EndPoint) < General.SizeConstant / 2)
            {
                MyDragonFlameStates.Remove(attackNo);
                DecreaseSpecialAttackCount();
                CNItemSpriteBase tarouDragonImpact = new CNItemSpriteBase(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DragonFire_Impact_Appear_0.png"), LevelLayer);
                tarouDragonImpact.AnchorPoint = new CCPoint(0.5f, 0);
                tarouDragonImpact.Position = dragonFlameState.EndPoint;
                LevelLayer.PlayAreaLayer.AddChild(tarouDragonImpact, int.MaxValue);

                CCAnimate tarouDragonImpactAnimAppear = CreateAnimation("DragonFire_Impact_Appear", 0.1f, 0, 2);
                CCCallFuncN tarouDragonImpactCallCheckEnemyCollision = new CCCallFuncN(CheckDragonFlameEnemyCollision);

                CCAnimate tarouDragonImpactAnim1 = CreateAnimation("DragonFire_Impact_Loop", 0.1f, 0, 5);
                // A copy gives each loop in the sequence its own action instance; with Anim1, the
                // loop plays twice between the hit test and the disappear frames.
                CCAnimate tarouDragonImpactAnim2 = (CCAnimate)tarouDragonImpactAnim1.Copy();
                CCAnimate tarouDragonImpactAnim3 = CreateAnimation("DragonFire_Impact_Disappear", 0.1f, 0, 5);

                CCRemoveSelf tarouDragonImpactRemove = new CCRemoveSelf();

                CCSequence tarouDragonImpactSequence = new CCSequence(tarouDragonImpactAnimAppear, tarouDragonImpactCallCheckEnemyCollision, tarouDragonImpactAnim2, tarouDragonImpactAnim1, tarouDragonImpactAnim3, tarouDragonImpactRemove);
                tarouDragonImpact.RunAction(tarouDragonImpactSequence);

                // Only the last flame to land resumes scrolling.
                if (MyDragonFlameStates.Count == 0)
                {
                    LevelLayer.PauseScroll = false;
                }
            }
            else
            {
                // The share of the path still to go picks the trail suffix: above 0.75 gives "1",
                // and 0.25 or less gives "4", so the suffix rises as the flame nears the target.
                // On a 400-point path, a puff 350 from the end (0.875) uses 1 and one 60 from the
                // end (0.15) uses 4.
                float currentLengthRatio = (nextPoint - dragonFlameState.EndPoint).Length / dragonFlameState.DestinationLength;
                string sizeStr = "4";

                if (currentLengthRatio > 0.25 && currentLengthRatio <= 0.50)
                {
                    sizeStr = "3";
                }
                else if (currentLengthRatio > 0.50 && currentLengthRatio <= 0.75)
                {
                    sizeStr = "2";
                }
                else if (currentLengthRatio > 0.75)
                {
                    sizeStr = "1";
                }

                CCSprite tarouDragonTrail = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DragonFire_Trail_Size" + sizeStr + "_0.png"));
                tarouDragonTrail.AnchorPoint = new CCPoint(0.5f, 0);
                tarouDragonTrail.Position = nextPoint;
                LevelLayer.PlayAreaLayer.AddChild(tarouDragonTrail, int.MaxValue);

                CCAnimate tarouDragonTrailAnim = CreateAnimation("DragonFire_Trail_Size" + sizeStr, 0.1f, 0, 3);
                CCRemoveSelf tarouDragonTrailRemove = new CCRemoveSelf();

                // Each puff plays its loop four times, using its own action copies, then removes
                // itself.
                CCSequence tarouDragonTrailSequence = new CCSequence((CCAnimate)tarouDragonTrailAnim.Copy(), (CCAnimate)tarouDragonTrailAnim.Copy(), (CCAnimate)tarouDragonTrailAnim.Copy(), tarouDragonTrailAnim, tarouDragonTrailRemove);
                tarouDragonTrail.RunAction(tarouDragonTrailSequence);

                // A second action on the same puff books the next step, so the chain continues
                // while the puff is still animating.
                CCDelayTime delay = new CCDelayTime(0.0125f);
                CCCallFuncND tarouDragonBallCallPrepareNext = new CCCallFuncND(PrepareNextDragonFlameAnimation, attackNo);
                CCSequence tarouDragonSequence = new CCSequence(delay, tarouDragonBallCallPrepareNext);
                tarouDragonTrail.RunAction(tarouDragonSequence);

                dragonFlameState.CurrentPoint = nextPoint;
            }
        }

        /// <summary>
        /// Unboxes the attack number passed through CCCallFuncND.
        /// </summary>
        private void PrepareNextDragonFlameAnimation(CCNode sender, object data)
        {
            CreateNextDragonFlameAnimation((int)data);
        }

        /// <summary>
        /// The hit box spans the impact sprite's full width and is 48 points tall, reaching 24
        /// below and 24 above its base.
        /// </summary>
        private void CheckDragonFlameEnemyCollision(CCNode sender)
        {
            CNItemSpriteBase tarouDragonImpact = (CNItemSpriteBase)sender;
            CCRect hitRectangle = new CCRect(tarouDragonImpact.PositionX - tarouDragonImpact.AnchorPoint.X * tarouDragonImpact.ContentSize.Width, tarouDragonImpact.PositionY - 24, tarouDragonImpact.ContentSize.Width, 48);
            CheckSpecialAttackItemEnemyCollision(tarouDragonImpact, hitRectangle);
        }

        /// <summary>
        /// Each finished effect lowers MySpecialAttackLevel by one and refreshes the meter. At zero
        /// it returns without change, so extra calls cannot go negative. Reaching zero marks the
        /// special attack as no longer running.
        /// </summary>
        private void DecreaseSpecialAttackCount()
        {
            if (MySpecialAttackLevel == 0)
            {
                return;
            }

            MySpecialAttackLevel--;
            UpdateSpecialAttackMeter();

            if (MySpecialAttackLevel == 0)
            {
                MySpecialAttackRunning = false;
            }
        }

        private void EndSpecialEffectAnimation()
        {
            IdlePlayer(ItemDirections.None);
        }

        // Check Special Attack Enemy Collision
        private void CheckSpecialAttackItemEnemyCollision(CNItemSpriteBase itemSprite, CCRect hitRectangle)
        {
            // Only the locally controlled player decides hits; remote copies of this player do not
            // test hits here.
            if (PlayerManager != PlayerManagers.Local)
            {
                return;
            }

            foreach (AIBase ai in AI.Members)
            {
                if (ai is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase enemy in ((EnemyAIBase)ai).Members)
                    {
                        // An enemy is skipped if this item already hit it, if it is paused or
                        // dying, or if its RealPosition lies outside the hit box. Only that single
                        // point of the enemy is tested.
                        if (!itemSprite.HitItems.Contains(enemy) && !enemy.Paused && enemy.CurrentAction != EnemyActions.Death && hitRectangle.ContainsPoint(enemy.RealPosition))
                        {
                            // Damage is the attack power scaled by 0.75 plus 0.05 per Special
                            // ability point, truncated to int; power 100 with ability 3 gives 100
                            // x 0.90 = 90.
                            int hitEnergy = (int)(MySpecialAttackPower * (0.75f + (MyPlayerAbilities[PlayerAbilities.Special] * 0.05f)));
                            ProcessSpecialAttackItemEnemyCollision(itemSprite, enemy, hitEnergy);

                            // Outside local play, each hit is sent with the enemy id, the item's
                            // position and the damage.
                            if (!Settings.IsLocalPlay())
                            {
                                MyMPData.Add(ByteKeys.EnemyId, enemy.ItemId);
                                MyMPData.Add(ByteKeys.TargetPositionX, itemSprite.RealPosition.X);
                                MyMPData.Add(ByteKeys.TargetPositionY, itemSprite.RealPosition.Y);
                                MyMPData.Add(ByteKeys.AttackEnergy, hitEnergy);
                                SendMultiPlayerData(NetworkMessages.MultiPlayerSpecialAttackEnemyCollision);
                            }
                        }
                    }
                }
            }
        }

        private void ProcessSpecialAttackItemEnemyCollision(CNItemSpriteBase itemSprite, CNEnemySpriteBase enemy, int hitEnergy)
        {
            // The item's Direction is set from the enemy's offset before the enemy reacts. The
            // enemy is then added to HitItems, so the same item cannot hit it again.
            itemSprite.Direction = GetDirectionFromRatio(enemy.Position - itemSprite.RealPosition);
            EnemyActions enemyAction = enemy.CheckPlayerHit(itemSprite);
            enemy.AnimatePlayerHit(itemSprite, hitEnergy);
            itemSprite.HitItems.Add(enemy);
            // The hit effect sits midway between the item and the enemy's collision centre, with
            // the averaged z-order; a blocked hit uses scale 0.5 and never bleeds.
            CreateAttackHitAnimation((itemSprite.Position + enemy.Collision.Center) / 2, (ZOrder + enemy.ZOrder) / 2, enemy.CurrentAngle, (enemyAction == EnemyActions.Block) ? 0.5f : 1, (enemyAction != EnemyActions.Block) && enemy.CanBleed());

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
            }

            if (enemyAction == EnemyActions.Hit)
            {
                // Score is given only for a clean hit, and never in a campaign with LevelNo 0 or
                // below. It is 300 minus 50 per difficulty ratio, truncated, so ratio 1 gives 250
                // and ratio 1.5 gives 225.
                if (!Settings.IsCampaignPlay() || (Settings.IsCampaignPlay() && Settings.LevelNo > 0))
                {
                    AddScore(300 - (int)(Settings.DifficultyRatio * 50), true);
                    UpdateScoreLabel();
                }
            }
        }

        /// <summary>
        /// Runs once per update over the thrown items. It re-sorts each item's depth and drops
        /// items that leave the visible screen. It lets the local player test them against enemies
        /// and then against level borders, and it stretches or cuts the rope of items that have
        /// one.
        /// </summary>
        public override void UpdateThrownItems()
        {
            CCRect visibleScreenRect = LevelLayer.GetVisibleScreenRect();

            for (int i = 0; i < ThrownItems.Count; i++)
            {
                bool remove = false;
                CNThrowItem thrownItem = ThrownItems[i];
                // Depth follows Y on every update because the item moves.
                thrownItem.Parent.ReorderChild(thrownItem, General.ZOrderStart - (int)thrownItem.PositionY);

                if (!visibleScreenRect.ContainsPoint(thrownItem.Position))
                {
                    remove = true;
                }
                else if (PlayerManager == PlayerManagers.Local)
                {
                    foreach (AIBase ai in AI.Members)
                    {
                        bool hitAnEnemy = false;

                        if (ai is EnemyAIBase)
                        {
                            foreach (CNEnemySpriteBase enemy in ((EnemyAIBase)ai).Members)
                            {
                                // The first enemy hit ends both loops, so one item damages at most
                                // one enemy. Damage is MyHitEnergy - 10 + Strength; for example,
                                // 30 - 10 + 2 gives 22.
                                if (GetEnemyThrownItemCanHitState(enemy) && CheckShapeCollision(thrownItem.Position, enemy.Position, thrownItem.Collision, enemy.Collision, thrownItem.FlipX, enemy.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey(thrownItem.ShapeName), enemy.GetBodyPolygons()))
                                {
                                    EnemyActions enemyAction = enemy.CheckThrownItemHit();
                                    ProcessThrownItemUpdate(enemy, enemyAction, thrownItem, MyHitEnergy - 10 + MyPlayerAbilities[PlayerAbilities.Strength]);
                                    remove = true;
                                    hitAnEnemy = true;
                                    break;
                                }
                            }
                        }

                        if (hitAnEnemy)
                        {
                            break;
                        }
                    }
                }

                if (!remove)
                {
                    remove = LevelLayer.CheckBorderCollision(thrownItem.Position - thrownItem.AnchorDiff).Collided;

                    if (remove)
                    {
                        // Turns the throw direction into a rotation for the hit effect: (1,0)
                        // gives -90 degrees and (0,1) gives -180.
                        float createAttackHitRotationAngle = -1 * CCMathHelper.ToDegrees((float)Math.Atan2(thrownItem.ThrowDirection.Y, thrownItem.ThrowDirection.X)) - 90;
                        CreateAttackHitAnimation(thrownItem.Position, thrownItem.ZOrder, createAttackHitRotationAngle, 0.5f, false);
                    }
                }

                if (remove)
                {
                    ProcessThrownItemRemoval(thrownItem);
                    // Steps i back so the loop revisits the same index, which keeps the next item
                    // from being skipped if removal takes this one out of ThrownItems.
                    i--;

                }
                else if (thrownItem.HasRope)
                {
                    float ropeChainLength = (thrownItem.Position - thrownItem.StartPosition).Length;

                    // The rope is cut when the player stops throwing or the item is more than 3
                    // SizeConstant from its start, and MySkipNextThrow is then set.
                    if (CurrentPlayerAction != PlayerActions.Throw || ropeChainLength > (General.SizeConstant) * 3)
                    {
                        RemoveThrownItemRope(thrownItem);
                        MySkipNextThrow = true;
                    }
                    else
                    {
                        // Otherwise the rope is scaled along X by the current distance from
                        // StartPosition.
                        thrownItem.Rope.ScaleX = ropeChainLength;
                    }
                }
            }
        }
    }
}
