/*
 * Runs the scripted scenery and cutscene sequences of the sea, palace and final levels inside the
 * level layer. Nearly every step is timed by a Cocos2D sequence of a CCDelayTime followed by a
 * CCCallFunc on PGamePlayLayer or on this node, so one method starts the next after a delay. The
 * distant ships and the sea waves reschedule themselves and run as endless loops. The boss entries
 * share one pattern: pause players and scrolling, find the boss sprite by scanning AI.Members, pan
 * the camera, queue string commands on the sprite, then pan back to ScrollPosition and resume. The
 * final ending chains three timed parts, then polls every frame before it scrolls down and raises
 * LevelCompleted.
 */
using CocosDenshion;
using Cocos2D;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyteVik
{
    public partial class CNLevel : CCLayerColor
    {
        #region DistantSea + DistantShip Animation

        private void StartSeaParallaxAnimation(float speedRatio)
        {
            CNLevelLayer aLayer = GetLevelLayerWithName("Sea");
            // The scroller's start value undoes the layer's scale on its x offset: PositionX -240
            // at Scale 2 gives 120.
            MySeaScroller = new CNParallaxScroller(aLayer, -aLayer.PositionX / aLayer.Scale, 120, 4);

            // Rows are added from SeaParallax3 down to SeaParallax0, and each row gets a larger
            // distance. With speedRatio 1 the distances are 15, 22.5, 30 and 37.5.
            List<CNSprite> aSprites = new List<CNSprite>();
            aSprites.Add(TaggedItems[ItemTags.SeaParallax3]);
            aSprites.Add(TaggedItems[ItemTags.SeaParallax2]);
            aSprites.Add(TaggedItems[ItemTags.SeaParallax1]);
            aSprites.Add(TaggedItems[ItemTags.SeaParallax0]);

            float aDistance = 15 * speedRatio;
            for (int i = 0; i < aSprites.Count; i++)
            {
                CNSprite aSprite = aSprites[i];

                // Each row takes the sprite's frame key and its y truncated to an int. The last
                // three arguments are the same constants for every row.
                MySeaScroller.AddParallaxRow(
                    aSprite.DisplayFrame.FrameKey, (int)aSprite.PositionY,
                    aDistance, 1.0f, 0, 255);

                aDistance += 7.5f * speedRatio;
            }

            // The four sprites are removed with cleanup only after their frame and y have been
            // copied into the scroller, so the static copies no longer sit in the Sea layer.
            for (int i = 0; i < aSprites.Count; i++)
                aLayer.RemoveChild(aSprites[i], true);
            aSprites.Clear();
        }

        /// <summary>
        /// Waits 10 to 25 seconds, then spawns a ship. ShowDistantShipAnimation calls this method
        /// again at its end, which makes the spawning an endless loop running on PGamePlayLayer.
        /// </summary>
        private void CreateNextDistantShipAnimation()
        {
            CCDelayTime cADelay = new CCDelayTime(10 + (float)MyRandom.NextDouble() * 15);
            CCCallFunc cACall = new CCCallFunc(ShowDistantShipAnimation);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }

        private void ShowDistantShipAnimation()
        {
            // Sprite
            CNSprite aSprite1 = TaggedItems[ItemTags.SeaWave];

            // The ship starts half the wave sprite's width to the right of the wave's x and 16 to
            // 35 units below its y, because Next(20) returns 0 to 19. It is added to the wave's
            // parent with z int.MaxValue so it draws above its siblings.
            CCSprite aSprite2 = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DistantEnemyShip_0.png"));
            aSprite2.AnchorPoint = CCPoint.Zero;
            aSprite2.Position = new CCPoint(
                aSprite1.PositionX + aSprite1.ContentSize.Width / 2, 
                aSprite1.PositionY - 16 - MyRandom.Next(20));
            aSprite1.Parent.AddChild(aSprite2, int.MaxValue);

            // The ship crosses leftward by the wave width plus its own width over 35 to 45
            // seconds, then removes itself. For example, a wave 480 wide and a ship 60 wide give a
            // move of -540 in x.
            CCMoveBy cAMove = new CCMoveBy(35 + (float)MyRandom.NextDouble() * 10, 
                new CCPoint(
                    -aSprite1.ContentSize.Width - aSprite2.ContentSize.Width, 
                    0));
            CCRemoveSelf cARemove = new CCRemoveSelf();

            aSprite2.RunAction(new CCSequence(cAMove, cARemove));

            // Swing
            CNEaseSineOut cASineOut = new CNEaseSineOut(new CCMoveBy(2, new CCPoint(0, 3)));
            CCDelayTime cADelay = new CCDelayTime(5 + (float)MyRandom.NextDouble() * 5);
            CNEaseSineIn cASineIn = new CNEaseSineIn(new CCMoveBy(2, new CCPoint(0, -3)));
            CNEaseSineOut cASineOut2 = new CNEaseSineOut(new CCMoveBy(2, new CCPoint(0, -3)));
            CCDelayTime cADelay2 = new CCDelayTime(5 + (float)MyRandom.NextDouble() * 5);
            CNEaseSineIn cASineIn2 = new CNEaseSineIn(new CCMoveBy(2, new CCPoint(0, 3)));
            // The ship rises 3, waits, sinks 3 back to its base, sinks 3 more, waits, then rises
            // 3. Each cycle therefore nets zero, and the ship bobs within plus or minus 3 of its
            // path without drifting.
            CCSequence cASequence = new CCSequence(cASineOut, cADelay, cASineIn, cASineOut2, cADelay2, cASineIn2);
            aSprite2.RunAction(new CCRepeatForever(cASequence));

            // Animation
            CCRepeatForever cARepeat = new CCRepeatForever(General.CreateAnimation("DistantEnemyShip", 0.5f, 0, 1));
            // Tag 99 lets RunOctopusShipAttackAnimation stop only this frame loop, while the
            // crossing and the swing keep running.
            cARepeat.Tag = 99;
            aSprite2.RunAction(cARepeat);

            // Octopus Attack
            if (MyOctopusShipAttack == true && MyRandom.Next(100) > 60)
            {
                CCDelayTime cADelay3 = new CCDelayTime(10 + (float)MyRandom.NextDouble() * 15);
                CCCallFuncN cACall2 = new CCCallFuncN(RunOctopusShipAttackAnimation);
                aSprite2.RunAction(new CCSequence(cADelay3, cACall2));
            }

            // Rescheduling does not wait for this ship to finish. The 10 to 25 second interval is
            // shorter than the 35 to 45 second crossing, so several ships can be on their way at
            // once.
            CreateNextDistantShipAnimation();
        }
        /// <summary>
        /// CCCallFuncN passes the ship sprite as sender. The tagged idle loop is stopped so it
        /// cannot overwrite the attack frames, then the attack plays once and the sprite removes
        /// itself.
        /// </summary>
        private void RunOctopusShipAttackAnimation(CCNode sender)
        {
            CCSprite aSprite = (CCSprite)sender;
            aSprite.StopActionByTag(99);

            CCAnimate cAAnimate = General.CreateAnimation("DistantOctopus_Attack", 0.15f, 0, 19);
            CCRemoveSelf cARemove = new CCRemoveSelf();
            aSprite.RunAction(new CCSequence(cAAnimate, cARemove));
        }

        #endregion

        #region SeaWaves Animation

        /// <summary>
        /// Bobs a layer forever. Both moves use -PositionY as read at the moment of the call. From
        /// y 4, the layer eases to 0 and then to -4; the next call reads -4 and moves back to 4, so
        /// the layer swings between +y and -y. A layer at y 0 never moves, but the loop keeps
        /// rescheduling. Each half-move lasts 1 to 3 seconds, followed by a pause of 0 to 2
        /// seconds.
        /// </summary>
        private void RunNextShipSwingAction(CCNode sender)
        {
            CNLevelLayer aLayer = (CNLevelLayer)sender;

            // Movement
            float aDuration = 1.0f + (float)MyRandom.NextDouble() * 2.0f;

            CNEaseSineIn cASineIn = new CNEaseSineIn(new CCMoveBy(aDuration, new CCPoint(0, -aLayer.PositionY)));
            CNEaseSineOut cASineOut = new CNEaseSineOut(new CCMoveBy(aDuration, new CCPoint(0, -aLayer.PositionY)));
            CCDelayTime cADelay = new CCDelayTime((float)MyRandom.NextDouble() * 2);
            CCCallFuncN cACall = new CCCallFuncN(RunNextShipSwingAction);

            CCSequence aSequence = new CCSequence(cASineIn, cASineOut, cADelay, cACall);
            aLayer.RunAction(aSequence);
        }

        /// <summary>
        /// Each step along MySeaWaveStartX to MySeaWaveEndX spawns two sprays. One sits at the
        /// bottom of the visible screen in the foreground layer, the other 10 below the top in the
        /// background layer. MySeaWaveWidth must be positive, or the loop never reaches the end x.
        /// </summary>
        private void CreateNextSeaWaves()
        {
            // Waves
            CCRect aRect = GetVisibleScreenRect();
            float aDelay = 1.0f + (float)MyRandom.NextDouble() * 9.0f;

            CNLevelLayer aBackgroundLayer = GetLevelLayerWithName("Background");
            CNLevelLayer aForegroundLayer = GetLevelLayerWithName("Foreground");

            for (float aPositionX = MySeaWaveStartX; aPositionX < MySeaWaveEndX; aPositionX += MySeaWaveWidth)
            {
                // Each spray is lowered by a random 0 to one eighth of the wave width; a width of
                // 160 gives 0 to 20. Each spray also gets its own start delay of 0 to 1 second.
                float aRandomWidth = (float)MyRandom.NextDouble() * MySeaWaveWidth / 8;
                CCSprite aWaves1 = CreateSeaWaveSprite((float)MyRandom.NextDouble(), new CCPoint(aPositionX, aRect.MinY - aRandomWidth));
                aForegroundLayer.AddChild(aWaves1);

                aRandomWidth = (float)MyRandom.NextDouble() * MySeaWaveWidth / 8;
                CCSprite aWaves2 = CreateSeaWaveSprite((float)MyRandom.NextDouble(), new CCPoint(aPositionX, aRect.MaxY - 10 - aRandomWidth));
                // A top-centre anchor makes the upper spray hang down from its position instead of
                // rising above the screen edge.
                aWaves2.AnchorPoint = new CCPoint(0.5f, 1.0f);
                aBackgroundLayer.AddChild(aWaves2);
            }

            // Loop
            CCDelayTime cADelay2 = new CCDelayTime(1 + aDelay);
            CCCallFunc cACall2 = new CCCallFunc(CreateNextSeaWaves);
            PGamePlayLayer.RunAction(new CCSequence(cADelay2, cACall2));
        }

        /// <summary>
        /// The sprite's whole life is queued here: it stays hidden for the delay, shows, plays
        /// OceanSpray once and removes itself. The caller only has to add it to a layer.
        /// </summary>
        private CCSprite CreateSeaWaveSprite(float delay, CCPoint position)
        {
            CCSprite aSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OceanSpray_0.png"));
            aSprite.AnchorPoint = new CCPoint(0.5f, 0);
            aSprite.Position = position;
            aSprite.Visible = false;

            CCDelayTime cADelay = new CCDelayTime(delay);
            CCShow cAShow = new CCShow();
            CCAnimate cAAnimate = General.CreateAnimation("OceanSpray", 0.1f, 0, 9);
            CCRemoveSelf cARemove = new CCRemoveSelf();
            aSprite.RunAction(new CCSequence(cADelay, cAShow, cAAnimate, cARemove));

            return aSprite;
        }

        #endregion

        #region Level5 + Level6 + Level7 End Boss Entry

        /// <summary>
        /// The camera pans for 1 second to centre the captain, and EndLevel5EndBossEntry runs 1
        /// second before the captain's entry animation ends. For a 4 second entry, the end is
        /// called at 3 s, the pan back runs from 3 to 4 s, and the level resumes at 4 s, just as
        /// the entry finishes.
        /// </summary>
        private void RunLevel5EndBossEntry()
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;

            // Fade Music to Background
            if (Settings.PlayMusic == true)
            {
                CNFadeMusic cAFade = new CNFadeMusic(0, true, 0.05f);
                PGamePlayLayer.RunAction(cAFade);
            }

            // Captain Animation
            CNCaptainSprite aCaptain = null;
            // The type must match CaptainAI exactly; subclasses do not count. The first member of
            // the first match is used. If no such AI exists, aCaptain stays null and the next line
            // throws a NullReferenceException.
            foreach (AIBase aItem in AI.Members)
            {
                if (aItem.GetType() == typeof(CaptainAI))
                {
                    aCaptain = (CNCaptainSprite)aItem.Members[0];
                    break;
                }
            }

            aCaptain.Paused = true;
            GetVisibleScreenRect();
            // Negating the world position and adding half the game area gives the scroll offset
            // that puts the captain in the centre. A captain at (1000, 300) in a 480 by 320 area
            // gives (-760, -140).
            MoveScreenToEventPoint(-aCaptain.RealPosition + General.GameAreaSize / 2, 1.0f, 0, true);

            CCDelayTime cADelay = new CCDelayTime(aCaptain.RunEntryAnimation() - 1);
            CCCallFunc cACall = new CCCallFunc(EndLevel5EndBossEntry);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }
        private void EndLevel5EndBossEntry()
        {
            // PauseScroll is still set, so ScrollPosition is the offset the camera left at the
            // start of the event.
            MoveScreenToEventPoint(ScrollPosition, 1.0f, 0, true);

            CCDelayTime cADelay = new CCDelayTime(1);
            CCCallFunc cACall = new CCCallFunc(ResumeLevelAfterAnimation);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }

        /// <summary>
        /// Jumps the Ship layer left by distanceX, then eases it back to where it was. The prow
        /// wave loops while the ship moves. For example, distanceX 300 takes a layer at x 0 to
        /// -300, then eases it back to 0, after which the wave ending runs.
        /// </summary>
        private void CreateShipEntryAnimation(float distanceX, float duration)
        {
            CNLevelLayer aShipLayer = GetLevelLayerWithName("Ship");
            aShipLayer.PositionX -= distanceX;

            CNEaseSineOut cASineOut = new CNEaseSineOut(new CCMoveBy(duration, new CCPoint(distanceX, 0)));
            CCCallFunc cACall = new CCCallFunc(RunShipWaveEndingAnimation);
            aShipLayer.RunAction(new CCSequence(cASineOut, cACall));

            CNSprite aSprite = PTaggedItems[ItemTags.ShipWave];
            CCRepeatForever cARepeat = new CCRepeatForever(General.CreateAnimation("ShipWave_Prow_Loop", 0.35f, 0, 3));
            aSprite.RunAction(cARepeat);
        }
        /// <summary>
        /// StopAllActions ends the prow loop so the ending frames can play. The sprite is also
        /// dropped from PTaggedItems, so later lookups under ShipWave no longer reach it.
        /// </summary>
        private void RunShipWaveEndingAnimation()
        {
            CNSprite aSprite = PTaggedItems[ItemTags.ShipWave];
            PTaggedItems.Remove(ItemTags.ShipWave);

            aSprite.StopAllActions();

            CCAnimate cAAnimate = General.CreateAnimation("ShipWave_Prow_Ending", 0.35f, 0, 5);
            CCRemoveSelf cARemove = new CCRemoveSelf();
            aSprite.RunAction(new CCSequence(cAAnimate, cARemove));
        }

        /// <summary>
        /// Two sequences run on the Ship layer in parallel. One waits for delay and eases the ship
        /// right by distanceX. The other waits for delay plus shipWait and removes the soldiers,
        /// whatever the move's duration.
        /// </summary>
        private void CreateShipLeaveAnimation(float distanceX, float duration, float delay, float shipWait)
        {
            CNLevelLayer aShipLayer = GetLevelLayerWithName("Ship");
            CCDelayTime cADelay = new CCDelayTime(delay);
            CNEaseSineIn cASineIn = new CNEaseSineIn(new CCMoveBy(duration, new CCPoint(distanceX, 0)));
            aShipLayer.RunAction(new CCSequence(cADelay, cASineIn));

            cADelay = new CCDelayTime(delay + shipWait);
            CCCallFunc cACall = new CCCallFunc(FinishShipLeaveAnimation);
            aShipLayer.RunAction(new CCSequence(cADelay, cACall));

            CNSprite aSprite = PTaggedItems[ItemTags.ShipWave];

            cADelay = new CCDelayTime(delay);
            // A zero-length fade sets the wave sprite to full opacity at once, right before the
            // stern ending frames. The stern loop then repeats forever.
            CCFadeTo cAFade = new CCFadeTo(0, 255);
            CCAnimate cAAnimate = General.CreateAnimation("ShipWave_Stern_Ending", 0.35f, 0, 4);
            CCRepeatForever cARepeat = new CCRepeatForever(General.CreateAnimation("ShipWave_Stern_Loop", 0.35f, 0, 3));
            aSprite.RunAction(new CCSequence(cADelay, cAFade, cAAnimate, cARepeat));
        }
        /// <summary>
        /// Each soldier is taken out of the SoldierAI member list before it is removed from its
        /// parent with cleanup. Because index 0 is removed on every pass, the loop runs until the
        /// list is empty.
        /// </summary>
        private void FinishShipLeaveAnimation()
        {
            // Remove Samurai Soldiers after animation
            EnemyAIBase aAI = (EnemyAIBase)AI.GetAIFromType(typeof(SoldierAI));

            while (aAI.Members.Count > 0)
            {
                CNItemSpriteBase aItem = aAI.Members[0];

                aAI.Members.RemoveAt(0);
                aItem.RemoveFromParentAndCleanup(true);
            }
        }

        /// <summary>
        /// Follows the same pause and music pattern as the level 5 entry, but the camera centres on
        /// the next scroll point rather than on the boss. This requires an entry at
        /// CurrentScrollPointIndex + 1.
        /// </summary>
        private void RunLevel6EndBossEntry()
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;

            // Fade Music to Background
            if (Settings.PlayMusic == true)
            {
                CNFadeMusic cAFade = new CNFadeMusic(0, true, 0.05f);
                PGamePlayLayer.RunAction(cAFade);
            }

            // Mansion Samurai Animation
            CNMansionSamuraiSprite aSamurai = null;
            foreach (AIBase aItem in AI.Members)
            {
                if (aItem.GetType() == typeof(MansionSamuraiAI))
                {
                    aSamurai = (CNMansionSamuraiSprite)aItem.Members[0];
                    break;
                }
            }

            aSamurai.Paused = true;

            MoveScreenToEventPoint(-ScrollPoints[CurrentScrollPointIndex + 1].Position + General.GameAreaSize / 2, 1.0f, 0, true);

            aSamurai.StartPlayerStaring();
            // The commands are strings queued in order and started by ProcessCommands: a 2 second
            // delay, two walks to the left, then FightStart.
            aSamurai.Commands.Add(new CNCommand("Action", "Delay,2"));
            aSamurai.Commands.Add(new CNCommand("Action", "Walk,0.5,-25x0,True"));
            aSamurai.Commands.Add(new CNCommand("Action", "Walk,0.5,-50x0"));
            aSamurai.Commands.Add(new CNCommand("Action", "FightStart"));
            aSamurai.ProcessCommands();

            // The wait is 1.5 plus 200 divided by the samurai's MoveSpeed; a MoveSpeed of 100
            // gives 3.5 seconds.
            CCDelayTime cADelay = new CCDelayTime(1.5f + 100.0f / aSamurai.MoveSpeed * 2);
            CCCallFunc cACall = new CCCallFunc(EndLevel6EndBossEntry);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }
        private void EndLevel6EndBossEntry()
        {
            MoveScreenToEventPoint(ScrollPosition, 1.0f, 0, true);

            CCDelayTime cADelay = new CCDelayTime(1);
            CCCallFunc cACall = new CCCallFunc(ResumeAfterEndLevel6EndBossEntry);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }
        /// <summary>
        /// The samurai is looked up again because no reference was kept. Its staring stops before
        /// the level resumes.
        /// </summary>
        private void ResumeAfterEndLevel6EndBossEntry()
        {
            CNMansionSamuraiSprite aSamurai = null;
            foreach (AIBase aItem in AI.Members)
            {
                if (aItem.GetType() == typeof(MansionSamuraiAI))
                {
                    aSamurai = (CNMansionSamuraiSprite)aItem.Members[0];
                    break;
                }
            }

            aSamurai.StopPlayerStaring();
            ResumeLevelAfterAnimation();
        }

        /// <summary>
        /// The camera moves right by three SizeConstant units from the current scroll offset. The
        /// shinobi's door, walk and entry commands play within a fixed 3 seconds.
        /// </summary>
        private void RunLevel6MidBossEntry()
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;

            // Shinobi Animation
            CNShinobiSprite aShinobi = null;
            foreach (AIBase aItem in AI.Members)
            {
                if (aItem.GetType() == typeof(ShinobiAI))
                {
                    aShinobi = (CNShinobiSprite)aItem.Members[0];
                    break;
                }
            }

            aShinobi.Paused = true;
            GetVisibleScreenRect();

            MoveScreenToEventPoint(ScrollPosition +new CCPoint(General.SizeConstant * 3, 0),1.0f, 0, true);

            aShinobi.Commands.Add(new CNCommand("Action", "PlayerStaring,Start,50"));
            aShinobi.Commands.Add(new CNCommand("Action", "Door,Door2,Open,True,True"));
            aShinobi.Commands.Add(new CNCommand("Action", "Walk,0.5,0x-15,True"));
            aShinobi.Commands.Add(new CNCommand("Action", "Door,Door2,Close,True,False"));
            aShinobi.Commands.Add(new CNCommand("Action", "Walk,0.75,5x-10"));
            aShinobi.Commands.Add(new CNCommand("Action", "FirstEntry"));
            aShinobi.ProcessCommands();

            CCDelayTime cADelay = new CCDelayTime(3.0f);
            CCCallFunc cACall = new CCCallFunc(EndLevel6MidBossEntry);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));

            // Lower Music Volume
            if (Settings.PlayMusic == true)
            {
                // The volume is set to 0.25 here and set back to a fixed 0.50 in
                // EndLevel6MidBossEntry, whatever it was before.
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;
            }
        }
        private void EndLevel6MidBossEntry()
        {
            // Shinobi Animation
            CNShinobiSprite aShinobi = null;
            foreach (AIBase aItem in AI.Members)
            {
                if (aItem.GetType() == typeof(ShinobiAI))
                {
                    aShinobi = (CNShinobiSprite)aItem.Members[0];
                    break;
                }
            }

            aShinobi.StopPlayerStaring();

            // Unlike the end-boss paths, players and enemies are unpaused here before the 1 second
            // pan back. They can act while the camera returns.
            AI.PausePlayers(false, false);
            AI.PauseEnemies(false, false);

            MoveScreenToEventPoint(ScrollPosition, 1.0f, 0, true);

            CCDelayTime CADelay = new CCDelayTime(1);
            CCCallFunc cACall = new CCCallFunc(ResumeLevelAfterAnimation);
            PGamePlayLayer.RunAction(new CCSequence(CADelay, cACall));

            // Restore Music Volume
            if (Settings.PlayMusic == true)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.50f;
            }
        }

        private void CreatePlayersPalaceEntryAction(CNScrollPoint scrollPoint, CCPoint entryJumpDistance, CCPoint runDistance, CCPoint secondJumpDistance, float delay)
        {
            // The second jump's direction is kept and its length set to TumbleSpeed. With (30,
            // 40), whose length is 50, and a TumbleSpeed of 100, the result is (60, 80). A zero
            // vector would divide by zero.
            CCPoint aScaledSecondDistance = secondJumpDistance / secondJumpDistance.Length * CNPlayerSprite.TumbleSpeed;

            // Add Commands
            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite aPlayer = AI.Players[i];
                aPlayer.StopAllActions();
                aPlayer.ProcessCommands();

                aPlayer.Visible = true;
                aPlayer.IdlePlayer(ItemDirections.None);

                // Each player starts 0.5 seconds after the one before. The numbers are formatted
                // with the invariant culture so the command strings always use a dot as the
                // decimal separator.
                aPlayer.Commands.Add(new CNCommand("Action", "Delay," + (delay + 0.5f * i).ToString(CultureInfo.InvariantCulture)));
                aPlayer.Commands.Add(new CNCommand("Entry", "Jump," + entryJumpDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + entryJumpDistance.Y.ToString(CultureInfo.InvariantCulture)));
                aPlayer.Commands.Add(new CNCommand("Action", "Walk,1," + runDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + runDistance.Y.ToString(CultureInfo.InvariantCulture)));
                aPlayer.Commands.Add(new CNCommand("Entry", "Jump," + secondJumpDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + secondJumpDistance.Y.ToString(CultureInfo.InvariantCulture)));
                aPlayer.Commands.Add(new CNCommand("Action", "Tumble," + aScaledSecondDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + aScaledSecondDistance.Y.ToString(CultureInfo.InvariantCulture)));
                aPlayer.ProcessCommands();
            }

            // Change Z Order of Palace Wall in middle of tumbling
            CCDelayTime cADelay = new CCDelayTime(delay + (AI.Players.Count - 1) * 0.5f + 0.4f + runDistance.Length / CNPlayerSprite.MoveSpeed + 0.4f + aScaledSecondDistance.Length / CNPlayerSprite.TumbleSpeed);
            CCCallFunc cACall = new CCCallFunc(PalaceEntryChangeWallZOrder);

            // Finish Palace Entry
            CCCallFunc cACall2 = new CCCallFunc(EntryFinished);

            // Continue to Next ScrollPoint
            CCCallFuncND cBCall = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);

            // After the single delay, the wall reorder, EntryFinished and the next scroll point's
            // commands run back to back. scrollPoint is handed along as the call's data.
            CCSequence aSequence = new CCSequence(cADelay, cACall, cACall2, cBCall);
            RunAction(aSequence);
        }
        /// <summary>
        /// Once the anchor is at the bottom, the z order is ZOrderStart minus y, so a lower sprite
        /// gets a higher z and draws in front. ZOrderStart 1000 and y 200 give 800.
        /// </summary>
        private void PalaceEntryChangeWallZOrder()
        {
            CNSprite aSprite = PTaggedItems[ItemTags.PalaceWall];

            aSprite.AnchorPoint = new CCPoint(0.5f, 0);
            aSprite.PositionY -= aSprite.ContentSize.Height;

            aSprite.Parent.ReorderChild(aSprite, General.ZOrderStart - (int)aSprite.PositionY);
        }

        /// <summary>
        /// Every child must be a CNSprite, or the foreach cast throws. Each child gets its own
        /// random offset of 1 to 5 on each axis and a duration of 1 to 3 seconds.
        /// </summary>
        private void AnimatePalaceClouds(CNLevelLayer layer)
        {
            foreach (CNSprite aItem in layer.Children)
            {
                float aMaxX = 1 + (float)MyRandom.NextDouble() * 4;
                float aMaxY = 1 + (float)MyRandom.NextDouble() * 4;
                CCPoint aDistance = new CCPoint(aMaxX, aMaxY);

                float aDuration = 1.0f + (float)MyRandom.NextDouble() * 2;
                CNEaseSineOut cASineOut = new CNEaseSineOut(new CCMoveBy(aDuration, -aDistance / 2));
                CNEaseSineIn cASineIn = new CNEaseSineIn(new CCMoveBy(aDuration, aDistance / 2));
                CNEaseSineOut cASineOut2 = new CNEaseSineOut(new CCMoveBy(aDuration, aDistance / 2));
                CNEaseSineIn cASineIn2 = new CNEaseSineIn(new CCMoveBy(aDuration, -aDistance / 2));
                // The moves go -d/2, +d/2, +d/2, -d/2, which nets zero, so each cloud drifts
                // within half its offset of its start and never wanders away.
                CCRepeatForever cARepeat = new CCRepeatForever(new CCSequence(cASineOut, cASineIn, cASineOut2, cASineIn2));
                aItem.RunAction(cARepeat);
            }
        }

        #endregion

        #region Level7 End Boss Entry + Ending

        /// <summary>
        /// Hands the throne and area rectangles to the evil master and switches it to
        /// EnemyActions.Custom1. The first enemy wave is called here only when
        /// Settings.IsAIDecider() is true. No camera move or resume is scheduled.
        /// </summary>
        private void RunLevel7EndBossEntry(float thronePositionY, CCRect throneAreaRectangle, CCRect enemyJumpRectangle, CCRect lightningTrailRectangle)
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;

            // Evil Master
            CNEvilMasterSprite aMaster = null;
            foreach (AIBase aItem in AI.Members)
            {
                if (aItem.GetType() == typeof(EvilMasterAI))
                {
                    aMaster = (CNEvilMasterSprite)aItem.Members[0];
                    break;
                }
            }

            aMaster.ThronePositionY = thronePositionY;
            aMaster.ThroneAreaRectangle = throneAreaRectangle;
            aMaster.EnemyJumpRectangle = enemyJumpRectangle;
            aMaster.LightningTrailRectangle = lightningTrailRectangle;
            if (Settings.IsAIDecider() == true)
                aMaster.CallNextEnemyWave();

            aMaster.CurrentAction = EnemyActions.Custom1;
        }

        /// <summary>
        /// A light shake and a looping quiet rumble begin. The rumble's id is stored so part 2 can
        /// stop it.
        /// </summary>
        private void RunLevel7Ending()
        {
            // Make Players Sad
            AI.PausePlayers(true, false);
            PauseScroll = true;
            ShakeScreen(2.0f, 0.5f);

            if (Settings.PlaySound == true)
                MyPalaceMountainShakeSoundId = CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake", true, 0.5f);

            // Negating the scroll offset and adding half the game area gives the world point at
            // the centre of the view.
            CCPoint aPosition = -ScrollPosition + General.GameAreaSize / 2;
            foreach (CNPlayerSprite aItem in AI.Players)
            {
                // Dead players keep their facing; all the others turn toward the centre of the
                // view.
                if (aItem.CurrentPlayerAction != PlayerActions.Death)
                    aItem.SetDirection(aItem.GetDirectionFromRatio(aPosition - aItem.RealPosition, false));

                // Bubble
                if (MyRandom.Next(100) > 25)
                    aItem.ShowSpeechBubble(BubbleIcons.Question);
            }

            CCDelayTime cADelay = new CCDelayTime(2);
            CCCallFunc cACall = new CCCallFunc(RunLevel7EndingPart2);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }
        private void RunLevel7EndingPart2()
        {
            // Strong Earthquake
            if (Settings.PlaySound == true)
            {
                // The quiet rumble is replaced by a full-volume loop kept in MyLoopingSounds under
                // "MountainShake". The shake and the falling rocks start together, and part 3
                // follows 2 seconds later.
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyPalaceMountainShakeSoundId);
                MyLoopingSounds.Add("MountainShake", CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake", true, 1.0f));
            }
            ShakeScreen(10000, 1.0f);

            RunPalaceFallRockAnimation();

            CCDelayTime cADelay = new CCDelayTime(2);
            CCCallFunc cACall = new CCCallFunc(RunLevel7EndingPart3);
            PGamePlayLayer.RunAction(new CCSequence(cADelay, cACall));
        }
        private void RunLevel7EndingPart3()
        {
            // Walk players to the center and then down
            CCPoint aPosition = -ScrollPosition + General.GameAreaSize / 2;

            foreach (CNPlayerSprite aItem in AI.Players)
            {
                float aDistanceX = aPosition.X - aItem.RealPosition.X;
                // Players more than 25 from the centre stop up to 24 units short so they do not
                // stack exactly. A distance of 100 becomes 76 to 100, and -100 becomes -100 to
                // -76.
                if (Math.Abs(aDistanceX) > 25)
                    aDistanceX += MyRandom.Next(25) * (aDistanceX > 0 ? -1 : 1);

                aItem.Commands.Add(new CNCommand("Action", "Walk,1," + aDistanceX.ToString(CultureInfo.InvariantCulture) + "x0"));
                // The target y is the game area's height below the last scroll point, which takes
                // each player past the bottom of the final view.
                aItem.Commands.Add(new CNCommand("Action", "Walk,1,0x" + (ScrollPoints[ScrollPoints.Count - 1].Position.Y - General.GameAreaSize.Height - aItem.RealPosition.Y).ToString(CultureInfo.InvariantCulture)));
                aItem.ProcessCommands();
            }

            // Hide Palace Background
            GetLevelLayerWithName("Background").Visible = false;

            // Wait for players to walk down
            Schedule(WaitLevel7EndingForScrolling);
        }
        /// <summary>
        /// The threshold is a quarter of the game area's height above the bottom of the current
        /// view, in world y. Only players walking down are counted; if there are none, the minimum
        /// stays at float.MaxValue and polling goes on. Once the lowest of them reaches the
        /// threshold, the camera scrolls to the last scroll point.
        /// </summary>
        private void WaitLevel7EndingForScrolling(float time)
        {
            float aPositionY = -ScrollPosition.Y + General.GameAreaSize.Height / 4;

            // Wait for lowest player
            float aMinPositionY = float.MaxValue;
            foreach (CNPlayerSprite aItem in AI.Players)
            {
                if (aItem.Direction == ItemDirections.Down && aItem.CurrentPlayerAction == PlayerActions.Walk)
                {
                    if (aItem.RealPosition.Y < aMinPositionY)
                        aMinPositionY = aItem.RealPosition.Y;
                }
            }

            // Continue if player is not lower specific part
            if (aMinPositionY > aPositionY)
                return;

            // Do Next Stuffs
            Unschedule(WaitLevel7EndingForScrolling);

            // The scroll duration is the vertical distance left divided by the player walking
            // speed, so the camera keeps pace with the walkers. The ending is raised when that
            // same duration has passed.
            float aDuration = (-ScrollPoints[ScrollPoints.Count - 1].Position + General.GameAreaSize / 2 - ScrollPosition).Y / CNPlayerSprite.MoveSpeed;
            MoveScreenToEventPoint(-ScrollPoints[ScrollPoints.Count - 1].Position + General.GameAreaSize / 2, aDuration, 0, false);

            CCDelayTime cADelay = new CCDelayTime(aDuration);
            CCCallFunc cACall = new CCCallFunc(EndLevel7Ending);
            RunAction(new CCSequence(cADelay, cACall));
        }
        private void EndLevel7Ending()
        {
            // LevelCompleted is raised only after the final scroll has had its full duration.
            RaiseLevelEvent(LevelEventsMethods.LevelCompleted);
        }

        #endregion
    }
}
