/*
 * Scripts the level's cutscene-like moments: players entering, players leaving, bot moves,
 * tutorial input hints and the mountain eruption. Each player gets a queue of CNCommand entries
 * whose argument strings encode actions, numbers in invariant culture and offsets as "XxY", and
 * ProcessCommands starts the queue. The level then runs a Cocos2D sequence timed to cover those
 * moves, which raises EntryCompleted and calls ProcessScrollPointCommands again so the scroll
 * point's script goes on. The eruption methods lower the scenery while the screen shakes;
 * ScrollScreenBackAfterMountainExplosion moves the same sprites back up by the same amounts, and
 * then the level resumes.
 */
using System;
using System.Globalization;


using Cocos2D;
using CocosDenshion;

using Microsoft.Xna.Framework.Graphics;
using Java.Lang;



using SyteVik.PathFinding;

namespace SyteVik
{
    public partial class CNLevel : CCLayerColor
    {
        #region Private

        /// <summary>
        /// Decides which input devices the local human players use, then fades out hints for
        /// devices nobody uses and puts key labels on the keyboard hints. Bots (any PlayerManager
        /// other than Player) never count.
        /// </summary>
        private void AdjustTutorialInputTips()
        {
            bool useKeyboard = false;
            bool usePad = false;

            // After the loop, useKeyboard is true if a human holds the keyboard index; usePad is
            // true if one holds a lower index, or holds the virtual pad index while the virtual
            // pad is in traditional mode.
            foreach (CNPlayerSprite c in AI.Players)
            {
                if (c.PlayerManager == PlayerManagers.Player)
                {
                    if ((c.PlayerIndex == General.KeyboardPlayerIndex))
                    {
                        useKeyboard = true;

                    }
                    else if (c.PlayerIndex < General.KeyboardPlayerIndex)
                    {
                        usePad = true;
                    }
                    else if (c.PlayerIndex == General.VirtualGamePadPlayerIndex)
                    {
                        if (General.VirtualGamePad.TraditionalGamePad)
                        {
                            usePad = true;
                        }
                    }
                }
            }

            // Keyboard hints are the contiguous enum range LeftModifierUp to MiscellaneousDown, so
            // the loop depends on the order of ItemTags values.
            if (!useKeyboard)
            {
                for (int i = (int)ItemTags.LeftModifierUp; i <= (int)ItemTags.MiscellaneousDown; i++)
                {
                    PTaggedItems[(ItemTags)i].Opacity = 0;
                }
            }
            if (!usePad)
            {
                // Not every tag in the pad range has to exist in this level, so each one is
                // checked before it is faded out.
                for (int i = (int)ItemTags.RunnerLeft; i <= (int)ItemTags.MiscellaneousDownPad; i++)
                {
                    if (PTaggedItems.ContainsKey((ItemTags)i))
                    {
                        PTaggedItems[(ItemTags)i].Opacity = 0;
                    }
                }
            }
            // With a pad in use, these five tagged items are faded out as well, whether or not a
            // keyboard player is also present.
            if (usePad)
            {
                PTaggedItems[ItemTags.BridgeRunnerRockShadow].Opacity = 0;
                PTaggedItems[ItemTags.VillageBackgroundForeClouds].Opacity = 0;
                PTaggedItems[ItemTags.PalaceWallLeft].Opacity = 0;
                PTaggedItems[ItemTags.DoorLight3].Opacity = 0;
                PTaggedItems[ItemTags.FireRightLight].Opacity = 0;
            }


            if (useKeyboard)
            {
                // Labelling starts at CaveWallLeft, a point inside the range hidden above, so only
                // that part of the range gets key labels. Each label is added to the tagged item
                // as a child, so it fades with its parent.
                for (int i = (int)ItemTags.CaveWallLeft; i <= (int)ItemTags.MiscellaneousDown; i++)
                {
                    string keys = string.Empty;

                    switch ((ItemTags)i)
                    {
                        case ItemTags.CaveWallLeft:
                            keys = "+J";
                            break;
                        case ItemTags.CaveDoorRight:
                            keys = "W";
                            break;
                        case ItemTags.CaveDoorLeft:
                            keys = "S";
                            break;
                        case ItemTags.SeaClouds:
                            keys = "A";
                            break;
                        case ItemTags.SeaParallax3:
                            keys = "D";
                            break;
                        case ItemTags.SeaParallax2:
                            keys = "O";
                            break;
                        case ItemTags.SeaParallax1:
                            keys = "P";
                            break;
                        case ItemTags.SeaParallax0:
                            keys = "+U";
                            break;
                        case ItemTags.SeaWave:
                            keys = "L";
                            break;
                        case ItemTags.CaveLava:
                            keys = "SP";
                            break;
                        case ItemTags.BridgeShadow:
                            keys = "H";
                            break;
                        case ItemTags.Bridge:
                            keys = "I";
                            break;
                    }

                    // Labels with more than one character, such as "+J" or "SP", are drawn at
                    // scale 0.4 instead of 0.5 so they fit the same place at (3, 12) inside the
                    // hint.
                    CCSprite s = General.CreateKeyboardSprite(keys, true, true, keys.Length > 1 ? 0.4f : 0.5f);
                    s.Position = new CCPoint(3f, 12f);
                    PTaggedItems[(ItemTags)i].AddChild(s);
                }
            }
        }

