/*
 * Runs the cliff-jump mini game, in which players bounce upward on trampolines and rocks while the
 * level scrolls up and water rises beneath them. The constructor reads level commands and builds
 * the wall, item and water layers. Update then drives a state machine: an intro animation chain
 * (RunStartAnimation through Part4), walking players onto the jump line and the first trampoline,
 * timed play, and an ending phase that moves the end-platform layers into view. When this instance
 * is the AI decider, UpdateJumpItems spawns and culls the sprites in MyJumpItems, and
 * CheckPlayerJumpState, the dragon fire and UpdatePlayerAI all read that list. In online play,
 * item creation, interactions, hits and finishes are sent as multiplayer messages and replayed
 * through ProcessMultiPlayerCommand, with each item's Tag used as a shared id.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    /// <summary>
    /// Update compares states with &lt;, &gt; and &gt;=, so the order of these values is part of
    /// the logic. AfterInitialization comes before Initializing, so the check State &gt;
    /// Initializing in Update is false while the intro animations run. None sorts after Finished.
    /// </summary>
    public enum CliffJumpMiniGameState
    {
        AfterInitialization,
        Initializing,
        PositioningPlayers,
        PreStartAnimation,
        GetReady,
        Playing,
        EndingGamePlay,
        Finished,
        None
    }

    public class CliffJumpMiniGameAI : MiniGameAIBase
    {
        /// <summary>
        /// Walk target for one player during PositioningPlayers. Direction is the unit vector from
        /// the player's start position to Destination, set in PreparePlayerPositions.
        /// </summary>
        protected class PlayerPosition
        {
            public CNPlayerSprite Player;
            public bool InPosition;
            public CCPoint Destination = CCPoint.Zero;
            public CCPoint Direction = CCPoint.Zero;
        }

        /// <summary>
        /// Filled once by PreparePlayerPositions, with one entry per player in AI.Players order,
        /// and emptied in CleanUp.
        /// </summary>
        protected List<PlayerPosition> MyPlayerPositions = new List<PlayerPosition>();

        public CliffJumpMiniGameState State { get; set; }

        /// <summary>
        /// Stored in each jump sprite's UserData. UpdatePlayerAI treats every value up to
        /// VerticalMovingTrampoline as a bounce target, so the first four entries must stay the
        /// bouncing kinds.
        /// </summary>
        enum CliffJumpItem
        {
            Trampoline,
            OneTimeTrampoline,
            HorizontalMovingTrampoline,
            VerticalMovingTrampoline,
            Rock,
            HoveringDragon,
            DragonFire
        }

        /// <summary>
        /// Handle returned by PlayEffect for the looping rumble started in RunStartAnimation;
        /// RunStartAnimationPart4 stops it.
        /// </summary>
        int MyShakeSoundId;

        /// <summary>
        /// Built from the "JumpLine" command. PreparePlayerPositions spreads the players' walk
        /// destinations along its lower edge at Origin.Y.
        /// </summary>
        CCRect MyJumpLine = CCRect.Zero;
        /// <summary>
        /// Live jump items in the MiniGame layer, oldest first, including dragon fire sprites.
        /// Index 0 is the first trampoline, which players jump to before play starts.
        /// </summary>
        List<CCSprite> MyJumpItems = new List<CCSprite>();
        /// <summary>
        /// Y of the next spawn row. It starts at TrampolineStartY and only grows as UpdateJumpItems
        /// adds rows.
        /// </summary>
        float MyJumpItemsY;
        /// <summary>
        /// Seconds of play left. ReadyToPlay sets it and the Playing state counts it down.
        /// </summary>
        float MyGameTimer;

        CNLevelLayer MyWallLayer;
        CCSprite MyLeftWall;
        CCSprite MyRightWall;

        /// <summary>
        /// Inner span between the two cliff walls, used to place random items. Both values are
        /// computed once in the constructor.
        /// </summary>
        float MyGameAreaStartX;
        float MyGameAreaWidth;

        /// <summary>
        /// Highest player Y seen so far; UpdateScreenScrolling scrolls toward it. It never
        /// decreases.
        /// </summary>
        float MyScrollTopY;
        /// <summary>
        /// Scroll rate in units per second at a scroll ratio of 1. The water rise rate is also
        /// based on it.
        /// </summary>
        float MyScrollSpeed = 80;

        CNLevelLayer MyMiniGameLayer;
        CNLevelLayer MyWaterLayer;


        CNSprite MyWaterWaveSprite;
        CNSprite MyRaisingWaterSprite;
        /// <summary>
        /// Seconds until the next wall decoration is added; reset to 0.25–1.25 s after each one.
        /// </summary>
        float MyWallItemCounter;

        int MyRaisingWaterSoundId;

        /// <summary>
        /// Running counter that gives each new item a Tag, so that both sides of an online game can
        /// refer to the same item.
        /// </summary>
        int MyCliffJumpItemId;

        /// <summary>
        /// Default collision passed as the fire ball's own collision in the shape test in
        /// UpdateJumpItems.
        /// </summary>
        Collision MyDragonBreathCollision;

        /// <summary>
        /// These stay at int.MaxValue, converted to float, until PrepareGameEndVariables sets them,
        /// so scrolling, landing and water height have no upper limit before the ending.
        /// </summary>
        float MyGameEndLine = int.MaxValue;
        float MyGameEndPlatformLine = int.MaxValue;
        float MyWaterEndLine = int.MaxValue;

        /// <summary>
        /// World point where the Ground_End and Play_End sprites are moved in during
        /// EndingGamePlay.
        /// </summary>
        CCPoint MyEndLayerTransferPoint = CCPoint.Zero;
        CNLevelLayer MyGroundEndLayer;
        CNLevelLayer MyPlayEndLayer;
        /// <summary>
        /// Both values come from level commands. PrepareGameEndVariables uses the platform offset
        /// to place the landing line.
        /// </summary>
        float MyGameEndDiff;
        float MyGameEndPlatformDiff;

        /// <summary>
        /// Finished players so far. When it reaches AI.Players.Count the post-game animation
        /// starts.
        /// </summary>
        int MyCompletedPlayerCount;
        /// <summary>
        /// Players seen jumping above MyGameEndPlatformLine during the ending. Only these can
        /// finish by falling back onto the platform.
        /// </summary>
        List<CNPlayerSprite> MyCanLandPlayers = new List<CNPlayerSprite>();
        /// <summary>
        /// True only while a remote interaction is replayed, so ProcessJumpItemInteraction does not
        /// send it back over the network.
        /// </summary>
        bool MyIsRemoteInteraction;

        /// <summary>
        /// Reads the level commands, pauses and resets all players, finds the named layers and wall
        /// sprites, and creates the water sprites. State is left at Initializing, so the first
        /// Update starts the intro.
        /// </summary>
        public CliffJumpMiniGameAI(CNLevel levelLayer, List<CNCommand> commands)
            : base(levelLayer)
        {
            foreach (CNCommand command in commands)
            {
                switch (command.Name)
                {
                    case "JumpLine":

                        // The value holds four numbers separated by 'x': two corners x1, y1, x2,
                        // y2. They become an origin plus width and height. For example,
                        // "100x200x400x260" gives origin (100,200) and size (300,60). The
                        // invariant culture keeps decimal parsing independent of the device
                        // locale.
                        string[] aSplitX = command.Value.Split('x');
                        MyJumpLine = new CCRect(Convert.ToSingle(aSplitX[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(aSplitX[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(aSplitX[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(aSplitX[0], System.Globalization.CultureInfo.InvariantCulture),
                            Convert.ToSingle(aSplitX[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(aSplitX[1], System.Globalization.CultureInfo.InvariantCulture));

                        break;

                    case "TrampolineStartY":

                        MyJumpItemsY = Convert.ToSingle(command.Value, System.Globalization.CultureInfo.InvariantCulture);

                        break;

                    case "GameEndPlatformDiff":

                        MyGameEndPlatformDiff = Convert.ToSingle(command.Value, System.Globalization.CultureInfo.InvariantCulture);

                        break;

                    case "GameEndDiff":

                        MyGameEndDiff = Convert.ToSingle(command.Value, System.Globalization.CultureInfo.InvariantCulture);

                        break;
                }
            }

            General.GameType = GameType.CliffJump;
            State = CliffJumpMiniGameState.Initializing;

            // Players stay paused until ReadyToPlay unpauses them through ChangePlayerPauseState.
            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                aPlayerSprite.ResetPlayerAction();
                aPlayerSprite.Paused = true;

                aPlayerSprite.ChangeUIDependingOnGameType();
            }

            // The level's own scrolling is paused because this class moves ScrollPosition itself
            // in UpdateScreenScrolling.
            MyLevelLayer.PauseScroll = true;

            MyWallLayer = MyLevelLayer.GetLevelLayerWithName("Wall");
            MyLeftWall = MyLevelLayer.TaggedItems[ItemTags.CliffWallLeft];
            MyRightWall = MyLevelLayer.TaggedItems[ItemTags.CliffWallRight];

            MyMiniGameLayer = MyLevelLayer.GetLevelLayerWithName("MiniGame");

            MyWaterLayer = MyLevelLayer.GetLevelLayerWithName("Water");
            MyWaterLayer.AnchorPoint = CCPoint.Zero;
            // The wave strip sits just below the water layer's origin, with its top edge at y 0,
            // so the water starts out of view.
            MyWaterWaveSprite = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HorizonWaves_0.png"));
            MyWaterWaveSprite.AnchorPoint = new CCPoint(0, 0);
            MyWaterWaveSprite.Position = new CCPoint(0, -MyWaterWaveSprite.ContentSize.Height);

            MyWaterLayer.AddChild(MyWaterWaveSprite, 1);

            MyWaterWaveSprite.RunAction(new CCRepeatForever(General.CreateAnimation("HorizonWaves", 0.25f, 0, 5)));

            // The rising-water body is anchored at its top-left and follows the wave position.
            // UpdateRaisingWaterLevel sets its ScaleY to the water height so it stretches down
            // from the wave line.
            MyRaisingWaterSprite = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_RisingWater.png"));
            MyRaisingWaterSprite.AnchorPoint = new CCPoint(0, 1);
            MyRaisingWaterSprite.ScaleX = MyWaterWaveSprite.ContentSize.Width;
            MyRaisingWaterSprite.Position = MyWaterWaveSprite.Position;

            MyWaterLayer.AddChild(MyRaisingWaterSprite, 0);

            // The play area runs from the right edge of the left wall to the right wall's X. For
            // example, a left wall at 0 that is 64 wide and a right wall at 576 give a start of 64
            // and a width of 512.
            MyGameAreaStartX = MyLeftWall.PositionX + MyLeftWall.ContentSize.Width;
            MyGameAreaWidth = MyRightWall.PositionX - MyGameAreaStartX;

            MyGroundEndLayer = MyLevelLayer.GetLevelLayerWithName("Ground_End");
            MyPlayEndLayer = MyLevelLayer.GetLevelLayerWithName("Play_End");

            CCSimpleAudioEngine.SharedEngine.PreloadEffect("TrampolineJump");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("CliffDragonFire");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("DragonFlap");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("DustDrop");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("WaterFall");

            MyDragonBreathCollision = new Collision();
        }

        /// <summary>
        /// Once per frame: shared gameplay work first, then the step for the current state.
        /// </summary>
        public override void Update(float time)
        {
            // Skipped during the intro, because AfterInitialization sorts below Initializing, and
            // after game over.
            if (State > CliffJumpMiniGameState.Initializing && !IsGameOver)
            {
                // Only the deciding instance spawns and culls items, and it stops once the ending
                // begins. Other online instances get items through
                // MultiPlayerCreatedCliffJumpItem.
                if (State < CliffJumpMiniGameState.EndingGamePlay && Settings.IsAIDecider())
                {
                    UpdateJumpItems();
                }

                CheckPlayerJumpState();

                // Scrolling and wall tiling start when players begin walking to their positions,
                // not before.
                if (State >= CliffJumpMiniGameState.PositioningPlayers)
                {
                    UpdateScreenScrolling(time);

                    UpdateWallLayer();
                }
            }

            switch (this.State)
            {
                // Runs once. It starts the timed intro chain and parks the state at
                // AfterInitialization until PreparePlayerPositions, reached through the animation
                // callbacks, sets PositioningPlayers.
                case CliffJumpMiniGameState.Initializing:
                    RunStartAnimation();
                    this.State = CliffJumpMiniGameState.AfterInitialization;
                    break;

                case CliffJumpMiniGameState.PositioningPlayers:

                    // Counts players who are in place and have been sent to the first trampoline.
                    int aInPosition = 0;

                    foreach (PlayerPosition aPlayerPosition in MyPlayerPositions)
                    {
                        if (!aPlayerPosition.InPosition)
                        {
                            // Moves each player toward its destination by Direction × MoveSpeed ×
                            // frame time.
                            aPlayerPosition.Player.WalkPlayer(time * aPlayerPosition.Direction.X * CNPlayerSprite.MoveSpeed, time * aPlayerPosition.Direction.Y * CNPlayerSprite.MoveSpeed);

                            bool aXInPosition = false;
                            bool aYInPosition = false;

                            // An axis counts as reached when the player has passed the destination
                            // in the direction of travel, or when it sits exactly on it, which
                            // covers a zero direction component. For example, with Direction.X
                            // 0.6, Destination.X 200 and the player at 201, X is reached.
                            if (aPlayerPosition.Direction.X > 0 && aPlayerPosition.Destination.X < aPlayerPosition.Player.RealPosition.X)
                            {
                                aXInPosition = true;
                            }
                            else if (aPlayerPosition.Direction.X < 0 && aPlayerPosition.Destination.X > aPlayerPosition.Player.RealPosition.X)
                            {
                                aXInPosition = true;
                            }
                            else if (aPlayerPosition.Destination.X == aPlayerPosition.Player.RealPosition.X)
                            {
                                aXInPosition = true;
                            }

                            if (aPlayerPosition.Direction.Y > 0 && aPlayerPosition.Destination.Y < aPlayerPosition.Player.RealPosition.Y)
                            {
                                aYInPosition = true;
                            }
                            else if (aPlayerPosition.Direction.Y < 0 && aPlayerPosition.Destination.Y > aPlayerPosition.Player.RealPosition.Y)
                            {
                                aYInPosition = true;
                            }
                            else if (aPlayerPosition.Destination.Y == aPlayerPosition.Player.RealPosition.Y)
                            {
                                aYInPosition = true;
                            }

                            if (aXInPosition && aYInPosition)
                            {
                                // Snaps to the exact destination to remove the overshoot from the
                                // last step.
                                aPlayerPosition.Player.RealPosition = aPlayerPosition.Destination;

                                aPlayerPosition.InPosition = true;

                                if (MyJumpItems.Count > 0)
                                {
                                    JumpPlayerToFirstTrampoline(aPlayerPosition.Player);

                                    aInPosition++;
                                }
                            }
                        }
                        else
                        {
                            aInPosition++;
                        }

                        // Checked inside the loop, so the Ready logo is shown as soon as the count
                        // reaches the player total.
                        if (aInPosition == AI.Players.Count)
                        {
                            ShowReadyLogo();

                            State = CliffJumpMiniGameState.PreStartAnimation;
                        }
                    }

                    break;

                case CliffJumpMiniGameState.PreStartAnimation:

                    // Waits until the base class reports the logo as shown, then hides it.
                    // GetReady has no step here; ReadyToPlay moves the game on to Playing.
                    if (MyReadyLogoIsShown)
                    {
                        HideReadyLogo();

                        State = CliffJumpMiniGameState.GetReady;
                    }

                    break;

                case CliffJumpMiniGameState.Playing:

                    // Only campaign play ends the run when the timer expires.
                    // PrepareGameEndVariables switches to EndingGamePlay, so it runs once.
                    MyGameTimer -= time;

                    if (MyGameTimer <= 0 && Settings.IsCampaignPlay())
                    {
                        PrepareGameEndVariables();
                    }

                    break;

                case CliffJumpMiniGameState.EndingGamePlay:

                    // Moves the end-layer sprites over in batches, frame after frame, until both
                    // source layers are empty.
                    if (MyGroundEndLayer.ChildrenCount > 0)
                    {
                        TransferSpritesBetweenLayers(MyGroundEndLayer, MyLevelLayer.GroundLayer, MyEndLayerTransferPoint, 10);
                    }

                    if (MyPlayEndLayer.ChildrenCount > 0)
                    {
                        TransferSpritesBetweenLayers(MyPlayEndLayer, MyLevelLayer.PlayAreaLayer, MyEndLayerTransferPoint, 10);
                    }

                    break;
            }
        }

        /// <summary>
        /// Gives each player a destination on the jump line. The first player goes to one third of
        /// its width, the second to two thirds, the third to the right end and the fourth to the
        /// left end. For example, with origin X 100 and width 300 these are 200, 300, 400 and 100.
        /// A fifth player or later matches no case and keeps Destination at zero.
        /// </summary>
        void PreparePlayerPositions()
        {
            int aPosition = 1;

            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                PlayerPosition aPlayerPosition = new PlayerPosition();

                aPlayerSprite.SetCliffJumpState(CliffJumpState.None);

                aPlayerPosition.Player = aPlayerSprite;

                switch (aPosition)
                {
                    case 1:

                        aPlayerPosition.Destination = MyJumpLine.Origin + new CCPoint(MyJumpLine.Size.Width / 3, 0);

                        break;

                    case 2:

                        aPlayerPosition.Destination = MyJumpLine.Origin + new CCPoint(MyJumpLine.Size.Width * 2 / 3, 0);

                        break;

                    case 3:

                        aPlayerPosition.Destination = MyJumpLine.Origin + new CCPoint(MyJumpLine.Size.Width, 0);

                        break;

                    case 4:

                        aPlayerPosition.Destination = MyJumpLine.Origin;

                        break;
                }

                // Normalizes the offset into a unit direction, so the walking speed in Update does
                // not depend on distance.
                aPlayerPosition.Direction = aPlayerPosition.Destination - aPlayerSprite.RealPosition;
                aPlayerPosition.Direction /= aPlayerPosition.Direction.Length;

                MyPlayerPositions.Add(aPlayerPosition);

                aPosition++;
            }

            // Switching state here makes Update start walking the players.
            State = CliffJumpMiniGameState.PositioningPlayers;
        }

        /// <summary>
        /// Called when the Ready sequence completes. It syncs the scroll, starts the timer and
        /// hands control to the players.
        /// </summary>
        protected override void ReadyToPlay()
        {
            base.ReadyToPlay();

            // Keeps the current X scroll and takes the Y scroll from the layer's actual position.
            MyLevelLayer.ScrollPosition = new CCPoint(MyLevelLayer.ScrollPosition.X, MyLevelLayer.PositionY);

            // Timer is 90 seconds minus ten times the difficulty ratio, truncated. A ratio of 1
            // gives 80, and 0.55 gives 90 − 5 = 85.
            MyGameTimer = 90 - (int)(Settings.DifficultyRatio * 10);

            State = CliffJumpMiniGameState.Playing;

            ChangePlayerPauseState(false);
        }

        /// <summary>
        /// Also clears each player's current action and hides the shadows, which are not used while
        /// jumping.
        /// </summary>
        void ChangePlayerPauseState(bool pause)
        {
            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                aPlayerSprite.Paused = pause;
                aPlayerSprite.CurrentPlayerAction = PlayerActions.None;
                aPlayerSprite.ShadowSprite.Visible = false;
            }
        }

        /// <summary>
        /// Tiles the cliff walls upward and drops sprites that have scrolled away. aYDisappear is
        /// the world Y of the screen's bottom edge.
        /// </summary>
        void UpdateWallLayer()
        {
            float aYDisappear = -MyWallLayer.PositionY;

            // When the newest wall tile's Y falls below the screen top, new tiles are stacked
            // above it on both sides.
            if (MyLeftWall.PositionY < aYDisappear + General.GameAreaSize.Height)
            {
                MyLeftWall = CreateNewWallSprite(MyLeftWall);
                MyRightWall = CreateNewWallSprite(MyRightWall);
            }

            // Removes wall sprites below the screen bottom. The index steps back after each
            // removal because the children list shifts down.
            for (int i = 0; i < MyWallLayer.ChildrenCount; i++)
            {
                CCSprite aSprite = ((CCSprite)MyWallLayer.Children[i]);
                if (aSprite.PositionY < aYDisappear)
                {
                    aSprite.RemoveFromParentAndCleanup(true);
                    i--;
                }
            }
        }

        /// <summary>
        /// Copies frame, anchor and flip from the old tile and places the new one one tile height
        /// above it. It returns the new tile so the next check uses the topmost one.
        /// </summary>
        CCSprite CreateNewWallSprite(CCSprite oldWallSprite)
        {
            CCSprite aSprite = new CCSprite(oldWallSprite.DisplayFrame);
            aSprite.AnchorPoint = oldWallSprite.AnchorPoint;
            aSprite.Position = new CCPoint(oldWallSprite.PositionX, oldWallSprite.PositionY + aSprite.ContentSize.Height);
            aSprite.FlipX = oldWallSprite.FlipX;

            MyWallLayer.AddChild(aSprite, 0);

            return aSprite;
        }

        /// <summary>
        /// Plays the jump animation, moves the player onto trampoline 0 in 0.5 s, then switches it
        /// to FreeFall, so the first bounce comes from CheckPlayerJumpState.
        /// </summary>
        void JumpPlayerToFirstTrampoline(CNPlayerSprite player)
        {
            CCSprite aTrampolineSprite = MyJumpItems[0];

            player.RunAction(player.GetActionListFromDirection(player.Direction, false)[ItemAnimations.Jump] as CCAnimate);

            CNMoveBy aMoveBy = new CNMoveBy(0.5f, aTrampolineSprite.Position - player.RealPosition, MyLevelLayer);
            CNPause aPause = new CNPause();
            CCCallFuncND aCallFunc = new CCCallFuncND(player.ChangeCliffJumpState, CliffJumpState.FreeFall);

            player.RunAction(new CCSequence(aMoveBy, aPause, aCallFunc));

            player.ShadowSprite.Visible = false;
        }

        /// <summary>
        /// Adds rows of items until MyJumpItemsY is four SizeConstants above the visible top, then
        /// culls items below the screen and tests dragon fire against players.
        /// </summary>
        void UpdateJumpItems()
        {
            float aYCreateNew = -MyMiniGameLayer.PositionY + General.GameAreaSize.Height + General.SizeConstant * 4;
            float aDelay = 0;

            CCSpriteFrame aTrampolineFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_Trampoline_0.png");

            while (MyJumpItemsY < aYCreateNew)
            {
                int aNewTrampolinNo = 1;
                // Chooses whether the row gets a second itemNo 100 item, which is a plain
                // Trampoline. With a difficulty ratio of 1 the threshold is 96.5, so values 0–96
                // give none and 97–99 give one: a 3% chance of two trampolines.
                int aNewRedTrampolineNo = (MyRandom.Next(100) < (98 - Settings.DifficultyRatio * 1.5f)) ? 0 : 1;
                for (int i = aNewTrampolinNo + aNewRedTrampolineNo; i > 0; i--)
                {
                    CreateNewJumpItem(100, aDelay);

                    // Each item in a row starts fading in up to 0.25 s after the previous one.
                    aDelay += (float)MyRandom.NextDouble() * 0.25f;
                }

                // Optional extra item: with a ratio of 1 the test is ≥ 25, so 75%. Next(95) gives
                // 0–94, which makes a rock for 0–50, a one-time trampoline for 51–75, a dragon for
                // 76–85, a horizontal crystal for 86–90 and a vertical crystal for 91–94.
                if (MyRandom.Next(100) >= (40 - Settings.DifficultyRatio * 15))
                {
                    CreateNewJumpItem(MyRandom.Next(95), aDelay);

                    aDelay += (float)MyRandom.NextDouble() * 0.25f;
                }

                // Row spacing is half a trampoline height plus up to three quarters more. For a
                // height of 40 that is 20 to 50.
                MyJumpItemsY += (aTrampolineFrame.OriginalSize.Height / 2 + aTrampolineFrame.OriginalSize.Height * 3 / 4 * (float)MyRandom.NextDouble());
            }

            // Cull and collision pass. The index steps back after each removal because the
            // children list shifts.
            for (int i = 0; i < MyMiniGameLayer.ChildrenCount; i++)
            {
                CCSprite aJumpItem = ((CCSprite)MyMiniGameLayer.Children[i]);
                // Moving trampolines are kept until they are a full screen below the bottom edge.
                // Every other item is removed as soon as its Y drops below the bottom edge.
                if (aJumpItem.PositionY < (aJumpItem.UserData is CliffJumpItem && (CliffJumpItem)aJumpItem.UserData == CliffJumpItem.HorizontalMovingTrampoline || 
                    aJumpItem.UserData is CliffJumpItem && (CliffJumpItem)aJumpItem.UserData == CliffJumpItem.VerticalMovingTrampoline ? 
                    -MyMiniGameLayer.PositionY - General.GameAreaSize.Height : 
                    -MyMiniGameLayer.PositionY))
                {
                    MyJumpItems.Remove(aJumpItem);
                    aJumpItem.RemoveFromParentAndCleanup(true);
                    i--;
                } 
                else if (aJumpItem.UserData is CliffJumpItem && (CliffJumpItem)aJumpItem.UserData == CliffJumpItem.DragonFire)
                {
                    foreach (CNPlayerSprite aPlayerSprite in AI.Players)
                    {
                        // Only locally controlled players at full opacity are tested.
                        // ProcessPlayerHit sets opacity to 128 for two seconds, which skips repeat
                        // hits.
                        if (aPlayerSprite.PlayerManager == PlayerManagers.None && aPlayerSprite.Opacity == 255)
                        {
                            // A cheap bounding-box test runs first; the polygon shape test runs
                            // only if it passes.
                            if ((aPlayerSprite.BoundingBox.IntersectsRect(aJumpItem.BoundingBox)) && 
                                (aPlayerSprite.CheckShapeCollision(aPlayerSprite.Position, aJumpItem.Position, aPlayerSprite.Collision, MyDragonBreathCollision, aPlayerSprite.FlipX, aJumpItem.FlipX, aPlayerSprite.GetBodyPolygons(), 
                                                                   CNShapeCache.SharedShapeCache.ShapeFromKey("HoveringDragon_FireBall"))))
                            {
                                // Angle from the fire to the player in degrees, measured clockwise
                                // from straight up. A player directly to the right gives atan2 =
                                // 0, so 90. A player directly below gives −90 + 90 → 180. Negative
                                // results are wrapped into 0–360.
                                float aAngle =  -1 * CCMathHelper.ToDegrees((float)Math.Atan2(aPlayerSprite.RealPosition.Y - aJumpItem.Position.Y, aPlayerSprite.RealPosition.X - aJumpItem.Position.X)) + 90;

                                if (aAngle < 0)
                                {
                                    aAngle += 360;
                                }

                                CCPoint aPosition = (aJumpItem.Position + aPlayerSprite.RealPosition) / 2;

                                ProcessPlayerHit(aPlayerSprite, aPosition, aAngle);

                                // Online, the hit is broadcast with its point, angle and the
                                // fire's Tag so other instances can replay it and remove the same
                                // sprite.
                                if (!Settings.IsLocalPlay())
                                {
                                    MyMultiplayerData.Add(CNMultiPlayer.Data1, aPlayerSprite.MultiPlayerNo);

                                    MyMultiplayerData.Add(CNMultiPlayerData.TargetX, aPosition.X);
                                    MyMultiplayerData.Add(CNMultiPlayerData.TargetY, aPosition.Y);
                                    MyMultiplayerData.Add(CNMultiPlayerData.TargetAngle, aAngle);
                                    MyMultiplayerData.Add(CNMultiPlayer.Data2, aJumpItem.Tag);

                                    SendMultiPlayerData(Settings.MultiPlayerPlayerHitByCliffJumpFire, true);
                                }

                                MyJumpItems.Remove(aJumpItem);
                                aJumpItem.RemoveFromParentAndCleanup(true);
                                i--;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one item. An itemNo of 100 makes a Trampoline; otherwise ranges pick the type:
        /// ≤50 rock, ≤75 one-time trampoline, ≤85 dragon, ≤90 horizontal crystal, and any other
        /// value a vertical crystal. A positionX of −1 means random, overlap-checked placement.
        /// Otherwise the given position is used directly, as for remote copies and end trampolines,
        /// and itemId, if given, becomes the Tag.
        /// </summary>
        void CreateNewJumpItem(int itemNo, float appearanceDelay, float positionX = -1, float positionY = -1, int itemId = -1)
        {
            if (IsGameOver)
            {
                return;
            }

            bool aItemIsAdded = false;

            if (itemNo == 100)
            {
                CCSpriteFrame aTrampolineFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_Trampoline_0.png");

                CCSprite aTrampoline = CreateJumpItem(aTrampolineFrame, appearanceDelay);
                aTrampoline.UserData = CliffJumpItem.Trampoline;

                if (positionX == -1)
                {
                    aItemIsAdded = SetPositionAndCheckForOverlappingJumpItems(aTrampoline);
                }
                else
                {
                    aItemIsAdded = true;

                    aTrampoline.Position = new CCPoint(positionX, positionY);
                    MyJumpItems.Add(aTrampoline);
                }
            }
            else if (itemNo <= 50)
            {
                CCSprite aRockPlatform = CreateJumpItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_RockPlatform_0.png"), appearanceDelay);
                aRockPlatform.UserData = CliffJumpItem.Rock;

                if (positionX == -1)
                {
                    aItemIsAdded = SetPositionAndCheckForOverlappingJumpItems(aRockPlatform);
                }
                else
                {
                    aItemIsAdded = true;

                    aRockPlatform.Position = new CCPoint(positionX, positionY);
                    MyJumpItems.Add(aRockPlatform);
                }
            }
            else if (itemNo <= 75)
            {
                CCSprite aRedTrampoline = CreateJumpItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_RedTrampoline_0.png"), appearanceDelay);
                aRedTrampoline.UserData = CliffJumpItem.OneTimeTrampoline;

                if (positionX == -1)
                {
                    aItemIsAdded = SetPositionAndCheckForOverlappingJumpItems(aRedTrampoline);
                }
                else
                {
                    aItemIsAdded = true;

                    aRedTrampoline.Position = new CCPoint(positionX, positionY);
                    MyJumpItems.Add(aRedTrampoline);
                }
            }
            else if (itemNo <= 85)
            {
                CCSprite aHoveringDragon = CreateJumpItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_HoveringDragon_0.png"), appearanceDelay);
                aHoveringDragon.UserData = CliffJumpItem.HoveringDragon;

                if (positionX == -1)
                {
                    aItemIsAdded = SetPositionAndCheckForOverlappingJumpItems(aHoveringDragon);
                }
                else
                {
                    aItemIsAdded = true;

                    aHoveringDragon.Position = new CCPoint(positionX, positionY);
                    MyJumpItems.Add(aHoveringDragon);
                }

                if (aItemIsAdded)
                {
                    RunDragonHoverAnimation(aHoveringDragon);
                }
            }
            else if (itemNo <= 90)
            {
                CCSprite aHorizontalCrystalTrampoline = CreateJumpItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_Trampoline_HorizontalCrystal_0.png"), appearanceDelay);
                aHorizontalCrystalTrampoline.UserData = CliffJumpItem.HorizontalMovingTrampoline;

                if (positionX == -1)
                {
                    aItemIsAdded = SetPositionAndCheckForOverlappingJumpItems(aHorizontalCrystalTrampoline);
                }
                else
                {
                    aItemIsAdded = true;

                    aHorizontalCrystalTrampoline.Position = new CCPoint(positionX, positionY);
                    MyJumpItems.Add(aHorizontalCrystalTrampoline);
                }

                if (aItemIsAdded)
                {
                    // Random start direction, with Next(100) ≤ 50 giving +1, which is 51%. The
                    // loop moves 2 SC one way in 1 s, 4 SC back in 2 s, then 2 SC in 1 s. The net
                    // offset is zero, so the item swings around its spawn point with a 4-second
                    // period.
                    float aDirection = MyRandom.Next(100) <= 50 ? 1 : -1;

                    CCMoveBy aMoveByRight = new CCMoveBy(1, new CCPoint(General.SizeConstant * 2 * aDirection, 0));
                    CCMoveBy aMoveByLeft = new CCMoveBy(2, new CCPoint(-General.SizeConstant * 4 * aDirection, 0));
                    CCMoveBy aMoveByRightReverse = new CCMoveBy(1, new CCPoint(General.SizeConstant * 2 * aDirection, 0));
                    CCRepeatForever aMoveBySequence = new CCRepeatForever(new CCSequence(aMoveByRight, aMoveByLeft, aMoveByRightReverse));

                    aHorizontalCrystalTrampoline.RunAction(aMoveBySequence);
                }
            }
            else
            {
                CCSprite aVerticalCrystalTrampoline = CreateJumpItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CliffJump_Trampoline_VerticalCrystal_0.png"), appearanceDelay);
                aVerticalCrystalTrampoline.UserData = CliffJumpItem.VerticalMovingTrampoline;

                if (positionX == -1)
                {
                    aItemIsAdded = SetPositionAndCheckForOverlappingJumpItems(aVerticalCrystalTrampoline);
                }
                else
                {
                    aItemIsAdded = true;

                    aVerticalCrystalTrampoline.Position = new CCPoint(positionX, positionY);
                    MyJumpItems.Add(aVerticalCrystalTrampoline);
                }

                if (aItemIsAdded)
                {
                    // Same pattern as the horizontal crystal but vertical and with half the
                    // travel: 1 SC, −2 SC, 1 SC.
                    float aDirection = MyRandom.Next(100) <= 50 ? 1 : -1;

                    CCMoveBy aMoveByRight = new CCMoveBy(1, new CCPoint(0, General.SizeConstant * aDirection));
                    CCMoveBy aMoveByLeft = new CCMoveBy(2, new CCPoint(0, -General.SizeConstant * 2 * aDirection));
                    CCMoveBy aMoveByRightReverse = new CCMoveBy(1, new CCPoint(0, General.SizeConstant * aDirection));
                    CCRepeatForever aMoveBySequence = new CCRepeatForever(new CCSequence(aMoveByRight, aMoveByLeft, aMoveByRightReverse));

                    aVerticalCrystalTrampoline.RunAction(aMoveBySequence);
                }
            }

            // The counter advances for every added item, even when a remote id is used. A given
            // itemId wins, so both sides keep the host's tags.
            if (aItemIsAdded)
            {
                MyCliffJumpItemId++;

                MyJumpItems[MyJumpItems.Count - 1].Tag = itemId > -1 ? itemId : MyCliffJumpItemId;
            }

            CliffJumpItem aItem = (CliffJumpItem)MyJumpItems[MyJumpItems.Count - 1].UserData;

            // Only static platforms can carry a collectible. The chance is Next(100) > 95 −
            // 2×(players−1) − 2×ratio. With two players and a ratio of 1 the threshold is 91, so
            // 92–99, which is 8%.
            if (aItem == CliffJumpItem.Trampoline || aItem == CliffJumpItem.OneTimeTrampoline || aItem == CliffJumpItem.Rock)
            {
                if (aItemIsAdded && Settings.IsAIDecider() && MyRandom.Next(100) > (95 - (AI.Players.Count - 1) * 2) - Settings.DifficultyRatio * 2)
                {
                    MyLevelLayer.CreateCollectibleItem(MyJumpItems[MyJumpItems.Count - 1].Position, -1, -1, 0, 10, !Settings.IsLocalPlay() && CNMultiPlayer.IsHost);
                }
            }

            if (aItemIsAdded)
            {
                // The host sends the type, final position, tag and delay. The receiver recreates
                // the item at that exact position with delay 0.
                if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
                {
                    CCSprite aAddedSprite = MyJumpItems[MyJumpItems.Count - 1];

                    MyMultiplayerData.Add(CNMultiPlayer.Data7, itemNo);
                    MyMultiplayerData.Add(CNMultiPlayerData.PositionX, aAddedSprite.PositionX);
                    MyMultiplayerData.Add(CNMultiPlayerData.PositionY, aAddedSprite.PositionY);
                    MyMultiplayerData.Add(CNMultiPlayer.Data2, aAddedSprite.Tag);
                    MyMultiplayerData.Add((byte)29, appearanceDelay);

                    SendMultiPlayerData(Settings.MultiPlayerCreatedCliffJumpItem, true);
                }
            }
        }

        /// <summary>
        /// Places a new item in a random spot in the current row, with up to 32 tries to avoid
        /// overlaps. It adds the item to MyJumpItems and returns true when placed. The first item
        /// ever goes at the horizontal center. Y is the row plus the item height because the anchor
        /// is at the top.
        /// </summary>
        bool SetPositionAndCheckForOverlappingJumpItems(CCSprite newItem)
        {
            int aReCalculatePosition = 32;
            CCPoint aClosestPosition = CCPoint.Zero;
            float aClosestDiff = float.MaxValue;

            while (aReCalculatePosition > 0)
            {
                newItem.Position = new CCPoint(MyGameAreaStartX + (MyJumpItems.Count == 0 ? MyGameAreaWidth / 2 : MyRandom.Next((int)MyGameAreaWidth)), MyJumpItemsY + newItem.ContentSize.Height);

                // A plain trampoline is pulled toward the nearest existing trampoline. If the
                // nearest is farther than 1.5 SC, the new one is put exactly 1.75 SC from it along
                // the same line. With SC 32, a gap of 100 exceeds 48 and becomes 56, which keeps
                // trampolines within reach of each other.
                if ((CliffJumpItem)newItem.UserData == CliffJumpItem.Trampoline)
                {
                    foreach (CCSprite aItem in MyJumpItems)
                    {
                        if ((CliffJumpItem)aItem.UserData == CliffJumpItem.Trampoline)
                        {
                            float aDiff = (newItem.Position - aItem.Position).Length;

                            if (aDiff < aClosestDiff)
                            {
                                aClosestPosition = aItem.Position;
                                aClosestDiff = aDiff;
                            }
                        }
                    }

                    if (aClosestDiff != float.MaxValue)
                    {
                        if (aClosestDiff > General.SizeConstant * 1.5f)
                        {
                            newItem.Position = aClosestPosition + (newItem.Position - aClosestPosition) / aClosestDiff * General.SizeConstant * 1.75f;
                        }
                    }
                }

                CCRect aRect = newItem.BoundingBox;
                bool aOverlappingItems = false;

                foreach (CCSprite aSprite in MyJumpItems)
                {
                    if (aRect.IntersectsRect(aSprite.BoundingBox))
                    {
                        aOverlappingItems = true;
                    }
                }

                // On the final try any overlap is accepted, so placement always succeeds.
                if (aReCalculatePosition == 1 && aOverlappingItems) // Last try, accept any position
                {
                    aOverlappingItems = false;
                }

                if (aOverlappingItems)
                {
                    aReCalculatePosition--;
                }

                if (!aOverlappingItems)
                {
                    MyJumpItems.Add(newItem);

                    return true;
                }
            }
            newItem.RemoveFromParentAndCleanup(true);

            return false;
        }

        /// <summary>
        /// Top-center anchor, so Position is the item's top edge. The item is added to the MiniGame
        /// layer invisible and fades in over 0.25 s after the given delay.
        /// </summary>
        CCSprite CreateJumpItem(CCSpriteFrame frame, float delay)
        {
            CCSprite jumpItem = new CCSprite(frame);
            jumpItem.AnchorPoint = new CCPoint(0.5f, 1);
            MyMiniGameLayer.AddChild(jumpItem);
            jumpItem.Opacity = 0;

            CCDelayTime aDelay = new CCDelayTime(delay);
            CCFadeTo aFade = new CCFadeTo(0.25f, 255);
            jumpItem.RunAction(new CCSequence(aDelay, aFade));

            return jumpItem;
        }

        /// <summary>
        /// Per frame, for each local player that can still jump: during the ending, checks landing
        /// on the finish platform; otherwise finds the item under the player and applies its bounce
        /// or effect.
        /// </summary>
        void CheckPlayerJumpState()
        {
            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                if (aPlayerSprite.PlayerManager == PlayerManagers.None && aPlayerSprite.CanContinueCliffJump())
                {
                    CCPoint aPlayerPosition = aPlayerSprite.RealPosition;

                    // A player must first be seen jumping above the platform line. Only then does
                    // dropping to or below it count as landing.
                    if (State >= CliffJumpMiniGameState.EndingGamePlay && 
                        aPlayerSprite.GetCliffJumpState() == CliffJumpState.Jump &&
                        aPlayerPosition.Y > MyGameEndPlatformLine &&
                        !MyCanLandPlayers.Contains(aPlayerSprite))
                    {
                        MyCanLandPlayers.Add(aPlayerSprite);
                    }

                    if (aPlayerSprite.GetCliffJumpState() > CliffJumpState.None)
                    {
                        if (State >= CliffJumpMiniGameState.EndingGamePlay &&
                            aPlayerPosition.Y <= MyGameEndPlatformLine &&
                            MyCanLandPlayers.Contains(aPlayerSprite))
                        {
                            ProcessPlayerFinish(aPlayerSprite);
                        }
                        else
                        {
                            // Scans from the newest item to the oldest and handles at most one
                            // item per player per frame.
                            for (int i = MyJumpItems.Count - 1; i >= 0; i--)
                            {
                                CCSprite aItem = MyJumpItems[i];

                                // Hit area is the lower 3/5 of the sprite, since Position is its
                                // top edge. For an item with its top at 500 and a height of 40,
                                // the area spans Y 460 to 484 across the item's width.
                                CCRect aRect = new CCRect(aItem.PositionX - (aItem.ContentSize.Width / 2), aItem.PositionY - aItem.ContentSize.Height, aItem.ContentSize.Width, aItem.ContentSize.Height * 3 / 5f);

                                if (aRect.ContainsPoint(aPlayerPosition))
                                {
                                    CliffJumpItem aCliffJumpItem = (CliffJumpItem)aItem.UserData;

                                    if (aCliffJumpItem == CliffJumpItem.Trampoline || aCliffJumpItem == CliffJumpItem.OneTimeTrampoline || aCliffJumpItem == CliffJumpItem.HorizontalMovingTrampoline ||
                                        aCliffJumpItem == CliffJumpItem.VerticalMovingTrampoline)
                                    {
                                        // Before Playing, only item 0, the first trampoline,
                                        // bounces players. From Playing on, every trampoline kind
                                        // does.
                                        if (State >= CliffJumpMiniGameState.Playing || 
                                           (State < CliffJumpMiniGameState.Playing && i == 0))
                                        {
                                            // Normal bounces rise 2 SC. The end trampolines tagged
                                            // 199 in PrepareGameEndVariables give 3 SC during
                                            // EndingGamePlay.
                                            float aJumpHeight = State == CliffJumpMiniGameState.EndingGamePlay && aItem.Tag == 199 ? General.SizeConstant * 3 : General.SizeConstant * 2;

                                            aPlayerSprite.CliffJumpPlayer(aJumpHeight);
                                        }
                                    }
                                    else if (aCliffJumpItem != CliffJumpItem.Rock)
                                    {
                                        // A dragon or fire ball under the player ends the scan
                                        // with no effect. A rock gives no bounce but still goes on
                                        // to its interaction.
                                        break;
                                    }

                                    if (ProcessJumpItemInteraction(aItem))
                                    {
                                        i++;
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops the player on the platform line facing right and paused. Only locally controlled
        /// finishes are broadcast. Once every player has finished, the post-game animation starts.
        /// </summary>
        void ProcessPlayerFinish(CNPlayerSprite player)
        {
            player.Rotation = 0;
            player.ShadowSprite.Visible = true;

            player.RealPosition = new CCPoint(player.RealPosition.X, MyGameEndPlatformLine);
            player.SetCliffJumpState(CliffJumpState.None);

            player.SetDirection(ItemDirections.Right);
            player.Paused = true;

            if (!Settings.IsLocalPlay() && player.PlayerManager == PlayerManagers.None)
            {
                MyMultiplayerData.Add(CNMultiPlayer.Data1, player.MultiPlayerNo);

                SendMultiPlayerData(Settings.MultiPlayerStopCliffJump, true);
            }

            MyCompletedPlayerCount++;

            if (MyCompletedPlayerCount == AI.Players.Count)
            {
                RunPostGameAnimation();
            }
        }

        /// <summary>
        /// Plays the item's reaction and returns true if the item was taken out of MyJumpItems
        /// (rock or one-time trampoline), false for the bouncing trampolines.
        /// </summary>
        bool ProcessJumpItemInteraction(CCSprite jumpItem)
        {
            CliffJumpItem aItem = (CliffJumpItem)jumpItem.UserData;
            
            // Local interactions are sent so the other side plays the same reaction. Replayed ones
            // are not sent back.
            if (!Settings.IsLocalPlay() && !MyIsRemoteInteraction)
            {
                MyMultiplayerData.Add(CNMultiPlayer.Data2, jumpItem.Tag);

                SendMultiPlayerData(Settings.MultiPlayerInteractCliffJumpItem, true);
            }

            // Rocks and one-time trampolines leave MyJumpItems at once, so they can't be used
            // again. The sprite is only removed from the scene after its 8-frame crumble
            // animation.
            if (aItem == CliffJumpItem.Rock)
            {
                jumpItem.RunAction(new CCSequence(General.CreateAnimation("CliffJump_RockPlatform_Crumble", 0.1f, 0, 8), new CCRemoveSelf()));

                MyJumpItems.Remove(jumpItem);

                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("DustDrop");
                }

                return true;
            }
            else if (aItem == CliffJumpItem.OneTimeTrampoline)
            {
                jumpItem.RunAction(new CCSequence(General.CreateAnimation("CliffJump_RedTrampoline_Crumble", 0.1f, 0, 8), new CCRemoveSelf()));

                MyJumpItems.Remove(jumpItem);

                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("DustDrop");
                }

                return true;
            }

            // Stops an earlier bounce animation, found by its tag, so a quick second bounce
            // restarts it. The sequence plays frames 0–5, then frame 0 again to reset the look.
            jumpItem.StopActionByTag(int.MaxValue);

            string aAnimation = string.Empty;

            switch (aItem)
            {
                case CliffJumpItem.Trampoline:

                    aAnimation = "CliffJump_Trampoline";

                    break;
                case CliffJumpItem.HorizontalMovingTrampoline:

                    aAnimation = "CliffJump_Trampoline_HorizontalCrystal";

                    break;
                case CliffJumpItem.VerticalMovingTrampoline:

                    aAnimation = "CliffJump_Trampoline_VerticalCrystal";

                    break;
            }

            CCSequence aSequence = new CCSequence(General.CreateAnimation(aAnimation, 0.1f, 0, 5), General.CreateAnimation(aAnimation, 0.1f, 0, 0));
            aSequence.Tag = int.MaxValue;

            jumpItem.RunAction(aSequence);

            return false;
        }

        /// <summary>
        /// Moves the camera up toward the highest player, raises or lowers the water to match, and
        /// adds wall decorations.
        /// </summary>
        void UpdateScreenScrolling(float time)
        {
            CCRect aVisibleRect = MyLevelLayer.GetVisibleScreenRect();

            float aPreviousScrollTopY = MyScrollTopY;

            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                CCPoint aPlayerPosition = aPlayerSprite.RealPosition;

                // If any player is in the bottom quarter of the screen, this frame's raise of
                // MyScrollTopY is undone and the loop ends, so the view won't move faster toward
                // the top while a player lags near the bottom.
                if (aPlayerPosition.Y < aVisibleRect.MinY + General.GameAreaSize.Height / 4)
                {
                    MyScrollTopY = aPreviousScrollTopY;

                    break;
                }

                if (aPlayerPosition.Y > MyScrollTopY)
                {
                    MyScrollTopY = aPlayerPosition.Y;
                }
            }

            // Band one quarter of the screen wide, centered horizontally, spanning 5/16 to 7/16 of
            // the screen height in world coordinates. Only its top edge, MaxY, is used.
            CCRect aMiddleRect = new CCRect(
                -MyLevelLayer.ScrollPosition.X + General.GameAreaSize.Width * 3 / 8,
                -MyLevelLayer.ScrollPosition.Y + General.GameAreaSize.Height * 5 / 16,
                General.GameAreaSize.Width / 4,
                General.GameAreaSize.Height / 8);

            float aMidY = aVisibleRect.MidY;
            float aScrollRatio = 0;

            // Scrolls only when the top player is above the screen middle and the end line is not
            // yet reached. Ratio = |top − band MaxY| / half the distance from band MaxY to the
            // screen top. With the screen at Y 0–320, MaxY is 140 and the divisor is 90, so a
            // player at 230 gives ratio 1, which is 80 units/s. The scroll is clamped at
            // MyGameEndLine.
            if (MyScrollTopY > aMidY && -MyLevelLayer.ScrollPosition.Y < MyGameEndLine)
            {
                aScrollRatio = Math.Abs((MyScrollTopY - aMiddleRect.MaxY) / ((aVisibleRect.MaxY - aMiddleRect.MaxY) / 2));

                float aNewScroll = MyScrollSpeed * aScrollRatio * time;

                if (-MyLevelLayer.ScrollPosition.Y + aNewScroll > MyGameEndLine)
                {
                    MyLevelLayer.ScrollPosition = new CCPoint(MyLevelLayer.ScrollPosition.X, -MyGameEndLine);
                }
                else
                {
                    MyLevelLayer.ScrollPosition -= new CCPoint(0, aNewScroll);
                }
            }

            UpdateRaisingWaterLevel(time, aScrollRatio);

            MyWallItemCounter -= time;

            // Every 0.25–1.25 s a decoration goes on a random wall at the screen top: 90% a branch
            // of one of 3 types and 3 colours, otherwise one of 2 ledges. X is random within the
            // wall width less the item width less 6, moved 12 for a flipped wall.
            if (MyWallItemCounter <= 0)
            {
                //Add wall stuff
                CCSprite aCreateOnWall = MyRandom.Next(100) >= 50 ? MyRightWall : MyLeftWall;
                CCSprite aWallItem = null;

                if (MyRandom.Next(100) < 90)
                {
                    int aType = MyRandom.Next(3);
                    int aColour = MyRandom.Next(3);

                    aWallItem = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Branch_" + aType + "_Colour_" + aColour + ".png"));
                }
                else
                {
                    int aType = MyRandom.Next(2);
                    aWallItem = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Hill_Ledge_" + aType + ".png"));
                }

                aWallItem.FlipX = MyRandom.Next(100) >= 50;
                aWallItem.AnchorPoint = new CCPoint(0, 1);
                aWallItem.Position = new CCPoint(aCreateOnWall.PositionX + MyRandom.Next((int)(aCreateOnWall.ContentSize.Width - aWallItem.ContentSize.Width) - 6) + (aCreateOnWall.FlipX ? 12 : 0), aVisibleRect.MaxY);

                MyWallLayer.AddChild(aWallItem, 1);

                MyWallItemCounter = 0.25f + (float)MyRandom.NextDouble();
            }
        }

        /// <summary>
        /// Scheduled only during the intro, from Part2 to Part4. A fixed ratio of 0.1 gives a rise
        /// of 0.15 × 80 = 12 units/s.
        /// </summary>
        void CallRaisingWaterLevelOnIntro(float time)
        {
            UpdateRaisingWaterLevel(time, 0.1f);
        }

        /// <summary>
        /// Rise rate = ScrollSpeed × (0.25 − scrollRatio). When the camera is still the water
        /// climbs at 20 units/s; at ratio 1 it sinks at 60 units/s. The level is kept between −SC/2
        /// and MyWaterEndLine.
        /// </summary>
        void UpdateRaisingWaterLevel(float time, float scrollRatio)
        {
            float aLastPositionY = MyWaterWaveSprite.PositionY;
            float aRaiseRatio = 0.25f - scrollRatio;

            MyWaterWaveSprite.PositionY += MyScrollSpeed * time * aRaiseRatio;

            if (MyWaterWaveSprite.PositionY < -General.SizeConstant / 2)
            {
                MyWaterWaveSprite.PositionY = -General.SizeConstant / 2;
            }

            if (MyWaterWaveSprite.PositionY > MyWaterEndLine)
            {
                MyWaterWaveSprite.PositionY = MyWaterEndLine;
            }

            MyRaisingWaterSprite.PositionY = MyWaterWaveSprite.PositionY;
            // The body's height in points is the wave Y rounded up, or zero when the water is
            // below the origin, so it fills from the wave line down to y 0.
            MyRaisingWaterSprite.ScaleY = MyRaisingWaterSprite.PositionY > 0 ? (float)Math.Ceiling(MyRaisingWaterSprite.PositionY) : 0;

            if (Settings.PlaySound)
            {
                // The waterfall sound starts when the water crosses above zero and stops when it
                // drops back.
                if (MyRaisingWaterSprite.PositionY <= 0 && aLastPositionY > 0)
                {
                    CCSimpleAudioEngine.SharedEngine.StopEffect(MyRaisingWaterSoundId);
                }
                else if (MyRaisingWaterSprite.PositionY > 0 && aLastPositionY <= 0)
                {
                    MyRaisingWaterSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("WaterFall");
                }
            }

            // Floating items are children of the wave sprite. One is removed when it sits deeper
            // below the wave than the current water height.
            for (int i = 0; i < MyWaterWaveSprite.ChildrenCount; i++)
            {
                CCSprite aChild = ((CCSprite)MyWaterWaveSprite.Children[i]);

                if (-aChild.PositionY > MyRaisingWaterSprite.ScaleY)
                {
                    aChild.RemoveFromParentAndCleanup(true);
                    i--;
                }
            }

            // A floating item appears on about 2% of frames (98 or 99). Next(140) chooses among
            // seven kinds in steps of about 20. The item is placed at a random X just above the
            // water's bottom and drifts steadily in the direction it faces.
            if (MyRaisingWaterSprite.ScaleY > 0 && MyRandom.Next(100) > 97)
            {
                string aName = string.Empty;
                int aItem = MyRandom.Next(140);

                if (aItem <= 20)
                {
                    aName = "CliffJump_FloatingItem_Barrel";
                }
                else if (aItem <= 40)
                {
                    aName = "CliffJump_FloatingItem_Branch0";
                }
                else if (aItem <= 60)
                {
                    aName = "CliffJump_FloatingItem_Branch1";
                }
                else if (aItem <= 80)
                {
                    aName = "CliffJump_FloatingItem_FemaleVillager";
                }
                else if (aItem <= 100)
                {
                    aName = "CliffJump_FloatingItem_MaleVillager";
                }
                else if (aItem <= 120)
                {
                    aName = "CliffJump_FloatingItem_RubberDuck";
                }
                else
                {
                    aName = "CliffJump_FloatingItem_Surfer";
                }

                CCSprite aSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(aName + "_0.png"));
                aSprite.AnchorPoint = new CCPoint(0.5f, 1);
                aSprite.Position = new CCPoint(MyRandom.Next((int)General.GameAreaSize.Width), -MyRaisingWaterSprite.ScaleY + 1);

                MyWaterWaveSprite.AddChild(aSprite);

                CCRepeatForever aRepeatForever = new CCRepeatForever(General.CreateAnimation(aName, 0.15f, 0, 1));
                aSprite.RunAction(aRepeatForever);

                aSprite.FlipX = MyRandom.Next(100) > 50;

                CCRepeatForever aSwayRepeatForever = new CCRepeatForever(new CCMoveBy(0.5f + (float)MyRandom.NextDouble(), new CCPoint(5 * (aSprite.FlipX ? -1 : 1), 0)));

                aSprite.RunAction(aSwayRepeatForever);
            }
        }

        /// <summary>
        /// Water top in the water layer's coordinates, the same value as the wave sprite's Y.
        /// </summary>
        public float GetRaisingWaterLevel()
        {
            return MyRaisingWaterSprite.PositionY;
        }

        /// <summary>
        /// Endless loop of flap sound, 5-frame hover and a fire check. It is also the callback that
        /// resumes hovering after a shot.
        /// </summary>
        void RunDragonHoverAnimation(CCNode sender)
        {
            CNPlaySound aSound = new CNPlaySound("DragonFlap", Settings.PlaySound);
            CCAnimate aAnimate = General.CreateAnimation("CliffJump_HoveringDragon", 0.15f, 0, 4);
            CCCallFuncN aEvaluateDragonFire = new CCCallFuncN(EvaluateDragonFire);

            sender.RunAction(new CCRepeatForever(new CCSequence(aSound, aAnimate, aEvaluateDragonFire)));
        }

        void EvaluateDragonFire(CCNode sender)
        {
            // Fire chance per hover cycle is Next(100) > 75 + 5×ratio; a ratio of 1 gives 81–99,
            // which is 19%. The hover loop is stopped and replaced by the fire sequence, which
            // ends by calling RunDragonHoverAnimation again.
            if (MyRandom.Next(100) > (75 + Settings.DifficultyRatio * 5))
            {
                sender.StopAllActions();

                CNPlaySound aSound = new CNPlaySound("DragonFlap", Settings.PlaySound);

                CCAnimate aAnimateFire = General.CreateAnimation("CliffJump_HoveringDragon_Fire", 0.15f, 0, 2);
                CCCallFuncN aShootDragonFire = new CCCallFuncN(ShootDragonFire);

                CCAnimate aAnimateHover = General.CreateAnimation("CliffJump_HoveringDragon_Fire", 0.15f, 3, 4);
                CCCallFuncN aRunDragonHoverAnimation = new CCCallFuncN(RunDragonHoverAnimation);

                sender.RunAction(new CCSequence(aSound, aAnimateFire, aShootDragonFire, aAnimateHover, aRunDragonHoverAnimation));
            }
        }

        /// <summary>
        /// Shoots a fire ball from 24 units below the dragon toward a randomly chosen player's
        /// position at that moment.
        /// </summary>
        void ShootDragonFire(CCNode sender)
        {
            if (AI.Players.Count == 0)
            {
                return;
            }

            CCSprite aDragon = (CCSprite)sender;

            CNPlayerSprite aPlayerSprite = AI.Players[MyRandom.Next(AI.Players.Count)];

            CCPoint aStart = new CCPoint(aDragon.PositionX, aDragon.PositionY - 24);
            CCPoint aDiff = aPlayerSprite.RealPosition - aStart;

            ItemDirections aDirection = aPlayerSprite.GetDirectionFromRatio(aDiff, false);

            CCSpriteFrame aFireBall = null;
            CCRepeatForever aAnimate = null;

            // Straight directions use fire frame set 0 and diagonals use set 1. The second switch
            // rotates or flips the sprite; Down and DownRight keep its default orientation.
            switch (aDirection)
            {
                case ItemDirections.Up:
                case ItemDirections.Right:
                case ItemDirections.Left:
                case ItemDirections.Down:
                    aFireBall = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HoveringDragon_FireBall_0_0.png");
                    aAnimate = new CCRepeatForever(General.CreateAnimation("HoveringDragon_FireBall_0", 0.075f, 0, 3));

                    break;

                default:

                    aFireBall = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HoveringDragon_FireBall_1_0.png");
                    aAnimate = new CCRepeatForever(General.CreateAnimation("HoveringDragon_FireBall_1", 0.075f, 0, 3));

                    break;
            }

            CCSprite aFireBreath = new CCSprite(aFireBall);
            aFireBreath.AnchorPoint = new CCPoint(0.5f, 0.5f);

            aFireBreath.UserData = CliffJumpItem.DragonFire;

            aFireBreath.Position = aStart;

            switch (aDirection)
            {
                case ItemDirections.Up:

                    aFireBreath.FlipY = true;

                    break;

                case ItemDirections.Right:

                    aFireBreath.Rotation = -90;

                    break;

                case ItemDirections.Left:

                    aFireBreath.Rotation = 90;

                    break;

                case ItemDirections.UpRight:

                    aFireBreath.FlipY = true;

                    break;

                case ItemDirections.UpLeft:

                    aFireBreath.FlipY = true;
                    aFireBreath.FlipX = true;

                    break;

                case ItemDirections.DownLeft:

                    aFireBreath.FlipX = true;

                    break;
            }

            // The ball travels 4 SC along the unit direction in 2 s and is then removed. The fade
            // starts at 1.75 s, so the ball is fully transparent when it disappears.
            CCMoveBy aMoveTo = new CCMoveBy(2, aDiff / aDiff.Length * General.SizeConstant * 4);
            CCCallFuncN aRemoveSelf = new CCCallFuncN(RemoveDragonFire);

            CCFadeTo aFade = new CCFadeTo(0.25f, 0);
            CCDelayTime aDelay = new CCDelayTime(aMoveTo.Duration - aFade.Duration);

            aFireBreath.RunAction(new CCSequence(aMoveTo, aRemoveSelf));
            aFireBreath.RunAction(new CCSequence(aDelay, aFade));
            aFireBreath.RunAction(aAnimate);

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("CliffDragonFire");
            }

            MyMiniGameLayer.AddChild(aFireBreath);
            // Added to MyJumpItems so the cull and collision pass in UpdateJumpItems sees it.
            MyJumpItems.Add(aFireBreath);
        }

        /// <summary>
        /// Removes the fire ball from both the item list and the scene at the end of its flight.
        /// </summary>
        void RemoveDragonFire(CCNode sender)
        {
            MyJumpItems.Remove((CCSprite)sender);
            sender.RemoveFromParentAndCleanup(true);
        }

        void PrepareGameEndVariables()
        {
            MyGameEndLine = -MyLevelLayer.ScrollPosition.Y + General.GameAreaSize.Height * 3 / 2;
            MyWaterEndLine = General.GameAreaSize.Height / 4;
            MyEndLayerTransferPoint = new CCPoint(0, -MyLevelLayer.ScrollPosition.Y + General.GameAreaSize.Height * 2 - MyGameEndPlatformDiff);
            MyGameEndPlatformLine = MyEndLayerTransferPoint.Y + General.GameAreaSize.Height - 10;

            // Shifts every border polygon up by the current scroll and rebuilds its collision
            // data, so the borders line up with the view where the ending takes place.
            for (int i = 0; i < MyLevelLayer.Polygons[PolygonTypes.Border].Count; i++)
            {
                Collision aCollision = MyLevelLayer.Polygons[PolygonTypes.Border][i];

                for (int o = 0; o < aCollision.Points.Count; o++)
                {
                    CCPoint aPoint = aCollision.Points[o];
                    aCollision.Points[o] = aPoint + new CCPoint(0, -MyLevelLayer.ScrollPosition.Y);
                }

                aCollision.UpdateCollisionData();
            }

            // Two end trampolines sit a quarter screen above the end line at 1.5/4 and 2.5/4 of
            // the play width. For a start of 64 and a width of 512 that is X 256 and 384. Tag 199
            // overrides their id and gives the higher bounce in CheckPlayerJumpState.
            for (int i = 0; i < 2; i++)
            {
                CreateNewJumpItem(100, 0, MyGameAreaStartX + MyGameAreaWidth / 4 * (i + 1.5f), MyGameEndLine + General.GameAreaSize.Height / 4);
                MyJumpItems[MyJumpItems.Count - 1].Tag = 199;
            }

            State = CliffJumpMiniGameState.EndingGamePlay;
        }

        /// <summary>
        /// Sets Finished so HasFinished reports true, moves the last scroll point to the current
        /// screen center, and gives it an Exit command that the level then runs.
        /// </summary>
        protected override void GameEnded()
        {
            base.GameEnded();

            State = CliffJumpMiniGameState.Finished;

            MyLevelLayer.CurrentScrollPointIndex = MyLevelLayer.ScrollPoints.Count - 1;
            CNScrollPoint aScrollPoints = MyLevelLayer.ScrollPoints[MyLevelLayer.CurrentScrollPointIndex];
            aScrollPoints.Position = new CCPoint(
                -MyLevelLayer.ScrollPosition.X + General.GameAreaSize.Width / 2, -MyLevelLayer.ScrollPosition.Y + General.GameAreaSize.Height / 2);

            // Uses the Y of the first player not out of the game, or 0 if every player is.
            float aLastPositionY = 0;
            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                if (!aPlayerSprite.IsGameOverForPlayer())
                {
                    aLastPositionY = aPlayerSprite.RealPosition.Y;

                    break;
                }
            }

            // Exit value in the same "XxY" form as JumpLine: two screen widths from the negated
            // scroll-point X, at the chosen player's height.
            aScrollPoints.Commands.Add(new CNCommand("Exit", (-aScrollPoints.Position.X + General.GameAreaSize.Width * 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + 
                                                     (aLastPositionY).ToString(System.Globalization.CultureInfo.InvariantCulture)));

            MyLevelLayer.ProcessScrollPointCommands(aScrollPoints);
        }

        public override bool HasFinished()
        {
            return this.State == CliffJumpMiniGameState.Finished;
        }

        /// <summary>
        /// Plays the hit effect at the given point and angle, removes energy, and makes the player
        /// half transparent for two seconds, during which fire can't hit it again.
        /// </summary>
        void ProcessPlayerHit(CNPlayerSprite player, CCPoint position, float angle)
        {
            player.CreateAttackHitAnimation(position, player.ZOrder, angle);

            // Damage is 35 minus ten times the difficulty ratio, truncated; a ratio of 1 gives 25.
            // Energy is clamped at 0 only when the player has no lives left.
            int aEnergy = player.Energy - (35 - (int)(Settings.DifficultyRatio * 10));

            player.Energy = aEnergy < 0 && player.GetPlayerLifeCount() == 0 ? 0 : aEnergy;
            player.AnimateAttackHitUI();

            if (player.PlayerManager == PlayerManagers.None && Settings.VibrateGamePad)
            {
                player.VibrateGamePad();
            }

            player.Opacity = 128;
            CCDelayTime aDelay = new CCDelayTime(2);
            CCCallFuncND aNoInteraction = new CCCallFuncND(ChangePlayerHitState, player);
            // The two-second timer runs on the ground layer, not on the player, so the player's
            // own StopAllActions calls can't cancel it.
            MyLevelLayer.GroundLayer.RunAction(new CCSequence(aDelay, aNoInteraction));

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
            }
        }

        /// <summary>
        /// Ends the hit grace period by restoring full opacity, so fire can hit the player again.
        /// </summary>
        void ChangePlayerHitState(CCNode sender, object data)
        {
            ((CNPlayerSprite)data).Opacity = 255;
        }

        /// <summary>
        /// Starts the intro chain: rumble sound, shake and music fade, then Part2 after 1 s, Part3
        /// 2 s later and Part4 3 s after that. Each step is queued on the level layer. The gamepad
        /// tutorial hints are cleared after 7 s.
        /// </summary>
        void RunStartAnimation()
        {
            if (Settings.PlaySound)
            {
                MyShakeSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleLow", true);
            }

            CNShake aShake = new CNShake(1, 0.5f);
            MyLevelLayer.RunAction(aShake);

            if (Settings.PlayMusic)
            {
                CNFadeMusic aFade = new CNFadeMusic(0, true, 0.05f);
                MyLevelLayer.RunAction(aFade);
            }

            CCDelayTime aDelayAction = new CCDelayTime(1.0f);
            CCCallFunc aActionMove = new CCCallFunc(RunStartAnimationPart2);

            MyLevelLayer.RunAction(new CCSequence(aDelayAction, aActionMove));

            if (General.VirtualGamePad != null && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
            {
                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbTap2, 2.5f);
                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.RightThumbTap, 3);

                CCDelayTime aDelay = new CCDelayTime(7);
                CCCallFunc aCallFunc = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);

                MyLevelLayer.RunAction(new CCSequence(aDelay, aCallFunc));
            }
        }

        /// <summary>
        /// Turns players to face down and sets draw order by Y so lower players are drawn in front.
        /// About half get a question bubble. If none do, a random player gets an exclamation, so at
        /// least one player reacts whenever there are players.
        /// </summary>
        void RunStartAnimationPart2()
        {
            int aImmediateMove = 0;

            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                aPlayerSprite.SetDirection(ItemDirections.Down);
                MyLevelLayer.PlayAreaLayer.ReorderChild(aPlayerSprite, General.ZOrderStart - (int)aPlayerSprite.RealPosition.Y);

                if (MyRandom.Next(100) > 50)
                {
                    aPlayerSprite.ShowSpeechBubble(BubbleIcons.Question);

                    aImmediateMove++;
                }
            }

            if (aImmediateMove == 0 && AI.Players.Count > 0)
            {
                AI.Players[MyRandom.Next(AI.Players.Count)].ShowSpeechBubble(BubbleIcons.Exclamation);
            }

            CNShake aShake = new CNShake(2, 1);
            MyLevelLayer.RunAction(aShake);

            CCDelayTime aDelayAction = new CCDelayTime(2);
            CCCallFunc aActionMove = new CCCallFunc(RunStartAnimationPart3);

            MyLevelLayer.RunAction(new CCSequence(aDelayAction, aActionMove));

            // Starts the water rising during the intro; Part4 unschedules it.
            MyLevelLayer.Schedule(CallRaisingWaterLevelOnIntro);
        }

        /// <summary>
        /// Each player, after a random delay under 1 s, walks backward 10 units and then idles,
        /// while the level shakes.
        /// </summary>
        void RunStartAnimationPart3()
        {
            foreach (CNPlayerSprite aPlayerSprite in AI.Players)
            {
                aPlayerSprite.StopAllActions();

                CCDelayTime aDelay = new CCDelayTime((float)CCRandom.NextDouble());
                CCCallFuncN aSpeedUp = new CCCallFuncN(AnimatePlayerReverseWalk);
                CNMoveBy aMove = new CNMoveBy(1, new CCPoint(0, 10), MyLevelLayer);
                CCCallFuncN aMoveToIdle = new CCCallFuncN(AnimatePlayerIdle);

                aPlayerSprite.RunAction(new CCSequence(aDelay, aSpeedUp, aMove, aMoveToIdle));
            }

            CNShake aShake = new CNShake(2, 1);
            CNShake aShake2 = new CNShake(1, 0.5f);
            MyLevelLayer.RunAction(new CCSequence(aShake, aShake2));

            CCDelayTime aDelayAction = new CCDelayTime(3);
            CCCallFunc aActionMove = new CCCallFunc(RunStartAnimationPart4);

            MyLevelLayer.RunAction(new CCSequence(aDelayAction, aActionMove));
        }

        /// <summary>
        /// Stops the rumble and the intro water, then queues PreparePlayerPositions through a
        /// zero-delay action so it runs from the action system, not inside this callback.
        /// </summary>
        void RunStartAnimationPart4()
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyShakeSoundId);
            }

            MyLevelLayer.Unschedule(CallRaisingWaterLevelOnIntro);

            CCDelayTime aDelayAction = new CCDelayTime(0);
            CCCallFunc aActionMove = new CCCallFunc(PreparePlayerPositions);

            MyLevelLayer.RunAction(new CCSequence(aDelayAction, aActionMove));
        }

        /// <summary>
        /// Plays the walk animation reversed at quarter speed, so the upward move in Part3 looks
        /// like stepping back.
        /// </summary>
        void AnimatePlayerReverseWalk(CCNode sender)
        {
            CNPlayerSprite aPlayer = (CNPlayerSprite)sender;
            CCSpeed aWalkAnimation = (aPlayer.GetActionListFromDirection(aPlayer.Direction, true)[ItemAnimations.Walk] as CCSpeed).ReverseSpeed();
            aWalkAnimation.Speed = 0.25f;

            aPlayer.RunAction(aWalkAnimation);
        }

        void AnimatePlayerIdle(CCNode sender)
        {
            ((CNPlayerSprite)sender).IdlePlayer(ItemDirections.None);
        }

        /// <summary>
        /// Linear search by Tag. It returns the first match, or null when the item is already gone.
        /// </summary>
        CCSprite GetJumpItemFromId(int itemId)
        {
            CCSprite aItem = null;
            foreach (CCSprite aSprite in MyJumpItems)
            {
                if (aSprite.Tag == itemId)
                {
                    aItem = aSprite;

                    break;
                }
            }

            return aItem;
        }

        /// <summary>
        /// Lets the base class try first. It then handles the four cliff-jump events, and any other
        /// code is returned as NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            MultiPlayerProcessState aResult = base.ProcessMultiPlayerCommand();

            if (aResult == MultiPlayerProcessState.NotProcessed)
            {
                aResult = MultiPlayerProcessState.Processed;

                byte aEventCode = (byte)CNMultiPlayer.LastEventData[CNMultiPlayer.DataAction];

                switch (aEventCode)
                {
                    case Settings.MultiPlayerCreatedCliffJumpItem:

                        int aCliffJumpItem = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.Data7];
                        float aCliffJumpItemX = (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.PositionX];
                        float aCliffJumpItemY = (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.PositionY];
                        float aCliffJumpItemDelay = 0;
                        int aCliffJumpItemTag = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.Data2];

                        // Recreates the host's item at its exact position and tag, with no fade-in
                        // delay.
                        CreateNewJumpItem(aCliffJumpItem, aCliffJumpItemDelay, aCliffJumpItemX, aCliffJumpItemY, aCliffJumpItemTag);

                        break;
                    
                    case Settings.MultiPlayerInteractCliffJumpItem:

                        int aCliffJumpItemInteractTag = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.Data2];
                        CCSprite aItem = GetJumpItemFromId(aCliffJumpItemInteractTag);

                        if (aItem != null)
                        {
                            // The flag stops ProcessJumpItemInteraction from broadcasting this
                            // replayed interaction.
                            MyIsRemoteInteraction = true;
                            ProcessJumpItemInteraction(aItem);
                            MyIsRemoteInteraction = false;
                        }

                        break;

                    case Settings.MultiPlayerStopCliffJump:

                        CNPlayerSprite aFinishedPlayerSprite = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[CNMultiPlayer.Data1]);

                        if (aFinishedPlayerSprite != null)
                        {
                            ProcessPlayerFinish(aFinishedPlayerSprite);
                        }

                        break;

                    case Settings.MultiPlayerPlayerHitByCliffJumpFire:

                        CNPlayerSprite aHitPlayerSprite = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[CNMultiPlayer.Data1]);

                        if (aHitPlayerSprite != null)
                        {
                            CCPoint aPosition = new CCPoint((float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetX], (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetY]);
                            float aAngle = (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetAngle];

                            // Replays the hit, then removes the matching fire ball if it still
                            // exists locally.
                            ProcessPlayerHit(aHitPlayerSprite, aPosition, aAngle);

                            int aCliffJumpDragonFireTag = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.Data2];
                            CCSprite aItem2 = GetJumpItemFromId(aCliffJumpDragonFireTag);

                            if (aItem2 != null)
                            {
                                MyJumpItems.Remove(aItem2);
                                aItem2.RemoveFromParentAndCleanup(true);
                            }
                        }

                        break;

                    default:

                        aResult = MultiPlayerProcessState.NotProcessed;

                        break;
                }
            }

            return aResult;
        }

        /// <summary>
        /// Steers a computer player horizontally toward the nearest bounce item at or above its Y.
        /// It acts only when Next(100) &gt; 50 + 10×ratio, which for a ratio of 1 is 39% of calls;
        /// otherwise MoveRatio keeps its previous value.
        /// </summary>
        public override void UpdatePlayerAI(CNPlayerSprite player)
        {
            float aClosestDiff = float.MaxValue;
            CCSprite aClosestItem = null;

            foreach (CCSprite aItem in MyJumpItems)
            {
                CliffJumpItem aItemType = (CliffJumpItem)aItem.UserData;

                if (aItemType <= CliffJumpItem.VerticalMovingTrampoline && aItem.PositionY >= player.PositionY)
                {
                    float aDiff = CCPoint.Distance(aItem.Position, player.RealPosition);

                    if (aDiff < aClosestDiff)
                    {
                        aClosestDiff = aDiff;
                        aClosestItem = aItem;
                    }
                }
            }

            if (aClosestItem != null && (CCRandom.Next(100) > 50 + Settings.DifficultyRatio * 10))
            {
                // A random dead zone of up to SC/2 on each side makes the player stop near the
                // item's X instead of swinging past it.
                if (aClosestItem.PositionX - General.SizeConstant / 2 * CCRandom.NextDouble() > player.PositionX)
                {
                    player.MoveRatio = new CCPoint(1, 0);
                }
                else if (aClosestItem.PositionX + General.SizeConstant / 2 * CCRandom.NextDouble() < player.PositionX)
                {
                    player.MoveRatio = new CCPoint(-1, 0);
                }
                else
                {
                    player.MoveRatio = CCPoint.Zero;
                }
            }
        }

        /// <summary>
        /// Empties both item lists before the base cleanup.
        /// </summary>
        public override void CleanUp()
        {
            MyPlayerPositions.Clear();
            MyJumpItems.Clear();

            base.CleanUp();
        }
    }
}
