/*
 * Runs the bridge-running mini game: players line up on a bridge, a boulder is set rolling behind
 * them, the camera scrolls on its own while each runner dodges crates, oil slicks and shared metal
 * rails, and play ends with the runners leaping off the bridge end. Update drives everything; its
 * ordered State value decides which per-frame helpers run, and chained delayed callbacks
 * (RunPreStartRockRollAnimation, its Part2 and Part3, then ShowReadyLogo) carry the intro forward.
 * Per-player dictionaries keyed by the player sprite hold each runner's row height, pending
 * obstacles, ending stage and network wait flag. Obstacles are generated only where
 * Settings.IsAIDecider is true. In networked play they are announced with SendMultiPlayerData and
 * built when ProcessMultiPlayerCommand receives the event, and hits and oil slips are mirrored the
 * same way.
 */
using System;

using System.Collections.Generic;

using CocosDenshion;
using Cocos2D;
using System.Globalization;

namespace SyteVik
{
    public class BridgeRunnerMiniGameAI : MiniGameAIBase
    {
        #region Inner classes and inner types

        /// <summary>
        /// Walk target for one player during PositioningPlayers. Destination is where the current
        /// leg ends, Direction is the unit vector the player is walked along each frame, and
        /// InPosition turns true once the final leg along the bridge row is done.
        /// </summary>
        protected class PlayerPosition
        {
            #region Properties

            public CNPlayerSprite Player = null;
            public bool InPosition = false;

            public CCPoint Destination = CCPoint.Zero;
            public CCPoint Direction = CCPoint.Zero;

            #endregion
        }

        /// <summary>
        /// Stages in order. Update compares these values with &lt;, &lt;= and &gt;=, so the numeric
        /// order is part of the logic: inserting or reordering members changes which per-frame work
        /// runs in each stage.
        /// </summary>
        public enum BridgeRunnerMiniGameState
        {
            Initializing = 0,
            PositioningPlayers = 1,
            PreStartAnimation = 2,
            GetReady = 3,
            Playing = 4,
            EndingPlay = 5,
            PostGamePlay = 6,
            Finished = 7,
        }

        /// <summary>
        /// Per-player stages of the finale, advanced at most one step per frame by
        /// UpdatePlayerEndingState. Update keeps pushing a runner right only while its stage is
        /// below Tumbling.
        /// </summary>
        public enum BridgeRunnerMiniGameEndState
        {
            Running = 0,
            Jumping = 1,
            Tumbling = 2,
            Finished = 3,
        }

        /// <summary>
        /// Stored in each obstacle sprite's UserData and sent as an integer ItemId in network
        /// events, which the receiver casts straight back to this enum.
        /// </summary>
        public enum BridgeRunnerObstacleType
        {
            Crate = 0,
            OilSlick = 1,
            MetalRail = 2
        }

        #endregion

        #region Properties

        /// <summary>
        /// Current stage. Within this class it is written only by Update, PreparePlayerPositions,
        /// ReadyToPlay, RunPlayEndingAnimation, UpdatePlayerEndingState and GameEnded.
        /// </summary>
        private BridgeRunnerMiniGameState State { get; set; }

        /// <summary>
        /// Built in PreparePlayerPositions with one entry per player, and walked only during
        /// PositioningPlayers.
        /// </summary>
        protected List<PlayerPosition> MyPlayerPositions = new List<PlayerPosition>();
        /// <summary>
        /// The index sets each runner's horizontal slot: Update places index i at MyPlayerBaseX
        /// plus i quarter-SizeConstant steps, so index 0 is the left-most slot. ProcessPlayerHit
        /// moves a hit runner to index 0 and removes a dead one, which also stops Update from
        /// easing that runner.
        /// </summary>
        protected List<CNPlayerSprite> MyPlayerRunOrder = new List<CNPlayerSprite>();

        /// <summary>
        /// Bridge row height each runner settled on. Obstacles and collectibles for that runner are
        /// spawned a few units below it.
        /// </summary>
        protected Dictionary<CNPlayerSprite, float> MyPlayerYPositions = new Dictionary<CNPlayerSprite, float>();
        /// <summary>
        /// Obstacles each runner still has to pass, oldest first, because new ones are appended
        /// beyond the right screen edge. A metal rail is one sprite added to every runner's list.
        /// </summary>
        protected Dictionary<CNPlayerSprite, List<CNSprite>> MyPlayerObstacles = new Dictionary<CNPlayerSprite, List<CNSprite>>();
        protected Dictionary<CNPlayerSprite, BridgeRunnerMiniGameEndState> MyPlayerEndStates = new Dictionary<CNPlayerSprite, BridgeRunnerMiniGameEndState>();
        /// <summary>
        /// True while a networked obstacle for that runner has been requested but not yet built. It
        /// blocks further requests for that runner and, through multiPlayerRailObstacleWait, any
        /// new rail.
        /// </summary>
        protected Dictionary<CNPlayerSprite, bool> MyPlayerObstacleWaitStates = new Dictionary<CNPlayerSprite, bool>();

        /// <summary>
        /// The same wait flag for the shared rail. It is set when a rail is requested over the
        /// network and cleared when CreateObstacleForPlayer builds an obstacle with a null player.
        /// </summary>
        protected bool MyShouldWaitForRailObstacle = false;

        /// <summary>
        /// Left-most runner slot in level coordinates with the scroll taken out, captured in
        /// ReadyToPlay from run order index 0.
        /// </summary>
        protected float MyPlayerBaseX = 0f;

        private CCSprite MyRockSprite = null;
        private CCSprite MyRockShadowSprite = null;

        /// <summary>
        /// Units per second the rock moves right while CanRollTheRock is set.
        /// </summary>
        private float MyRockRollSpeed = 120f;
        /// <summary>
        /// Degrees per second the rock spins while rolling.
        /// </summary>
        private float MyRockRotateSpeed = 90f;

        /// <summary>
        /// Seconds of play left. It is set in ReadyToPlay and counted down only in the Playing
        /// state.
        /// </summary>
        private float MyGameTimer = 0f;

        /// <summary>
        /// Set in ReadyToPlay; it raises the auto-scroll speed to 1.5 times the player move speed.
        /// </summary>
        private bool MyPlayersRunning = false;

        /// <summary>
        /// Bridge sections from left to right. UserData holds the section number 0 to 3, or -1 once
        /// CrumbleBirdgePart has run on the section.
        /// </summary>
        private List<CCSprite> MyBridgePartSprites = new List<CCSprite>();

        private CNWereWolfSprite MySamuraiSprite = null;

        /// <summary>
        /// Reused objects that CheckShapeCollision fills in; the midpoint of their centres gives
        /// the position of the hit effect.
        /// </summary>
        private Collision MySourceCollision = new Collision();
        private Collision MyTargetCollision = new Collision();

        /// <summary>
        /// Turned on in RunPreStartRockRollAnimationPart3 and off in UpdateRockEndingState. It
        /// gates both the per-frame roll and the cliff-edge check.
        /// </summary>
        private bool CanRollTheRock = false;
        /// <summary>
        /// Parallel lists: index j of the shadows list belongs to index j of the rocks list, so
        /// CheckRockShatter removes from both at once.
        /// </summary>
        private List<CCSprite> MyShatterRocks = new List<CCSprite>();
        private List<CCSprite> MyShatterRockShadows = new List<CCSprite>();

        /// <summary>
        /// Parsed from the GameEnd command and shifted by half the game area in the constructor.
        /// RunPlayEndingAnimation and EndingPlay measure their offsets from it.
        /// </summary>
        private CCPoint MyGameEndPosition = CCPoint.Zero;
        private CCPoint MyRollStartPoint = CCPoint.Zero;
        /// <summary>
        /// Effect ids returned by PlayEffect for the looping roll and shake sounds; each is -1
        /// until first played.
        /// </summary>
        private int MyRockRollSound = -1;
        private int MyRockShakeSound = -1;

        /// <summary>
        /// The layers named Ground_End and Play_End. During EndingPlay their children are moved
        /// into the main ground and play layers.
        /// </summary>
        private CNLevelLayer MyGroundEndLayer;
        private CNLevelLayer MyPlayEndLayer;

        /// <summary>
        /// Set in RunPlayEndingAnimation. The end position lies three bridge widths past the last
        /// section, and the jump X is the last section's right edge, where runners jump and the
        /// rock leaves the bridge.
        /// </summary>
        private CCPoint MyBridgeEndPosition = CCPoint.Zero;
        private float MyBridgeEndJumpPositionX = 0f;

        /// <summary>
        /// Lower limit for the auto-scroll in Update. int.MinValue leaves scrolling unbounded until
        /// RunPlayEndingAnimation sets it to the negated bridge end X.
        /// </summary>
        private float MyAutoScrollEndX = int.MinValue;

        #endregion

        #region Constructors and finalizers