        /// <summary>
        /// Waits for the given number of seconds, then either stops with CNPause when the scroll
        /// point has no commands left, or carries on with its next command.
        /// </summary>
        private void CreateDelayAction(CNScrollPoint scrollPoint, float delay)
        {
            CCDelayTime dt = new CCDelayTime(delay);
            CCFiniteTimeAction f = null;
            if (scrollPoint.Commands.Count == 0)
            {
                // The argument is false on this path, because this branch runs only when Commands
                // is empty.
                f = new CNPause(scrollPoint.Commands.Count == 0 ? false : true);
            }
            else
            {
                f = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
            }
            CCSequence sq = new CCSequence(dt, f);

            RunAction(sq);
        }

        /// <summary>
        /// Starts the door moving at once. The follow-up step waits for the door animation only
        /// when animate and wait are both true; otherwise it comes straight after a zero-length
        /// delay.
        /// </summary>
        private void CreateDoorAction(CNScrollPoint scrollPoint, CNDoorSprite door, bool open, bool animate, bool wait)
        {
            door.MoveDoor(open, animate);

            CCDelayTime dt = new CCDelayTime(animate && wait ? door.DoorAnimationDuration : 0);
            CCFiniteTimeAction f = null;
            if (scrollPoint.Commands.Count == 0)
            {
                f = new CNPause(scrollPoint.Commands.Count == 0 ? false : true);
            }
            else
            {
                f = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
            }
            CCSequence sq = new CCSequence(dt, f);

            RunAction(sq);
        }

        /// <summary>
        /// Adapter with the (node, data) signature that CCCallFuncND needs. data must be the
        /// CNScrollPoint passed when the action was built, or the cast throws.
        /// </summary>
        private void ProcessNextScrollPointCommands(CCNode node, object data)
        {
            ProcessScrollPointCommands((CNScrollPoint)data);
        }

        /// <summary>
        /// Sends every player, bots included, to exitPoint. Each player's actions and queued
        /// commands are cleared first, and the route becomes a list of relative walk commands.
        /// After the final walk the player is paused and hidden.
        /// </summary>
        private void CreatePlayersExit(CCPoint exitPoint, bool intoDark, float darkStartDistance, bool dontUsePathPoints)
        {
            foreach (CNPlayerSprite p in AI.Players)
            {
                p.StopAllActions();
                p.Commands.Clear();

                // With dontUsePathPoints the path is empty, so the player walks in a straight line
                // to exitPoint. Otherwise the path finder searches a rectangle that covers nearly
                // the whole coordinate range, so route length limits nothing.
                StackList<int> path = dontUsePathPoints ? new StackList<int>() : AI.PathFinding.calculatePath(p.RealPosition, exitPoint, new CCRect(int.MinValue, int.MinValue, int.MaxValue, int.MaxValue));

                CCPoint last = p.RealPosition;
                CCPoint pp;
                // Popping walks the returned node indices in order. Each step is turned into an
                // offset from the previous point, because Walk commands take relative distances.
                while (path.Count > 0)
                {
                    pp = AI.PathFinding.walkgraph.nodes[path.Pop()].pos;
                    CCPoint d = pp - last;

                    // After this pop, path.Count == 1 means one node is still left. Only this walk
                    // to the second-to-last node carries the intoDark flag and darkStartDistance;
                    // every other node walk gets False and -1.
                    p.Commands.Add(new CNCommand("Exit", "Walk," + d.X.ToString(CultureInfo.InvariantCulture) + "x" + d.Y.ToString(CultureInfo.InvariantCulture) + "," + (intoDark && path.Count == 1 ? "True" : "False") + "," + (path.Count == 1 ? Convert.ToString(darkStartDistance, CultureInfo.InvariantCulture) : "-1")));

                    last = pp;
                }

                // The last leg always goes from the final node, or from the start position if
                // there were no nodes, to exitPoint itself. It carries intoDark and
                // darkStartDistance unchanged. Example: last node (200,40), exit (260,40) gives
                // "Walk,60x0,...".
                CCPoint r = exitPoint - last;
                p.Commands.Add(new CNCommand("Exit", "Walk," + r.X.ToString(CultureInfo.InvariantCulture) + "x" + r.Y.ToString(CultureInfo.InvariantCulture) + "," + (intoDark ? "True" : "False") + "," + Convert.ToString(darkStartDistance, CultureInfo.InvariantCulture)));

                // Pausing before hiding keeps the player from acting after it has become invisible
                // at the exit.
                p.Commands.Add(new CNCommand("Paused", "True"));

                p.Commands.Add(new CNCommand("Visible", "False"));

                p.ProcessCommands();
            }
        }

