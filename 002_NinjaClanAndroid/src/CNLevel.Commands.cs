/*
 * Runs the level's scripted commands and shows a blinking "go" marker toward the next direction of
 * travel, all on the shared CNLevel layer. UpdateGoMarker is driven by a frame delta: it counts
 * GoCounter down and, when it runs out, uses GetDirectionFromRatio to turn a direction vector into
 * one of eight screen-edge positions for MyGoSprite. ProcessLevelCommands empties a level-wide
 * command list, loading collision shapes and setting the air-effect state.
 * ProcessScrollPointCommands takes a scroll point's commands from the front, one at a time,
 * through ProcessSingleScrollPointCommand, and stops as soon as one reports that it blocks,
 * leaving the rest in scrollPoint.Commands. Every command is removed from its list before it runs,
 * so a command that throws while parsing is already gone and is not retried.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework;
using Android.Content;

namespace SyteVik
{
    #region CNLevel class
    /// <summary>
    /// A class to load a given game level
    /// </summary>
    public partial class CNLevel : CCLayerColor
    {
        //this method will add and start the sprites to show the next game direction to go
        private void UpdateGoMarker(float dt, CCPoint directionVector)
        {
            // The enemy check only runs when Settings.LevelNo is above 0. If any EnemyAIBase in
            // AI.Members reports no active enemies, the countdown is set back to 7.5 seconds and
            // the method returns, so no marker is shown on that frame.
            if (Settings.LevelNo > 0)
            {
                //check the enemies
                foreach (AIBase ai in AI.Members)
                    if (ai is EnemyAIBase && !((EnemyAIBase)ai).HasActiveEnemies())
                    {
                        // This is longer than the 4.0 second repeat interval set at the end, so
                        // the first marker after the enemy check passes appears later than the
                        // markers that follow it.
                        GoCounter = 7.5f;
                        return;
                    }
            }

            //update the counter
            GoCounter -= dt;
            // GoCounter is cut by each frame's dt until it reaches zero or below. For example,
            // starting from 4.0 with dt = 1/60, the marker fires after 240 frames.
            if (GoCounter <= 0)
            {
                //calculate the edge distance
                float edgeDistance = (General.BlackBarDirection == BlackBarDirections.Horizontal ? General.SizeConstant :
                    (General.ScreenSize.Width * 0.9f - General.UIItemsWidth * 4) / 5.0f);

                //calculate the current direction
                ItemDirections direction = GetDirectionFromRatio(directionVector.X, directionVector.Y);

                //change frame, position and flip for the new direction
                MyGoSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GoMarker_" + Enum.GetName(typeof(ItemDirections), direction) + ".png");
                // edgeDistance is General.SizeConstant when the black bars are horizontal.
                // Otherwise it is (90% of screen width minus four UI item widths) / 5, so a width
                // of 800 and a UIItemsWidth of 100 give (720 − 400) / 5 = 64. The sprite frame
                // name is built from the enum name, such as "GoMarker_UpLeft.png". In each case
                // the anchor is set to the sprite's side that faces the screen edge, so the marker
                // sits inside the screen at the given point. A direction with no case keeps its
                // last position and anchor.
                switch (direction)
                {
                    case ItemDirections.Down:
                        MyGoSprite.Position = new CCPoint(General.ScreenSize.Width / 2, edgeDistance);
                        MyGoSprite.AnchorPoint = new CCPoint(0.5f, 0.0f);
                        break;
                    case ItemDirections.DownLeft:
                        MyGoSprite.Position = new CCPoint(edgeDistance, edgeDistance);
                        MyGoSprite.AnchorPoint = new CCPoint(0.0f, 0.0f);
                        break;
                    case ItemDirections.DownRight:
                        MyGoSprite.Position = new CCPoint(General.ScreenSize.Width - edgeDistance, edgeDistance);
                        MyGoSprite.AnchorPoint = new CCPoint(1.0f, 0.0f);
                        break;
                    case ItemDirections.Left:
                        MyGoSprite.Position = new CCPoint(edgeDistance, General.ScreenSize.Height * 4 / 8);
                        MyGoSprite.AnchorPoint = new CCPoint(0.0f, 0.5f);
                        break;
                    case ItemDirections.Right:
                        MyGoSprite.Position = new CCPoint(General.ScreenSize.Width - edgeDistance, General.ScreenSize.Height * 4 / 8);
                        MyGoSprite.AnchorPoint = new CCPoint(1.0f, 0.5f);
                        break;
                    case ItemDirections.Up:
                        MyGoSprite.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height * 6 / 8 - 4);
                        MyGoSprite.AnchorPoint = new CCPoint(0.5f, 1.0f);
                        break;
                    case ItemDirections.UpLeft:
                        MyGoSprite.Position = new CCPoint(edgeDistance, General.ScreenSize.Height * 6 / 8 - 4);
                        MyGoSprite.AnchorPoint = new CCPoint(0.0f, 1.0f);
                        break;
                    case ItemDirections.UpRight:
                        MyGoSprite.Position = new CCPoint(General.ScreenSize.Width - edgeDistance, General.ScreenSize.Height * 6 / 8 - 4);
                        MyGoSprite.AnchorPoint = new CCPoint(1.0f, 1.0f);
                        break;
                }
                // The sprite is hidden first so the blink starts from "off". Five blinks over 2.0
                // seconds is one every 0.4 seconds, the same as the gap between the sound repeats
                // below.
                MyGoSprite.Visible = false;
                CCBlink blink = new CCBlink(2.0f, 5);
                MyGoSprite.RunAction(blink);

                //play the sound if enabled
                if (Settings.PlaySound)
                {
                    // The sound starts after 0.2 seconds and then plays five times, 0.4 seconds
                    // apart: 0.2 + 5 × 0.4 = 2.2 seconds in all. It runs on MyGoSprite as a second
                    // action next to the blink.
                    CCDelayTime delay = new CCDelayTime(0.2f);
                    CNPlaySound sayGo = new CNPlaySound("GoSound", true, -1);
                    CCDelayTime sayGoDelay = new CCDelayTime(0.4f);
                    CCRepeat sayGoRepeat = new CCRepeat(new CCSequence(sayGo, sayGoDelay), 5);
                    MyGoSprite.RunAction(new CCSequence(delay, sayGoRepeat));
                }

                //start again
                GoCounter = 4.0f;
            }
        }

        /// <summary>
        /// Maps a vector to one of eight directions. The absolute x/y ratio picks the kind of
        /// direction: above 2 is horizontal, below 0.5 is vertical, and anything in between is
        /// diagonal. The signs pick the side, with y &gt;= 0 counting as up and x &gt;= 0 counting
        /// as right. For example, (3, 1) gives ratio 3, so Right; (1, 1) gives UpRight; (−1, −3)
        /// gives ratio 0.33, so Down.
        /// </summary>
        private ItemDirections GetDirectionFromRatio(float xRatio, float yRatio)
        {
            //get the value of xRatio and yRatio ignoring the +/- sense
            float xAbs = (xRatio == 0.0f ? 0.00001f : Math.Abs(xRatio));
            // A zero component is replaced by 0.00001 so the division below never divides by zero.
            // (0, −5) then gives a ratio near zero, so Down, and (0, 0) gives ratio 1 with x and y
            // both counted as non-negative, so UpRight.
            float yAbs = (yRatio == 0.0f ? 0.00001f : Math.Abs(yRatio));

            //get the x/y ratio
            float ratio = xAbs / yAbs;

            //avoid calculating mirrored directions
            ItemDirections direction = ItemDirections.None;
            // Only the signs are checked here, so each half of the quadrant tree repeats the same
            // ratio tests. Every path assigns a direction, so None is never returned.
            if (xRatio < 0.0f)      //left
                if (yRatio >= 0.0f) //up
                {
                    // For up-left, ratio > 2 means x is more than twice y. For example, (−5, 1)
                    // gives ratio 5, so Left, while (−1, 1) gives UpLeft.
                    if (ratio > 2.0f)
                        direction = ItemDirections.Left;
                    else if (ratio < 0.5f)
                        direction = ItemDirections.Up;
                    else
                        direction = ItemDirections.UpLeft;
                }
                else //down
                    if (ratio > 2.0f)
                    direction = ItemDirections.Left;
                else if (ratio < 0.5f)
                    direction = ItemDirections.Down;
                else
                    direction = ItemDirections.DownLeft;
            else if (yRatio >= 0.0f) //right, up
            {
                // For right and up, (4, 1) gives ratio 4, so Right, and (1, 4) gives 0.25, so Up.
                if (ratio > 2.0f)
                    direction = ItemDirections.Right;
                else if (ratio < 0.5f)
                    direction = ItemDirections.Up;
                else
                    direction = ItemDirections.UpRight;
            }
            else //right, down
                if (ratio > 2.0f)
                direction = ItemDirections.Right;
            else if (ratio < 0.5f)
                direction = ItemDirections.Down;
            else
                direction = ItemDirections.DownRight;
            // The result feeds UpdateGoMarker, which builds the marker's frame name from the enum
            // name, so each direction returned here needs a matching "GoMarker_<name>.png" frame.
            return direction;
        }

        /// <summary>
        /// Empties the caller's list from the front and handles each command once. Names other than
        /// "Shape" and "Animate" are dropped without effect.
        /// </summary>
        public void ProcessLevelCommands(List<CNCommand> commands)
        {
            // The loop ends only when the list is empty. Nothing here returns early, so every
            // command is taken out even if it does nothing.
            while (commands.Count > 0)
            {
                //get first command
                CNCommand command = commands[0];
                // The command is removed before it is processed, so an exception in the handler
                // still leaves the list without it.
                commands.RemoveAt(0);

                //check which command to process
                switch (command.Name)
                {
                    case "Shape":
                        // The value is a file stem. For example, "Cave" loads GetContentPath() +
                        // "Content/Collision/Cave.xml" into the shared shape cache.
                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/" + command.Value + ".xml");
                        break;
                    case "Animate":
                        // The tests use StartsWith, so values such as "Clouds2" also match. The
                        // first matching prefix wins: Clouds, then Fog, then Rain.
                        if (command.Value.StartsWith("Clouds"))
                        {
                            //set the air state and preload the animation plist file
                            CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("AirSheet.plist");
                            // Clouds and Fog both preload AirSheet.plist before setting the state.
                            // The air layer's frames need to be in the cache when they are looked
                            // up by name later.
                            MyAirState = AirLayerStates.Cloud;
                            // NextDouble returns a value in [0, 1), so clouds drift with x in [0,
                            // 1) and y in (−1, 0]: toward the right and down, at a random angle.
                            MyAirItemDirection = new CCPoint((float)MyRandom.NextDouble(), (float)(-MyRandom.NextDouble()));
                        }
                        else if (command.Value.StartsWith("Fog"))
                        {
                            //set the air state and preload the animation plist file
                            CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("AirSheet.plist");
                            // Fog sets only the state. MyAirItemDirection keeps whatever value it
                            // already had.
                            MyAirState = AirLayerStates.Fog;
                        }
                        else if (command.Value.StartsWith("Rain"))
                        {
                            //set the air state and preload the animation plist file
                            CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("SeaBackgroundSheet.plist");
                            // Rain uses SeaBackgroundSheet.plist instead of AirSheet.plist.
                            MyAirState = AirLayerStates.Rain;
                            // Rain always falls on the fixed diagonal (−1, −1), down and to the
                            // left.
                            MyAirItemDirection = new CCPoint(-1.0f, -1.0f);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the scroll point's commands in order until one blocks. Whatever is still queued
        /// stays in scrollPoint.Commands. ScreenScroll shows one way it is resumed: it schedules
        /// ProcessNextScrollPointCommands for the same scroll point.
        /// </summary>
        public void ProcessScrollPointCommands(CNScrollPoint scrollPoint)
        {
            // An empty command list does nothing. A list of only non-blocking commands is emptied
            // in a single call.
            while (scrollPoint.Commands.Count > 0)
            {
                //get first command
                CNCommand command = scrollPoint.Commands[0];
                // The command is taken out before it runs, so a blocking command is not run again
                // when the queue resumes.
                scrollPoint.Commands.RemoveAt(0);

                //process the command
                if (ProcessSingleScrollPointCommand(scrollPoint, command))
                    break;
            }
        }

        //return whether or not a command is blocking, or skip to the next available command
        protected bool ProcessSingleScrollPointCommand(CNScrollPoint scrollPoint, CNCommand command)
        {
            //check which command to process
            string tmpCommand = command.Name;
            // A return of true means "block". The commands that return true are Entry,
            // TutorialEntry, NightEntry, a ScreenScroll whose fifth token is "True", and the Door
            // and Delay actions. All other cases break to the final return false. Unknown names
            // fall through with no effect.
            switch (tmpCommand)
            {
                // The format is "XxY[,bool[,float[,bool]]]". For example, "120x48,true,2.5" gives
                // the point (120, 48), true and 2.5, with the last flag defaulting to false.
                // Invariant culture makes '.' the decimal separator whatever the device locale.
                case "Exit":
                    {
                        //split the command and apply the parameters
                        string[] split = command.Value.Split(',');
                        string[] axes = split[0].Split('x');
                        CreatePlayersExit(new CCPoint(Convert.ToSingle(axes[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes[1], System.Globalization.CultureInfo.InvariantCulture)),
                            split.Length > 1 ? Convert.ToBoolean(split[1], System.Globalization.CultureInfo.InvariantCulture) : false,
                            split.Length > 2 ? Convert.ToSingle(split[2], System.Globalization.CultureInfo.InvariantCulture) : -1.0f,
                            split.Length > 3 ? Convert.ToBoolean(split[3], System.Globalization.CultureInfo.InvariantCulture) : false);
                        // Exit does not block, so the next command runs at once.
                        return false;
                    }

                // Entry uses the same "XxY" first token as Exit. The optional float defaults to
                // 0.0 and both flags default to false. It blocks the queue.
                case "Entry":
                    {
                        //split the command and apply the parameters
                        string[] split = command.Value.Split(',');
                        string[] axes = split[0].Split('x');
                        // Unlike Exit, Entry passes the scroll point along to the action it
                        // creates.
                        CreatePlayersEntryAction(scrollPoint, new CCPoint(Convert.ToSingle(axes[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes[1], System.Globalization.CultureInfo.InvariantCulture)),
                            split.Length > 1 ? Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture) : 0.0f,
                            split.Length > 2 ? Convert.ToBoolean(split[2], System.Globalization.CultureInfo.InvariantCulture) : false,
                            split.Length > 3 ? Convert.ToBoolean(split[3], System.Globalization.CultureInfo.InvariantCulture) : false);
                        return true;
                    }

                // The raw value is handed on unparsed. MixedEntry does not block, unlike most
                // other entry commands.
                case "MixedEntry":
                    {
                        //apply the parameters
                        CreatePlayersMixedEntryAction(scrollPoint, command.Value);
                        break;
                    }

                case "TutorialEntry":
                    {
                        //split the command and apply the parameters
                        string[] split = command.Value.Split(',');
                        string[] axes = split[0].Split('x');
                        CreatePlayersTutorialEntryAction(scrollPoint,
                            split.Length > 0 ? Convert.ToSingle(axes[0], System.Globalization.CultureInfo.InvariantCulture) : 0.0f);
                        return true;
                    }
                // NightEntry needs two "XxY" points; a missing second token makes split[1] throw.
                // The third value is an optional float that defaults to 0.0.
                case "NightEntry":
                    {
                        //split the command and apply the parameters
                        string[] split = command.Value.Split(',');
                        string[] axes1 = split[0].Split('x');
                        string[] axes2 = split[1].Split('x');
                        CreatePlayersNightEntryAction(scrollPoint, new CCPoint(Convert.ToSingle(axes1[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[1], System.Globalization.CultureInfo.InvariantCulture)),
                            new CCPoint(Convert.ToSingle(axes2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[1], System.Globalization.CultureInfo.InvariantCulture)),
                            split.Length > 2 ? Convert.ToSingle(split[2], System.Globalization.CultureInfo.InvariantCulture) : 0.0f);
                        return true;
                    }
                // PalaceEntry needs three "XxY" points plus an optional float that defaults to
                // 0.0. It breaks instead of returning true, so the queue goes on at once.
                case "PalaceEntry":
                    {
                        //split the command and apply the parameters
                        string[] split = command.Value.Split(',');
                        string[] axes1 = split[0].Split('x');
                        string[] axes2 = split[1].Split('x');
                        string[] axes3 = split[2].Split('x');
                        CreatePlayersPalaceEntryAction(scrollPoint, new CCPoint(Convert.ToSingle(axes1[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[1], System.Globalization.CultureInfo.InvariantCulture)),
                            new CCPoint(Convert.ToSingle(axes2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[1], System.Globalization.CultureInfo.InvariantCulture)),
                            new CCPoint(Convert.ToSingle(axes3[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes3[1], System.Globalization.CultureInfo.InvariantCulture)),
                            split.Length > 3 ? Convert.ToSingle(split[3], System.Globalization.CultureInfo.InvariantCulture) : 0.0f);
                        break;
                    }

                case "ShipEntry":
                    {
                        // ShipEntry needs exactly two plain floats. There are no defaults, so both
                        // must be present.
                        string[] split = command.Value.Split(',');
                        CreateShipEntryAnimation(Convert.ToSingle(split[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    }

                case "ShipLeave":
                    {
                        // ShipLeave needs four plain floats, all required.
                        string[] split = command.Value.Split(',');
                        CreateShipLeaveAnimation(Convert.ToSingle(split[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture),
                            Convert.ToSingle(split[2], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(split[3], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    }

                // The format is "LayerName,Property,Value", for example "Trees,Visible,false".
                case "Layer":
                    {
                        //split the command and apply the parameters
                        string[] split = command.Value.Split(',');

                        //get the required level layer
                        CNLevelLayer layer = null;
                        // "Clouds" and "Fog" both map to the one air layer. Any other name uses
                        // the first entry in MyLevelLayers with that LayerName, so the name must
                        // match an existing layer.
                        if (split[0] == "Clouds" || split[0] == "Fog")
                            layer = MyAirLayer;
                        else
                            foreach (CNLevelLayer levelLayer in MyLevelLayers)
                                if (levelLayer.LayerName == split[0])
                                {
                                    layer = levelLayer;
                                    break;
                                }

                        //set the right parameter
                        if (split[1] == "Visible")
                            layer.Visible = Convert.ToBoolean(split[2], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    }

                // Only the exact value "Pause" sets PauseScroll to true. Any other value, not just
                // "Resume", sets it to false.
                case "Scroll":
                    {
                        //set the propery value
                        PauseScroll = command.Value == "Pause";
                        break;
                    }

                // The first comma token picks the sub-animation, and later tokens are its
                // arguments. Unknown names do nothing. No Animate case blocks the queue.
                case "Animate":
                    {
                        string[] split = command.Value.Split(',');
                        switch (split[0])
                        {
                            case "GhostWander":
                                {
                                    CreateNextGhostWanderingAnimation();
                                    break;
                                }
                            case "SeaWave":
                                {
                                    // The two X bounds are stored in fields before
                                    // CreateNextSeaWaves runs, rather than passed as arguments.
                                    MySeaWaveStartX = Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture);
                                    MySeaWaveEndX = Convert.ToSingle(split[2], System.Globalization.CultureInfo.InvariantCulture);
                                    CreateNextSeaWaves();
                                    break;
                                }
                            case "DragonCaveBridgeFly":
                                {
                                    //split the axes
                                    string[] axes = split[1].Split('x');
                                    // The single argument is an "XxY" point, for example
                                    // "DragonCaveBridgeFly,300x120".
                                    CreateDragonBridgeFlyAnimation(new CCPoint(Convert.ToSingle(axes[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes[1], System.Globalization.CultureInfo.InvariantCulture)));
                                    break;
                                }
                            case "DragonsSleeping":
                                {
                                    AnimateSleepingDragons();
                                    break;
                                }
                            case "PalaceWallClouds":
                                {
                                    // Each cloud layer is animated only if a layer with that name
                                    // exists. Levels with one or neither of them skip the missing
                                    // one.
                                    CNLevelLayer cloudLayer = GetLevelLayerWithName("BackClouds");
                                    if (cloudLayer != null)
                                        AnimatePalaceClouds(cloudLayer);
                                    cloudLayer = GetLevelLayerWithName("ForeClouds");
                                    if (cloudLayer != null)
                                        AnimatePalaceClouds(cloudLayer);
                                    break;
                                }
                            case "DragonLavaRise":
                                {
                                    RunDragonLavaRiseAnimation();
                                    break;
                                }
                            case "CaveFallingPlatform":
                                {
                                    RunCaveFallingPlatformAnimation();
                                    break;
                                }
                            case "SamuraiPoint":
                                {
                                    //split the axes
                                    string[] axes1 = split[1].Split('x');
                                    string[] axes2 = split[2].Split('x');
                                    // SamuraiPoint takes two "XxY" points, in split[1] and
                                    // split[2].
                                    CreateSamuraiPointAnimation(new CCPoint(Convert.ToSingle(axes1[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[1], System.Globalization.CultureInfo.InvariantCulture)),
                                        new CCPoint(Convert.ToSingle(axes2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[1], System.Globalization.CultureInfo.InvariantCulture)));
                                    break;
                                }
                            case "PalaceDoorsClosing":
                                {
                                    // The closing animation takes one float argument from
                                    // split[1].
                                    RunPalaceDoorClosingAnimation(Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture));
                                    break;
                                }
                            case "ChamberDoorOpening":
                                {
                                    RunChamberDoorOpeningAnimation();
                                    break;
                                }
                            case "BlossomFall":
                                {
                                    // Sets only a flag. Nothing starts the blossoms here.
                                    HasBlossomFall = true;
                                    break;
                                }
                            case "DragonsFlyBy":
                                {
                                    RunDragonsFlyByAnimation();
                                    break;
                                }
                            case "TeaseSnakeBoss":
                                {
                                    //split the axes
                                    string[] axes1 = split[1].Split('x');
                                    string[] axes2 = split[2].Split('x');
                                    // Takes two "XxY" points, like SamuraiPoint.
                                    RunSnakeBossTeaseAnimation(new CCPoint(Convert.ToSingle(axes1[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[1], System.Globalization.CultureInfo.InvariantCulture)),
                                        new CCPoint(Convert.ToSingle(axes2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[1], System.Globalization.CultureInfo.InvariantCulture)));
                                    break;
                                }
                            case "Mountain1":
                                {
                                    CreateAndRunMountainExplosionAnimation1();
                                    break;
                                }
                            case "Mountain2Part1":
                                {
                                    CreateAndRunMountainExplosionAnimation2Part1();
                                    break;
                                }
                            case "Mountain2Part2":
                                {
                                    CreateAndRunMountainExplosionAnimation2Part2();
                                    break;
                                }
                            case "MountainRockFall":
                                {
                                    RunThrowingLavaRocksFromMountain();
                                    break;
                                }
                            case "MountainShake":
                                {
                                    RunMountainShakeAnimation();
                                    break;
                                }
                            case "BridgeCollapse":
                                {
                                    RunBridgeCollapseAnimation();
                                    break;
                                }
                            case "Level1MidBossEntry":
                                {
                                    RunLevel1MidBossEntry();
                                    break;
                                }
                            case "Level1EndBossEntry":
                                {
                                    RunLevel1EndBossEntry();
                                    break;
                                }
                            case "CaveRockFall":
                                {
                                    RunCaveFallRockAnimation();
                                    break;
                                }
                            case "CaveLavaFall":
                                {
                                    RunThrowingLavaRocksFromCave();
                                    break;
                                }
                            case "Level2EndBossEntry":
                                {
                                    RunLevel2EndBossEntry();
                                    break;
                                }
                            case "Level3EndBossEntry":
                                {
                                    RunLevel3EndBossEntry();
                                    break;
                                }
                            case "Level4MidBossEntry":
                                {
                                    RunLevel4MidBossEntry();
                                    break;
                                }
                            case "Level5EndBossEntry":
                                {
                                    RunLevel5EndBossEntry();
                                    break;
                                }
                            case "Level6MidBossEntry":
                                {
                                    RunLevel6MidBossEntry();
                                    break;
                                }
                            case "Level6EndBossEntry":
                                {
                                    RunLevel6EndBossEntry();
                                    break;
                                }
                            case "Level7EndBossEntry":
                                {
                                    //extract the parameters
                                    //axes strings
                                    string[] axes1 = split[2].Split('x');
                                    string[] axes2 = split[3].Split('x');
                                    string[] axes3 = split[4].Split('x');
                                    // split[1] is a float, and split[2..4] are each four
                                    // 'x'-separated corners "x1xy1xx2xy2", turned into origin and
                                    // size. For example, "10x20x110x70" gives a rect at (10, 20)
                                    // with size 100 × 50.
                                    CCRect rect1 = new CCRect(Convert.ToSingle(axes1[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(axes1[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes1[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(axes1[1], System.Globalization.CultureInfo.InvariantCulture));
                                    CCRect rect2 = new CCRect(Convert.ToSingle(axes2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(axes2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes2[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(axes2[1], System.Globalization.CultureInfo.InvariantCulture));
                                    CCRect rect3 = new CCRect(Convert.ToSingle(axes3[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes3[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes3[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(axes3[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(axes3[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(axes3[1], System.Globalization.CultureInfo.InvariantCulture));
                                    RunLevel7EndBossEntry(Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture), rect1, rect2, rect3);
                                    break;
                                }
                            case "Level7Ending":
                                {
                                    RunLevel7Ending();
                                    break;
                                }
                            case "Lightning":
                                {
                                    CreateNextLightningAnimation();
                                    break;
                                }
                            case "SeaParallax":
                                {
                                    //work out the speed
                                    float mult = (split.Length > 1 ? Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture) : 1.0f);
                                    StartSeaParallaxAnimation(mult);
                                    break;
                                }
                            case "DistantShip":
                                {
                                    CreateNextDistantShipAnimation();
                                    break;
                                }
                            case "OctopusShipAttack":
                                {
                                    // The comparison is exact and case-sensitive, so "true" in
                                    // lower case turns the attack off.
                                    MyOctopusShipAttack = split[1] == "True";
                                    break;
                                }
                            case "ShipSwing":
                                {
                                    //add all non animation layers to the new layer to be animated as a whole
                                    CNLevelLayer shipLayer = new CNLevelLayer();
                                    shipLayer.ScrollSpeed = CCPoint.Zero;
                                    foreach (CNLevelLayer layer in MyLevelLayers)
                                        if (!layer.IsAnimationLayer)
                                        {
                                            //remove the layer
                                            layer.RemoveFromParentAndCleanup(false);

                                            //add it
                                            shipLayer.AddChild(layer);
                                        }
                                    PGamePlayLayer.AddChild(shipLayer);
                                    // Next(4) gives 0 to 3, so the container starts 1 to 4 points
                                    // below its origin.
                                    shipLayer.PositionY = -1 - MyRandom.Next(4);

                                    //start swinging
                                    RunNextShipSwingAction(shipLayer);

                                    //add the swing sound
                                    if (Settings.PlaySound)
                                    {
                                        // The storm loop starts only when sound is on. It is not
                                        // added to MyLoopingSounds.
                                        CCSimpleAudioEngine.SharedEngine.PlayEffect("BoatSeaStorm", true, -1);
                                    }

                                    break;
                                }
                            case "InShip":
                                {
                                    //add the swing sound
                                    if (Settings.PlaySound)
                                    {
                                        // Both loops start together and, unlike the Sound command,
                                        // are not stored in MyLoopingSounds, so SoundStop does not
                                        // reach them.
                                        CCSimpleAudioEngine.SharedEngine.PlayEffect("BoatWood", true, -1);
                                        CCSimpleAudioEngine.SharedEngine.PlayEffect("LightRain", true, -1);
                                    }
                                    break;
                                }
                            case "NightBackground":
                                {
                                    // TaggedItems must already hold the NightSky sprite.
                                    CCSprite nightBackground = TaggedItems[ItemTags.NightSky];

                                    CCAnimation animation = new CCAnimation();
                                    animation.DelayPerUnit = 0.25f;
                                    // Frames Night_Sky_0 to Night_Sky_3 at 0.25 seconds each make
                                    // a one-second cycle that repeats forever.
                                    for (int i = 0; i <= 3; i++)
                                    {
                                        animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Night_Sky_" + i + ".png"));
                                    }
                                    CCAnimate anim = new CCAnimate(animation);
                                    nightBackground.RunAction(new CCRepeatForever(anim));

                                    //add the birds
                                    CreateNightBackgroundBirdFlockAnimation();
                                    // One flock is created, plus 3 + Next(3) hovering birds, so 3
                                    // to 5 of them.
                                    for (int birdCount = 3 + MyRandom.Next(3); birdCount > 0; birdCount--)
                                        CreateNightBackgroundBirdHoverAnimation();
                                    break;
                                }
                        }
                        break;
                    }

                case "ScreenScroll":
                    {
                        //get the parameters
                        string[] split = command.Value.Split(',');
                        // The literal token "ScrollPosition" keeps the current scroll position,
                        // which is useful for a pure delay or re-ease.
                        CCPoint point = ScrollPosition;
                        if (split[0] != "ScrollPosition")
                        {
                            string[] axes = split[0].Split('x');
                            // A world point is turned into a scroll offset that centres it on the
                            // game area. With a 480 × 320 area, "600x200" gives (−600 + 240, −200
                            // + 160) = (−360, −40).
                            point = new CCPoint(-Convert.ToSingle(axes[0], System.Globalization.CultureInfo.InvariantCulture) + General.GameAreaSize.Width / 2,
                                -Convert.ToSingle(axes[1], System.Globalization.CultureInfo.InvariantCulture) + General.GameAreaSize.Height / 2);
                        }
                        float duration = split.Length > 1 ? Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture) : 1.0f;
                        float delay = split.Length > 2 ? Convert.ToSingle(split[2], System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
                        // The duration defaults to 1.0 second and the delay to 0. Easing stays on
                        // unless a fourth token is present and is not "Ease".
                        MoveScreenToEventPoint(point, duration, delay, (split.Length > 3 ? split[3] == "Ease" : true));
                        // With a fifth token of "True" the command blocks. The queue resumes
                        // through ProcessNextScrollPointCommands after delay + duration, for
                        // example 0.5 + 1.0 = 1.5 seconds.
                        if (split.Length > 4 && split[4] == "True")
                        {
                            CCDelayTime delayTime = new CCDelayTime(delay + duration);
                            CCCallFuncND callNext = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
                            RunAction(new CCSequence(delayTime, callNext));
                            return true;
                        }
                        break;
                    }

                case "Sound":
                    {
                        // With sound off, the command is consumed without parsing its value, so
                        // nothing is recorded for a later SoundStop.
                        if (Settings.PlaySound)
                        {
                            //split the command and get its parameters
                            string[] split = command.Value.Split(',');
                            // The format is "Name[,True[,float]]". Only the exact "True" loops.
                            // The third value, or −1.0 when absent, is passed as PlayEffect's
                            // third argument.
                            bool looping = (split.Length > 1 ? split[1] == "True" : false);
                            int soundId = CCSimpleAudioEngine.SharedEngine.PlayEffect(split[0], looping, split.Length > 2 ? Convert.ToSingle(split[2], System.Globalization.CultureInfo.InvariantCulture) : -1.0f);
                            // Only looping sounds are recorded, keyed by name. Starting the same
                            // looping name again before a SoundStop makes Dictionary.Add throw on
                            // the duplicate key.
                            if (looping)
                                MyLoopingSounds.Add(split[0], soundId);
                        }
                        break;
                    }

                case "SoundStop":
                    {
                        // A name that is not recorded, for example because sound was off when it
                        // started, is ignored.
                        if (MyLoopingSounds.ContainsKey(command.Value))
                        {
                            CCSimpleAudioEngine.SharedEngine.StopEffect(MyLoopingSounds[command.Value]);
                            MyLoopingSounds.Remove(command.Value);
                        }
                        break;
                    }

                case "Action":
                    {
                        // The Action sub-type is picked by prefix, and the first match wins.
                        // Values with an unknown prefix do nothing and do not block.
                        if (command.Value.StartsWith("Door"))
                        {
                            //split the command again to get the door data
                            string[] split = command.Value.Split(',');
                            // The format is "Door,Tag,Open|other[,True[,False]]". Enum.Parse is
                            // case-sensitive and throws on an unknown tag, and the tagged item
                            // must be a CNDoorSprite.
                            ItemTags doorTag = (ItemTags)Enum.Parse(typeof(ItemTags), split[1]);
                            CNDoorSprite door = (CNDoorSprite)TaggedItems[doorTag];
                            // Any state token other than "Open" closes the door. The fourth flag
                            // is true only for "True". The fifth is true unless it is exactly
                            // "False".
                            CreateDoorAction(scrollPoint, door, split[2] == "Open",
                                (split.Length > 3 ? split[3] == "True" : false),
                                (split.Length > 4 ? split[4] == "False" : true));
                            return true;
                        }
                        else if (command.Value.StartsWith("AdjustInputTips"))
                        {
                            // Adjusts the tutorial input tips and carries on without blocking.
                            AdjustTutorialInputTips();
                            break;
                        }
                        else if (command.Value.StartsWith("Delay"))
                        {
                            //split the command again to get the data
                            string[] split = command.Value.Split(',');
                            // For example, "Delay,2.5" creates a 2.5 second delay action and
                            // blocks the queue.
                            CreateDelayAction(scrollPoint, Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture));
                            return true;
                        }
                        else
                            break;
                    }

                // Both names share this handler. The flag passed on is true only for PlayerJump.
                case "BotJump":
                case "PlayerJump":
                    {
                        //skip if the game is in combat mode
                        if (Settings.GameMode > GameModes.Coop)
                            break;

                        // This is reached only when GameMode is Coop or lower in the enum order.
                        // Any mode above Coop skips the command.
                        CreatePlayerBotAction(command.Value, command.Name == "PlayerJump");
                        break;
                    }

                case "TouchTutorial":
                    {
                        // A value starting with "Stop" ends the current tutorial animation. Any
                        // other value names a tutorial type.
                        if (command.Value.StartsWith("Stop"))
                        {
                            General.VirtualGamePad.StopActiveTutorialAnimation();
                        }
                        else
                        {
                            string[] split = command.Value.Split(',');
                            // The first token must be an exact VirtualGamePadTutorialTypes name,
                            // or Enum.Parse throws.
                            VirtualGamePadTutorialTypes type = (VirtualGamePadTutorialTypes)System.Enum.Parse(typeof(VirtualGamePadTutorialTypes), split[0]);
                            if (split.Length == 1)
                                General.VirtualGamePad.ShowTutorialAnimation(type, 0.0f);
                            else
                            {
                                // With a second token the animation starts after that many
                                // seconds. The type is boxed as the callback data and unboxed in
                                // StartTouchTutorial.
                                CCDelayTime delay = new CCDelayTime(Convert.ToSingle(split[1], System.Globalization.CultureInfo.InvariantCulture));
                                RunAction(new CCSequence(delay, new CCCallFuncND(StartTouchTutorial, type)));
                            }
                        }
                        break;
                    }
            }
            // Every case that breaks, and every unknown command name, ends up here as
            // non-blocking.
            return false;
        }

        //helper for touch tutorials
        void StartTouchTutorial(CCNode item, object data)
        {
            // This is the CCCallFuncND callback for delayed touch tutorials. The item argument is
            // not used, and data must be the boxed tutorial type passed when it was scheduled.
            General.VirtualGamePad.ShowTutorialAnimation((VirtualGamePadTutorialTypes)data, 0.0f);
        }
    }
    #endregion
}
