/*
 * Runs a mini game in which a row of wall sections is crushed from above each wave, and only
 * players standing on the sections left open escape the hit. Update drives a state machine for the
 * entry walk, the get-ready logo, play and the exit walk, but most timing is handed to Cocos2D
 * action sequences whose callbacks change State or start the next step. A wave goes through
 * PrepareNextWave (gap numbers and open sections), ProcessNextWave (sprites), collectibles,
 * PreparePlayersFallForNextWave, ProceedNextAttack (delay, dust, shake) and CrushWalls, whose two
 * scoring parts hit players and start the next wave. MyPlayState, indexed by section, records
 * which player stands where and is shared by movement, hit, AI and exit code. In networked play
 * one peer decides the walls and sends them, and the others apply them in
 * ProcessMultiPlayerCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework.Input;

namespace SyteVik
{
    /// <summary>
    /// Hooks into MiniGameAIBase through Update, ReadyToPlay, GameEnded, HasFinished,
    /// UpdatePlayerAI, ProcessMultiPlayerCommand and CleanUp; CheckPlayerMove and the three
    /// position methods are public entry points for moving players between sections.
    /// </summary>
    class WallCrushMiniGameAI : MiniGameAIBase
    {
        /// <summary>
        /// Initializing and PostEndAnimation do one-shot work in Update and then park in Waiting,
        /// while scheduled callbacks set PreStartAnimation, GetReady and Finished, ReadyToPlay sets
        /// Playing, ProceedNextAttack sets AfterPlayGap and GameEnded sets PostEndAnimation.
        /// </summary>
        public enum WallCrushMiniGameState
        {
            Waiting, Initializing, PreStartAnimation, PositioningPlayers, GetReady, PostGetReady, Playing, AfterPlayGap, PostGamePlay, PostEndAnimation, Finished
        }

        /// <summary>
        /// Only Initializing, PreStartAnimation, GetReady, Playing and PostEndAnimation cause work
        /// in Update; HasFinished reads it for Finished.
        /// </summary>
        public WallCrushMiniGameState State
        { get; set; }

        /// <summary>
        /// One entry per section, index 0 at the left; the index matches MyPlayState, and each
        /// section's sprites sit at x = index * 32 + 16 in both wall layers.
        /// </summary>
        protected List<WallSection> MyWallSections = new List<WallSection>();
        /// <summary>
        /// Lowered to 10 on mobile in the constructor before PrepareGameItems reads it; it sizes
        /// both MyPlayState and the section list, so it has to be final by then.
        /// </summary>
        protected int MyWallSectionCount = 12;
        /// <summary>
        /// Parent of every upper wall; its Y is three quarters of the game area height between
        /// crushes, a quarter at the moment of a crush and one and a half times the height when
        /// moved out, and ProceedNextAttack reads Y above the height as moved out.
        /// </summary>
        protected CNLevelLayer MyTopWallLayer;
        protected CNLevelLayer MyBottomWallLayer;
        /// <summary>
        /// Horizontal pixel width of one section, also the full opening of a first-wave open
        /// section and the range of the random offsets of closed sections.
        /// </summary>
        protected const int MyWallWidth = 32;
        /// <summary>
        /// Recomputed from difficulty in ReadyToPlay; reaching it ends a campaign run, while other
        /// modes keep MyWaveNo one below it.
        /// </summary>
        protected int MyMaxWaveNo = 20;
        /// <summary>
        /// Number of crushes done; 0 selects the opening layout in PrepareNextWave and skips the
        /// wave start in ProcessMultiPlayerCommand.
        /// </summary>
        protected int MyWaveNo = 0;
        /// <summary>
        /// Doors are nodes taken from the ground layer by tag; the gates are sprites added as their
        /// children, closed after the entry walk and opened for the exit walk.
        /// </summary>
        protected CCSprite MyLeftDoor;
        protected CCSprite MyLeftGate;
        protected CCSprite MyRightDoor;
        protected CCSprite MyRightGate;
        /// <summary>
        /// World points at the doors, filled in the Initializing step: players appear at the entry
        /// point and walk out to the exit point.
        /// </summary>
        protected CCPoint MyPlayerEntryPoint = CCPoint.Zero;
        protected CCPoint MyPlayerExitPoint = CCPoint.Zero;
        /// <summary>
        /// MyPlayState[i] is the id of the player holding section i, or -1 when free;
        /// CheckPlayerMove and SetPlayerPosition clear the old slot before filling the new one.
        /// </summary>
        protected int[] MyPlayState;
        /// <summary>
        /// Scratch list of section indexes not yet given a collectible in the current batch, so no
        /// section gets two.
        /// </summary>
        protected List<int> MyCollectibleEmptyPositions = new List<int>();
        /// <summary>
        /// Set in ProceedNextAttack as the wait before the next crush; ProceedWithNextCollectibles
        /// passes on whatever value the latest ProceedNextAttack call left here.
        /// </summary>
        protected float MyWaveDelay = 0;

        /// <summary>
        /// MyMultiPlayerIsHost holds the host flag seen when the ready logo was hidden, so Update
        /// can spot a peer that becomes host later; MyMultiplayerWaitingNextWave is set when a
        /// non-deciding peer has finished a crush and still needs the next wave.
        /// </summary>
        bool MyMultiPlayerIsHost = false, MyMultiplayerWaitingNextWave = false;

        /// <summary>
        /// Builds the scene and lays out the opening wave before the entry walk: with MyWaveNo at 0
        /// every closed section is flush and exactly one open section exists per player. The wall
        /// layers start at their play heights.
        /// </summary>
        public WallCrushMiniGameAI(CNLevel levelLayer, List<CNCommand> commands)
            : base(levelLayer)
        {
            if (General.IsMobileGame)
                MyWallSectionCount = 10;

            General.GameType = GameType.WallCrush;
            // The sections are added as children of these two layers, so moving a layer moves a
            // whole row of walls at once.
            MyTopWallLayer = MyLevelLayer.GetLevelLayerWithName("GroundTop");
            MyBottomWallLayer = MyLevelLayer.GetLevelLayerWithName("GroundBottom");
            MyTopWallLayer.Position = new CCPoint(0, General.GameAreaSize.Height * 3 / 4);
            MyBottomWallLayer.Position = new CCPoint(0, General.GameAreaSize.Height / 4);

            // Makes the next Update place the players at the left door.
            State = WallCrushMiniGameState.Initializing;

            foreach (var player in AI.Players)
                player.ChangeUIDependingOnGameType();

            // Order matters: PrepareGameItems builds the sprites and MyPlayState, PrepareNextWave
            // only sets gap numbers, and ProcessNextWave moves the sprites to them.
            PrepareGameItems();
            PrepareNextWave();
            ProcessNextWave();
        }

        /// <summary>
        /// Cases that do one-shot work switch State to a state with no case before returning, so
        /// they do not repeat on the next frame while their scheduled callbacks are pending.
        /// </summary>
        public override void Update(float time)
        {
            switch (State)
            {
                case WallCrushMiniGameState.Initializing:
                    #region WallCrushMiniGameState.Initializing
                    // Door position plus the ground layer offset plus half the door size, then 10
                    // left and 15 down, is where every player starts; all players share this point
                    // until their commands move them.
                    MyPlayerEntryPoint = MyLeftDoor.Position + MyLevelLayer.GroundLayer.Position + MyLeftDoor.ContentSize / 2 + new CCPoint(-10, -15);
                    // Works out to the right door position plus the ground offset plus (-width /
                    // 2, height / 4 + 10), since the -5 and +5 cancel.
                    MyPlayerExitPoint = MyRightDoor.Position + MyLevelLayer.GroundLayer.Position - new CCPoint(5 + MyRightDoor.ContentSize.Width / 2, -MyRightDoor.ContentSize.Height / 4) + new CCPoint(5, 10);
                    foreach (var player in AI.Players)
                    {
                        player.Position = MyPlayerEntryPoint;
                        player.Paused = true;
                        player.Visible = false;
                    }
                    // After 2 seconds the callback sets PreStartAnimation; setting Waiting now
                    // keeps this case from scheduling it again next frame.
                    CCDelayTime delay = new CCDelayTime(2);
                    CCCallFunc call = new CCCallFunc(ChangeGameStateToPreStartAnimation);
                    MyLevelLayer.GamePlayLayer.RunAction(new CCSequence(delay, call));
                    State = WallCrushMiniGameState.Waiting;
                    break;
                    #endregion
                case WallCrushMiniGameState.PreStartAnimation:
                    #region WallCrushMiniGameState.PreStartAnimation
                    // Each player first walks by (10, -15) from the entry point, then jumps onto
                    // the first section whose world X lies past that spot.
                    CCPoint jumpModifierPoint = new CCPoint(10, -15);
                    CCPoint basePoint = CCPoint.Zero;
                    int sectionIndex = 0;
                    // A section's world X is its local X plus the bottom layer position. If no
                    // section lies past the spot, sectionIndex stays 0 while basePoint ends at the
                    // last section.
                    for (int i = 0; i < MyWallSections.Count; i++)
                    {
                        var section = MyWallSections[i];
                        basePoint = section.LowerWall.Position + section.LowerWall.Parent.Position;
                        if (basePoint.X > MyPlayerEntryPoint.X + jumpModifierPoint.X)
                        {
                            sectionIndex = i;
                            break;
                        }
                    }

                    // Jump vector from the end of the short walk to the chosen section's top
                    // centre; it is the same for every player.
                    CCPoint jumpDistance = basePoint - (MyPlayerEntryPoint + jumpModifierPoint);
                    // Starting estimate of the entry time, the short walk at MoveSpeed plus one
                    // jump; the loop raises it to the slowest player's total.
                    float longestTime = (jumpModifierPoint.Length / CNPlayerSprite.MoveSpeed) + General.JumpTimer;

                    for (int j = 0; j < AI.Players.Count; j++)
                    {
                        var player = AI.Players[j];
                        // Players are spread from the right: with 12 sections and 2 players
                        // sectionWidth is 4, so player 0 gets rangeStart 8 and stands on section
                        // 7, and player 1 gets rangeStart 4 and stands on section 3.
                        int sectionWidth = MyWallSections.Count / (AI.Players.Count + 1);
                        int rangeStart = MyWallSections.Count - sectionWidth * (j + 1);
                        // Horizontal walk from the landing section to the stand section in whole
                        // section widths; from section 0 to section 7 it is 7 * 32 = 224 pixels.
                        CCPoint standPoint = new CCPoint((rangeStart - 1 - sectionIndex) * MyWallWidth, 0);

                        // The list is rebuilt: a Delay staggers entries by half a second per
                        // player, then walk, jump and walk, and the script ends with Idle and a
                        // Paused command.
                        player.Commands.Clear();
                        player.Commands.Add(new CNCommand("Action", "Delay," + (j * 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        // The invariant culture keeps a dot as the decimal separator in the
                        // command text whatever the device locale, since "x" and "," already split
                        // the values.
                        player.Commands.Add(new CNCommand("Entry", "Walk," + jumpModifierPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + jumpModifierPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",True"));
                        player.Commands.Add(new CNCommand("Entry", "Jump," + jumpDistance.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + jumpDistance.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",True"));
                        player.Commands.Add(new CNCommand("Entry", "Walk," + standPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + standPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",False"));
                        player.Commands.Add(new CNCommand("Action", "Idle"));
                        player.Commands.Add(new CNCommand("Paused", "True"));
                        player.ProcessCommands();

                        // Walk segments are divided by 0.75, so walking counts at three quarters
                        // of MoveSpeed; the (10, -15) walk is about 18.03 pixels long.
                        float playerTime = (jumpModifierPoint.Length / CNPlayerSprite.MoveSpeed) / 0.75f + General.JumpTimer + (standPoint.Length / CNPlayerSprite.MoveSpeed) / 0.75f;
                        if (playerTime > longestTime)
                            longestTime = playerTime;

                        // Claims the stand section in MyPlayState before the player arrives, so
                        // movement and AI already see it as taken.
                        MyPlayState[rangeStart - 1] = player.GetPlayerId();
                    }

                    // Gates close half a second after the last player's staggered start: (player
                    // count + 1) * 0.5 seconds, e.g. 1.5 s for two players.
                    CCDelayTime pllayersCommandDelay = new CCDelayTime(((float)AI.Players.Count + 1) * .5f);
                    CCCallFunc closeGatesCall = new CCCallFunc(CloseGates);
                    MyLevelLayer.RunAction(new CCSequence(pllayersCommandDelay, closeGatesCall));

                    // Once the slowest player should have arrived, PreparePlayersAndShowGetReady
                    // pauses everyone and shows the ready logo.
                    CCDelayTime stateDelay = new CCDelayTime(longestTime);
                    CCCallFunc stateCall = new CCCallFunc(PreparePlayersAndShowGetReady);
                    MyLevelLayer.GamePlayLayer.RunAction(new CCSequence(stateDelay, stateCall));

                    if (Settings.PlayMusic)
                    {
                        CNFadeMusic fadeMusic = new CNFadeMusic(0, true, 0.05f);
                        MyLevelLayer.RunAction(fadeMusic);
                    }

                    // PositioningPlayers has no case in Update, so nothing more happens until the
                    // scheduled callback.
                    State = WallCrushMiniGameState.PositioningPlayers;

                    // Tutorial hints play only when the on-screen gamepad is the active input
                    // type, and are stopped 5 seconds later.
                    if (General.VirtualGamePad != null && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
                    {
                        General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbTap2, 0);
                        General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.RightThumbTap, 0.5f);

                        CCDelayTime tutorialDelay = new CCDelayTime(5);
                        CCCallFunc stopTut = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);
                        MyLevelLayer.RunAction(new CCSequence(tutorialDelay, stopTut));
                    }

                    break;
                #endregion
                case WallCrushMiniGameState.GetReady:
                    #region WallCrushMiniGameState.GetReady
                    // MyReadyLogoIsShown comes from the base class; this case checks it every
                    // frame and, once true, hides the logo. The host flag is sampled here so the
                    // Playing case can detect a later host change.
                    if (MyReadyLogoIsShown)
                    {
                        HideReadyLogo();
                        State = WallCrushMiniGameState.PostGetReady;
                        MyMultiPlayerIsHost = CNMultiPlayer.IsHost;
                    }
                    break;
                #endregion
                case WallCrushMiniGameState.Playing:
                    #region WallCrushMiniGameState.Playing
                    // A peer that was not host at the start, has become host, and is waiting for
                    // the next wave after a crush takes over the wave setup: in local play it runs
                    // the whole chain at once, otherwise PrepareNextWave picks and sends the
                    // walls. Setting the flag afterwards stops this from running twice.
                    if (!MyMultiPlayerIsHost && CNMultiPlayer.IsHost && MyMultiplayerWaitingNextWave)
                    {
                        if (Settings.IsLocalPlay())
                        {
                            ProcessNextWave();
                            ProceedWithNextCollectibles();
                            PreparePlayersFallForNextWave();
                            ProceedNextAttack();
                        }
                        else
                            PrepareNextWave();
                        MyMultiPlayerIsHost = true;
                    }
                    break;
                #endregion
                case WallCrushMiniGameState.PostEndAnimation:
                    #region WallCrushMiniGameState.PostEndAnimation
                    // Exit walk mirrors the entry: find the rightmost section whose world X is
                    // left of the exit point minus 5, jump from it to the exit point minus (5,
                    // 10), then walk the last (5, 10).
                    CCPoint jumpModifierPoint2 = new CCPoint(5, 10);
                    CCPoint basePoint2 = CCPoint.Zero;
                    int sectionIndex2 = 0;
                    for (int i = MyWallSections.Count - 1; i >= 0; i--)
                    {
                        var section = MyWallSections[i];
                        basePoint2 = section.LowerWall.Position + section.LowerWall.Parent.Position;
                        if (basePoint2.X < MyPlayerExitPoint.X - jumpModifierPoint2.X)
                        {
                            sectionIndex2 = i;
                            break;
                        }
                    }

                    CCPoint jumpDistance2 = MyPlayerExitPoint - jumpModifierPoint2 - basePoint2;
                    float longestTime2 = (jumpModifierPoint2.Length / CNPlayerSprite.MoveSpeed) + General.JumpTimer;

                    for (int j = 0; j < AI.Players.Count; j++)
                    {
                        var player = AI.Players[j];
                        int sectionWidth = MyWallSections.Count / (AI.Players.Count + 1);
                        int rangeStart = 0;

                        // Finds the player's current section; a player missing from MyPlayState,
                        // such as one removed after losing all energy, counts as being on section
                        // 0.
                        for (int i = 0; i < MyPlayState.Length; i++)
                        {
                            if (MyPlayState[i] == player.GetPlayerId())
                            {
                                rangeStart = i;
                                break;
                            }
                        }

                        // Walk from the player's section to the jump-off section, e.g. from
                        // section 3 to section 11 it is 8 * 32 = 256 pixels.
                        CCPoint standPoint = new CCPoint((sectionIndex2 - rangeStart) * MyWallWidth, 0);

                        // Commands are appended to whatever the list holds rather than replacing
                        // it.
                        player.Commands.Add(new CNCommand("Exit", "Walk," + standPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + standPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",False"));
                        player.Commands.Add(new CNCommand("Exit", "Jump," + jumpDistance2.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + jumpDistance2.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        player.Commands.Add(new CNCommand("Exit", "Walk," + jumpModifierPoint2.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + jumpModifierPoint2.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",True"));
                        player.ProcessCommands();

                        // Same time estimate as the entry walk: both walk segments at three
                        // quarters speed plus one jump.
                        float playerTime = (jumpModifierPoint2.Length / CNPlayerSprite.MoveSpeed) / 0.75f + General.JumpTimer + (standPoint.Length / CNPlayerSprite.MoveSpeed) / 0.75f;
                        if (playerTime > longestTime2)
                            longestTime2 = playerTime;

                        MyPlayState[rangeStart] = player.GetPlayerId();
                    }

                    // Gates open straight away, while the players are still walking.
                    OpenGates();

                    // FinishGame is scheduled one second before the slowest estimated exit, or
                    // right at it when the estimate is 1 second or less: an estimate of 3.4 s
                    // gives a 2.4 s delay, one of 0.8 s stays 0.8 s.
                    CCDelayTime exitDelay = new CCDelayTime(longestTime2 - (longestTime2 > 1 ? 1 : 0));
                    CCCallFunc exitCall = new CCCallFunc(FinishGame);
                    MyLevelLayer.GamePlayLayer.RunAction(new CCSequence(exitDelay, exitCall));

                    State = WallCrushMiniGameState.Waiting;
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Callback at the end of the 2 second entry wait; it also raises EntryCompleted on the
        /// level.
        /// </summary>
        private void ChangeGameStateToPreStartAnimation()
        {
            State = WallCrushMiniGameState.PreStartAnimation;
            MyLevelLayer.RaiseLevelEvent(LevelEventsMethods.EntryCompleted);
        }

        /// <summary>
        /// After the base handling, players are paused and the next Update runs the
        /// PostEndAnimation exit walk.
        /// </summary>
        protected override void GameEnded()
        {
            base.GameEnded();
            AI.PausePlayers(true, false);
            State = WallCrushMiniGameState.PostEndAnimation;
        }

        /// <summary>
        /// Callback at the end of the entry walk; the GetReady case in Update then waits for the
        /// logo.
        /// </summary>
        private void PreparePlayersAndShowGetReady()
        {
            AI.PausePlayers(true, true);
            ShowReadyLogo();
            State = WallCrushMiniGameState.GetReady;
        }

        /// <summary>
        /// Shows both gates and plays frames 0 to 7 of the gate animation; the left gate gets a
        /// copy so each gate runs its own action instance.
        /// </summary>
        private void CloseGates()
        {
            MyLeftGate.Visible = true;
            MyRightGate.Visible = true;

            CCAnimate anim = General.CreateAnimation("Cave_Gate", 0.075f, 0, 7);

            MyLeftGate.RunAction(anim.Copy());
            MyRightGate.RunAction(anim);

            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("DungeonClose");
        }

        /// <summary>
        /// Plays the gate frames backwards, 7 to 0, and hides each gate once its animation ends,
        /// undoing CloseGates.
        /// </summary>
        private void OpenGates()
        {
            CCAnimate anim = General.CreateAnimation("Cave_Gate", 0.075f, 7, 0);

            MyLeftGate.RunAction(new CCSequence((CCAnimate)anim.Copy(), new CCHide()));
            MyRightGate.RunAction(new CCSequence(anim, new CCHide()));

            if (Settings.PlaySound)
                CCSimpleAudioEngine.SharedEngine.PlayEffect("DungeonOpen");
        }

        /// <summary>
        /// Callback that ends the game; HasFinished then reports true.
        /// </summary>
        private void FinishGame()
        {
            State = WallCrushMiniGameState.Finished;
        }

        public override bool HasFinished()
        {
            return State == WallCrushMiniGameState.Finished;
        }

        /// <summary>
        /// Starts play. MyMaxWaveNo shrinks with difficulty: a DifficultyRatio of 1 gives 20 -
        /// (int)2.5 = 18, a ratio of 2 gives 15. ProceedNextAttack then schedules the first crush.
        /// </summary>
        protected override void ReadyToPlay()
        {
            base.ReadyToPlay();
            MyMaxWaveNo = 20 - (int)(Settings.DifficultyRatio * 2.5f);
            MyWaveNo = 0;
            State = WallCrushMiniGameState.Playing;
            AI.PausePlayers(false, false);
            ProceedNextAttack();
        }

        /// <summary>
        /// Builds the fixed scene pieces once: the occupancy array, a top and bottom sprite group
        /// per section, the door offsets and the two hidden gates.
        /// </summary>
        private void PrepareGameItems()
        {
            MyPlayState = new int[MyWallSectionCount];

            // -1 marks a free section everywhere in the class.
            for (int i = 0; i < MyPlayState.Length; i++)
                MyPlayState[i] = -1;

            for (int i = 0; i < MyWallSectionCount; i++)
            {
                WallSection section = new WallSection();
                // Sections alternate between two wall frames by index parity; each upper wall is
                // anchored at its bottom centre, so its Y later equals the bottom face position
                // UpperGap.
                section.UpperWall = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Wall_HalfSection_" + (i % 2) + ".png"));
                section.UpperWall.AnchorPoint = new CCPoint(.5f, 0);
                section.UpperWall.Position = new CCPoint(i * MyWallWidth + 16, 0);
                section.UpperEdge = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalEdge_0.png"));
                section.UpperEdge.AnchorPoint = new CCPoint(.5f, 0);
                section.UpperEdge.Position = new CCPoint(16, 0);
                section.UpperWall.AddChild(section.UpperEdge);
                MyTopWallLayer.AddChild(section.UpperWall);

                // Lower walls hang from their top centre and have their texture flipped
                // vertically, so Position.Y is the standing surface; ProcessNextWave sets it to
                // LowerGap.
                section.LowerWall = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Wall_HalfSection_" + (i % 2) + ".png"));
                section.LowerWall.AnchorPoint = new CCPoint(.5f, 1);
                section.LowerWall.Position = new CCPoint(i * MyWallWidth + 16, 0);
                section.LowerWall.FlipY = true;
                CCSprite lowerBar = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FloorSection_0.png"));
                lowerBar.AnchorPoint = new CCPoint(.5f, 0);
                // The floor bar sits at the top of the lower wall and overlaps it by one pixel;
                // the lower edge sits exactly on top.
                lowerBar.Position = new CCPoint(16, section.LowerWall.ContentSize.Height - 1);
                section.LowerWall.AddChild(lowerBar);
                section.LowerEdge = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalEdge_0.png"));
                section.LowerEdge.AnchorPoint = new CCPoint(.5f, 1);
                section.LowerEdge.Position = new CCPoint(16, section.LowerWall.ContentSize.Height);
                section.LowerEdge.FlipY = true;
                section.LowerWall.AddChild(section.LowerEdge);
                MyBottomWallLayer.AddChild(section.LowerWall);

                MyWallSections.Add(section);
            }

            // Half the difference between screen width and game area width; the tagged nodes on
            // the left move right by it and those on the right move left by it.
            float gravity = (General.ScreenSize.Width - General.GameAreaSize.Width) / 2;

            CCNode leftSkeleton = MyLevelLayer.GroundLayer.GetChildByTag(9981);
            CCNode rightSkeleton = MyLevelLayer.GroundLayer.GetChildByTag(9980);
            MyLeftDoor = (CCSprite)MyLevelLayer.GroundLayer.GetChildByTag(9983);
            MyRightDoor = (CCSprite)MyLevelLayer.GroundLayer.GetChildByTag(9982);

            leftSkeleton.PositionX += gravity;
            MyLeftDoor.PositionX += gravity;
            rightSkeleton.PositionX -= gravity;
            MyRightDoor.PositionX -= gravity;

            // Gates are children of the doors, 7 pixels in from the left door's left edge and the
            // right door's right edge and 38 below the door top, the right one mirrored; both stay
            // hidden until CloseGates.
            MyLeftGate = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_Gate_0.png"));
            MyLeftGate.AnchorPoint = new CCPoint(0, 1);
            MyLeftGate.Position = new CCPoint(7, MyLeftDoor.ContentSize.Height - 38);
            MyLeftGate.Visible = false;
            MyLeftDoor.AddChild(MyLeftGate);

            MyRightGate = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_Gate_0.png"));
            MyRightGate.AnchorPoint = new CCPoint(1, 1);
            MyRightGate.Position = new CCPoint(MyRightDoor.ContentSize.Width - 7, MyRightDoor.ContentSize.Height - 38);
            MyRightGate.FlipX = true;
            MyRightGate.Visible = false;
            MyRightDoor.AddChild(MyRightGate);
        }

        /// <summary>
        /// Picks the next wave's layout as numbers only, which sections are open and how far each
        /// wall is offset vertically, for ProcessNextWave to apply to the sprites. In networked
        /// play the deciding peer also sends the three arrays to the others.
        /// </summary>
        private void PrepareNextWave()
        {
            MyMultiplayerWaitingNextWave = false;
            List<int> emptySectionIndexes = new List<int>();

            for (int i = 0; i < MyWallSectionCount; i++)
                emptySectionIndexes.Add(i);

            // Open sections per wave: exactly one per player on wave 0, later the player count
            // plus 0 to that many more, so two players get 2 to 4.
            int emptySectionCount = MyWaveNo == 0 ? AI.Players.Count : AI.Players.Count + MyRandom.Next(AI.Players.Count + 1);

            // The final wave has no open sections, and below every wall is set flush.
            if (MyWaveNo == MyMaxWaveNo)
                emptySectionCount = 0;


            while (emptySectionCount > 0)
            {
                // Indexes are drawn without repeats, since each chosen index is removed from the
                // list.
                int index = emptySectionIndexes[MyRandom.Next(emptySectionIndexes.Count)];
                var section = MyWallSections[index];
                if (MyWaveNo == 0)
                {
                    // Wave 0 opening: lower wall at 0 and upper wall raised by 32, leaving a 32
                    // pixel opening when the walls meet.
                    section.LowerGap = 0;
                    section.UpperGap = MyWallWidth;
                }
                else
                {
                    // LowerGap is 0 to 7 and UpperGap is 32 minus it, so when the top layer drops
                    // to the bottom layer's height the opening is 32 - 2 * LowerGap, 18 to 32
                    // pixels; LowerGap 5 gives UpperGap 27 and a 22 pixel opening.
                    section.LowerGap = MyRandom.Next(8);
                    section.UpperGap = MyWallWidth - section.LowerGap;
                }
                section.IsSpace = true;
                emptySectionIndexes.Remove(index);

                emptySectionCount -= 1;
            }

            for (int i = 0; i < emptySectionIndexes.Count; i++)
            {
                int index = emptySectionIndexes[i];
                var section = MyWallSections[index];
                // Closed sections get equal upper and lower offsets, so the walls meet with no
                // opening; outside the first and final waves both are 16 minus 0 to 31, i.e. -15
                // to 16.
                if (MyWaveNo == 0 || MyWaveNo == MyMaxWaveNo)
                {
                    section.LowerGap = 0;
                    section.UpperGap = 0;
                }
                else
                {
                    section.LowerGap = 16 - MyRandom.Next(MyWallWidth);
                    section.UpperGap = section.LowerGap;
                }
                section.IsSpace = false;
            }

            // Only the deciding peer in networked play sends the layout; values are narrowed to
            // short, which holds the -15 to 32 range used here.
            if (Settings.IsAIDecider() && !Settings.IsLocalPlay())
            {
                List<short> upperGaps = new List<short>();
                List<short> lowerGaps = new List<short>();
                List<bool> spaces = new List<bool>();
                for (int i = 0; i < MyWallSections.Count; i++)
                {
                    WallSection section = MyWallSections[i];
                    upperGaps.Add((short)section.UpperGap);
                    lowerGaps.Add((short)section.LowerGap);
                    spaces.Add(section.IsSpace);
                }

                MyMultiplayerData.Add(CNMultiPlayerData.WallCrushMiniGameWallUpperData, upperGaps.ToArray());
                MyMultiplayerData.Add(CNMultiPlayerData.WallCrushMiniGameWallLowerData, lowerGaps.ToArray());
                MyMultiplayerData.Add(CNMultiPlayerData.WallCrushMiniGameWallSpaceData, spaces.ToArray());
                SendMultiPlayerData(MiniGames.WallCrush, true, true);
            }

            emptySectionIndexes.Clear();
        }

        /// <summary>
        /// Places collectibles on distinct random sections, on top of the lower walls as set by the
        /// latest PrepareNextWave.
        /// </summary>
        private void ProceedWithNextCollectibles()
        {
            // Count is 0 or 1 on mobile; otherwise 0 up to (int)(1 + players * 1.5) - 1, e.g. 0 to
            // 3 for two players and 0 to 4 for three.
            int collectibleCount = MyRandom.Next(General.IsMobileGame ? 2 : (int)(1 + AI.Players.Count * 1.5f));
            MyCollectibleEmptyPositions.Clear();
            for (int i = 0; i < MyWallSections.Count; i++)
                MyCollectibleEmptyPositions.Add(i);

            while (collectibleCount > 0)
            {
                float speedModifier = .5f;
                int position = MyCollectibleEmptyPositions[MyRandom.Next(MyCollectibleEmptyPositions.Count)];
                MyCollectibleEmptyPositions.Remove(position);
                // Position is the section centre at its lower wall top plus an eighth of
                // SizeConstant; the last flag is true only for the host of a networked game.
                MyLevelLayer.CreateCollectibleItem(new CCPoint(new CCPoint(MyWallSections[position].LowerWall.PositionX, General.GameAreaSize.Height / 4 + MyWallSections[position].LowerGap + General.SizeConstant / 8)), -1, -1, speedModifier, MyWaveDelay, !Settings.IsLocalPlay() && CNMultiPlayer.IsHost);
                collectibleCount -= 1;
            }
        }

        /// <summary>
        /// Applies the gap numbers to every section, removes the previous wave's decoration and
        /// edge sprites, adds new random skeleton decorations, and rebuilds the edge art from the
        /// height step to each neighbour. It must run after the gaps are set and before players
        /// fall onto the walls.
        /// </summary>
        private void ProcessNextWave()
        {
            for (int i = 0; i < MyWallSections.Count; i++)
            {
                WallSection section = MyWallSections[i];
                // With the anchors set in PrepareGameItems these are the upper wall's bottom face
                // and the lower wall's top face, the two faces that meet in a crush.
                section.UpperWall.PositionY = section.UpperGap;
                section.LowerWall.PositionY = section.LowerGap;

                // Old decorations are removed from the scene so waves do not pile them up.
                if (section.FloorSkeleton != null)
                {
                    section.FloorSkeleton.RemoveFromParentAndCleanup(true);
                    section.FloorSkeleton = null;
                }

                foreach (var i1 in section.UpperSkeletons)
                {
                    i1.RemoveFromParentAndCleanup(true);
                }
                section.UpperSkeletons.Clear();

                foreach (var i1 in section.UpperSkeletons)
                {
                    i1.RemoveFromParentAndCleanup(true);
                }
                section.UpperSkeletons.Clear();

                foreach (var i1 in section.LowerSkeletons)
                {
                    i1.RemoveFromParentAndCleanup(true);
                }
                section.LowerSkeletons.Clear();

                // A floor skeleton appears on rolls of 76 to 99, 24 of 100 values, and is mirrored
                // on rolls of 51 to 99.
                if (MyRandom.Next(100) > 75)
                {
                    section.FloorSkeleton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FloorSkeleton_0.png"));
                    section.FloorSkeleton.AnchorPoint = new CCPoint(.5f, 0);
                    section.FloorSkeleton.Position = new CCPoint(16, section.LowerWall.ContentSize.Height - 1);
                    section.FloorSkeleton.FlipX = MyRandom.Next(100) > 50;
                    section.LowerWall.AddChild(section.FloorSkeleton);
                }

                // Zero to three wall skeletons per wall, each with one of three frames and a
                // random position kept inside the 32 pixel width and the wall height.
                for (int j = MyRandom.Next(4); j > 0; j--)
                {
                    var sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WallSkeleton_" + MyRandom.Next(3) + ".png"));
                    sprite.AnchorPoint = new CCPoint(0, 1);
                    int x = MyRandom.Next(MyWallWidth - (int)sprite.ContentSize.Width);
                    int y = MyRandom.Next((int)section.LowerWall.ContentSize.Height - (int)sprite.ContentSize.Height);
                    sprite.Position = new CCPoint(x, y);
                    section.LowerWall.AddChild(sprite);
                    section.LowerSkeletons.Add(sprite);
                }

                for (int j = MyRandom.Next(4); j > 0; j--)
                {
                    var sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WallSkeleton_" + MyRandom.Next(3) + ".png"));
                    sprite.AnchorPoint = new CCPoint(0, 0);
                    int x = MyRandom.Next(MyWallWidth - (int)sprite.ContentSize.Width);
                    int y = MyRandom.Next((int)section.UpperWall.ContentSize.Height - (int)sprite.ContentSize.Height);
                    sprite.Position = new CCPoint(x, y);
                    section.UpperWall.AddChild(sprite);
                    section.UpperSkeletons.Add(sprite);
                }

                // Side edges depend on the neighbours' offsets, so they are rebuilt every wave.
                foreach (var i1 in section.LowerEdges)
                {
                    i1.RemoveFromParentAndCleanup(true);
                }
                section.LowerEdges.Clear();
                // A lower wall shows its left side when it is the first section or stands at least
                // one edge height above its left neighbour; LowerGap 10 next to -2 is a 12 pixel
                // step, enough for an edge up to 12 pixels high. The right side is tested the same
                // way.
                bool sidewaysEdgeLeft = i == 0 || (MyWallSections[i - 1].LowerGap < section.LowerGap && section.LowerGap - MyWallSections[i - 1].LowerGap >= section.LowerEdge.ContentSize.Height);
                bool sidewaysEdgeRight = i >= MyWallSections.Count - 1 || (MyWallSections[i + 1].LowerGap < section.LowerGap && section.LowerGap - MyWallSections[i + 1].LowerGap >= section.LowerEdge.ContentSize.Height);
                // The horizontal edge frame is chosen from which sides are exposed.
                if (sidewaysEdgeLeft && sidewaysEdgeRight)
                    section.LowerEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalCorner_Left+Right_0.png");
                else if (sidewaysEdgeLeft)
                    section.LowerEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalCorner_Left_0.png");
                else if (sidewaysEdgeRight)
                    section.LowerEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalCorner_Right_0.png");
                else
                    section.LowerEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalEdge_0.png");

                // End sections get a side strip on their outer side along the whole wall below the
                // horizontal edge.
                if (i == 0)
                    section.LowerEdges.AddRange(FillEdge(section.LowerWall, section.LowerWall.ContentSize.Height - section.LowerEdge.ContentSize.Height, section.LowerWall.ContentSize.Height - section.LowerEdge.ContentSize.Height, true));
                else if (i == MyWallSections.Count - 1)
                    section.LowerEdges.AddRange(FillEdge(section.LowerWall, section.LowerWall.ContentSize.Height - section.LowerEdge.ContentSize.Height, section.LowerWall.ContentSize.Height - section.LowerEdge.ContentSize.Height, false));
                // Inner exposed sides only need a strip as tall as the step minus the edge height,
                // e.g. 12 - 8 = 4 pixels for a 12 pixel step and an 8 pixel edge.
                if (i != 0 && sidewaysEdgeLeft)
                    section.LowerEdges.AddRange(FillEdge(section.LowerWall, section.LowerWall.ContentSize.Height - section.LowerEdge.ContentSize.Height, section.LowerGap - MyWallSections[i - 1].LowerGap - section.LowerEdge.ContentSize.Height, true));
                if (i != MyWallSections.Count - 1 && sidewaysEdgeRight)
                    section.LowerEdges.AddRange(FillEdge(section.LowerWall, section.LowerWall.ContentSize.Height - section.LowerEdge.ContentSize.Height, section.LowerGap - MyWallSections[i + 1].LowerGap - section.LowerEdge.ContentSize.Height, false));

                foreach (var i1 in section.UpperEdges)
                {
                    i1.RemoveFromParentAndCleanup(true);
                }
                section.UpperEdges.Clear();
                // Upper walls mirror the test: a side shows when this upper wall hangs at least
                // one edge height lower than its neighbour, i.e. has a smaller UpperGap.
                sidewaysEdgeLeft = i == 0 || (section.UpperGap < MyWallSections[i - 1].UpperGap && MyWallSections[i - 1].UpperGap - section.UpperGap >= section.UpperEdge.ContentSize.Height);
                sidewaysEdgeRight = i >= MyWallSections.Count - 1 || (section.UpperGap < MyWallSections[i + 1].UpperGap && MyWallSections[i + 1].UpperGap - section.UpperGap >= section.UpperEdge.ContentSize.Height);
                if (sidewaysEdgeLeft && sidewaysEdgeRight)
                    section.UpperEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalCorner_Left+Right_0.png");
                else if (sidewaysEdgeLeft)
                    section.UpperEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalCorner_Left_0.png");
                else if (sidewaysEdgeRight)
                    section.UpperEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalCorner_Right_0.png");
                else
                    section.UpperEdge.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizontalEdge_0.png");

                // Upper strips start just above the horizontal edge and grow upward, hence
                // lowerWall false.
                if (i == 0)
                    section.UpperEdges.AddRange(FillEdge(section.UpperWall, section.UpperEdge.ContentSize.Height, section.UpperWall.ContentSize.Height - section.UpperEdge.ContentSize.Height, true, false));
                else if (i == MyWallSections.Count - 1)
                    section.UpperEdges.AddRange(FillEdge(section.UpperWall, section.UpperEdge.ContentSize.Height, section.UpperWall.ContentSize.Height - section.UpperEdge.ContentSize.Height, false, false));
                if (i != 0 && sidewaysEdgeLeft)
                    section.UpperEdges.AddRange(FillEdge(section.UpperWall, section.UpperEdge.ContentSize.Height, MyWallSections[i - 1].UpperGap - section.UpperGap - section.UpperEdge.ContentSize.Height, true, false));
                if (i != MyWallSections.Count - 1 && sidewaysEdgeRight)
                    section.UpperEdges.AddRange(FillEdge(section.UpperWall, section.UpperEdge.ContentSize.Height, MyWallSections[i + 1].UpperGap - section.UpperGap - section.UpperEdge.ContentSize.Height, false, false));
            }
        }

        /// <summary>
        /// Tiles the vertical edge frame along one side of a wall from StartY over height pixels,
        /// then caps the run with a corner. Lower-wall strips hang down from StartY and upper-wall
        /// strips grow up from it; right-side pieces sit at the wall's width and are mirrored.
        /// Height 40 with a 16 pixel frame gives strips of 16, 16 and 8 and then the corner; zero
        /// or negative height gives only the corner. Callers keep the returned sprites to remove
        /// them next wave.
        /// </summary>
        private List<CCSprite> FillEdge(CCSprite wall, float StartY, float height, bool leftSide = true, bool lowerWall = true)
        {
            CCSpriteFrame edgeT = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("VerticalEdge_0.png");
            List<CCSprite> sprites = new List<CCSprite>();
            while (height > 0)
            {
                // Each strip is a sub-rectangle of the frame's texture, cropped to the remaining
                // height for the last piece.
                CCSprite edge = new CCSprite(edgeT.Texture, new CCRect(edgeT.Rect.Origin.X, edgeT.Rect.Origin.Y, edgeT.Rect.Size.Width, height > edgeT.Rect.Size.Height ? edgeT.Rect.Size.Height : height));
                edge.AnchorPoint = new CCPoint(leftSide ? 0 : 1, lowerWall ? 1 : 0);
                edge.Position = new CCPoint(leftSide ? 0 : wall.ContentSize.Width, StartY);
                edge.FlipX = !leftSide;
                wall.AddChild(edge);
                sprites.Add(edge);

                // StartY moves on by the strip height so the next strip, and finally the corner,
                // continue the run.
                StartY = lowerWall ? StartY - edge.TextureRect.Size.Height : StartY + edge.TextureRect.Size.Height;
                height -= edge.TextureRect.Size.Height;
            }

            CCSprite corner = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("VerticalCorner_0.png"));
            corner.AnchorPoint = new CCPoint(leftSide ? 0 : 1, lowerWall ? 1 : 0);
            corner.Position = new CCPoint(leftSide ? 0 : wall.ContentSize.Width, StartY);
            corner.FlipX = !leftSide;
            corner.FlipY = lowerWall;
            wall.AddChild(corner);
            sprites.Add(corner);

            return sprites;
        }

        /// <summary>
        /// In eases both layers to the play heights, a quarter and three quarters of the game area;
        /// out sends the bottom to minus half and the top to one and a half times the height. Both
        /// take half a second.
        /// </summary>
        private void MoveWalls(bool moveIn)
        {
            if (moveIn)
            {
                CNEaseSineIn lowerWallMovement = new CNEaseSineIn(new CCMoveTo(.5f, new CCPoint(0, General.GameAreaSize.Height / 4)));
                MyBottomWallLayer.RunAction(lowerWallMovement);

                CNEaseSineIn upperWallMovement = new CNEaseSineIn(new CCMoveTo(.5f, new CCPoint(0, General.GameAreaSize.Height * 3 / 4)));
                MyTopWallLayer.RunAction(upperWallMovement);
            }
            else
            {
                CNEaseSineOut lowerWallMovement = new CNEaseSineOut(new CCMoveTo(.5f, new CCPoint(0, -General.GameAreaSize.Height / 2)));
                MyBottomWallLayer.RunAction(lowerWallMovement);

                CNEaseSineOut upperWallMovement = new CNEaseSineOut(new CCMoveTo(.5f, new CCPoint(0, General.GameAreaSize.Height * 3 / 2)));
                MyTopWallLayer.RunAction(upperWallMovement);
            }
        }

        /// <summary>
        /// Schedules one crush: wait MyWaveDelay, drop dust, shake, then CrushWalls. At the final
        /// wave no crush is scheduled; local play runs RunPostGameAnimation after a second and a
        /// networked host sends the completed message instead.
        /// </summary>
        private void ProceedNextAttack()
        {
            // Walls still moved out, with the top layer above the game area, are brought back in
            // first.
            if (MyTopWallLayer.PositionY > General.GameAreaSize.Height)
                MoveWalls(true);

            if (MyWaveNo == MyMaxWaveNo)
            {
                State = WallCrushMiniGameState.AfterPlayGap;

                if (Settings.IsLocalPlay())
                {
                    CCDelayTime finalDelay = new CCDelayTime(1);
                    CCCallFunc finalCall = new CCCallFunc(RunPostGameAnimation);
                    CCSequence finalSeq = new CCSequence(finalDelay, finalCall);
                    MyLevelLayer.GamePlayLayer.RunAction(finalSeq);
                }
                else if (CNMultiPlayer.IsHost)
                {
                    CCDelayTime finalDelay = new CCDelayTime(1);
                    CCCallFunc finalCall = new CCCallFunc(SendMultiplayerCompletedCommand);
                    CCSequence finalSeq = new CCSequence(finalDelay, finalCall);
                    MyLevelLayer.GamePlayLayer.RunAction(finalSeq);
                }

                return;
            }

            // The delay shrinks with each wave while 2 / MyMaxWaveNo exceeds DifficultyRatio / 20:
            // two players, 18 waves, ratio 1 and wave 9 give 3.75 - (0.111 - 0.05) * 9, about 3.2
            // seconds.
            MyWaveDelay = 3.25f + (0.25f * AI.Players.Count) - ((2.0f / MyMaxWaveNo - Settings.DifficultyRatio / 20) * MyWaveNo);
            CCDelayTime delay = new CCDelayTime(MyWaveDelay);
            CCCallFunc displayCaveDustParticles = new CCCallFunc(ShowNextCaveDustParticlesBatch);
            // The shake's first argument falls linearly with the wave, from 2.1 at wave 0 to 1.1
            // at half of MyMaxWaveNo.
            CNShake shake = new CNShake(2.1f - (2.0f / MyMaxWaveNo * MyWaveNo), 0, 1);
            CCCallFunc crush = new CCCallFunc(CrushWalls);
            CCSequence newSeq = new CCSequence(delay, displayCaveDustParticles, shake, crush);
            MyLevelLayer.GamePlayLayer.RunAction(newSeq);
        }

        private void SendMultiplayerCompletedCommand()
        {
            SendMultiPlayerData(MiniGames.Completed, true, true);
        }

        /// <summary>
        /// Drops the top layer to a quarter of the game height, the bottom layer's play height, in
        /// a quarter second so each upper wall's bottom face meets its lower wall's top face; then
        /// sound, hit scoring, a wait of 0.5 - 0.01 per wave (0.41 s at wave 9), and the next-wave
        /// step.
        /// </summary>
        private void CrushWalls()
        {
            CNEaseSineOut lowerWallMovement = new CNEaseSineOut(new CCMoveTo(.25f, new CCPoint(0, General.GameAreaSize.Height / 4)));
            CNPlaySound crushSound = new CNPlaySound("LavaFlakeExplosion", Settings.PlaySound);
            CCCallFunc scorePart1 = new CCCallFunc(ProcessWallCrushPart1);
            CCDelayTime delay = new CCDelayTime(.5f - (MyWaveNo * .01f));
            CCCallFunc scorePart2 = new CCCallFunc(ProcessWallCrushPart2);
            CCSequence seq = new CCSequence(lowerWallMovement, crushSound, scorePart1, delay, scorePart2);
            MyTopWallLayer.RunAction(seq);
        }

        private void ProcessWallCrushPart1()
        {
            AI.PausePlayers(true, false);

            // Each occupied section is checked; only players controlled on this device are judged
            // here, and in networked play each hit is sent so the other peers run it through the
            // WallCrushHit branch.
            for (int i = 0; i < MyPlayState.Length; i++)
            {
                if (MyPlayState[i] != -1)
                {
                    CNPlayerSprite player = null;
                    foreach (var player1 in AI.Players)
                        if (player1.GetPlayerId() == MyPlayState[i])
                        {
                            player = player1;
                            break;
                        }

                    // A hit happens only on a closed section; open sections are where the meeting
                    // walls leave room.
                    if (player != null && player.PlayerManager == PlayerManagers.Self && !MyWallSections[i].IsSpace)
                    {
                        AnimatePlayerHit(player);
                        if (!Settings.IsLocalPlay())
                        {
                            MyMultiplayerData.Add(CNCommands.PlayerNo, player.MultiPlayerNo);
                            SendMultiPlayerData(MiniGames.WallCrushHit, true, false);
                        }
                    }
                }
            }

            // The screen shakes after every crush, whether or not anyone was hit.
            CNShake shakeScreen = new CNShake(.5f, 0, 4);
            MyLevelLayer.GamePlayLayer.RunAction(shakeScreen);
        }

        /// <summary>
        /// Applies wall damage of 35 - (int)(DifficultyRatio * 10), e.g. 25 at ratio 1, shows the
        /// hit effect and vibrates only for a local player. Outside campaign play a player whose
        /// energy reaches zero falls, is moved far off-screen and gives up its section.
        /// </summary>
        private void AnimatePlayerHit(CNPlayerSprite player)
        {
            player.GetWallCrushHit(35 - (int)(Settings.DifficultyRatio * 10));
            // Offset by the top layer position because the effect is added as a child of that
            // layer.
            CreateAttackHitAnimation(player.RealPosition - MyTopWallLayer.Position);
            if (player.PlayerManager == PlayerManagers.Self && Settings.VibrateGamePad)
                player.VibrateGamePad(.5f, .5f, .25f);
            if (!Settings.IsCampaignPlay() && player.Energy <= 0)
            {
                player.CurrentPlayerAction = PlayerActions.Fall;
                player.EnemyHitAnimationEnded();
                player.PositionY = 1000000;
                for (int i = 0; i < MyPlayState.Length; i++)
                    if (MyPlayState[i] == player.GetPlayerId())
                    {
                        MyPlayState[i] = -1;
                        break;
                    }
            }
        }

        /// <summary>
        /// One-shot hit effect, turned 180 degrees about its bottom-centre anchor so it extends
        /// downward from the hit point; it plays frames 0 to 3 and then removes itself.
        /// </summary>
        private void CreateAttackHitAnimation(CCPoint hitPosition)
        {
            CCSprite hit = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_AttackHit_All_0.png"));
            hit.AnchorPoint = new CCPoint(0.5f, 0);
            hit.Position = hitPosition;
            hit.Rotation = 180;
            MyTopWallLayer.AddChild(hit);
            CCAnimate anim = General.CreateAnimation("Common", "AttackHit", "All", 0.05f, 0, 3);
            CCRemoveSelf self = new CCRemoveSelf();
            hit.RunAction(new CCSequence(anim, self));
        }

        /// <summary>
        /// Second half of a crush: once the game is over the walls stay down. Otherwise the walls
        /// move out, the wave count advances and every living player jumps up 32 pixels while the
        /// walls leave.
        /// </summary>
        private void ProcessWallCrushPart2()
        {
            if (IsGameOver)
                return;

            MoveWalls(false);

            MyWaveNo += 1;

            // Outside campaign play the count never reaches MyMaxWaveNo, so the final-wave
            // branches in PrepareNextWave and ProceedNextAttack are not taken and crushes repeat
            // at the pacing of wave MyMaxWaveNo - 1.
            if (!Settings.IsCampaignPlay() && MyWaveNo == MyMaxWaveNo)
                MyWaveNo -= 1;

            foreach (var player in AI.Players)
            {
                if (player.CurrentPlayerAction != PlayerActions.Death)
                {
                    player.StopAllActions();

                    CNEaseSineIn moveUpMovement = new CNEaseSineIn(new CCMoveBy(.25f, new CCPoint(0, 32)));
                    player.RunAction(moveUpMovement);

                    player.RunAction(player.GetActionListFromDirection(player.Direction)[ItemAnimations.Jump]);
                }
            }

            // The deciding peer continues after a quarter second. Local play runs the next wave in
            // order: gaps, collectibles on the new gaps, sprites, falling players, next attack.
            // Networked play only prepares and sends the walls; the remaining steps are in the
            // WallCrush branch of ProcessMultiPlayerCommand.
            if (Settings.IsAIDecider())
            {
                CCDelayTime delay = new CCDelayTime(.25f);
                CCCallFunc prepareCall = new CCCallFunc(PrepareNextWave);
                CCSequence fullSeq = null;

                if (Settings.IsLocalPlay())
                {

                    CCCallFunc processCall = new CCCallFunc(ProcessNextWave);
                    CCCallFunc collectibleCall = new CCCallFunc(ProceedWithNextCollectibles);
                    CCCallFunc fallCall = new CCCallFunc(PreparePlayersFallForNextWave);
                    CCCallFunc newRoundCall = new CCCallFunc(ProceedNextAttack);
                    fullSeq = new CCSequence(delay, prepareCall, collectibleCall, processCall, fallCall, newRoundCall);
                }
                else
                {
                    fullSeq = new CCSequence(delay, prepareCall);
                }
                MyLevelLayer.GamePlayLayer.RunAction(fullSeq);
            }
            else
            {
                // Other peers wait for the wall data; the flag lets Update take over the wave if
                // this peer becomes host.
                MyMultiplayerWaitingNextWave = true;
            }
        }

        /// <summary>
        /// Moves each living player vertically onto the top of its section's lower wall, at a
        /// quarter of the game height plus LowerGap, then unpauses it and loops its idle animation;
        /// a player holding no section gets a zero move.
        /// </summary>
        private void PreparePlayersFallForNextWave()
        {
            foreach (var player in AI.Players)
                if (player.CurrentPlayerAction != PlayerActions.Death)
                {
                    CCPoint movePoint = CCPoint.Zero;
                    for (int i = 0; i < MyPlayState.Length; i++)
                    {
                        if (MyPlayState[i] == player.GetPlayerId())
                        {
                            movePoint = new CCPoint(0, General.GameAreaSize.Height / 4 + MyWallSections[i].LowerGap - player.Position.Y);
                            break;
                        }
                    }
                    CNEaseSineOut fallMovement = new CNEaseSineOut(new CCMoveBy(.5f, movePoint));
                    CNPause pause = new CNPause(false);
                    CCSequence pauseSeq = new CCSequence(fallMovement, pause, (CCRepeatForever)player.GetActionListFromDirection(player.Direction)[ItemAnimations.Idle]);
                    player.RunAction(pauseSeq);
                }
        }

        /// <summary>
        /// Drops 5 to 9 dust particles from the top edge at random x, each after a random 0 to 1
        /// second delay and falling a quarter to half the game height in one second while looping
        /// frames 0 to 2, before RemoveDustParticle finishes them.
        /// </summary>
        private void ShowNextCaveDustParticlesBatch()
        {
            int totalParticles = 5 + MyRandom.Next(5);
            CCAnimation fallAnim = new CCAnimation();
            fallAnim.DelayPerUnit = 75 / 1000f;
            for (int i = 0; i <= 2; i++)
                fallAnim.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_DustParticle_" + i + ".png"));
            CCAnimate fallingAnimation = new CCAnimate(fallAnim);

            while (totalParticles > 0)
            {
                CCSprite particle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_DustParticle_0.png"));
                particle.AnchorPoint = new CCPoint(.5f, 1);
                particle.Visible = false;
                // The largest z order draws the dust above everything else in the play area layer.
                MyLevelLayer.PlayAreaLayer.AddChild(particle, int.MaxValue);
                // Each particle loops its own copy of the falling animation.
                particle.RunAction(new CCRepeatForever(((CCAnimate)fallingAnimation.Copy())));

                int x = MyRandom.Next((int)General.GameAreaSize.Width);
                int y = (int)General.GameAreaSize.Height;
                float pixelFromTop = (General.GameAreaSize.Height / 4 + MyRandom.Next((int)(General.GameAreaSize.Height / 4)));

                particle.Position = new CCPoint(x, y);
                float distanceModifier = (float)(MyRandom.NextDouble());
                CCDelayTime delay = new CCDelayTime(distanceModifier);
                CCShow show = new CCShow();
                CCMoveBy fall = new CCMoveBy(1, new CCPoint(0, -pixelFromTop));
                CCCallFuncN removeDust = new CCCallFuncN(RemoveDustParticle);
                CCSequence singleSeq = new CCSequence(delay, show, fall, removeDust);
                particle.RunAction(singleSeq);

                totalParticles -= 1;
            }

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("DustDrop");
                CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake");
            }
        }

        /// <summary>
        /// Landing step: stops the looping fall frames, plays frames 3 to 5 once and removes the
        /// particle.
        /// </summary>
        private void RemoveDustParticle(CCNode sender)
        {
            CCSprite sprite = (CCSprite)sender;

            sprite.StopAllActions();

            CCAnimation fallAnim = new CCAnimation();
            fallAnim.DelayPerUnit = 75 / 1000f;
            for (int i = 3; i <= 5; i++)
                fallAnim.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_DustParticle_" + i + ".png"));
            CCAnimate fallingAnimation = new CCAnimate(fallAnim);

            CCRemoveSelf removeMe = new CCRemoveSelf();
            CCSequence seq = new CCSequence(fallingAnimation, removeMe);

            sprite.RunAction(seq);
        }

        /// <summary>
        /// Moves a player one step left or right across the sections, jumping to the nearest free
        /// section that way and skipping occupied ones; with MyPlayState [-1, 5, 7, -1], player 5
        /// moving right lands on section 3. With no free section in that direction, or any other
        /// direction, it returns the current position and leaves MyPlayState unchanged.
        /// </summary>
        public CCPoint CheckPlayerMove(CNPlayerSprite player, ItemDirections direction)
        {
            CCPoint result = player.Position;
            int playerPosIndex = 0;
            // A player not found counts as standing on section 0.
            for (int i = 0; i < MyPlayState.Length; i++)
                if (MyPlayState[i] == player.GetPlayerId())
                {
                    playerPosIndex = i;
                    break;
                }

            int newIndex = -1;
            if (direction == ItemDirections.Left)
            {
                if (playerPosIndex > 0)
                {
                    for (int i = playerPosIndex - 1; i >= 0; i--)
                    {
                        if (MyPlayState[i] == -1)
                        {
                            newIndex = i;
                            break;
                        }
                    }
                }
            }
            else if (direction == ItemDirections.Right)
            {
                if (playerPosIndex < MyPlayState.Length - 1)
                {
                    for (int i = playerPosIndex + 1; i < MyPlayState.Length; i++)
                    {
                        if (MyPlayState[i] == -1)
                        {
                            newIndex = i;
                            break;
                        }
                    }
                }
            }

            if (newIndex != -1)
            {
                // The target is the section centre on top of its lower wall; occupancy is updated
                // at once, before the player actually moves.
                result = new CCPoint(MyWallSections[newIndex].LowerWall.PositionX, General.GameAreaSize.Height / 4 + MyWallSections[newIndex].LowerGap);
                MyPlayState[playerPosIndex] = -1;
                MyPlayState[newIndex] = player.GetPlayerId();
            }


            return result;
        }

        /// <summary>
        /// Section index held by the player, or -1 when it holds none.
        /// </summary>
        public int GetPlayerPosition(CNPlayerSprite player)
        {
            int playerPosIndex = -1;
            for (int i = 0; i < MyPlayState.Length; i++)
            {
                if (MyPlayState[i] == player.GetPlayerId())
                {
                    playerPosIndex = i;
                    break;
                }
            }

            return playerPosIndex;
        }

        /// <summary>
        /// Moves a player's claim only when it already holds a section, the new one differs and the
        /// new one is free; otherwise nothing changes.
        /// </summary>
        public void SetPlayerPosition(CNPlayerSprite player, int position)
        {
            int oldPosition = -1;
            for (int i = 0; i < MyPlayState.Length; i++)
            {
                if (MyPlayState[i] == player.GetPlayerId())
                {
                    oldPosition = i;
                    break;
                }
            }
            if (oldPosition != -1 && oldPosition != position)
            {
                if (MyPlayState[position] == -1)
                {
                    MyPlayState[oldPosition] = -1;
                    MyPlayState[position] = player.GetPlayerId();
                }
            }
        }

        /// <summary>
        /// Frees the player's section, if it holds one.
        /// </summary>
        public void RemovePlayerPosition(CNPlayerSprite player)
        {
            int playerPosition = GetPlayerPosition(player);
            if (playerPosition != -1)
                MyPlayState[playerPosition] = -1;
        }

        /// <summary>
        /// Steers a computer player: on a random share of calls it heads for the nearest free open
        /// section, otherwise it stands still. The roll must exceed 70 + 15 * DifficultyRatio, so a
        /// higher ratio means fewer moving calls.
        /// </summary>
        public override void UpdatePlayerAI(CNPlayerSprite player)
        {
            if (CCRandom.Next(100) > 70 + Settings.DifficultyRatio * 15)
            {
                int index = 0;
                for (int i = 0; i < MyPlayState.Length; i++)
                {
                    if (MyPlayState[i] == player.GetPlayerId())
                    {
                        index = i;
                        break;
                    }
                }

                // Already on an open section: stay put.
                if (MyWallSections[index].IsSpace)
                {
                    player.MoveRatio = CCPoint.Zero;
                    return;
                }

                // Nearest open section that nobody holds, ties going to the leftmost because the
                // comparison is strict. If none exists, nearestSection stays int.MaxValue, which
                // is above index, so the player heads right.
                int shortestDistance = int.MaxValue, nearestSection = int.MaxValue;
                for (int j = 0; j < MyWallSections.Count; j++)
                    if (MyWallSections[j].IsSpace && MyPlayState[j] == -1 && Math.Abs(index - j) < shortestDistance)
                    {
                        shortestDistance = Math.Abs(index - j);
                        nearestSection = j;
                    }

                if (shortestDistance == 0)
                {
                    player.MoveRatio = CCPoint.Zero;
                    return;
                }

                if (nearestSection < index)
                {
                    player.MoveRatio = new CCPoint(-1, 0);
                    return;
                }

                player.MoveRatio = new CCPoint(1, 0);
                return;
            }

            player.MoveRatio = CCPoint.Zero;
        }

        /// <summary>
        /// Handles messages the base left unprocessed: WallCrush carries a new wall layout and
        /// WallCrushHit a hit on one player; anything else is returned as NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            MultiPlayerProcessState state = base.ProcessMultiPlayerCommand();
            if (state == MultiPlayerProcessState.NotProcessed)
            {
                state = MultiPlayerProcessState.Processed;
                switch ((byte)CNMultiPlayer.LastEventData[CNCommands.Command])
                {
                    case MiniGames.WallCrush:
                        {
                            short[] upperGaps = (short[])CNMultiPlayer.LastEventData[CNMultiPlayerData.WallCrushMiniGameWallUpperData];
                            short[] lowerGaps = (short[])CNMultiPlayer.LastEventData[CNMultiPlayerData.WallCrushMiniGameWallLowerData];
                            bool[] spaces = (bool[])CNMultiPlayer.LastEventData[CNMultiPlayerData.WallCrushMiniGameWallSpaceData];
                            // Only as many sections as the local list and all three arrays share
                            // are copied; extra entries are ignored.
                            int sectionCount = Math.Min(MyWallSections.Count, Math.Min(upperGaps.Length, Math.Min(lowerGaps.Length, spaces.Length)));
                            for (int i = 0; i < sectionCount; i++)
                            {
                                WallSection section = MyWallSections[i];
                                section.UpperGap = upperGaps[i];
                                section.LowerGap = lowerGaps[i];
                                section.IsSpace = spaces[i];
                            }
                            ProcessNextWave();
                            // On wave 0 only the walls are rebuilt; after that the full wave
                            // follows, with collectibles created only by the deciding peer.
                            if (MyWaveNo > 0)
                            {
                                if (Settings.IsAIDecider())
                                    ProceedWithNextCollectibles();

                                PreparePlayersFallForNextWave();
                                ProceedNextAttack();
                            }
                        } break;
                    case MiniGames.WallCrushHit:
                        {
                            // Looks the player up by the multiplayer number sent from
                            // ProcessWallCrushPart1 and runs the same hit handling here; unknown
                            // numbers are ignored.
                            CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[CNCommands.PlayerNo]);
                            if (player != null)
                            {
                                AnimatePlayerHit(player);
                            }
                        } break;
                    default:
                        state = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }
            return state;
        }

        public override void CleanUp()
        {
            // Clears the collectible scratch list before the base cleanup.
            MyCollectibleEmptyPositions.Clear();

            base.CleanUp();
        }

        /// <summary>
        /// One column of the wall: upper and lower wall sprites with their horizontal edges, the
        /// per-wave side-edge and decoration sprites that ProcessNextWave removes and recreates,
        /// and the wave's layout numbers. UpperGap and LowerGap are the Y positions of the upper
        /// and lower wall within their layers, equal on closed sections, and IsSpace marks an open
        /// section where the walls leave room at a crush.
        /// </summary>
        protected class WallSection
        {
            public CCSprite UpperWall;
            public CCSprite UpperEdge;
            public List<CCSprite> UpperEdges = new List<CCSprite>();
            public CCSprite LowerWall;
            public CCSprite LowerEdge;
            public List<CCSprite> LowerEdges = new List<CCSprite>();
            public int UpperGap;
            public int LowerGap;
            public bool IsSpace;
            public CCSprite FloorSkeleton;
            public List<CCSprite> LowerSkeletons = new List<CCSprite>();
            public List<CCSprite> UpperSkeletons = new List<CCSprite>();
        }
    }
}