        /// <summary>
        /// Players enter one after another, 0.25 s apart, each walking entryDistance and then
        /// idling. The level's own timer then ends the entry once the last player should have
        /// arrived.
        /// </summary>
        private void CreatePlayersEntryAction(CNScrollPoint scrollPoint, CCPoint entryDistance, float delay, bool fromDark, bool alwaysVisible)
        {
            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite p = AI.Players[i];
                p.StopAllActions();
                p.Commands.Clear();
                // Player i starts after delay + 0.25*i seconds; with delay 1, the third player (i
                // = 2) waits 1.5 s. The flag in the command is the inverse of alwaysVisible.
                p.Commands.Add(new CNCommand("Action", "Delay," + (delay + (0.25F * i)).ToString(CultureInfo.InvariantCulture) + "," + (alwaysVisible ? "False" : "True")));
                p.Commands.Add(new CNCommand("Entry", "Walk," + entryDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + entryDistance.Y.ToString(CultureInfo.InvariantCulture) + (fromDark ? ",True" : "")));
                p.Commands.Add(new CNCommand("Action", "Idle"));
                p.Commands.Add(new CNCommand("Paused", "True"));

                p.ProcessCommands();
            }

            // The timer is the last player's start plus the walk time, divided by 0.75 so the walk
            // may run slower than MoveSpeed. Example: delay 1, three players, length 150 and a
            // MoveSpeed of 100 give 1.5 + 1.5/0.75 = 3.5 s.
            CCDelayTime dt = new CCDelayTime(delay + (0.25F * (AI.Players.Count - 1)) + (entryDistance.Length / CNPlayerSprite.MoveSpeed / 0.75f));
            CCCallFunc finished = new CCCallFunc(EntryFinished);
            CCCallFuncND next = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
            CCSequence sq = new CCSequence(dt, finished, next);
            RunAction(sq);
        }