        /// <summary>
        /// Reads optional RollStart and GameEnd commands, each written as two invariant-culture
        /// numbers joined by 'x', such as "320x160"; a value without an 'x' makes the second index
        /// lookup throw. It then swaps the tagged start block, rock and rock shadow for independent
        /// copies, places the paused samurai, looks up the end layers and shatter rocks, and gives
        /// every player an entry in three of the per-player dictionaries, so later lookups there do
        /// not miss.
        /// </summary>
        public BridgeRunnerMiniGameAI(CNLevel levelLayer, List<CNCommand> commands): base(levelLayer)
        {
            foreach (CNCommand c in commands)
            {
                switch (c.Name)
                {
                    case "RollStart":
                        string[] startPair = c.Value.Split('x');
                        MyRollStartPoint = new CCPoint(System.Convert.ToSingle(startPair[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(startPair[1], CultureInfo.InvariantCulture));
                        break;

                    case "GameEnd":
                        string[] endPair = c.Value.Split('x');
                        MyGameEndPosition = new CCPoint(System.Convert.ToSingle(endPair[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(endPair[1], CultureInfo.InvariantCulture));
                        // Stored relative to the game area centre. For example, with a game area
                        // of 800x480, a command value of 1200x300 gives 800x60.
                        MyGameEndPosition -= General.GameAreaSize / 2f;
                        break;
                }
            }

            General.GameType = GameType.BridgeRunner;

            CCSimpleAudioEngine.SharedEngine.PreloadEffect("PipeDrop");

            //  Find the scene objects that we need to animate during the start game animation.
            CNSprite startBlock = MyLevelLayer.TaggedItems[ItemTags.BridgeRunnerStart];
            CNSprite rockSprite = MyLevelLayer.TaggedItems[ItemTags.BridgeRunnerRock];
            CNSprite rockShadowSprite = MyLevelLayer.TaggedItems[ItemTags.BridgeRunnerRockShadow];

            //  Create the bridge starting section and add it to the game.
            CCSprite startSprite = CreateSpriteCopy(startBlock);
            // Section number 0 makes the first section that UpdateBridgeParts appends after it
            // section 1. The int.MinValue z-order keeps bridge parts behind everything else on the
            // ground layer.
            startSprite.UserData = 0;
            MyLevelLayer.GroundLayer.AddChild(startSprite, int.MinValue);
            MyBridgePartSprites.Add(startSprite);

            //  Copy the rock & rock shadow sprites into a sprite that can be animated independently from its original
            //  location in the scene.
            MyRockSprite = CreateSpriteCopy(rockSprite);
            // Z-order falls as Y rises, so lower sprites draw in front. Adding half the height
            // sorts the rock by roughly its centre line rather than by its position Y.
            MyLevelLayer.PlayAreaLayer.AddChild(MyRockSprite, General.ZOrderStart - (int)MyRockSprite.PositionY + (int)(MyRockSprite.ContentSize.Height / 2f));

            MyRockShadowSprite = CreateSpriteCopy(rockShadowSprite);
            MyLevelLayer.GroundLayer.AddChild(MyRockShadowSprite, General.ZOrderStart - (int)MyRockShadowSprite.PositionY);

            //  Remove the original sprites that we copied from out of the scene.
            MyLevelLayer.TaggedItems.Remove(ItemTags.BridgeRunnerStart);
            MyLevelLayer.TaggedItems.Remove(ItemTags.BridgeRunnerRock);
            MyLevelLayer.TaggedItems.Remove(ItemTags.BridgeRunnerRockShadow);
            startBlock.RemoveFromParentAndCleanup(true);
            rockSprite.RemoveFromParentAndCleanup(true);
            rockShadowSprite.RemoveFromParentAndCleanup(true);

            //  Add and initialize the samurai sprite that acts as catalyst to kick off the animation.
            MySamuraiSprite = new CNWereWolfSprite(MyLevelLayer);
            // The removed original still holds its position, so the samurai starts half the rock's
            // size down and left of it.
            MySamuraiSprite.Position = rockSprite.Position - (rockSprite.ContentSize / 2f);
            // Starts paused; RunPreStartRockRollAnimation later queues its walk and push commands.
            MySamuraiSprite.Paused = true;
            MyLevelLayer.PlayAreaLayer.AddChild(MySamuraiSprite, General.ZOrderStart - (int)MySamuraiSprite.PositionY);

            MyGroundEndLayer = MyLevelLayer.GetLevelLayerWithName("Ground_End");
            MyPlayEndLayer = MyLevelLayer.GetLevelLayerWithName("Play_End");

            //  Fill in the list of rocks that need to shatter when the rock overlaps them.
            MyShatterRocks.Add(MyLevelLayer.TaggedItems[ItemTags.Rock1]);
            MyShatterRocks.Add(MyLevelLayer.TaggedItems[ItemTags.Rock2]);
            MyShatterRockShadows.Add(MyLevelLayer.TaggedItems[ItemTags.RockShadow1]);
            MyShatterRockShadows.Add(MyLevelLayer.TaggedItems[ItemTags.RockShadow2]);

            //  Setup the status data saved off for each player.
            foreach (CNPlayerSprite p in AI.Players)
            {
                // Players are paused here and unpaused by ChangePlayerPauseState(false) at the end
                // of ReadyToPlay.
                p.ResetPlayerAction();
                p.Paused = true;

                // These three dictionaries get an entry per player now. MyPlayerYPositions is
                // filled later, only as players reach their bridge row.
                MyPlayerObstacles.Add(p, new List<CNSprite>());
                MyPlayerEndStates.Add(p, BridgeRunnerMiniGameEndState.Running);
                MyPlayerObstacleWaitStates.Add(p, false);

                p.ChangeUIDependingOnGameType();
            }

            AI.Members.Add(new BirdAI(MyLevelLayer));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Per-frame driver. The guarded blocks before the switch cover ranges of State, so several
        /// can run in one frame: bridge upkeep through Playing, rock rolling from PreStartAnimation
        /// on, forward input for runners from GetReady until PostGamePlay, auto-scroll from Playing
        /// through PostGamePlay, and the rock's cliff check from EndingPlay on. The switch then
        /// does the work of the current stage only.
        /// </summary>
        public override void Update(float time)
        {
            if (State <= BridgeRunnerMiniGameState.Playing)
            {
                UpdateBridgeParts();
            }

            if (State >= BridgeRunnerMiniGameState.PreStartAnimation)
            {
                if (CanRollTheRock)
                {
                    UpdateRockRolling(time);
                }
            }

            if (State >= BridgeRunnerMiniGameState.GetReady && State < BridgeRunnerMiniGameState.PostGamePlay)
            {
                foreach (CNPlayerSprite p in MyPlayerRunOrder)
                {
                    // Runners still Running or Jumping get full rightward input each frame. Once
                    // Tumbling, their input is zeroed once; the X check avoids rewriting it every
                    // frame.
                    if (MyPlayerEndStates[p] < BridgeRunnerMiniGameEndState.Tumbling)
                    {
                        p.MoveRatio = new CCPoint(1f, 0f);
                    }
                    else if (p.MoveRatio.X != 0f)
                    {
                        p.MoveRatio = CCPoint.Zero;
                    }
                }
            }

            if (State >= BridgeRunnerMiniGameState.Playing && State <= BridgeRunnerMiniGameState.PostGamePlay)
            {
                if (MyLevelLayer.ScrollPosition.X > MyAutoScrollEndX)
                {
                    // Scroll X falls as the camera moves right, at the player move speed times 1.5
                    // while MyPlayersRunning is set. The clamp below stops the scroll exactly at
                    // MyAutoScrollEndX.
                    MyLevelLayer.ScrollPosition -= new CCPoint(time * CNPlayerSprite.MoveSpeed * (MyPlayersRunning ? 1.5f : 1f), 0f);
                    if (MyLevelLayer.ScrollPosition.X < MyAutoScrollEndX)
                    {
                        MyLevelLayer.ScrollPosition = new CCPoint(MyAutoScrollEndX, MyLevelLayer.ScrollPosition.Y);
                    }

                    if (State < BridgeRunnerMiniGameState.EndingPlay)
                    {
                        foreach (CNPlayerSprite p in MyPlayerRunOrder)
                        {
                            // Slot X in layer space: undo the scroll, then add the slot offset.
                            // For example, with base 100, scroll -500, index 2 and a SizeConstant
                            // of 64, the slot is 500 + 100 + 32 = 632.
                            float destinationX = -MyLevelLayer.ScrollPosition.X + MyPlayerBaseX + (MyPlayerRunOrder.IndexOf(p) * General.SizeConstant / 4f);
                            if (p.PositionX > destinationX)
                            {
                                // The runner drifts toward its slot at one eighth of move speed
                                // and is clamped so it never overshoots. After a reorder the pack
                                // slides into place instead of snapping.
                                p.PositionX -= time / 8f * CNPlayerSprite.MoveSpeed;
                                if (p.PositionX < destinationX)
                                {
                                    p.PositionX = destinationX;
                                }
                            }
                            else
                            {
                                if (p.PositionX < destinationX)
                                {
                                    p.PositionX += time / 8f * CNPlayerSprite.MoveSpeed;
                                    if (p.PositionX > destinationX)
                                    {
                                        p.PositionX = destinationX;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (State >= BridgeRunnerMiniGameState.EndingPlay)
            {
                if (CanRollTheRock)
                {
                    // This only acts once RunPlayEndingAnimation has set MyBridgeEndJumpPositionX.
                    // It turns CanRollTheRock off itself, so it fires once.
                    UpdateRockEndingState();
                }
            }

            switch (State)
            {
                case BridgeRunnerMiniGameState.Initializing:
                    // PreparePlayerPositions moves State on to PositioningPlayers, so this case
                    // runs for a single frame.
                    PreparePlayerPositions();
                    if (Settings.PlayMusic)
                    {
                        CNFadeMusic fadeOut = new CNFadeMusic(0f, true, 0.05f);
                        MyLevelLayer.RunAction(fadeOut);
                    }
                    break;

                case BridgeRunnerMiniGameState.PositioningPlayers:
                    // The camera creeps right at twice SizeConstant per second while the players
                    // walk to their spots.
                    MyLevelLayer.ScrollPosition -= new CCPoint((time * General.SizeConstant) * 2f, 0f);
                    int readyCount = 0;
                    foreach (PlayerPosition p in MyPlayerPositions)
                    {
                        if (!p.InPosition)
                        {
                            // Each frame the player walks along its unit Direction at move speed.
                            // The checks below treat an axis as done once the player has passed
                            // the destination in the direction of travel, or sits exactly on it
                            // when that axis has no motion.
                            p.Player.WalkPlayer(time * p.Direction.X * CNPlayerSprite.MoveSpeed, time * p.Direction.Y * CNPlayerSprite.MoveSpeed);

                            bool xAxisDone = false;
                            bool yAxisDone = false;
                            if (p.Direction.X > 0f && p.Destination.X < p.Player.RealPosition.X)
                            {
                                xAxisDone = true;
                            }
                            else
                            {
                                if (p.Direction.X < 0f && p.Destination.X > p.Player.RealPosition.X)
                                {
                                    xAxisDone = true;
                                }
                                else if (p.Destination.X == p.Player.RealPosition.X)
                                {
                                    xAxisDone = true;
                                }
                            }

                            if (p.Direction.Y > 0f && p.Destination.Y < p.Player.RealPosition.Y)
                            {
                                yAxisDone = true;
                            }
                            else
                            {
                                if (p.Direction.Y < 0f && p.Destination.Y > p.Player.RealPosition.Y)
                                {
                                    yAxisDone = true;
                                }
                                else if (p.Destination.Y == p.Player.RealPosition.Y)
                                {
                                    yAxisDone = true;
                                }
                            }

                            if (xAxisDone && yAxisDone)
                            {
                                // Snaps exactly onto the target to remove the overshoot of the
                                // last step.
                                p.Player.RealPosition = p.Destination;
                                CCSprite lastPartOnGround = MyBridgePartSprites[0];
                                // Second leg: the run-up spot along the bridge row, measured from
                                // the right edge of bridge part 0, with one quarter-SizeConstant
                                // gap for each other player not yet in run order. With three
                                // players the first arrival gets two gaps, the next one gap and
                                // the last none. Because each arrival joins run order, the value
                                // recomputed when it reaches this spot is one gap smaller, so the
                                // else branch marks it in position.
                                float currentDestX = (int)(lastPartOnGround.PositionX + (lastPartOnGround.ContentSize.Width / 2f)) + ((AI.Players.Count - MyPlayerRunOrder.Count - 1) * General.SizeConstant / 4f);
                                if (currentDestX > p.Player.RealPosition.X)
                                {
                                    MyPlayerRunOrder.Add(p.Player);
                                    p.Destination = new CCPoint(currentDestX, p.Player.RealPosition.Y);
                                    p.Direction = new CCPoint(1f, 0f);

                                    // The row height is recorded once, at the start of the second
                                    // leg, and every later obstacle for this runner uses it.
                                    MyPlayerYPositions.Add(p.Player, p.Player.RealPosition.Y);
                                }
                                else
                                {
                                    // Final spot reached: the player faces right and idles, and is
                                    // counted toward readyCount.
                                    p.InPosition = true;
                                    p.Player.IdlePlayer(ItemDirections.Right);
                                    readyCount++;
                                }
                            }
                        }
                        else
                        {
                            readyCount++;
                        }

                        // When the last player is counted, reversing run order makes the last
                        // arrival, which took the left-most spot, index 0. That matches the slot
                        // layout used by Update.
                        if (readyCount == AI.Players.Count)
                        {
                            MyPlayerRunOrder.Reverse();

                            RunPreStartRockRollAnimation();

                            // Tutorial hints are shown only for the on-screen pad; the delayed
                            // call stops them after six seconds.
                            if ((General.VirtualGamePad != null) && (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad))
                            {
                                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbTap2, 1.5f);
                                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.RightThumbTap, 2f);
                                CCDelayTime delay = new CCDelayTime(6f);
                                CCCallFunc toggle = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);
                                MyLevelLayer.RunAction(new CCSequence(delay, toggle));
                            }

                            State = BridgeRunnerMiniGameState.PreStartAnimation;
                        }
                    }

                    break;

                case BridgeRunnerMiniGameState.PreStartAnimation:
                    // ShowReadyLogo is queued at the end of RunPreStartRockRollAnimationPart3;
                    // this case waits for the logo to be shown, then hides it and moves on to
                    // GetReady.
                    if (MyReadyLogoIsShown)
                    {
                        HideReadyLogo();
                        State = BridgeRunnerMiniGameState.GetReady;
                    }

                    break;

                case BridgeRunnerMiniGameState.Playing:
                    MyGameTimer -= time;

                    // Outside campaign play the timer is set back to 2 whenever it reaches 1, so
                    // it never gets to 0 and this state never calls RunPlayEndingAnimation.
                    if ((MyGameTimer <= 1f) && (!Settings.IsCampaignPlay()))
                    {
                        MyGameTimer = 2f;
                    }

                    // No new obstacles in the last second, so the track ahead is clear when the
                    // ending starts.
                    if (MyGameTimer > 1f)
                    {
                        UpdatePlayerObstacles();
                    }
                    CheckCollisions();

                    if (MyGameTimer <= 0f)
                    {
                        RunPlayEndingAnimation();
                    }
                    break;

                case BridgeRunnerMiniGameState.EndingPlay:
                    // Moves the end scenery one source layer at a time: the ground layer until it
                    // is empty, then the play layer. Both use the offset from the game end point
                    // to the bridge end.
                    if (MyGroundEndLayer.ChildrenCount > 0)
                    {
                        TransferSpritesBetweenLayers(MyGroundEndLayer, MyLevelLayer.GroundLayer, MyBridgeEndPosition - MyGameEndPosition, 10);
                    }
                    else if (MyPlayEndLayer.ChildrenCount > 0)
                    {
                        TransferSpritesBetweenLayers(MyPlayEndLayer, MyLevelLayer.PlayAreaLayer, MyBridgeEndPosition - MyGameEndPosition, 10);
                    }

                    UpdatePlayerEndingState();
                    break;
            }
        }

        /// <summary>
        /// Builds one PlayerPosition per player for the first, diagonal leg. Rows sit 78 above part
        /// 0's position, half a section width to its right, plus 21 per row: the first player gets
        /// 21, the second 42, the fourth 63, and any other place count adds nothing, so the third
        /// player uses the base row. The target lies as far right as it is up or down, so each
        /// player walks at 45 degrees. A player 30 below its row gets a target 30 right and 30 up,
        /// with direction about (0.707, 0.707).
        /// </summary>
        private void PreparePlayerPositions()
        {
            //  Set the next spot where a player should stand.
            int placeCount = 1;
            CCSprite bridgeFirst = MyBridgePartSprites[0];
            CCPoint basePoint = bridgeFirst.Position + new CCPoint(bridgeFirst.ContentSize.Width / 2f, 78f);
            float playerHeight = 21f;
            foreach (CNPlayerSprite p in AI.Players)
            {
                PlayerPosition pp = new PlayerPosition();
                pp.Player = p;

                float placePosY = basePoint.Y;
                switch (placeCount)
                {
                    case 1:
                        placePosY += playerHeight;
                        break;

                    case 2:
                        placePosY += playerHeight * 2f;
                        break;

                    case 4:
                        placePosY += playerHeight * 3f;
                        break;
                }

                pp.Destination = p.RealPosition + new CCPoint((int)System.Math.Abs(placePosY - p.RealPosition.Y), placePosY - p.RealPosition.Y);
                pp.Direction = pp.Destination - p.RealPosition;
                pp.Direction /= pp.Direction.Length;

                MyPlayerPositions.Add(pp);

                placeCount++;
            }

            State = BridgeRunnerMiniGameState.PositioningPlayers;
        }

        /// <summary>
        /// Starts the timed run. It stops the shatter check scheduled in
        /// RunPreStartRockRollAnimation, sets the timer, moves the scroll three SizeConstant ahead,
        /// and captures MyPlayerBaseX from run order index 0 with the new scroll added back, so
        /// Update can place slots against the moving camera. The timer is 90 minus the truncated
        /// DifficultyRatio times ten; a ratio of 0.55 gives 90 - 5 = 85 seconds. Players are
        /// unpaused last, after State is Playing.
        /// </summary>
        protected override void ReadyToPlay()
        {
            base.ReadyToPlay();

            MyLevelLayer.Unschedule(CheckRockShatter);

            MyGameTimer = 90 - (int)(Settings.DifficultyRatio * 10f);
            MyLevelLayer.ScrollPosition -= new CCPoint(General.SizeConstant * 3f, 0f);
            MyPlayerBaseX = MyPlayerRunOrder[0].PositionX + MyLevelLayer.ScrollPosition.X;

            foreach (CNPlayerSprite p in AI.Players)
            {
                p.PlayerMoveState = PlayerMoveState.Running;
                p.CurrentPlayerAction = PlayerActions.None;
            }

            MyPlayersRunning = true;

            State = BridgeRunnerMiniGameState.Playing;

            ChangePlayerPauseState(false);
        }

        private void ChangePlayerPauseState(bool pause)
        {
            foreach (CNPlayerSprite p in AI.Players)
            {
                p.Paused = pause;
            }
        }

        /// <summary>
        /// Makes a new sprite with the same frame, anchor and position, which the caller then
        /// parents; rotation, scale and z-order are not carried over.
        /// </summary>
        private CCSprite CreateSpriteCopy(CCSprite sprite)
        {
            return (new CCSprite(sprite.DisplayFrame) { AnchorPoint = sprite.AnchorPoint, Position = sprite.Position });
        }

        /// <summary>
        /// Keeps just enough bridge for the view. It appends sections on the right until the last
        /// one reaches the screen's right edge, crumbles every intact section the rock has passed,
        /// and drops sections whose right edge is left of the screen. Passing true keeps the left
        /// sections, which RunPlayEndingAnimation needs while it scrolls ahead for a moment.
        /// </summary>
        private void UpdateBridgeParts(bool omitRemoves = false)
        {
            //  Only show bridge bits that are between the edges of the screen.
            CCRect screenRect = MyLevelLayer.GetVisibleScreenRect();

            //  Add new bridge bits to the right edge of the screen.
            while (MyBridgePartSprites[MyBridgePartSprites.Count - 1].PositionX + MyBridgePartSprites[MyBridgePartSprites.Count - 1].ContentSize.Width < screenRect.MaxX)
            {
                // The next section number cycles 0, 1, 2, 3, 0. A crumbled last section holds -1,
                // which steps to 0.
                int bridgeSectionNumber = (int)MyBridgePartSprites[MyBridgePartSprites.Count - 1].UserData;
                bridgeSectionNumber++;
                if (bridgeSectionNumber > 3)
                {
                    bridgeSectionNumber = 0;
                }
                CCSprite newBridge = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BridgeSection_" + bridgeSectionNumber.ToString() + "_0.png"));
                newBridge.UserData = bridgeSectionNumber;
                newBridge.AnchorPoint = CCPoint.Zero;
                // New sections use a zero anchor and butt against the previous section's right
                // edge at the same Y.
                newBridge.Position = new CCPoint(MyBridgePartSprites[MyBridgePartSprites.Count - 1].PositionX + MyBridgePartSprites[MyBridgePartSprites.Count - 1].ContentSize.Width, MyBridgePartSprites[MyBridgePartSprites.Count - 1].PositionY);
                MyLevelLayer.GroundLayer.AddChild(newBridge, int.MinValue);
                MyBridgePartSprites.Add(newBridge);

                //  Decorate the bridge with bits that add to the background scenery.
                if (MyRandom.Next(100) > 90)
                {
                    //  Add a few crows.
                    for (int j = MyRandom.Next(6); j > 0; j--)
                    {
                        // About 9 in 100 new sections (Next(100) above 90) get 0 to 5 crows at
                        // random spots 20 to 99 below the section's top, each also registered with
                        // the AI.
                        float xPos = MyRandom.Next((int)newBridge.ContentSize.Width);
                        float yPos = 20 + MyRandom.Next(80);
                        CNBirdSprite enemy = new CNBirdSprite(BirdType.Crow, MyLevelLayer);
                        enemy.Position = new CCPoint(newBridge.PositionX + xPos, newBridge.PositionY + newBridge.ContentSize.Height - yPos);
                        MyLevelLayer.PlayAreaLayer.AddChild(enemy, General.ZOrderStart - (int)yPos);
                        AI.AddItemToAI(enemy, MyLevelLayer);
                    }
                }
            }

            //  Check for any remaining bridge parts that still need crumbling.
            foreach (CCSprite s in MyBridgePartSprites)
            {
                // Sections already crumbled are skipped. The first intact section whose X is right
                // of the rock ends the scan.
                if ((int)s.UserData != -1)
                {
                    //  Wait for the rock to pass over a bridge section before it crumbles.
                    if (s.PositionX > MyRockSprite.PositionX)
                    {
                        break;
                    }

                    CrumbleBirdgePart(s);
                }
            }

            //  Remove a bridge part if it has fallen off the screen.
            while (!omitRemoves && MyBridgePartSprites.Count > 0)
            {
                // Sections are removed from the front only, so the list stays in left-to-right
                // order; the loop stops at the first section still on screen.
                CCSprite firstBridge = MyBridgePartSprites[0];
                if (firstBridge.PositionX + firstBridge.ContentSize.Width < screenRect.MinX)
                {
                    MyBridgePartSprites.RemoveAt(0);
                    firstBridge.RemoveFromParentAndCleanup(true);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Plays the section's squish frames, drops it a full game-area height after a random 0.25
        /// to 1.25 second delay, and adds 0 to 3 dust puffs. Each puff appears within a second,
        /// plays a sound and its frames, then removes itself. The animation name is built from
        /// UserData before UserData becomes -1, so that order must stay; the -1 is what keeps
        /// UpdateBridgeParts from crumbling the section again.
        /// </summary>
        private void CrumbleBirdgePart(CCSprite bridgeSprite)
        {
            //  Run the squish animation on the bridge section.
            CCAnimate crumbleAnimation = General.CreateAnimation("BridgeSection_" + ((int)bridgeSprite.UserData).ToString(), 0.15f, 0, 4);
            bridgeSprite.RunAction(crumbleAnimation);

            //  Have the bridge fall after a slight delay from the first animation starting.
            CCDelayTime delay = new CCDelayTime(0.25f + (float)MyRandom.NextDouble());
            CNEaseSineIn fall = new CNEaseSineIn((new CCMoveBy(2f, new CCPoint(0f, -General.GameAreaSize.Height))));
            bridgeSprite.RunAction(new CCSequence(delay, fall));

            for (int j = MyRandom.Next(4); j > 0; j--)
            {
                CCSprite crashDust = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BigDust_0.png"));
                crashDust.AnchorPoint = CCPoint.Zero;
                crashDust.Visible = false;

                float xPos = MyRandom.Next((int)bridgeSprite.ContentSize.Width);
                float yPos = 20 + MyRandom.Next(80);
                crashDust.Position = new CCPoint(bridgeSprite.PositionX + xPos, bridgeSprite.PositionY + bridgeSprite.ContentSize.Height - yPos);
                MyLevelLayer.GroundLayer.AddChild(crashDust);

                //  Run a crumble dust animation.
                CCDelayTime delay2 = new CCDelayTime((float)MyRandom.NextDouble());
                CCShow show = new CCShow();
                CNPlaySound fallSound = new CNPlaySound("LavaFlakeExplosion", Settings.PlaySound, .25f);
                CCAnimate crashAnimation = General.CreateAnimation("BigDust", 0.075f, 0, 7);
                CCRemoveSelf remove = new CCRemoveSelf();
                crashDust.RunAction(new CCSequence(delay2, show, fallSound, crashAnimation, remove));
            }

            //  A value of -1 marks that the bridge animation has been run.
            bridgeSprite.UserData = -1;
        }

        /// <summary>
        /// Intro sequence, run once when every player is in position. After the bridge ahead is
        /// refreshed, the camera eases to the roll start, the samurai walks one SizeConstant and
        /// pushes, the rock shakes with a dust sound at 1.75 seconds, and Part2 starts the roll at
        /// 2 seconds. CheckRockShatter runs every frame from here until ReadyToPlay unschedules it.
        /// </summary>
        private void RunPreStartRockRollAnimation()
        {
            //  Temporarily scroll the level to the initial roll start point, to refresh the bridge parts
            //  and save on constantly going off screen to do an update.
            MyLevelLayer.ScrollPosition -= new CCPoint(General.SizeConstant * 3f, 0f);
            UpdateBridgeParts();

            //  This next part about the roll start position should probably be a scene object, but
            //  it's not possible to do this via the game editor as it doesn't support this case of
            //  scene object -> specific level layer -> following a non-specific level layer.
            MyLevelLayer.ScrollPosition += new CCPoint(General.SizeConstant * 3f, 0f);
            // The roll start is in level coordinates; negating it and adding half the game area
            // gives the scroll position that centres it.
            MyLevelLayer.MoveScreenToEventPoint(-MyRollStartPoint + (General.GameAreaSize / 2f), 1f);

            // The samurai is moved one SizeConstant left, so its one-second walk of one
            // SizeConstant brings it back beside the rock before the push.
            MySamuraiSprite.Position -= new CCPoint(General.SizeConstant, 0f);
            MySamuraiSprite.SetDirection(ItemDirections.Right);
            MySamuraiSprite.Commands.Add(new CNCommand("Action", "Delay,0.5"));
            MySamuraiSprite.Commands.Add(new CNCommand("Action", "Walk,1," + General.SizeConstant.ToString() + "x0"));
            MySamuraiSprite.Commands.Add(new CNCommand("Animation", "Push"));
            MySamuraiSprite.Commands.Add(new CNCommand("Pause", "True"));
            MySamuraiSprite.ProcessCommands();

            CCDelayTime delay = new CCDelayTime(2f);
            CCCallFunc rockRoll = new CCCallFunc(RunPreStartRockRollAnimationPart2);
            MyRockSprite.RunAction(new CCSequence(delay, rockRoll));

            CCDelayTime dropDelay = new CCDelayTime(1.75f);
            CNPlaySound dustSound = new CNPlaySound("DustDrop", Settings.PlaySound);
            CNShake rockShakeAnimation = new CNShake(0.25f, 0.25f);
            MyRockSprite.RunAction(new CCSequence(dropDelay, dustSound, rockShakeAnimation));

            MyLevelLayer.Schedule(CheckRockShatter);
        }

        /// <summary>
        /// Moves the rock and its shadow 140 right and 60 down over three seconds, with different
        /// easing on each axis, and turns the rock half a turn. It also starts the looping roll and
        /// shake sounds, keeping their ids for stopping later. A delayed call on the rock starts
        /// Part3 when the moves end.
        /// </summary>
        private void RunPreStartRockRollAnimationPart2()
        {
            CNEaseSineIn move = new CNEaseSineIn(new CNMoveBy(3f, new CCPoint(140f, 0f), MyLevelLayer));
            CCEaseExponentialInOut up = new CCEaseExponentialInOut(new CNMoveBy(3f, new CCPoint(0f, -60f), MyLevelLayer));
            CNEaseSineIn moveShadow = new CNEaseSineIn(new CNMoveBy(3f, new CCPoint(140f, 0f), MyLevelLayer));
            CCEaseExponentialInOut upShadow = new CCEaseExponentialInOut(new CNMoveBy(3f, new CCPoint(0f, -60f), MyLevelLayer));
            CNEaseSineIn rock = new CNEaseSineIn(new CCRotateBy(3f, 180f));
            MyRockSprite.RunAction(new CCSpawn(move, up));
            MyRockShadowSprite.RunAction(new CCSpawn(moveShadow, upShadow));
            MyRockSprite.RunAction(rock);

            CCDelayTime delay = new CCDelayTime(3f);
            CCCallFunc nextStage = new CCCallFunc(RunPreStartRockRollAnimationPart3);
            MyRockSprite.RunAction(new CCSequence(delay, nextStage));

            if (Settings.PlaySound)
            {
                MyRockRollSound = CCSimpleAudioEngine.SharedEngine.PlayEffect("RockRoll", true);
                MyRockShakeSound = CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake", true);
            }
        }

        /// <summary>
        /// Settles the rock 15 lower over a second, hands it to UpdateRockRolling by setting
        /// CanRollTheRock, pans the camera back three SizeConstant, and queues ShowReadyLogo after
        /// half a second. The PreStartAnimation case in Update waits for that logo.
        /// </summary>
        private void RunPreStartRockRollAnimationPart3()
        {
            CNMoveBy move = new CNMoveBy(1f, new CCPoint(0f, -15f), MyLevelLayer);
            CNMoveBy moveShadow = new CNMoveBy(1f, new CCPoint(0f, -15f), MyLevelLayer);
            MyRockSprite.RunAction(move);
            MyRockShadowSprite.RunAction(moveShadow);

            //  Enable the rock to roll around on its own inside the update method.
            CanRollTheRock = true;

            //  Bring the game camera back around so the players are in the background and the ready logo
            //  is front and center.
            MyLevelLayer.MoveScreenToEventPoint(MyLevelLayer.ScrollPosition - new CCPoint(General.SizeConstant * 3f, 0f), 0.5f);

            CCDelayTime delayForLogo = new CCDelayTime(0.5f);
            CCCallFunc showReadyLogo = new CCCallFunc(ShowReadyLogo);
            MyReadyLogo.RunAction(new CCSequence(delayForLogo, showReadyLogo));
        }

        /// <summary>
        /// Any shatter rock whose bounding box meets the rolling rock plays its shatter frames, its
        /// shadow is hidden by setting opacity 0, and both are dropped from the lists. j is stepped
        /// back after the removal so the element that moved into slot j is still checked.
        /// </summary>
        private void CheckRockShatter(float time)
        {
            for (int j = 0; j < MyShatterRocks.Count; j++)
            {
                CCSprite rock = MyShatterRocks[j];

                if (rock.BoundingBox.IntersectsRect(MyRockSprite.BoundingBox))
                {
                    //  Crumble the rock and remove its shadow.
                    CCAnimate shatter = General.CreateAnimation(rock.DisplayFrame.FrameKey + "Shatter", 0.075f, 0, 4);
                    rock.RunAction(shatter);

                    if (Settings.PlaySound)
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("RockExplode1");
                    }

                    MyShatterRockShadows[j].Opacity = 0;

                    MyShatterRocks.RemoveAt(j);
                    MyShatterRockShadows.RemoveAt(j);
                    j--;
                }
            }
        }

        /// <summary>
        /// Moves the rock and shadow right at MyRockRollSpeed and spins the rock; half a second
        /// gives 60 units and 45 degrees. When the rock has no running actions there is a 1 in 100
        /// chance each frame (only 99 beats 98) of a hop. During the hop the shadow shrinks and
        /// grows back, and the looping sounds stop until RockJumpCompleted restarts them.
        /// </summary>
        private void UpdateRockRolling(float time)
        {
            //  The rolling rock shadow is set up as a sprite whose size is not being modified during this
            //  move, so a simple positional update is enough to have the two items move together.
            CCPoint moveBy = new CCPoint(time * MyRockRollSpeed, 0f);
            MyRockSprite.Position += moveBy;
            MyRockSprite.Rotation += time * MyRockRotateSpeed;
            MyRockShadowSprite.Position += moveBy;

            //  Maybe jump every so often only when not in the process of jumping
            if (MyRockSprite.NumberOfRunningActions() == 0 && MyRandom.Next(100) > 98)
            {
                // Height is SizeConstant/8 plus up to SizeConstant/4, and time is height over
                // SizeConstant/2, so a hop lasts 0.25 to 0.75 seconds. With a SizeConstant of 64,
                // height is 8 to 24.
                float jumpHeight = (General.SizeConstant / 8f) + (float)MyRandom.NextDouble() * (General.SizeConstant / 4f);
                float jumpTime = 1 * (jumpHeight / (General.SizeConstant / 2f));

                CCJumpBy jump = new CCJumpBy(jumpTime, CCPoint.Zero, jumpHeight, 1u);
                CCCallFunc jumpCompleted = new CCCallFunc(RockJumpCompleted);
                MyRockSprite.RunAction(new CCSequence(jump, jumpCompleted));

                //  In addition to the sprite jump-y animation, scale the shadow sprite up and down slightly 
                //  in between the jump phases.
                CNEaseSineOut shadowJumpOut = new CNEaseSineOut(new CCScaleTo(jumpTime / 2f, 1f - (jumpHeight / MyRockSprite.ContentSize.Height)));
                // The shadow first scales down to 1 minus hop height over rock height, then back
                // to 1; each half takes half the hop time.
                CNEaseSineIn shadowJumpIn = new CNEaseSineIn(new CCScaleTo(jumpTime / 2f, 1f));
                MyRockShadowSprite.RunAction(new CCSequence(shadowJumpOut, shadowJumpIn));

                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyRockRollSound);
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyRockShakeSound);
                }
            }
        }

        /// <summary>
        /// Plays the landing sound and restarts both loops, storing the new ids so the next hop or
        /// the cliff edge can stop them.
        /// </summary>
        private void RockJumpCompleted()
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("RockBumpGround");
                MyRockRollSound = CCSimpleAudioEngine.SharedEngine.PlayEffect("RockRoll", true);
                MyRockShakeSound = CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake", true);
            }
        }

        /// <summary>
        /// Runs in Playing while more than one second is left. For each player it may spawn a
        /// crate, oil slick or collectible past the right screen edge, then smashes or fades the
        /// obstacles the rock has reached. After the loop it may add one rail shared by all
        /// runners. In local play obstacles are built at once; otherwise a network request is sent,
        /// and the matching wait flag holds back further requests until CreateObstacleForPlayer
        /// runs.
        /// </summary>
        private void UpdatePlayerObstacles()
        {
            CCRect screenRect = MyLevelLayer.GetVisibleScreenRect();

            //  Wait till off screen to think about adding an obstacle.
            float checkEdge = screenRect.MaxX - (((0.5f + Settings.DifficultyRatio) * General.SizeConstant) / 2f) - (MyGameTimer / 3f);
            // A new obstacle needs the latest one's right edge to be left of checkEdge. With MaxX
            // 800, DifficultyRatio 0.5, SizeConstant 64 and 60 seconds left, checkEdge is 800 - 32
            // - 20 = 748; with 3 seconds left it is 767, so gaps shrink as time runs out.
            bool obstacleMade = false;
            bool railGapAdded = false;
            bool multiPlayerRailObstacleWait = false;

            foreach (CNPlayerSprite p in AI.Players)
            {
                if (!multiPlayerRailObstacleWait)
                {
                    // Latches true if any player is waiting on a networked obstacle; the rail step
                    // after the loop reads it.
                    multiPlayerRailObstacleWait = MyPlayerObstacleWaitStates[p];
                }

                // Spawn chance per player per frame: Next(100) must beat 94 plus twice
                // DifficultyRatio. At a ratio of 0.5 the bar is 95, so 96 to 99 pass, 4 in 100.
                if (Settings.IsAIDecider() && !MyShouldWaitForRailObstacle && !MyPlayerObstacleWaitStates[p] && MyRandom.Next(100) > (94f + Settings.DifficultyRatio * 2f))
                {
                    CNSprite latestObstacle = null;

                    if (MyPlayerObstacles[p].Count > 0)
                    {
                        latestObstacle = MyPlayerObstacles[p][MyPlayerObstacles[p].Count - 1];
                    }

                    if (!railGapAdded)
                    {
                        //  In the face of a nearby metal rail obstacle, let the immediate area passsed the rail
                        //  clear for player recovery.
                        if ((latestObstacle != null) && ((BridgeRunnerObstacleType)latestObstacle.UserData == BridgeRunnerObstacleType.MetalRail))
                        {
                            // Raises checkEdge by half a SizeConstant at most once per call.
                            // Because checkEdge is shared, the raised value also applies to the
                            // players handled after this one.
                            checkEdge += General.SizeConstant / 2f;
                            railGapAdded = true;
                        }
                    }

                    //  Don't create a new obstacle until an addition N square distance has passed over.
                    if ((latestObstacle == null) || (latestObstacle.PositionX + latestObstacle.ContentSize.Width < checkEdge))
                    {
                        //  On occasion, make a collectible item instead.
                        if (MyRandom.Next(100) > 95f - (Settings.DifficultyRatio * 2.5f))
                        {
                            // Collectible chance: Next(100) must beat 95 minus 2.5 times
                            // DifficultyRatio, so 94 to 99 pass at 0.5. The item appears one
                            // SizeConstant past the right edge, 2 below the runner's row; the last
                            // argument is true only for the host in networked play. A collectible
                            // does not set obstacleMade.
                            MyLevelLayer.CreateCollectibleItem(new CCPoint(screenRect.MaxX + General.SizeConstant, MyPlayerYPositions[p] - 2f), -1, -1, 0f, 2.5f, (!Settings.IsLocalPlay()) && (CNMultiPlayer.IsHost));
                        }
                        else
                        {
                            // 51 to 99 give a crate, 0 to 50 an oil slick.
                            BridgeRunnerObstacleType obstacleType = MyRandom.Next(100) > 50 ? BridgeRunnerObstacleType.Crate : BridgeRunnerObstacleType.OilSlick;

                            if (Settings.IsLocalPlay())
                            {
                                CreateObstacleForPlayer(p, obstacleType, new CCPoint(screenRect.MaxX + General.SizeConstant, MyPlayerYPositions[p] - 6f));
                            }
                            else
                            {
                                // The wait flag is set before sending; CreateObstacleForPlayer
                                // clears it when the obstacle is built for this player.
                                MyPlayerObstacleWaitStates[p] = true;

                                MyMultiplayerData.Add(CNMultiPlayerData.TargetPlayer, p.MultiPlayerNo);
                                MyMultiplayerData.Add(CNMultiPlayerData.TargetX, screenRect.MaxX + General.SizeConstant);
                                MyMultiplayerData.Add(CNMultiPlayerData.ItemId, (int)obstacleType);

                                SendMultiPlayerData(CNMultiPlayerData.BridgeRunnerObstacle, true, true);
                            }

                            obstacleMade = true;
                        }
                    }
                }

                //  Remove obstacles that have fallen off the left edge of the screen and have presumably been avoided.
                while (MyPlayerObstacles[p].Count > 0)
                {
                    // Obstacles at or left of the rock's X plus half its width are destroyed by
                    // the rock: crates switch to smash frames along with their shadow, slicks fade
                    // over a second, and rails jump up and fade. Only the front entry is checked,
                    // which relies on the list being in left-to-right order.
                    CNSprite firstObstacle = MyPlayerObstacles[p][0];
                    if (firstObstacle.PositionX <= MyRockSprite.PositionX + (MyRockSprite.ContentSize.Width / 2f))
                    {
                        MyPlayerObstacles[p].RemoveAt(0);

                        BridgeRunnerObstacleType obstacleType = (BridgeRunnerObstacleType)firstObstacle.UserData;
                        switch (obstacleType)
                        {
                            case BridgeRunnerObstacleType.Crate:
                                CCAnimate breakCrate = General.CreateAnimation("BridgeRun_CrateSmash", 0.075f, 0, 5);
                                CCAnimate breakCrateShadow = General.CreateAnimation("BridgeRun_CrateSmash_Shadow", 0.075f, 0, 2);
                                CNSprite shadow = (CNSprite)firstObstacle.UserObject;
                                shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BridgeRun_CrateSmash_Shadow_0.png");
                                shadow.Position = shadow.Position - new CCPoint(21, 6);
                                shadow.RunAction(new CCSequence(breakCrateShadow, new CCRemoveSelf()));

                                firstObstacle.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BridgeRun_CrateSmash_0.png");
                                firstObstacle.Position -= new CCPoint(6, 6);
                                firstObstacle.RunAction(new CCSequence(breakCrate, new CCRemoveSelf()));
                                if (Settings.PlaySound)
                                {
                                    CCSimpleAudioEngine.SharedEngine.PlayEffect("BarrelShred");
                                }
                                break;

                            case BridgeRunnerObstacleType.OilSlick:
                                CCFadeTo fadeOut = new CCFadeTo(1f, 0);
                                CCRemoveSelf remove = new CCRemoveSelf();
                                firstObstacle.RunAction(new CCSequence(fadeOut, remove));
                                break;

                            case BridgeRunnerObstacleType.MetalRail:
                                CCFadeTo fadeOutRail = new CCFadeTo(0.5f, 0);
                                CCJumpBy jumpOff = new CCJumpBy(0.75f, CCPoint.Zero, General.SizeConstant);
                                CCSpawn fallCombine = new CCSpawn(fadeOutRail, jumpOff);
                                CCRemoveSelf removeRail = new CCRemoveSelf();
                                firstObstacle.RunAction(new CCSequence(fallCombine, removeRail));


                                CNSprite railShadow = (CNSprite)firstObstacle.UserObject;
                                CCFadeTo fadeOutRailShadow = new CCFadeTo(0.25f, 0);
                                CCRemoveSelf removeRailShadow = new CCRemoveSelf();
                                railShadow.RunAction(new CCSequence(fadeOutRailShadow, removeRailShadow));

                                //  Since everyone is standing on the metal rail, make sure any waiting players' MyPlayerObstacles
                                //  are cleaned up to react.
                                foreach (CNPlayerSprite p2 in AI.Players)
                                {
                                    // Also removes the front entry from every other runner's list,
                                    // since the same rail sprite was added to all of them.
                                    if (p2 != p)
                                    {
                                        MyPlayerObstacles[p2].RemoveAt(0);
                                    }
                                }

                                if (Settings.PlaySound)
                                {
                                    CCSimpleAudioEngine.SharedEngine.PlayEffect("PipeDrop", false, 0.25f);
                                }
                                break;
                        }

                        // Drops the shadow reference once its removal action is queued.
                        firstObstacle.UserObject = null;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Rail step, taken only when no obstacle was made this call and no request is pending.
            // furthestRight starts at int.MinValue, so runners without obstacles do not limit it.
            // Any runner whose latest obstacle is a rail ends the whole method early.
            if (Settings.IsAIDecider() && !obstacleMade && !MyShouldWaitForRailObstacle && !multiPlayerRailObstacleWait)
            {
                float furthestRight = int.MinValue;

                //  But on very rare occasion make a player balance his feet on a metal rail.
                foreach (CNPlayerSprite p in AI.Players)
                {
                    CNSprite latestObstacle = null;

                    if (MyPlayerObstacles[p].Count > 0)
                    {
                        latestObstacle = MyPlayerObstacles[p][MyPlayerObstacles[p].Count - 1];

                        if ((BridgeRunnerObstacleType)latestObstacle.UserData == BridgeRunnerObstacleType.MetalRail)
                        {
                            //  Don't allow two rail obstacles in a row.
                            return;
                        }
                        else
                        {
                            //  Compare the furthese element
                            if (furthestRight < latestObstacle.PositionX + latestObstacle.ContentSize.Width)
                            {
                                furthestRight = latestObstacle.PositionX + latestObstacle.ContentSize.Width;
                            }
                        }
                    }
                }

                // Rail chance: Next(100) must beat 90 plus twice DifficultyRatio, 8 in 100 at 0.5.
                // Every runner's latest obstacle must also end at least half a SizeConstant inside
                // the right edge.
                if (!IsGameOver && ((furthestRight + (General.SizeConstant / 2f)) <= screenRect.MaxX) && (MyRandom.Next(100) > (90f + Settings.DifficultyRatio * 2f)))
                {
                    //  Make sure that any rail obstacles are in front of the camera view, so aggresive
                    //  walking settings don't allow for snap shots of incorrect positioning.
                    CCSprite lastBridgeSprite = MyBridgePartSprites[MyBridgePartSprites.Count - 1];
                    // Steps by whole section widths until past MaxX plus one SizeConstant, so a
                    // rail always lands at the same offset within a section and off camera.
                    float posX = lastBridgeSprite.PositionX - (lastBridgeSprite.ContentSize.Width / 2f) - 2f;

                    while (posX < screenRect.MaxX + General.SizeConstant)
                    {
                        posX += lastBridgeSprite.ContentSize.Width;
                    }

                    if (Settings.IsLocalPlay())
                    {
                        // A local rail sits 74 above the last section's Y; the null player marks
                        // it as shared.
                        CreateObstacleForPlayer(null, BridgeRunnerObstacleType.MetalRail, new CCPoint(posX, MyBridgePartSprites[MyBridgePartSprites.Count - 1].PositionY + 74f));
                    }
                    else
                    {
                        MyShouldWaitForRailObstacle = true;

                        MyMultiplayerData.Add(CNMultiPlayerData.TargetPlayer, -1);
                        MyMultiplayerData.Add(CNMultiPlayerData.TargetX, posX);
                        MyMultiplayerData.Add(CNMultiPlayerData.ItemId, (int)BridgeRunnerObstacleType.MetalRail);

                        SendMultiPlayerData(CNMultiPlayerData.BridgeRunnerObstacle, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the obstacle sprite and, for crates and rails, a shadow on the ground layer one
        /// shadow width to the right (for rails 1 less and 11 lower), linked through UserObject so
        /// the rock can remove it too. The type goes into UserData for collision, AI and cleanup
        /// code. Rails join every runner's list and other obstacles only player's, so player may be
        /// null only for a rail. Last, it clears whichever wait flag requested the obstacle.
        /// </summary>
        private void CreateObstacleForPlayer(CNPlayerSprite player, BridgeRunnerObstacleType obstacle, CCPoint position)
        {
            string obstacleSpriteName = string.Empty;
            string obstacleShadowSpriteName = string.Empty;
            switch (obstacle)
            {
                case BridgeRunnerObstacleType.Crate:
                    obstacleSpriteName = "BridgeRun_Crate.png";
                    obstacleShadowSpriteName = "BigCrate_0_Shadow.png";
                    break;

                case BridgeRunnerObstacleType.OilSlick:
                    obstacleSpriteName = "BridgeRun_OilSlick_" + MyRandom.Next(2).ToString() + ".png";
                    // Slicks sit 2 lower, use one of two random frames and get no shadow.
                    position -= new CCPoint(0, 2);
                    break;

                case BridgeRunnerObstacleType.MetalRail:
                    obstacleSpriteName = "BridgeRun_MetalRail_0.png";
                    obstacleShadowSpriteName = "BridgeRun_MetalRail_Shadow.png";
                    break;
            }

            CNSprite obstacleSprite = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(obstacleSpriteName));
            obstacleSprite.AnchorPoint = CCPoint.Zero;
            obstacleSprite.Position = position;
            // Slicks are sorted a full sprite height further back so runners draw over them.
            MyLevelLayer.PlayAreaLayer.AddChild(obstacleSprite, General.ZOrderStart - (int)obstacleSprite.PositionY - (int)(obstacle == BridgeRunnerObstacleType.OilSlick ? obstacleSprite.ContentSize.Height : 0f));
            obstacleSprite.UserData = obstacle;

            if (obstacle != BridgeRunnerObstacleType.OilSlick)
            {
                CNSprite obstacleShadowSprite = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(obstacleShadowSpriteName));
                obstacleShadowSprite.AnchorPoint = CCPoint.Zero;
                obstacleShadowSprite.Position = obstacleSprite.Position + new CCPoint(obstacleShadowSprite.ContentSize.Width + (obstacle == BridgeRunnerObstacleType.MetalRail ? -1 : 0), (obstacle == BridgeRunnerObstacleType.MetalRail ? -11 : 0));
                MyLevelLayer.GroundLayer.AddChild(obstacleShadowSprite);
                obstacleSprite.UserObject = obstacleShadowSprite;
            }

            if (obstacle == BridgeRunnerObstacleType.MetalRail)
            {
                //  All players have to jump for a railing obstacle.
                foreach (CNPlayerSprite p2 in AI.Players)
                {
                    MyPlayerObstacles[p2].Add(obstacleSprite);
                }
            }
            else
            {
                MyPlayerObstacles[player].Add(obstacleSprite);
            }

            if (player != null)
            {
                MyPlayerObstacleWaitStates[player] = false;
            }
            else
            {
                MyShouldWaitForRailObstacle = false;
            }
        }
        
        /// <summary>
        /// Tests each runner managed as Player at full opacity against its own obstacles; opacity
        /// 128 marks the two-second grace period after a hit. Slicks are skipped while the runner's
        /// action is Jump, which SlipPlayer also sets, and rails while the action is Fall. The
        /// collision shape is looked up by the obstacle's frame key without ".png".
        /// </summary>
        private void CheckCollisions()
        {
            foreach (CNPlayerSprite p in AI.Players)
            {
                if ((p.PlayerManager == PlayerManagers.Player) && (p.Opacity == 255))
                {
                    foreach (CNSprite s in MyPlayerObstacles[p])
                    {
                        BridgeRunnerObstacleType objectType = (BridgeRunnerObstacleType)s.UserData;

                        if ((objectType == BridgeRunnerObstacleType.OilSlick) && (p.CurrentPlayerAction == PlayerActions.Jump))
                        {
                            continue;
                        }
                        else if ((objectType == BridgeRunnerObstacleType.MetalRail) && (p.CurrentPlayerAction == PlayerActions.Fall))
                        {
                            continue;
                        }

                        if (p.CheckShapeCollision(p.Position, s.Position, MySourceCollision, MyTargetCollision, false, false, p.GetBodyPolygons(), CNShapeCache.SharedShapeCache.ShapeFromKey(s.DisplayFrame.FrameKey.Replace(".png", ""))))
                        {
                            if (objectType == BridgeRunnerObstacleType.OilSlick)
                            {
                                // The slip lasts until the runner would pass the slick's right
                                // edge at 1.5 times move speed. An edge 60 ahead with a MoveSpeed
                                // of 100 gives 60 / 150 = 0.4 seconds. A slick also counts as a
                                // hit.
                                SlipPlayer(p, ((s.PositionX + s.ContentSize.Width) - p.PositionX) / (CNPlayerSprite.MoveSpeed * 1.5f));
                            }
                            ProcessPlayerHit(p, (MySourceCollision.Center + MyTargetCollision.Center) / 2f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the slip animation and marks the action as Jump, so CheckCollisions ignores slicks
        /// while it lasts; after the duration, SetPlayerStateToWalk ends the action. Only runners
        /// managed as Player are broadcast, so replays of other runners arriving through
        /// ProcessMultiPlayerCommand are not sent back out.
        /// </summary>
        private void SlipPlayer(CNPlayerSprite player, float duration)
        {
            player.StopAllActions();
            player.RunAction(player.GetActionListFromDirection(ItemDirections.Right)[ItemAnimations.Slip]);

            player.CurrentPlayerAction = PlayerActions.Jump;

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("OilSlip");
            }

            CCDelayTime delay = new CCDelayTime(duration);
            CCCallFuncN stopSlip = new CCCallFuncN(SetPlayerStateToWalk);
            player.RunAction(new CCSequence(delay, stopSlip));

            if ((!Settings.IsLocalPlay()) && (player.PlayerManager == PlayerManagers.Player))
            {
                MyMultiplayerData.Add(CNMultiPlayerData.TargetPlayer, player.MultiPlayerNo);
                MyMultiplayerData.Add(CNMultiPlayerData.Duration, duration);
                SendMultiPlayerData(CNMultiPlayerData.BridgeRunnerOilSlip, false, false);
            }
        }

        /// <summary>
        /// Ends the slip through the player's ActionEnded, passing Throw as the animation.
        /// </summary>
        private void SetPlayerStateToWalk(CCNode sender)
        {
            ((CNPlayerSprite)sender).ActionEnded(sender, ItemAnimations.Throw);
        }

        /// <summary>
        /// Damage is 35 minus the truncated DifficultyRatio times ten, 30 at a ratio of 0.5. Energy
        /// drops to 0 when the hit exceeds it and no lives are left; otherwise it is simply reduced
        /// and may go below zero. Outside campaign play, energy at or below zero kills the runner:
        /// it stops, falls, shows game-over text and leaves run order. Otherwise it turns
        /// half-transparent for two seconds and moves to run order index 0.
        /// </summary>
        private void ProcessPlayerHit(CNPlayerSprite player, CCPoint position)
        {
            player.CreateAttackHitAnimation(position, player.ZOrder, 0f, 1f);

            int energyReduce = 35 - (int)(Settings.DifficultyRatio * 10f);
            player.Energy = ((energyReduce > player.Energy) && (player.GetPlayerLifeCount() == 0)) ? 0 : player.Energy - energyReduce;
            player.AnimateAttackHitUI();

            if ((player.PlayerManager == PlayerManagers.Player) && (Settings.VibrateGamePad))
            {
                player.VibrateGamePad(0.5f, 0.5f, 0.25f);
            }

            // Half opacity doubles as the invincibility flag that CheckCollisions tests.
            player.Opacity = 128;

            if ((!Settings.IsCampaignPlay()) && (player.Energy <= 0))
            {
                player.ResetPlayerAction();
                player.StopAllActions();
                player.MoveRatio = CCPoint.Zero;
                player.Energy = 0;
                player.CurrentPlayerAction = PlayerActions.Death;
                CCAnimate fallAnimation = (CCAnimate)player.GetActionListFromDirection(player.Direction, true)[ItemAnimations.Fall];
                CCCallFunc gameOver = new CCCallFunc(player.ShowGameOverText);
                player.RunAction(new CCSequence(fallAnimation, gameOver));

                // Once out of run order, the runner is no longer moved or reordered by Update.
                MyPlayerRunOrder.Remove(player);
            }
            else
            {
                //  Give the player a few seconds of invincibility once a hit occurs.
                CCDelayTime delay = new CCDelayTime(2f);
                // The restore runs on the ground layer rather than the player, so StopAllActions
                // on the player, as in SlipPlayer, cannot cancel it.
                CCCallFuncND playerUnhit = new CCCallFuncND(ChangePlayerHitState, player);
                MyLevelLayer.GroundLayer.RunAction(new CCSequence(delay, playerUnhit));

                //  If someone is in the lead and not the player that was just hit, then
                //  put the hit player at the front of the pack.
                if ((MyPlayerRunOrder.Count > 1) && (MyPlayerRunOrder.IndexOf(player) > 0))
                {
                    // Index 0 is the left-most slot in Update, so the hit runner eases back to the
                    // left end of the pack.
                    MyPlayerRunOrder.Remove(player);
                    MyPlayerRunOrder.Insert(0, player);
                }
            }

            //  Have the player reel from damage.
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
            }

            // Only runners managed as Player send the hit, with its effect point, to the other
            // peers.
            if ((!Settings.IsLocalPlay()) && (player.PlayerManager == PlayerManagers.Player))
            {
                MyMultiplayerData.Add(CNMultiPlayerData.TargetPlayer, player.MultiPlayerNo);
                MyMultiplayerData.Add(CNMultiPlayerData.TargetX, position.X);
                MyMultiplayerData.Add(CNMultiPlayerData.TargetY, position.Y);
                SendMultiPlayerData(CNMultiPlayerData.BridgeRunnerPlayerHit, true, false);
            }
        }

        /// <summary>
        /// Full opacity lets CheckCollisions test that runner again.
        /// </summary>
        private void ChangePlayerHitState(CCNode sender, object data)
        {
            ((CNPlayerSprite)data).Opacity = 255;
        }

        /// <summary>
        /// Starts the finale when the timer reaches zero. It fixes the jump X and the bridge end,
        /// caps the auto-scroll there, builds sections three widths ahead without removing any, and
        /// crumbles the last three. It then shifts later scroll points and border polygons by the
        /// distance from the game end to the bridge end, fades the music, advances the scroll point
        /// index and enters EndingPlay.
        /// </summary>
        private void RunPlayEndingAnimation()
        {
            CCRect screenRect = MyLevelLayer.GetVisibleScreenRect();

            //  Create a few more bridge parts that will fall for effect.
            CCSprite lastBridgePart = MyBridgePartSprites[MyBridgePartSprites.Count - 1];

            //  Set the onscreen end location, which is used when handling player movement and jumping animations.
            MyBridgeEndJumpPositionX = lastBridgePart.PositionX + lastBridgePart.ContentSize.Width;

            //  Set the off-screen end location that is used to transition to the second stage of the animation.
            MyBridgeEndPosition = new CCPoint(lastBridgePart.PositionX + (lastBridgePart.ContentSize.Width * (3f + lastBridgePart.AnchorPoint.X)), MyGameEndPosition.Y);
            // For example, a last section at X 2000 with width 200 and anchor 0 gives an end X of
            // 2600 and a jump X of 2200, so scrolling stops at -2600.
            MyAutoScrollEndX = -MyBridgeEndPosition.X;

            // The scroll is moved ahead three widths so UpdateBridgeParts appends the extra
            // sections; true keeps the left sections, and the scroll is restored right after.
            MyLevelLayer.ScrollPosition -= new CCPoint(lastBridgePart.ContentSize.Width * 3f, 0f);
            UpdateBridgeParts(true);
            MyLevelLayer.ScrollPosition += new CCPoint(lastBridgePart.ContentSize.Width * 3f, 0f);

            // j runs 3, 2, 1, crumbling the last three sections in the list.
            for (int j = 3; j > 0; j--)
            {
                CrumbleBirdgePart(MyBridgePartSprites[MyBridgePartSprites.Count - j]);
            }

            //  The second stage of the animation involves scrolling off screen and we are mainly interested in the
            //  next few scroll points to know where to move the camera & sprite placements.
            float xDif = MyBridgeEndPosition.X - MyGameEndPosition.X;
            for (int j = MyLevelLayer.CurrentScrollPointIndex + 1; j < MyLevelLayer.ScrollPoints.Count; j++)
            {
                CNScrollPoint sp = MyLevelLayer.ScrollPoints[j];
                // Each later scroll point moves right by xDif minus half the game width, and its Y
                // is pinned to the current scroll Y plus half the game height.
                sp.Position = new CCPoint(sp.Position.X + xDif -(General.GameAreaSize.Width / 2f), MyLevelLayer.ScrollPosition.Y + (General.GameAreaSize.Height / 2f));
            }

            CCPoint shift = new CCPoint(xDif, 0f);
            for (int j = 0; j < MyLevelLayer.Polygons[PolygonTypes.Border].Count; j++)
            {
                MyLevelLayer.Polygons[PolygonTypes.Border][j].UpdateCollisionData(shift, 0f);
            }

            //  Fade out the music.
            if (Settings.PlayMusic)
            {
                CNFadeMusic fadeOut = new CNFadeMusic(0f, true, 0.1f);
                MyLevelLayer.RunAction(fadeOut);
            }

            // GameEnded later reads the scroll point at this advanced index.
            MyLevelLayer.CurrentScrollPointIndex++;

            State = BridgeRunnerMiniGameState.EndingPlay;
        }

        /// <summary>
        /// Advances each runner at most one stage per call: past the jump X it jumps, once the jump
        /// action ends it tumbles, and once idle it is Finished. Finished runners are counted on
        /// the next call. When all are counted, RunPostGameAnimation is queued a second later and
        /// State becomes PostGamePlay, so Update stops calling this.
        /// </summary>
        private void UpdatePlayerEndingState()
        {
            int finishedCount = 0;
            foreach (CNPlayerSprite p in AI.Players)
            {
                switch (MyPlayerEndStates[p])
                {
                    case BridgeRunnerMiniGameEndState.Running:
                        if (p.PositionX > MyBridgeEndJumpPositionX)
                        {
                            p.JumpPlayer(1f);
                            MyPlayerEndStates[p] = BridgeRunnerMiniGameEndState.Jumping;
                        }
                        break;

                    case BridgeRunnerMiniGameEndState.Jumping:
                        if (p.CurrentPlayerAction != PlayerActions.Jump)
                        {
                            p.TumblePlayer(1f, 0f, false, false);
                            MyPlayerEndStates[p] = BridgeRunnerMiniGameEndState.Tumbling;
                        }
                        break;

                    case BridgeRunnerMiniGameEndState.Tumbling:
                        if (p.CurrentPlayerAction == PlayerActions.Idle)
                        {
                            MyPlayerEndStates[p] = BridgeRunnerMiniGameEndState.Finished;
                        }
                        break;

                    case BridgeRunnerMiniGameEndState.Finished:
                        finishedCount++;
                        break;
                }
            }

            // Every runner must reach Finished; one left in an earlier stage keeps the game in
            // EndingPlay.
            if (finishedCount == AI.Players.Count)
            {
                CCDelayTime delay = new CCDelayTime(1f);
                CCCallFunc postGame = new CCCallFunc(RunPostGameAnimation);
                MyLevelLayer.RunAction(new CCSequence(delay, postGame));

                State = BridgeRunnerMiniGameState.PostGamePlay;
            }
        }

        /// <summary>
        /// Once the rock passes the jump X, its actions are replaced by a 60-unit roll over 0.75
        /// seconds, a 360-unit drop over one second at the same time, and an endless spin. The
        /// shadow is hidden, CanRollTheRock turns off so this runs once, and the looping sounds
        /// stop.
        /// </summary>
        private void UpdateRockEndingState()
        {
            if (MyRockSprite.PositionX > MyBridgeEndJumpPositionX)
            {
                MyRockSprite.StopAllActions();
                MyRockShadowSprite.StopAllActions();

                //  Make the rock continue to roll forward and bounce off the edge of cliff, falling out of sight.
                CNEaseSineOut roll = new CNEaseSineOut(new CNMoveBy(0.75f, new CCPoint(MyRockRollSpeed / 2f, 0f), MyLevelLayer, false, int.MinValue));
                // The roll and the fall run together, so the rock arcs forward and down off the
                // edge.
                CNEaseSineIn fall = new CNEaseSineIn(new CNMoveBy(1f, new CCPoint(0f, -MyRockRollSpeed * 3f), MyLevelLayer, false, int.MinValue));
                MyRockSprite.RunAction(roll);
                MyRockSprite.RunAction(fall);

                CCRepeatForever spin = new CCRepeatForever(new CCRotateBy(1f, MyRockRotateSpeed));
                MyRockSprite.RunAction(spin);

                MyRockShadowSprite.Visible = false;

                CanRollTheRock = false;

                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyRockRollSound);
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyRockShakeSound);
                }
            }
        }

        /// <summary>
        /// Sets Finished, which HasFinished reports, then adds an Exit command to the current
        /// scroll point and processes it at once. The exit target is half a game width right of the
        /// point and 5/4 game heights plus two SizeConstant below it, written with the invariant
        /// culture.
        /// </summary>
        protected override void GameEnded()
        {
            base.GameEnded();

            State = BridgeRunnerMiniGameState.Finished;

            //  Add a scroll point that is off screen to end the level.
            CNScrollPoint endPoint = MyLevelLayer.ScrollPoints[MyLevelLayer.CurrentScrollPointIndex];
            endPoint.Commands.Add(new CNCommand("Exit", (endPoint.Position.X + (General.GameAreaSize.Width / 2f)).ToString(CultureInfo.InvariantCulture) + "x" + (endPoint.Position.Y - (General.GameAreaSize.Height * 5f / 4f) - (General.SizeConstant * 2f)).ToString(CultureInfo.InvariantCulture) + ",False,-1,True"));
            MyLevelLayer.ProcessScrollPointCommands(endPoint);
        }

        /// <summary>
        /// True only after GameEnded has run.
        /// </summary>
        public override bool HasFinished()
        {
            return (State == BridgeRunnerMiniGameState.Finished);
        }

        /// <summary>
        /// The base class gets the event first. This class handles only the three bridge events,
        /// and the default branch hands anything else back as NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            MultiPlayerProcessState processState = base.ProcessMultiPlayerCommand();

            if (processState == MultiPlayerProcessState.NotProcessed)
            {
                processState = MultiPlayerProcessState.Processed;

                byte multiActionType = (byte)CNMultiPlayer.LastEventData[MultiPlayerDataKeys.EventType];
                switch (multiActionType)
                {
                    case CNMultiPlayerData.BridgeRunnerObstacle:
                        {
                            int playerMultiPlayerNo = (int)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetPlayer];
                            // -1 is the target sent for rails. An unknown player number gives
                            // null, and a non-rail obstacle for it is dropped.
                            CNPlayerSprite targetPlayer = playerMultiPlayerNo == -1 ? null : AI.GetMultiPlayerPlayer(playerMultiPlayerNo);
                            BridgeRunnerObstacleType obstacleType = (BridgeRunnerObstacleType)CNMultiPlayer.LastEventData[CNMultiPlayerData.ItemId];

                            if ((targetPlayer != null) || ((targetPlayer == null) && (obstacleType == BridgeRunnerObstacleType.MetalRail)))
                            {
                                // Only X comes over the network. Y is rebuilt here from the last
                                // bridge section for rails, or from the runner's row minus 6, as
                                // on the local path.
                                CCPoint position = new CCPoint((float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetX], targetPlayer == null ? MyBridgePartSprites[MyBridgePartSprites.Count - 1].PositionY + 72f : MyPlayerYPositions[targetPlayer] - 6f);
                                CreateObstacleForPlayer(targetPlayer, obstacleType, position);
                            }
                        }
                        break;

                    case CNMultiPlayerData.BridgeRunnerPlayerHit:
                        {
                            CNPlayerSprite target = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetPlayer]);
                            if (target != null)
                            {
                                CCPoint position = new CCPoint((float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetX], (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetY]);
                                ProcessPlayerHit(target, position);
                            }
                        }
                        break;

                    case CNMultiPlayerData.BridgeRunnerOilSlip:
                        {
                            CNPlayerSprite target = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetPlayer]);
                            if (target != null)
                            {
                                float duration = (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.Duration];
                                SlipPlayer(target, duration);
                            }
                        }
                        break;

                    default:
                        processState = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }

            return (processState);
        }

        /// <summary>
        /// Steers one runner from its own obstacle list. An empty list ends any slide. A rail
        /// within one SizeConstant ahead starts the slide state while walking, and the slide ends
        /// once the rail is a SizeConstant behind and the action is Fall. For a crate or slick
        /// between the runner and one SizeConstant ahead, any slide ends and the runner jumps when
        /// the obstacle is nearer than half a SizeConstant plus a random quarter; with 64 that is
        /// 32 to 48. The method returns at that first obstacle.
        /// </summary>
        public override void UpdatePlayerAI(CNPlayerSprite player)
        {
            List<CNSprite> _obstacles = MyPlayerObstacles[player];

            if ((_obstacles.Count == 0) && (player.CurrentPlayerAction == PlayerActions.Fall))
            {
                player.UpdateBridgeRunnerPlayerSlideState(false);
            }

            foreach (CNSprite s in _obstacles)
            {
                BridgeRunnerObstacleType objectType = (BridgeRunnerObstacleType)s.UserData;

                switch (objectType)
                {
                    case BridgeRunnerObstacleType.MetalRail:
                        if (player.CurrentPlayerAction != PlayerActions.Jump)
                        {
                            if ((s.PositionX <= player.PositionX + General.SizeConstant) && (player.CurrentPlayerAction == PlayerActions.Walk))
                            {
                                player.UpdateBridgeRunnerPlayerSlideState(true);
                            }
                            else if ((s.PositionX < player.PositionX - General.SizeConstant) && (player.CurrentPlayerAction == PlayerActions.Fall))
                            {
                                player.UpdateBridgeRunnerPlayerSlideState(false);
                            }
                        }
                        break;

                    default:
                        if ((s.PositionX > player.PositionX) && (s.PositionX < player.PositionX + General.SizeConstant) && (player.CurrentPlayerAction != PlayerActions.Jump))
                        {
                            if (player.CurrentPlayerAction == PlayerActions.Fall)
                            {
                                player.UpdateBridgeRunnerPlayerSlideState(false);
                            }

                            if (s.PositionX < player.PositionX + General.SizeConstant / 2f + CCRandom.NextDouble() * General.SizeConstant / 4d)
                            {
                                player.JumpPlayer(1f);
                            }
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the per-player collections and the end-layer references before the base clean-up;
        /// the sprites themselves are not removed here.
        /// </summary>
        public override void CleanUp ()
        {
            MyPlayerPositions.Clear();
            MyPlayerRunOrder.Clear();
            MyPlayerObstacles.Clear();
            MyPlayerYPositions.Clear();
            MyPlayerEndStates.Clear();
            MyPlayerObstacleWaitStates.Clear();

            MyGroundEndLayer = null;
            MyPlayEndLayer = null;

            base.CleanUp();
        }

        #endregion
    }
}