        /// <summary>
        /// Tutorial entry: no walk, the players just become visible and stand, staggered like the
        /// normal entry. Commands are appended without clearing earlier ones.
        /// </summary>
        private void CreatePlayersTutorialEntryAction(CNScrollPoint scrollPoint, float delay)
        {
            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite p = AI.Players[i];
                p.StopAllActions();
                p.Visible = true;
                p.Commands.Add(new CNCommand("Action", "Delay," + (delay + (0.25F * i)).ToString(CultureInfo.InvariantCulture) + ",False"));
                p.Commands.Add(new CNCommand("Animation", "Stand"));
                p.ProcessCommands();
            }
            // 0.5 s is left after the last player's staggered start before the entry counts as
            // finished.
            CCDelayTime dt = new CCDelayTime(delay + 0.5F + (0.25F * (AI.Players.Count - 1)));
            CCCallFunc finished = new CCCallFunc(EntryFinished);
            CCCallFuncND next = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
            CCSequence sq = new CCSequence(dt, finished, next);
            RunAction(sq);
        }

        /// <summary>
        /// commands is a comma-separated list of "XxYxKind" items, where Kind is Jump or Walk and
        /// X, Y are relative offsets. Every player gets the same moves, and the total time is added
        /// up for the finish timer.
        /// </summary>
        private void CreatePlayersMixedEntryAction(CNScrollPoint scrollPoint, string commands)
        {
            float distance = 0;

            string[] cmds = commands.Split(',');
            for (int i = 0; i < cmds.Length; i++)
            {
                bool last = i == (cmds.Length - 1);
                // Splitting on 'x' gives [X, Y, Kind]. Items with fewer than three parts make
                // point[2] throw, and any other Kind adds no command and no time.
                string[] point = cmds[i].Split('x');

                foreach (CNPlayerSprite p in AI.Players)
                {
                    // Only the first item adds a random start delay in [0, 1) seconds, so the
                    // players fall out of step with each other.
                    if (i == 0) //first
                    {
                        p.Commands.Add(new CNCommand("Action", "Delay," + Convert.ToString(CCRandom.NextDouble(), CultureInfo.InvariantCulture) + ",False"));
                    }

                    switch (point[2])
                    {
                        case "Jump":
                            p.Commands.Add(new CNCommand("Action", "Jump," + point[0] + "x" + point[1]));
                            break;
                        case "Walk":

                            p.Commands.Add(new CNCommand("Action", "Walk,1," + point[0] + "x" + point[1]));
                            break;
                    }

                    // Commands are started only after the last item is queued, so a player never
                    // runs a half-built list.
                    if (last)
                    {
                        p.Commands.Add(new CNCommand("Action", "Idle"));
                        p.ProcessCommands();
                    }
                }

                // Each jump adds the fixed General.JumpTimer and each walk adds length/MoveSpeed.
                // Example: "0x0xJump,30x40xWalk" adds JumpTimer + 50/MoveSpeed.
                switch (point[2])
                {
                    case "Jump":
                        distance += General.JumpTimer;
                        break;
                    case "Walk":
                        distance += CCPoint.Distance(CCPoint.Zero, new CCPoint(Convert.ToSingle(point[0], CultureInfo.InvariantCulture), Convert.ToSingle(point[1], CultureInfo.InvariantCulture))) / CNPlayerSprite.MoveSpeed;
                        break;
                }
            }

            // The extra second covers the random start delay of up to one second.
            CCDelayTime dt = new CCDelayTime(distance + 1);
            CCCallFunc finished = new CCCallFunc(EntryFinished);
            CCCallFuncND next = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
            CCSequence sq = new CCSequence(dt, finished, next);

            RunAction(sq);
        }

        /// <summary>
        /// Night entry: players walk in and tumble one after another while the cave overhang
        /// collapses behind them and the screen shakes. The entry finishes when the last shake
        /// ends.
        /// </summary>
        private void CreatePlayersNightEntryAction(CNScrollPoint scrollPoint, CCPoint entryDistance, CCPoint tumbleDistance, float delay)
        {
            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite p = AI.Players[i];
                p.StopAllActions();
                // Running the queue before adding new commands clears out whatever was still
                // pending, and IdlePlayer resets the pose before the scripted moves.
                p.ProcessCommands();
                p.Visible = true;
                p.IdlePlayer(ItemDirections.None);
                p.Commands.Add(new CNCommand("Action", "Delay," + (delay + (0.25F * i)).ToString(CultureInfo.InvariantCulture)));
                p.Commands.Add(new CNCommand("Action", "Walk,1," + entryDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + entryDistance.Y.ToString(CultureInfo.InvariantCulture) + ",True"));
                p.Commands.Add(new CNCommand("Action", "Tumble," + tumbleDistance.X.ToString(CultureInfo.InvariantCulture) + "x" + tumbleDistance.Y.ToString(CultureInfo.InvariantCulture)));
                p.Commands.Add(new CNCommand("Direction", p.GetDirectionFromRatio(tumbleDistance.X, tumbleDistance.Y, true).ToString()));

                p.ProcessCommands();
            }

            // The collapse sprite hangs from the top of the overhang (anchor at its top centre)
            // and is drawn at the overhang's z-order. It stays hidden until the players have
            // finished tumbling.
            CNSprite overhang = PTaggedItems[ItemTags.CaveOverhang];
            CNSprite sp = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_Collapse_0.png"));
            sp.AnchorPoint = new CCPoint(0.5F, 1);
            sp.Position = new CCPoint(overhang.PositionX, overhang.PositionY + overhang.ContentSize.Height);
            sp.Visible = false;
            PlayAreaLayer.AddChild(sp, overhang.ZOrder);

            // Same timing as the normal entry, but walking at full MoveSpeed, with the tumble time
            // added at TumbleSpeed. The collapse, its sound and the second shake all start when
            // this delay ends.
            CCDelayTime dt = new CCDelayTime(delay + (0.25F * (AI.Players.Count - 1)) + (entryDistance.Length / CNPlayerSprite.MoveSpeed) + 
                (tumbleDistance.Length / CNPlayerSprite.TumbleSpeed));
            CCShow show = new CCShow();
            CNPlaySound ps = new CNPlaySound("RockExplode1", Settings.PlaySound);
            CCAnimate collapse = General.CreateAnimation("Cave_Collapse", 0.075f, 0, 12);
            sp.RunAction(new CCSequence(dt, show, ps, collapse));

            // Three shake phases line up with the collapse: a light shake (0.5) lasting dt, a
            // strong one (2) for exactly the collapse animation, then one second of light shake.
            // Each phase restarts the looping rumble at its own pitch.
            CCCallFuncND s1a = new CCCallFuncND(PlayNightEntryShakeSound, 0.5f);
            CNShake s1 = new CNShake(dt.Duration, 0.5f);
            CCCallFuncND s2a = new CCCallFuncND(PlayNightEntryShakeSound, 1f);
            CNShake s2 = new CNShake(collapse.Duration, 2);
            CCCallFuncND s3a = new CCCallFuncND(PlayNightEntryShakeSound, 0.5f);
            CNShake s3 = new CNShake(1, 0.5f);
            CCCallFunc stop = new CCCallFunc(StopNightEntryShakeSound);
            RunAction(new CCSequence(s1a, s1, s2a, s2, s3a, s3, stop));


            // dt + collapse + 1 s is the length of the whole shake sequence, so EntryCompleted
            // fires just as the last shake ends.
            CCDelayTime dt2 = new CCDelayTime(dt.Duration + collapse.Duration + s3.Duration);
            CCCallFunc finished = new CCCallFunc(EntryFinished);
            CCCallFuncND cn = new CCCallFuncND(ProcessNextScrollPointCommands, scrollPoint);
            CCSequence sq = new CCSequence(dt2, finished, cn);
            RunAction(sq);
        }

        /// <summary>
        /// Only one rumble loop plays at a time: a running one, marked by a nonzero id, is stopped
        /// before a new loop starts. data must be a boxed float pitch.
        /// </summary>
        private void PlayNightEntryShakeSound(CCNode sender, object data)
        {
            if (MyNightEntryShakeSoundId != 0)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyNightEntryShakeSoundId);
            }

            float pitch = (float)data;

            MyNightEntryShakeSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake", true, pitch);
        }

        /// <summary>
        /// Resetting the id to 0 marks that no rumble is playing, so the next
        /// PlayNightEntryShakeSound does not stop a stale id.
        /// </summary>
        private void StopNightEntryShakeSound()
        {
            CCSimpleAudioEngine.SharedEngine.StopEffect(MyNightEntryShakeSoundId);
            MyNightEntryShakeSoundId = 0;
        }

        /// <summary>
        /// Raised by every entry sequence before the scroll point's commands resume, so listeners
        /// see the entry finish first.
        /// </summary>
        private void EntryFinished()
        {
            RaiseLevelEvent(LevelEventsMethods.EntryCompleted);
        }

        /// <summary>
        /// Linear search that returns the first layer whose LayerName matches exactly (ordinal,
        /// case-sensitive), or null when none does.
        /// </summary>
        public CNLevelLayer GetLevelLayerWithName(string name)
        {
            CNLevelLayer l = null;
            foreach (CNLevelLayer o in MyLevelLayers)
            {
                if (o.LayerName == name)
                {
                    l = o;
                    break;
                }
            }
            return l;

        }

        /// <summary>
        /// commands is a comma-separated list of absolute "XxYxKind" waypoints. Each one is turned
        /// into a move relative to the previous waypoint, starting from the player's current
        /// position.
        /// </summary>
        private void CreatePlayerBotAction(string commands, bool playerAction)
        {
            string[] cmds = commands.Split(',');

            foreach (CNPlayerSprite p in AI.Players)
            {
                // Together with the next test this selects bots (index above the virtual pad
                // index) when playerAction is false, and only non-bot players when it is true.
                if (p.PlayerIndex > General.VirtualGamePadPlayerIndex || playerAction)
                {
                    if (!(p.PlayerIndex > General.VirtualGamePadPlayerIndex & playerAction))
                    {
                        // The player is paused while commands are queued, and a "Paused,False"
                        // command at the end of the queue lets it act again.
                        p.Paused = true;


                        CCPoint last = p.RealPosition;
                        for (int i = 0; i < cmds.Length; i++)
                        {
                            bool last2 = i == (cmds.Length - 1);
                            string[] point = cmds[i].Split('x');
                            if (i == 0) //first
                            {
                                p.Commands.Add(new CNCommand("Action", "Delay," + Convert.ToString(CCRandom.NextDouble(), CultureInfo.InvariantCulture) + ",False"));
                            }

                            // Example: a player at (100,50) with "120x50xWalk,160x80xJump" walks
                            // 20x0, then faces and jumps 40x30.
                            CCPoint current = new CCPoint(Convert.ToSingle(point[0], CultureInfo.InvariantCulture), Convert.ToSingle(point[1], CultureInfo.InvariantCulture));

                            CCPoint dif = current - last;
                            switch (point[2])
                            {
                                case "Jump":
                                    // Jumps set the facing from the offset first. Walks get no
                                    // Direction command.
                                    p.Commands.Add(new CNCommand("Direction", p.GetDirectionFromRatio(dif, false).ToString()));
                                    p.Commands.Add(new CNCommand("Action", "Jump," + Convert.ToString(dif.X, CultureInfo.InvariantCulture) + "x" + Convert.ToString(dif.Y, CultureInfo.InvariantCulture)));
                                    break;
                                case "Walk":
                                    p.Commands.Add(new CNCommand("Action", "Walk,1," + Convert.ToString(dif.X, CultureInfo.InvariantCulture) + "x" + Convert.ToString(dif.Y, CultureInfo.InvariantCulture)));
                                    break;
                            }

                            last = current;

                            if (last2)
                            {
                                p.Commands.Add(new CNCommand("Action", "Idle"));
                                p.Commands.Add(new CNCommand("Paused", "False"));
                                p.ProcessCommands();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Undoes the camera drop and scenery drop from the eruption methods over one second: trees
        /// rise by SizeConstant, the mountain and any smoke sprites by SizeConstant/8.
        /// </summary>
        private void ScrollScreenBackAfterMountainExplosion()
        {
            MoveScreenToEventPoint(ScrollPosition, 1, 0, true);

            CNSprite trees = PTaggedItems[ItemTags.MountainTrees];
            CNEaseSineOut mt = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, General.SizeConstant)));
            trees.RunAction(mt);

            CNSprite mtFuji = PTaggedItems[ItemTags.Mountain];
            CNEaseSineOut mt2 = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, General.SizeConstant / 8)));
            mtFuji.RunAction(mt2);

            // Smoke sprites exist only if an eruption step has added them, so each one is checked
            // first.
            if (PTaggedItems.ContainsKey(ItemTags.MountainSmoke))
            {
                CNSprite mtFujiSmoke = PTaggedItems[ItemTags.MountainSmoke];
                CNEaseSineOut mt3 = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, General.SizeConstant / 8)));
                mtFujiSmoke.RunAction(mt3);
            }
            
            if (PTaggedItems.ContainsKey(ItemTags.MountainSmoke2))
            {
                CNSprite mtFujiSmoke2 = PTaggedItems[ItemTags.MountainSmoke2];
                CNEaseSineOut mt4 = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, General.SizeConstant / 8)));
                mtFujiSmoke2.RunAction(mt4);
            }

            // Brings music back to 0.5 after the eruption lowered it to 0.25. Nothing changes when
            // music is off.
            if (Settings.PlayMusic)
            {
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
            }
        }

        /// <summary>
        /// First eruption: freezes players and scrolling, runs a timed chain of sounds and shakes
        /// on the gameplay layer, and at the same time pans the camera down and sinks the scenery.
        /// </summary>
        private void CreateAndRunMountainExplosionAnimation1()
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;

            
            CNPlaySound mt1 = new CNPlaySound("VolcanoCrumbleLow", Settings.PlaySound);
            CNShake s1 = new CNShake(1.5F, 1);

            CCCallFunc aa = new CCCallFunc(ShowExplosionAnimation1);

            CNPlaySound mt2 = new CNPlaySound("VolcanoExplosion", Settings.PlaySound);
            CNPlaySound mt3 = new CNPlaySound("VolcanoCrumbleHigh", Settings.PlaySound);

            CNShake s3 = new CNShake(0.5F, 3);
            CNShake s4 = new CNShake(1F, 2);
            CNPlaySound mt5 = new CNPlaySound("VolcanoCrumbleLow", Settings.PlaySound);
            CNShake s5 = new CNShake(1.5F, 1);

            CCCallFunc yyy = new CCCallFunc(ScrollScreenBackAfterMountainExplosion);
            CCDelayTime dt2 = new CCDelayTime(1);

            CCCallFunc xxg = new CCCallFunc(ResumeLevelAfterAnimation);

            // Order matters: the eruption sprite appears after the first 1.5 s shake. The shakes
            // and the delay add up to 5.5 s before ResumeLevelAfterAnimation runs, and the
            // scroll-back takes place in the final second.
            CCSequence sq = new CCSequence(mt1, s1, aa, mt2, mt3, s3, s4, mt5, s5, yyy, dt2, xxg);

            PGamePlayLayer.RunAction(sq);


            // The camera pans by a quarter of the game area height over 1 s;
            // ScrollScreenBackAfterMountainExplosion later returns it to ScrollPosition.
            MoveScreenToEventPoint(ScrollPosition - new CCPoint(0, General.GameAreaSize.Height / 4f), 1f, 0, true);

            CNSprite trees = PTaggedItems[ItemTags.MountainTrees];
            CNEaseSineOut mt = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, -General.SizeConstant)));
            trees.RunAction(mt);

            // A second, longer 5 s shake runs beside the 1 s move on the trees, so they keep
            // trembling after they have sunk.
            CNShake trees2 = new CNShake(5f, 0.5f, 0);
            trees.RunAction(trees2);

            CNSprite mtFuji = PTaggedItems[ItemTags.Mountain];
            CNEaseSineOut mt2b = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, -General.SizeConstant / 8)));
            mtFuji.RunAction(mt2b);

            // m is a fixed point at the top of the game area, offset by the scroll. Living players
            // turn toward it, and dead players keep their facing.
            CCPoint m = new CCPoint(130f, General.GameAreaSize.Height) - ScrollPosition;

            foreach (CNPlayerSprite s in AI.Players)
            {
                if (s.CurrentPlayerAction != PlayerActions.Death)
                {
                    s.SetDirection(s.GetDirectionFromRatio(m - s.RealPosition, false));
                }

                // Next(100) gives 0 to 99, so values 26 to 99 show a bubble: about 74% of players
                // react, dead ones included.
                if (MyRandom.Next(100) > 25)
                {
                    s.ShowSpeechBubble(BubbleIcons.Question);
                }
            }

            if (Settings.PlayMusic)
            {
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;
            }
        }

        /// <summary>
        /// Plays the 11 eruption frames once (11 × 0.15 = 1.65 s), then loops the 16 smoke frames
        /// (2.4 s a cycle) until the sprite is removed.
        /// </summary>
        private CCSequence CreateMountainExplosionAnimation1()
        {
            CCAnimation a = new CCAnimation();
            a.DelayPerUnit = 0.15F;
            for (int u = 0; u <= 10; u++)
            {
                a.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MtFuji_Eruption1_" + u + ".png"));
            }

            CCAnimate anim = new CCAnimate(a);

            CCAnimation a1 = new CCAnimation();
            a1.DelayPerUnit = 0.15F;
            for (int u = 0; u <= 15; u++)
            {
                a1.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MtFuji_SmokeLoop1_" + u + ".png"));
            }

            CCAnimate anim1 = new CCAnimate(a1);

            return new CCSequence(anim, new CCRepeatForever(anim1));
        }

        private void ShowExplosionAnimation1()
        {
            CNLevelLayer l = GetLevelLayerWithName("Mountain");

            CNSprite so = CreateMountainExplosionSprite("MtFuji_Eruption1_0.png");
            // Registering the sprite as MountainSmoke lets ScrollScreenBackAfterMountainExplosion
            // find it and raise it with the mountain.
            PTaggedItems.Add(ItemTags.MountainSmoke, so);
            // A z-order of int.MaxValue draws the eruption above everything else in the Mountain
            // layer.
            l.AddChild(so, int.MaxValue);

            so.RunAction(CreateMountainExplosionAnimation1());
        }

        /// <summary>
        /// Creates a sprite anchored at its top-left, placed at fixed offsets (103 right, 69 up)
        /// from the tagged mountain's position and size, so it follows wherever the mountain
        /// currently is.
        /// </summary>
        private CNSprite CreateMountainExplosionSprite(string frameName)
        {
            CCSprite mtFuji = PTaggedItems[ItemTags.Mountain];

            CNSprite so = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(frameName));
            so.AnchorPoint = new CCPoint(0, 1);
            so.Position = new CCPoint(mtFuji.PositionX - mtFuji.ContentSize.Width / 2 + 103, mtFuji.PositionY + mtFuji.ContentSize.Height + 69);

            return so;
        }

        /// <summary>
        /// Second eruption setup: places the smoke loop without the eruption frames, SizeConstant/8
        /// higher than the standard spot. It must run before Part2, which looks up MountainSmoke.
        /// </summary>
        private void CreateAndRunMountainExplosionAnimation2Part1()
        {
            CNLevelLayer l = GetLevelLayerWithName("Mountain");
            CNSprite so = CreateMountainExplosionSprite("MtFuji_Eruption1_0.png");
            so.PositionY += General.SizeConstant / 8;
            PTaggedItems.Add(ItemTags.MountainSmoke, so);
            // int.MaxValue - 1 keeps the smoke just below the trees, which Part2 moves to
            // int.MaxValue.
            l.AddChild(so, int.MaxValue - 1);

            CCAnimation a1 = new CCAnimation();
            a1.DelayPerUnit = 0.15F;
            for (int u = 0; u <= 15; u++)
            {
                a1.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MtFuji_SmokeLoop1_" + u + ".png"));
            }

            CCAnimate anim1 = new CCAnimate(a1);

            so.RunAction(new CCRepeatForever(anim1));
        }

        /// <summary>
        /// Same timed chain as the first eruption, but it also sinks the existing smoke sprite and
        /// shows exclamation bubbles instead of question marks.
        /// </summary>
        private void CreateAndRunMountainExplosionAnimation2Part2()
        {
            AI.PausePlayers(true, true);
            PauseScroll = true;

            CNPlaySound mt1 = new CNPlaySound("VolcanoCrumbleLow", Settings.PlaySound);
            CNShake s1 = new CNShake(1.5F, 1);

            CCCallFunc aa = new CCCallFunc(ShowExplosionAnimation2);

            CNPlaySound mt2 = new CNPlaySound("VolcanoExplosion", Settings.PlaySound);
            CNPlaySound mt3 = new CNPlaySound("VolcanoCrumbleHigh", Settings.PlaySound);

            CNShake s3 = new CNShake(0.5F, 3);
            CNShake s4 = new CNShake(1F, 2);
            CNPlaySound mt5 = new CNPlaySound("VolcanoCrumbleLow", Settings.PlaySound);
            CNShake s5 = new CNShake(1.5F, 1);

            CCCallFunc yyy = new CCCallFunc(ScrollScreenBackAfterMountainExplosion);
            CCDelayTime dt2 = new CCDelayTime(1);

            CCCallFunc xxg = new CCCallFunc(ResumeLevelAfterAnimation);

            CCSequence sq = new CCSequence(mt1, s1, aa, mt2, mt3, s3, s4, mt5, s5, yyy, dt2, xxg);

            PGamePlayLayer.RunAction(sq);

            MoveScreenToEventPoint(ScrollPosition - new CCPoint(0, General.GameAreaSize.Height / 4f), 1f, 0, true);

            CNSprite trees = PTaggedItems[ItemTags.MountainTrees];
            // The trees are re-added at the top z-order so they cover the smoke. Passing false to
            // RemoveFromParentAndCleanup keeps the tree sprite's running actions and scheduled
            // callbacks alive across the move.
            CNLevelLayer l = (CNLevelLayer)trees.Parent;
            trees.RemoveFromParentAndCleanup(false);
            l.AddChild(trees, int.MaxValue);



            CNEaseSineOut mt = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, -General.SizeConstant)));
            trees.RunAction(mt);

            CNShake trees2 = new CNShake(5f, 0.5f, 0);
            trees.RunAction(trees2);

            CNSprite mtFuji = PTaggedItems[ItemTags.Mountain];
            CNEaseSineOut mt2b = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, -General.SizeConstant / 8)));
            mtFuji.RunAction(mt2b);

            // The smoke sinks by the same SizeConstant/8 as the mountain so the two stay lined up;
            // the scroll-back raises both again.
            CNSprite mtFujiSmoke = PTaggedItems[ItemTags.MountainSmoke];
            CNEaseSineOut mt3b = new CNEaseSineOut(new CCMoveBy(1, new CCPoint(0, -General.SizeConstant / 8)));
            mtFujiSmoke.RunAction(mt3b);

            CCPoint m = new CCPoint(130f, General.GameAreaSize.Height) - ScrollPosition;

            foreach (CNPlayerSprite s in AI.Players)
            {
                if (s.CurrentPlayerAction != PlayerActions.Death)
                {
                    s.SetDirection(s.GetDirectionFromRatio(m - s.RealPosition, false));
                }

                if (MyRandom.Next(100) > 25)
                {
                    s.ShowSpeechBubble(BubbleIcons.Exclamation);
                }
            }

            if (Settings.PlayMusic)
            {
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;
            }
        }

        #endregion
    }
}
