/*
 * Runs a wall-climbing mini game in which players run up two scrolling palace walls and jump
 * between them to avoid obstacles. The constructor reads a jump rectangle from the level commands
 * and finds the two wall sprites. Update then drives a state machine: it walks players to the
 * rectangle's corners, waits for the ready logo, and during play scrolls the level, spawns
 * obstacles, coins and shields, checks collisions and keeps players stacked by run order. A hit
 * costs energy and sends the player to the back of the order, unless a shield absorbs it; obstacle
 * spawns, shield pickups and hits are broadcast to other devices in networked play and replayed in
 * ProcessMultiPlayerCommand. In campaign play the game ends once the timer runs out and every
 * obstacle is gone; EndGameAndLevel then completes the level, and CleanUp empties every list.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    /// <summary>
    /// Objects/MiniGames/WallJumpMiniGame contains the class WallJumpMiniGameAI, which is the main cs file of Wall Jump mini game.
    /// </summary>
    public class WallJumpMiniGameAI : MiniGameAIBase
    {
        /// <summary>
        /// Holds one player's data for the walk-in phase: the corner to reach, the unit step
        /// direction toward it, whether it has arrived, and the facing to idle with on arrival.
        /// </summary>
        protected class PlayerPosition
        {
            public CNPlayerSprite Player;
            public bool InPosition;
            public CCPoint Destination = CCPoint.Zero;
            /// <summary>
            /// Set in PreparePlayerPositions as a normalized vector from the player's start to
            /// Destination, so movement per frame depends only on MoveSpeed and frame time.
            /// </summary>
            public CCPoint Direction = CCPoint.Zero;
            /// <summary>
            /// Passed to IdlePlayer once the player arrives, so left-side corners face left and
            /// right-side corners face right.
            /// </summary>
            public ItemDirections InPositionDirection = ItemDirections.None;
        }

        /// <summary>
        /// Update has no case for AfterInitialization or GetReady, so nothing happens per frame in
        /// those states. GetReady is left only when the delayed ChangeToPlayState call sets
        /// Playing.
        /// </summary>
        public enum WallJumpMiniGameState
        {
            Initializing,
            AfterInitialization,
            PositioningPlayers,
            PreStartAnimation,
            GetReady,
            Playing,
            PostGamePlay,
            Finished
        }

        /// <summary>
        /// Enumeration for wall jump mini game's all obstacles.
        /// </summary>
        public enum WallJumpMiniGameObstacle
        {
            /// <summary>
            /// Has no dedicated collision shape name, so CheckCollisions looks up its shape from
            /// its display frame key without ".png", the same as WallObstacle2.
            /// </summary>
            WallObstacle1,
            /// <summary>
            /// Small red spikes etc.
            /// </summary>
            WallObstacle2,
            /// <summary>
            /// Bridge
            /// </summary>
            WallBridge,
            /// <summary>
            /// Cannon with animation, cannon ball will be fired when its animation finished.
            /// </summary>
            WallCannon,
            /// <summary>
            /// Cannon ball object created by WallCannon.
            /// </summary>
            CannonBall,
            /// <summary>
            /// Samurai that can walking on the wall, climbs down to the player to hit her.
            /// </summary>
            WallSamurai,
            /// <summary>
            /// Player can earn a shield and she can't hit by obstacles until the shield divests from player.
            /// </summary>
            Shield
        }

        #region Properties

        /// <summary>
        /// Starts at Initializing, because the default value of an enum property is its first
        /// member.
        /// </summary>
        WallJumpMiniGameState State
        {
            get;
            set;
        }
        #endregion

        #region Fields

        /// <summary>
        /// PlayerPositions, players will be positioned to corners of Jump Rect at the beginning of game.
        /// </summary>
        protected List<PlayerPosition> MyPlayerPositions = new List<PlayerPosition>();
        /// <summary>
        /// Players' run orders along the walls, hit players are moved to the end.
        /// </summary>
        protected List<CNPlayerSprite> MyPlayerRunOrders = new List<CNPlayerSprite>();
        /// <summary>
        /// Players whose hits by any obstacles will be hold here.
        /// </summary>
        protected List<CNPlayerSprite> MyPlayerChangeOrders = new List<CNPlayerSprite>();
        /// <summary>
        /// Player shields are hold here.
        /// </summary>
        protected List<CCSprite> MyPlayerShields = new List<CCSprite>();
        /// <summary>
        /// Jump Rect section created from level map properties.
        /// </summary>
        private CCRect MyJumpRect = CCRect.Zero;
        /// <summary>
        /// Wall scroll speed.
        /// </summary>
        private float MyScrollSpeed = 100;
        /// <summary>
        /// Players'initial positions Y coordinates are incremented with this value.
        /// </summary>
        private float MyPlayerBaseHeight = General.SizeConstant * 2;
        /// <summary>
        /// Collisions with obstacles are checked by using this collision instance.
        /// </summary>
        private Collision MySourceCollision = new Collision();
        /// <summary>
        /// Collisions with obstacles are checked by using this collision instance.
        /// </summary>
        private Collision MyTargetCollision = new Collision();
        /// <summary>
        /// Left wall beginning X coordinate
        /// </summary>
        private float MyGameAreaLeftX;
        /// <summary>
        /// Right wall beginning X coordinate
        /// </summary>
        private float MyGameAreaRightX;
        /// <summary>
        /// Game timer
        /// </summary>
        private float MyGameTimer;
        /// <summary>
        /// Game timer at beginning
        /// </summary>
        private float MyMaxGameTimer;
        /// <summary>
        /// Game layer
        /// </summary>
        private CNLevelLayer MyGameLayer;
        /// <summary>
        /// Cloud layer
        /// </summary>
        private CNLevelLayer MyCloudLayer;
        /// <summary>
        /// Obstacle spawn timer
        /// </summary>
        private float MyObstacleTimer = 3;
        /// <summary>
        /// Current obstacles
        /// </summary>
        private List<CCSprite> MyObstacles = new List<CCSprite>();
        /// <summary>
        /// Left wall sprite
        /// </summary>
        private CCSprite MyLeftWall;
        /// <summary>
        /// Right wall sprite
        /// </summary>
        private CCSprite MyRightWall;
        #endregion

        /// <summary>
        /// Constructor of Wall Jump mini game AI, JUmp Rect section will be created from level map
        /// </summary>
        /// <param name="levelLayer">Level layer object</param>
        /// <param name="commands">Level commands</param>
        public WallJumpMiniGameAI(CNLevel levelLayer, List<CNCommand> commands)
            : base(levelLayer)
        {
            // Every command is scanned, so a later JumpRect entry replaces an earlier one. With no
            // JumpRect at all, MyJumpRect stays CCRect.Zero and every corner destination falls on
            // the origin.
            foreach (CNCommand command in commands)
            {
                if (command.Name == "JumpRect")
                {
                    // The value holds four numbers joined by 'x' in the order minX, minY, maxX,
                    // maxY, and is turned into origin plus size. For example, "100x200x300x450"
                    // gives origin (100,200) and size 200 by 250. The invariant culture keeps '.'
                    // as the decimal separator whatever the device locale is.
                    string[] minMaxTexts = command.Value.Split('x');
                    MyJumpRect = new CCRect(Convert.ToSingle(minMaxTexts[0], System.Globalization.CultureInfo.InvariantCulture), 
                        Convert.ToSingle(minMaxTexts[1], System.Globalization.CultureInfo.InvariantCulture), 
                        Convert.ToSingle(minMaxTexts[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(minMaxTexts[0], System.Globalization.CultureInfo.InvariantCulture),
                        Convert.ToSingle(minMaxTexts[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(minMaxTexts[1], System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            General.GameType = GameType.WallJump; // For UI handling

            // Every player starts paused with its action reset and stays that way until
            // ChangeToPlayState unpauses them. ChangeUIDependingOnGameType picks up the GameType
            // set just above.
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.ResetPlayerAction();
                player.Paused = true;
                player.ChangeUIDependingOnGameType();
            }

            // Automatic scrolling is turned off because UpdateScreenScrolling moves ScrollPosition
            // itself at MyScrollSpeed.
            MyLevelLayer.PauseScroll = true;
            MyGameLayer = MyLevelLayer.GetLevelLayerWithName("Game");
            MyCloudLayer = MyLevelLayer.GetLevelLayerWithName("Cloud");
            // Both wall tags must be present in TaggedItems. These references are later replaced
            // by the newest wall segments that CreateNewWallSprite stacks above them.
            MyLeftWall = MyLevelLayer.TaggedItems[ItemTags.PalaceWallLeft];
            MyRightWall = MyLevelLayer.TaggedItems[ItemTags.PalaceWallRight];
            // The playable band runs from the left wall's X plus its width to the right wall's X.
            // For example, a left wall at 0 that is 64 wide and a right wall at 416 give a band
            // from 64 to 416, which is 352 wide. Obstacles, coins, chains, bridges and run widths
            // are all measured against these two values.
            MyGameAreaLeftX = MyLeftWall.PositionX + MyLeftWall.ContentSize.Width;
            MyGameAreaRightX = MyRightWall.PositionX;
        }

        /// <summary>
        /// Game main update
        /// </summary>
        /// <param name="time">Elapsed time</param>
        public override void Update(float time)
        {
            switch (State)
            {
                case WallJumpMiniGameState.Initializing:
                    // PreparePlayerPositions switches State to PositioningPlayers, so this branch
                    // runs only on the first frame.
                    PreparePlayerPositions();
                    if (Settings.PlayMusic)
                    {
                        CNFadeMusic fadeMusic = new CNFadeMusic(0f, true, 0.05f);
                        MyLevelLayer.RunAction(fadeMusic);
                    }
                    break;
                case WallJumpMiniGameState.PositioningPlayers:
                    // The count is rebuilt every frame from the InPosition flags, so players that
                    // arrived on earlier frames still count toward the total.
                    int inPositionCount = 0;
                    foreach (PlayerPosition playerPosition in MyPlayerPositions)
                    {
                        if (!playerPosition.InPosition)
                        {
                            // Each player steps along its unit Direction by MoveSpeed times the
                            // frame time, so all players walk at the same speed however far they
                            // have to go.
                            playerPosition.Player.WalkPlayer(time * playerPosition.Direction.X * CNPlayerSprite.MoveSpeed, 
                                time * playerPosition.Direction.Y * CNPlayerSprite.MoveSpeed, 1, true, false, false);

                            // An axis counts as reached once the player has moved past the
                            // destination in its direction of travel, or sits exactly on it. For
                            // example, if Direction.X is positive, the destination X is 100 and
                            // the player is at 101, inRangeX becomes true. The snap below then
                            // removes any overshoot.
                            bool inRangeX = false, inRangeY = false;
                            if (playerPosition.Direction.X > 0
                                && playerPosition.Destination.X < playerPosition.Player.RealPosition.X)
                            {
                                inRangeX = true;
                            }
                            else if (playerPosition.Direction.X < 0
                                && playerPosition.Destination.X > playerPosition.Player.RealPosition.X)
                            {
                                inRangeX = true;
                            }
                            else if (playerPosition.Destination.X == playerPosition.Player.RealPosition.X)
                            {
                                inRangeX = true;
                            }

                            if (playerPosition.Direction.Y > 0
                                && playerPosition.Destination.Y < playerPosition.Player.RealPosition.Y)
                            {
                                inRangeY = true;
                            }
                            else if (playerPosition.Direction.Y < 0
                                && playerPosition.Destination.Y > playerPosition.Player.RealPosition.Y)
                            {
                                inRangeY = true;
                            }
                            else if (playerPosition.Destination.Y == playerPosition.Player.RealPosition.Y)
                            {
                                inRangeY = true;
                            }

                            if (inRangeX && inRangeY)
                            {
                                // Snapping to the exact destination makes every player's start
                                // point the same, whatever frame time caused the overshoot.
                                playerPosition.Player.RealPosition = playerPosition.Destination;
                                playerPosition.InPosition = true;
                                playerPosition.Player.IdlePlayer(playerPosition.InPositionDirection);
                                inPositionCount++;
                            }
                        }
                        else
                        {
                            inPositionCount++;
                        }

                        // This is checked inside the loop, so it can match only on the last entry
                        // once every player counts as arrived. Switching to PreStartAnimation
                        // stops the ready-logo sequence from being scheduled again.
                        if (inPositionCount == AI.Players.Count) // All players are in position, show ready logo
                        {
                            CCDelayTime delayTime = new CCDelayTime(1f);
                            CCCallFunc prepareForStart = new CCCallFunc(ShowReadyLogo);
                            MyLevelLayer.RunAction(new CCSequence(delayTime, prepareForStart));
                            State = WallJumpMiniGameState.PreStartAnimation;
                        }
                    }
                    break;
                case WallJumpMiniGameState.PreStartAnimation:
                    // The delayed ShowReadyLogo call eventually causes MyReadyLogoIsShown to be
                    // reported. Until then this state only waits.
                    if (MyReadyLogoIsShown) // If ready logo is shown remo it and start game
                    {
                        HideReadyLogo();
                        State = WallJumpMiniGameState.GetReady;
                    }
                    break;
                case WallJumpMiniGameState.Playing:
                    // Scrolling runs first, so the player order, spawns and collisions below all
                    // use this frame's visible rectangle.
                    UpdateScreenScrolling(time);
                    UpdatePlayerOrders(time);

                    // Only the device for which IsAIDecider is true spawns obstacles. Other
                    // devices get them through CreateObstacle messages. Spawning stops once the
                    // timer reaches zero.
                    if (Settings.IsAIDecider() && MyGameTimer > 0)
                    {
                        UpdateObstacles(time);
                    }
                    CheckCollisions();

                    // In campaign play, the game ends once the timer is spent and MyObstacles is
                    // empty, meaning every obstacle has scrolled off or been collected. Otherwise
                    // a spent timer is held at 0 in campaign play, so spawning stays off while the
                    // remaining obstacles clear. Outside campaign play it is held at 0.1, so
                    // spawning never stops.
                    MyGameTimer -= time;
                    if (MyGameTimer <= 0 && Settings.IsCampaignPlay() && MyObstacles.Count == 0)
                    {
                        State = WallJumpMiniGameState.PostGamePlay;
                    }
                    else if (MyGameTimer < 0)
                    {
                        MyGameTimer = Settings.IsCampaignPlay() ? 0 : 0.1f; // No time expiry outside campaign play
                    }
                    break;
                case WallJumpMiniGameState.PostGamePlay:
                    // State moves to Finished before the end sequence is scheduled, so the
                    // sequence is queued only once. Scrolling and player movement keep running in
                    // Finished while the delay plays out.
                    State = WallJumpMiniGameState.Finished;
                    if (Settings.PlayMusic)
                    {
                        CNFadeMusic fadeMusic = new CNFadeMusic(0f, true, 1f);
                        CNPlaySound playCompleteSound = new CNPlaySound("MiniGameComplete", Settings.PlayMusic);
                        CCDelayTime delayTime = new CCDelayTime(5f);
                        CCCallFunc showScore = new CCCallFunc(EndGameAndLevel);
                        MyLevelLayer.RunAction(new CCSequence(fadeMusic, playCompleteSound, delayTime, showScore));
                    }
                    else
                    {
                        CCDelayTime delayTime = new CCDelayTime(1.5f);
                        CCCallFunc showScore = new CCCallFunc(EndGameAndLevel);
                        MyLevelLayer.RunAction(new CCSequence(delayTime, showScore));
                    }
                    UpdateScreenScrolling(time);
                    break;
                case WallJumpMiniGameState.Finished:
                    UpdateScreenScrolling(time);
                    // Raising the base height by a quarter of MoveSpeed per second lifts every
                    // running player's target in UpdatePlayerOrders, so they climb up the screen
                    // after play ends.
                    MyPlayerBaseHeight += time * CNPlayerSprite.MoveSpeed / 4; // Players keep going up after the game ends

                    UpdatePlayerOrders(time);
                    break;
            }
        }

        /// <summary>
        /// Preparing player positions to corners of Jump Rect
        /// </summary>
        private void PreparePlayerPositions()
        {
            // Player order decides the corner: the first player goes to the top-left, the second
            // to the top-right, the third to the bottom-left and the fourth to the bottom-right of
            // MyJumpRect.
            int index = 1;
            foreach (CNPlayerSprite player in AI.Players) // Create player positions
            {
                PlayerPosition playerPosition = new PlayerPosition();
                player.SetCliffJumpState(CliffJumpState.None);

                playerPosition.Player = player;
                switch (index)
                {
                    case 1:
                        playerPosition.Destination = new CCPoint(MyJumpRect.MinX, MyJumpRect.MaxY);
                        playerPosition.InPositionDirection = ItemDirections.Left;
                        break;
                    case 2:
                        playerPosition.Destination = new CCPoint(MyJumpRect.MaxX, MyJumpRect.MaxY);
                        playerPosition.InPositionDirection = ItemDirections.Right;
                        break;
                    case 3:
                        playerPosition.Destination = new CCPoint(MyJumpRect.MinX, MyJumpRect.MinY);
                        playerPosition.InPositionDirection = ItemDirections.Left;
                        break;
                    case 4:
                        playerPosition.Destination = new CCPoint(MyJumpRect.MaxX, MyJumpRect.MinY);
                        playerPosition.InPositionDirection = ItemDirections.Right;
                        break;
                }
                // The direction is divided by its length to get a unit vector. For example, a
                // player at (0,0) with its destination at (30,40) gets a direction of (0.6,0.8).
                playerPosition.Direction = playerPosition.Destination - player.RealPosition;
                playerPosition.Direction /= playerPosition.Direction.Length;

                MyPlayerPositions.Add(playerPosition);
                // The initial run order follows AI.Players. Later hits reorder it in
                // CheckCollisions.
                MyPlayerRunOrders.Add(player);

                index++;
            }

            State = WallJumpMiniGameState.PositioningPlayers;
            // When a virtual gamepad is in use, a tap tutorial plays for four seconds while the
            // players walk in.
            if (General.VirtualGamePad != null
                && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
            {
                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbTap2);
                CCDelayTime delayTime = new CCDelayTime(4f);
                CCCallFunc stopTutorialAnimation = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);
                MyLevelLayer.RunAction(new CCSequence(delayTime, stopTutorialAnimation));
            }
        }

        /// <summary>
        /// Initialization of game to be playable
        /// </summary>
        protected override void ReadyToPlay()
        {
            // The base call runs before the timers are set and before the players are given
            // wall-jump start data.
            base.ReadyToPlay();

            // Calculate timers
            MyMaxGameTimer = 90 - (int)(Settings.DifficultyRatio * 10);
            MyGameTimer = MyMaxGameTimer;

            // A 7-unit margin keeps runners off the wall edges. Each player gets the band width
            // minus both margins, plus an X offset to the wall it faces. For example, with a band
            // from 64 to 416, a player at X 200 facing left gets 64 - 200 + 7 = -129.
            float margin = 7;
            foreach (CNPlayerSprite player in MyPlayerRunOrders)
            {
                player.StartWallJumpGame(
                    MyGameAreaRightX - MyGameAreaLeftX - 2 * margin, // Players are ready to run along the walls
                    new CCPoint(player.Direction == ItemDirections.Left ? MyGameAreaLeftX - player.RealPosition.X + margin : MyGameAreaRightX - player.RealPosition.X - margin,
                    General.SizeConstant / 4));
            }
            // Play begins half a second later through ChangeToPlayState. Update does nothing while
            // State is GetReady.
            State = WallJumpMiniGameState.GetReady;
            CCDelayTime delayTime = new CCDelayTime(0.5f);
            CCCallFunc callFunction = new CCCallFunc(ChangeToPlayState);
            MyLevelLayer.RunAction(new CCSequence(delayTime, callFunction));
        }

        /// <summary>
        /// When it called, state switch to play.
        /// </summary>
        private void ChangeToPlayState()
        {
            State = WallJumpMiniGameState.Playing;
            // Unpausing here is what lets the players move for the first time since the
            // constructor paused them.
            ChangePlayerPauseState(false);
        }

        /// <summary>
        /// Change players' pause states
        /// </summary>
        /// <param name="pause">Pause true or false</param>
        private void ChangePlayerPauseState(bool pause)
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.Paused = pause;
                // The action is cleared and the shadow hidden for every player, whichever pause
                // value is passed.
                player.CurrentPlayerAction = PlayerActions.None;
                player.ShadowSprite.Visible = false;
            }
        }

        /// <summary>
        /// Creates wall sprite by using old one
        /// </summary>
        /// <param name="oldWallSprite">Old wall sprite that will be copied</param>
        /// <returns>Created wall sprite</returns>
        private CCSprite CreateNewWallSprite(CCSprite oldWallSprite)
        {
            // The new segment copies the old one's frame, anchor and flip, and sits exactly one
            // sprite height above it, so the segments form a continuous column.
            CCSprite newWallSprite = new CCSprite(oldWallSprite.DisplayFrame);
            newWallSprite.AnchorPoint = oldWallSprite.AnchorPoint;
            newWallSprite.Position = new CCPoint(oldWallSprite.PositionX, oldWallSprite.PositionY + newWallSprite.ContentSize.Height);
            newWallSprite.FlipX = oldWallSprite.FlipX;
            MyGameLayer.AddChild(newWallSprite);

            return newWallSprite;
        }

        /// <summary>
        /// Updates the screen scrolling time, 
        /// players are moved with scrolling at the same time until change their playeractions to fall or death.
        /// </summary>
        /// <param name="time">Elapsed time</param>
        private void UpdateScreenScrolling(float time)
        {
            // The level scrolls by speed times frame time. For example, 100 times 0.016 seconds is
            // 1.6 units. Players that are not falling or dead are lifted by the same amount so
            // they keep pace with the view, while fallen or dead ones drop away.
            float yPosSpeed = MyScrollSpeed * time;
            MyLevelLayer.ScrollPosition -= new CCPoint(0, yPosSpeed);
            foreach (CNPlayerSprite player in AI.Players)
            {
                if (player.CurrentPlayerAction != PlayerActions.Fall
                    && player.CurrentPlayerAction != PlayerActions.Death)
                {
                    player.PositionY += yPosSpeed;
                }
            }

            CCRect visibleRect = MyLevelLayer.GetVisibleScreenRect();
            float visibleMaxY = visibleRect.MaxY;
            // When the newest left segment's Y falls below the top of the view, one new segment is
            // added above each wall. The pair is added together, so both walls grow at the same
            // time.
            if (MyLeftWall.PositionY < visibleRect.MaxY)
            {
                MyLeftWall = CreateNewWallSprite(MyLeftWall);
                MyRightWall = CreateNewWallSprite(MyRightWall);
            }

            // Next(100) > 98 is true only for 99, so a hanging chain appears on about 1 frame in
            // 100. It is placed at the left band edge, just above the view.
            if (MyRandom.Next(100) > 98)
            {
                CCSprite chain = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HangingChain_"
                    + MyRandom.Next(2) + ".png"));
                chain.AnchorPoint = new CCPoint(0, 1);
                chain.Position = new CCPoint(MyGameAreaLeftX, visibleMaxY + chain.ContentSize.Height);
                MyGameLayer.AddChild(chain);
            }

            // A child is removed once its top edge, its Y plus the part of its height above the
            // anchor, drops below the view. For example, a sprite with anchor Y 0, height 32 and Y
            // 10 has its top edge at 42. Removed obstacles also leave MyObstacles. The i-- makes
            // up for the children shifting down after a removal.
            for (int i = 0; i < MyGameLayer.ChildrenCount; i++)
            {
                CCSprite sprite = (CCSprite)MyGameLayer.Children[i];
                if (sprite.PositionY + (1 - sprite.AnchorPoint.Y) * sprite.ContentSize.Height < visibleRect.MinY)
                {
                    if (MyObstacles.Contains(sprite))
                    {
                        MyObstacles.Remove(sprite);
                    }
                    sprite.RemoveFromParentAndCleanup(true);
                    i--;
                }
            }

            // Next(1000) > 997 matches 998 and 999, which is about 0.2% per frame. The cloud is
            // placed at a random X across the game area, just above the screen in the cloud
            // layer's own coordinates, at half opacity.
            if (MyRandom.Next(1000) > 997)
            {
                CCSprite cloud = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Palace_"
                    + (MyRandom.Next(2) == 0 ? "Big" : "Small") + "Cloud.png"));
                cloud.AnchorPoint = new CCPoint(0.5f, 1f);
                cloud.Position = new CCPoint(-MyCloudLayer.PositionX + MyRandom.Next((int)General.GameAreaSize.Width),
                    -MyCloudLayer.PositionY + General.GameAreaSize.Height + cloud.ContentSize.Height);
                cloud.Opacity = 128;
                MyCloudLayer.AddChild(cloud);
            }

            for (int i = 0; i < MyCloudLayer.ChildrenCount; i++)
            {
                CCSprite sprite = (CCSprite)MyCloudLayer.Children[i];
                // The clouds are anchored at their top, so each one is removed once its top edge
                // passes the bottom of the screen in cloud-layer coordinates.
                if (sprite.PositionY < -MyCloudLayer.PositionY)
                {
                    sprite.RemoveFromParentAndCleanup(true);
                    i--;
                }
            }
        }

        /// <summary>
        /// Updates the obstacle spawn
        /// </summary>
        /// <param name="time">Elapsed time</param>
        private void UpdateObstacles(float time)
        {
            CCRect visibleRect = MyLevelLayer.GetVisibleScreenRect();

            MyObstacleTimer -= time;
            if (MyObstacleTimer <= 0)
            {
                bool isLeft = true;
                // Values 50 to 99 pick the right wall, giving an even split between the two walls.
                if (MyRandom.Next(100) >= 50)
                {
                    isLeft = false;
                }

                // A coin is chosen when Next(100) goes above 90 - 3 per extra player - 2 times
                // DifficultyRatio. For example, with two players and a ratio of 0 the threshold is
                // 87, so values 88 to 99 give a coin about 12% of the time. A coin spawn is
                // followed by a short gap of 0.25 to under 1.25 seconds.
                if (MyRandom.Next(100) > 90 - (AI.Players.Count - 1) * 3 - Settings.DifficultyRatio * 2f) // Coin
                {
                    // The coin sits a quarter size unit in from the chosen wall and one size unit
                    // above the view. The last argument is true only in networked play on the
                    // host.
                    MyLevelLayer.CreateCollectibleItem(new CCPoint(isLeft ? MyGameAreaLeftX + General.SizeConstant / 4 
                        : MyGameAreaRightX - General.SizeConstant / 4, visibleRect.MaxY + General.SizeConstant), -1, -1, 0, 10f,
                        !Settings.IsLocalPlay() && CNMultiPlayer.IsHost);
                    MyObstacleTimer = 0.25f + (float)MyRandom.NextDouble();
                }
                else // Normal obstacles and shield
                {
                    // The value is one of 110: 0–15 gives a cannon (16), 16–25 a samurai (10),
                    // 26–75 obstacle 1 (50), 76–100 obstacle 2 (25), 101–105 a bridge (5) and
                    // 106–109 a shield (4).
                    int rand = MyRandom.Next(110);
                    WallJumpMiniGameObstacle newObstacle;
                    if (rand <= 15)
                    {
                        newObstacle = WallJumpMiniGameObstacle.WallCannon;
                    }
                    else if (rand <= 25)
                    {
                        newObstacle = WallJumpMiniGameObstacle.WallSamurai;
                    }
                    else if (rand <= 75)
                    {
                        newObstacle = WallJumpMiniGameObstacle.WallObstacle1;
                    }
                    else if (rand <= 100)
                    {
                        newObstacle = WallJumpMiniGameObstacle.WallObstacle2;
                    }
                    else if (rand <= 105)
                    {
                        newObstacle = WallJumpMiniGameObstacle.WallBridge;
                    }
                    else // Shield
                    {
                        newObstacle = WallJumpMiniGameObstacle.Shield;
                    }
                    CreateObstacle(newObstacle, isLeft, visibleRect.MaxY + General.SizeConstant);

                    // The obstacle type is sent as an int under the XCoordinate key, together with
                    // the side and Y, so the receiver can rebuild the same obstacle with
                    // CreateObstacle. ProcessMultiPlayerCommand reads it back from the same key.
                    if (!Settings.IsLocalPlay())
                    {
                        MyMultiplayerData.Add(MultiPlayerMiniGameData.XCoordinate, (int)newObstacle);
                        MyMultiplayerData.Add(MultiPlayerMiniGameData.IsLeft, isLeft);
                        MyMultiplayerData.Add(MultiPlayerMiniGameData.YCoordinate, visibleRect.MaxY + General.SizeConstant);
                        SendMultiPlayerData(WallJumpMiniGameRaisedEvents.CreateObstacle, true);
                    }

                    // The gap is 0.5 seconds, plus up to 0.25 seconds of random extra, plus the
                    // share of time remaining, plus DifficultyRatio/10. At the start, with a ratio
                    // of 0, this is about 1.5 to 1.75 seconds. Near the end it is about 0.5 to
                    // 0.75 seconds, so spawns speed up as time runs out.
                    MyObstacleTimer = 0.5f + (float)MyRandom.NextDouble() / 4f + MyGameTimer / MyMaxGameTimer + Settings.DifficultyRatio / 10;
                }
            }
        }

        /// <summary>
        /// Create obstacles, game layer items are also added.
        /// </summary>
        /// <param name="obstacleType">Obstacle type</param>
        /// <param name="isLeft">If sprite created on left wall isLeft true, right for right wall</param>
        /// <param name="positionY">Vertical position of sprite.</param>
        private void CreateObstacle(WallJumpMiniGameObstacle obstacleType, bool isLeft, float positionY)
        {
            string spriteFrameName = string.Empty;
            switch (obstacleType)
            {
                case WallJumpMiniGameObstacle.WallCannon:
                    spriteFrameName = "WallCannon_0.png";
                    break;
                case WallJumpMiniGameObstacle.WallSamurai:
                    spriteFrameName = "SmallSamurai_WallRun_Right_0.png";
                    break;
                case WallJumpMiniGameObstacle.WallObstacle1:
                    spriteFrameName = "WallObstacle_0.png";
                    break;
                case WallJumpMiniGameObstacle.WallObstacle2:
                    spriteFrameName = "WallObstacle_1.png";
                    break;
                case WallJumpMiniGameObstacle.WallBridge:
                    // A bridge's obstacle sprite is the walking samurai. The bridge itself is a
                    // separate, non-colliding sprite added below.
                    spriteFrameName = "Samurai_Walk_Right_0.png";
                    break;
                case WallJumpMiniGameObstacle.Shield:
                    spriteFrameName = "ShieldBubble_0.png";
                    break;
            }
            CCSprite obstacle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(spriteFrameName));
            // Anchored at the bottom centre and pushed against the chosen wall's inner edge.
            // Obstacles on the right wall are flipped so they face into the band.
            obstacle.AnchorPoint = new CCPoint(0.5f, 0);
            obstacle.Position = new CCPoint(isLeft ? MyGameAreaLeftX + obstacle.ContentSize.Width / 2
                : MyGameAreaRightX - obstacle.ContentSize.Width / 2, positionY);
            obstacle.FlipX = !isLeft;
            // UserData stores the obstacle type, which CheckCollisions and UpdatePlayerAI cast
            // back. UserObject starts as false and is set to true once a wall samurai has made its
            // attack.
            obstacle.UserData = obstacleType; // To determine in collision check
            obstacle.UserObject = false; // For an extra bool
            obstacle.IsAntialiased = false;
            // The tag is a level-wide increasing id. ShieldCollect messages use it to find the
            // same shield on other devices.
            obstacle.Tag = ++MyLevelLayer.ItemIdCounter;

            MyGameLayer.AddChild(obstacle);
            MyObstacles.Add(obstacle);

            // The bridge starts at the left band edge and is not added to MyObstacles, so only the
            // samurai on it can be hit. The samurai is raised onto the bridge, 6 units below its
            // top.
            if (obstacleType == WallJumpMiniGameObstacle.WallBridge) // There is a broken part in bridge
            {
                CCSprite bridge = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WallBridge_0.png"));
                bridge.AnchorPoint = new CCPoint(0, 0);
                bridge.Position = new CCPoint(MyGameAreaLeftX, positionY);
                MyGameLayer.AddChild(bridge);
                obstacle.PositionY += bridge.ContentSize.Height - 6; // Bridge is above the broken part
            }

            switch (obstacleType)
            {
                case WallJumpMiniGameObstacle.Shield:
                    // The shield plays its display animation, shows a frame, waits one second and
                    // then repeats for as long as it exists.
                    CCRepeatForever animation = new CCRepeatForever(
                        new CCSequence(
                            General.CreateAnimation("ShieldBubble", 0.075f, 0, 3), // Shield item display animation
                            General.CreateAnimation("ShieldBubble", 0.75f, 0),
                            new CCDelayTime(1)));
                    obstacle.RunAction(animation);
                    break;
                case WallJumpMiniGameObstacle.WallCannon:
                    // Wall cannon animation
                    CCDelayTime delayAnimation = new CCDelayTime(1);
                    CCAnimate alertAnimation = General.CreateAnimation("WallCannon", 0.1f, 0, 1);
                    CCCallFuncN shootBall = new CCCallFuncN(ShootCannonBall);
                    CCAnimate readyAnimation = General.CreateAnimation("WallCannon", 0.1f, 2, 11);
                    CCAnimate finishAnimation = General.CreateAnimation("WallCannon", 0.1f, 0);
                    obstacle.RunAction(new CCSequence(delayAnimation, alertAnimation, shootBall, readyAnimation, finishAnimation));
                    break;
                case WallJumpMiniGameObstacle.WallBridge: // Samurai walks across the bridge
                    // The samurai crosses the band minus its own width at 40 units per second,
                    // moving left when flipped. For example, a 352-unit band and a 32-wide sprite
                    // give 320 units over 8 seconds. Its roar plays at a random moment during the
                    // walk.
                    float visibleWidth = MyGameAreaRightX - MyGameAreaLeftX - obstacle.ContentSize.Width;
                    CCRepeatForever repeatAnimation = new CCRepeatForever(General.CreateAnimation("Samurai_Walk_Right", 0.15f, 0, 3));
                    obstacle.RunAction(repeatAnimation);
                    CCMoveBy move = new CCMoveBy(visibleWidth / 40, new CCPoint(visibleWidth * (obstacle.FlipX ? -1 : 1), 0));
                    obstacle.RunAction(move);
                    if (Settings.PlaySound)
                    {
                        CCDelayTime delayTime = new CCDelayTime((float)MyRandom.NextDouble() * move.Duration);
                        CNPlaySound roarSound = new CNPlaySound("MidSamuraiRoar" + (1 + MyRandom.Next(2)), true);
                        obstacle.RunAction(new CCSequence(delayTime, roarSound));
                    }
                    break;
                case WallJumpMiniGameObstacle.WallSamurai:
                    // The samurai is nudged 5 units toward its wall and then starts its endless
                    // run down the wall.
                    obstacle.PositionX += 5 * (obstacle.FlipX ? 1 : -1);
                    RunWallSamuraiRunAction(obstacle);
                    break;
            }
        }

        /// <summary>
        /// Players are checked for collisions with obstacles.
        /// </summary>
        private void CheckCollisions()
        {
            // Every player is tested against every obstacle each frame. The shape key comes from
            // the type, or from the frame key for plain wall obstacles. Only players whose
            // PlayerManager is User get the shape test.
            foreach (CNPlayerSprite player in AI.Players)
            {
                for (int i = 0; i < MyObstacles.Count; i++)
                {
                    CCSprite obstacle = MyObstacles[i];
                    WallJumpMiniGameObstacle obstacleType = (WallJumpMiniGameObstacle)obstacle.UserData;

                    string frameName = string.Empty;
                    switch (obstacleType)
                    {
                        case WallJumpMiniGameObstacle.Shield:
                            frameName = "ShieldBubble";
                            break;
                        case WallJumpMiniGameObstacle.CannonBall:
                            frameName = "CannonBall";
                            break;
                        case WallJumpMiniGameObstacle.WallCannon:
                            frameName = "WallCannon";
                            break;
                        case WallJumpMiniGameObstacle.WallBridge:
                            frameName = "WallBridgeSamurai";
                            break;
                        case WallJumpMiniGameObstacle.WallSamurai:
                            frameName = "WallSamurai";
                            break;
                        default:
                            frameName = obstacle.DisplayFrame.FrameKey.Replace(".png", "");
                            break;
                    }

                    if (player.PlayerManager == PlayerManagers.User
                        && player.CheckShapeCollision(player.Position, obstacle.Position, MySourceCollision, MyTargetCollision,
                            player.FlipX, obstacle.FlipX, player.GetBodyPolygons(), CNShapeCache.SharedShapeCache.ShapeFromKey(frameName)))
                    {
                        // A collected shield is removed from MyObstacles, so i-- keeps the next
                        // obstacle from being skipped. The continue skips the samurai attack check
                        // for this pair.
                        if (obstacleType == WallJumpMiniGameObstacle.Shield) // Collect shields
                        {
                            if (ProcessShieldCollect(player, obstacle))
                            {
                                i--;
                            }
                            continue;
                        }
                        else if (player.Opacity == 255 && player.CurrentPlayerAction != PlayerActions.Death)
                        {
                            if (ProcessPlayerHit(player, (MySourceCollision.Center + MyTargetCollision.Center) / 2))
                            {
                                i--;
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // A wall samurai attacks once. This happens when it has not attacked yet, has
                    // the opposite flip to the player, is above the player by less than three
                    // quarters of a size unit, and is not already showing an attack frame.
                    if (obstacleType == WallJumpMiniGameObstacle.WallSamurai
                        && !(bool)obstacle.UserObject
                        && obstacle.FlipX != player.FlipX
                        && obstacle.PositionY > player.RealPosition.Y
                        && obstacle.PositionY - player.RealPosition.Y < General.SizeConstant * 3 / 4
                        && !obstacle.DisplayFrame.FrameKey.Contains("Attack")) // Wall samurai jumps to player when it's near
                    {
                        obstacle.StopAllActions();
                        CCAnimate attackAnimation = General.CreateAnimation("SmallSamurai_WallRun_Attack_Right", 0.075f, 0, 2);
                        obstacle.RunAction(attackAnimation);
                        // The samurai lunges down one size unit over half a second, then
                        // RunWallSamuraiRunAction restarts its run. Setting UserObject to true
                        // stops it from attacking again.
                        CNEaseSineOut easeMove = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(0, -General.SizeConstant)));
                        CCCallFuncN runAnimation = new CCCallFuncN(RunWallSamuraiRunAction);
                        obstacle.RunAction(new CCSequence(easeMove, runAnimation));
                        obstacle.UserObject = true;
                        if (Settings.PlaySound)
                        {
                            CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwing1");
                        }
                    }
                }
            }

            // Each active shield follows its owner, sitting 6 units higher while the owner is in
            // the jump state.
            foreach (CCSprite shieldSprite in MyPlayerShields)
            {
                CNPlayerSprite player = (CNPlayerSprite)shieldSprite.UserObject;
                shieldSprite.Position = player.Position;
                if (player.GetWallJumpState() == WallJumpState.Jump)
                {
                    shieldSprite.Position += new CCPoint(0, 6);
                }
            }
            // Players hit this frame move to the end of the run order, which gives them a lower
            // target height in UpdatePlayerOrders. A player hit twice in one frame still ends up
            // listed once, at the end.
            foreach (CNPlayerSprite player in MyPlayerChangeOrders)
            {
                MyPlayerRunOrders.Remove(player);
                MyPlayerRunOrders.Add(player);
            }
            MyPlayerChangeOrders.Clear();
        }

        /// <summary>
        /// Processes the shield collect
        /// </summary>
        /// <param name="player">Player that touching to shield</param>
        /// <param name="shield">Collected shield sprite</param>
        private bool ProcessShieldCollect(CNPlayerSprite player, CCSprite shield)
        {
            // The shield is collected if the player has none, or whenever the player is not
            // User-managed. This way a pickup reported by another device is always applied.
            // Returning true tells the caller the shield has left MyObstacles.
            if (!CheckPlayerHasShield(player)
                || player.PlayerManager != PlayerManagers.User) // Eliminate false local player behaviour
            {
                shield.UserObject = player;
                // The shield is moved to the play area layer without cleanup, so its loop keeps
                // running. After 6.5 seconds it blinks 8 times over one second and then removes
                // itself through RemoveShield.
                shield.RemoveFromParentAndCleanup(false);
                MyLevelLayer.PlayAreaLayer.AddChild(shield, General.ZOrderStart);
                MyPlayerShields.Add(shield);
                CCDelayTime delay = new CCDelayTime(6.5f);
                CCBlink blinkForDisplayTimeEnd = new CCBlink(1, 8);
                CCCallFuncN remove = new CCCallFuncN(RemoveShield);
                shield.RunAction(new CCSequence(delay, blinkForDisplayTimeEnd, remove));
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("ItemCollect");
                }
                MyObstacles.Remove(shield);

                // Only the collecting device broadcasts the pickup. Receivers find the shield by
                // its Tag.
                if (!Settings.IsLocalPlay() && player.PlayerManager == PlayerManagers.User) // Send own collect data
                {
                    MyMultiplayerData.Add(MultiPlayerMiniGameData.PlayerNo, player.MultiPlayerNo);
                    MyMultiplayerData.Add(MultiPlayerMiniGameData.TagNo, shield.Tag);
                    SendMultiPlayerData(WallJumpMiniGameRaisedEvents.ShieldCollect, false); // Shield shouldn't disappear
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Processes the player hit
        /// </summary>
        /// <param name="player">Hit player object</param>
        /// <param name="hitPoint">Hit point</param>
        /// <returns>If not shield protected return false, else true</returns>
        private bool ProcessPlayerHit(CNPlayerSprite player, CCPoint hitPoint)
        {
            // The hit is broadcast before the shield check, so other devices replay the same hit,
            // including a shield absorbing it.
            if (!Settings.IsLocalPlay() && player.PlayerManager == PlayerManagers.User)
            {
                MyMultiplayerData.Add(MultiPlayerMiniGameData.PlayerNo, player.MultiPlayerNo);
                MyMultiplayerData.Add(MultiPlayerMiniGameData.XPosition, hitPoint.X);
                MyMultiplayerData.Add(MultiPlayerMiniGameData.YPosition, hitPoint.Y);
                SendMultiPlayerData(WallJumpMiniGameRaisedEvents.PlayerHit, true);
            }

            // The hit effect plays whether or not a shield absorbs the hit.
            player.CreateAttackHitAnimation(hitPoint, player.ZOrder, 0, 1, true);
            if (CheckPlayerHasShield(player)) // Players are not damaged with obstacle if a shield protect
            {
                // A shield takes the whole hit. RemoveShield starts the same two-second grace
                // period as real damage, and returning true signals no damage.
                RemoveShield(GetPlayerShield(player));
                return true;
            }

            // Damage falls as difficulty rises in whole steps. For example, a DifficultyRatio of
            // 0.5 gives 35 - 5 = 30 energy.
            player.Energy -= 35 - (int)(Settings.DifficultyRatio * 10);
            player.AnimateAttackHitUI();
            if (Settings.VibrateGamePad
                && player.PlayerManager == PlayerManagers.User)
            {
                player.VibrateGamePad(0.5f, 0.5f, 0.25f);
            }
            // The lowered opacity is the grace marker that CheckCollisions checks.
            // ChangePlayerHitState restores it after two seconds through an action on the ground
            // layer.
            player.Opacity = 128; // Players become transperent for immortal state
            CCDelayTime delayTime = new CCDelayTime(2f);
            CCCallFuncND callFunction = new CCCallFuncND(ChangePlayerHitState, player);
            MyLevelLayer.GroundLayer.RunAction(new CCSequence(delayTime, callFunction));
            MyPlayerChangeOrders.Add(player);
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
            }

            // Energy reaching zero kills the player only outside campaign play. Death stops every
            // action, plays the fall animation and then shows the game-over text.
            // UpdateScreenScrolling no longer lifts a dead player.
            if (!Settings.IsCampaignPlay()
                && player.Energy <= 0) // If energy ends outside campaign play, player died
            {
                player.CurrentPlayerAction = PlayerActions.Death;
                player.StopAllActions();
                player.Energy = 0;
                CCAnimate fallAnimation = (CCAnimate)player.GetActionListFromDirection(player.Direction)[ItemAnimations.Fall];
                CCCallFunc callGameOver = new CCCallFunc(player.ShowGameOverText);
                player.RunAction(new CCSequence(fallAnimation, callGameOver));
            }
            return false;
        }

        /// <summary>
        /// Hit player with obstacle scheduler method
        /// </summary>
        /// <param name="sender">Method sender object</param>
        /// <param name="data">Player object that will be changed</param>
        private void ChangePlayerHitState(CCNode sender, object data) // World scheduler method
        {
            // The player is passed as the action's data argument and returned to full opacity,
            // which ends its grace period.
            CNPlayerSprite player = (CNPlayerSprite)data;
            player.Opacity = 255;
        }

        /// <summary>
        /// Updates the player orders
        /// </summary>
        /// <param name="time">Elapsed time</param>
        private void UpdatePlayerOrders(float time)
        {
            CCRect visibleRect = MyLevelLayer.GetVisibleScreenRect();

            // Each running player heads for the visible bottom plus the base height, minus half a
            // size unit per place in the run order. For example, with a size unit of 32 and a base
            // of 64, place 0 aims 64 above the bottom and place 2 aims 32 above it. Players move
            // at MoveSpeed and are clamped so they never overshoot.
            for (int i = 0; i < MyPlayerRunOrders.Count; i++)
            {
                CNPlayerSprite player = MyPlayerRunOrders[i];
                if (player.GetWallJumpState() == WallJumpState.Run)
                {
                    float targetY = visibleRect.MinY + MyPlayerBaseHeight - General.SizeConstant * i / 2;
                    if (player.PositionY > targetY)
                    {
                        player.PositionY -= time * CNPlayerSprite.MoveSpeed; // Order falling
                        if (player.PositionY < targetY)
                        {
                            player.PositionY = targetY;
                        }
                    }
                    else if (player.PositionY < targetY)
                    {
                        player.PositionY += time * CNPlayerSprite.MoveSpeed;
                        if (player.PositionY > targetY)
                        {
                            player.PositionY = targetY;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks player has shields.
        /// </summary>
        /// <param name="player">Player object</param>
        /// <returns>If player has a shield return true</returns>
        private bool CheckPlayerHasShield(CNPlayerSprite player)
        {
            bool hasShield = false;
            // Shields are matched to owners by the reference stored in UserObject. A player can
            // appear only once here, because ProcessShieldCollect skips User players who already
            // hold one.
            foreach (CCSprite shield in MyPlayerShields)
            {
                if (shield.UserObject == player)
                {
                    hasShield = true;
                    break;
                }
            }

            return hasShield;
        }

        /// <summary>
        /// Gets the player shield.
        /// </summary>
        /// <param name="player">Player object</param>
        /// <returns>Player's shield object, if not found returns null</returns>
        private CCSprite GetPlayerShield(CNPlayerSprite player)
        {
            foreach (CCSprite shield in MyPlayerShields)
            {
                if (shield.UserObject == player)
                {
                    return shield;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the shield scheduler method
        /// </summary>
        /// <param name="sender">Method sender object</param>
        private void RemoveShield(CCNode sender)
        {
            // Reached either from the shield's own timed sequence or from ProcessPlayerHit.
            // StopAllActions prevents the timed removal from firing again for a shield removed
            // early.
            CCSprite shield = (CCSprite)sender;
            CNPlayerSprite player = (CNPlayerSprite)shield.UserObject;
            MyPlayerShields.Remove(shield);
            shield.StopAllActions();
            shield.UserObject = null;
            shield.RemoveFromParentAndCleanup(true);
            player.Opacity = 128; // The player become passive state for 2 seconds
            CCDelayTime delayTime = new CCDelayTime(2f);
            CCCallFuncND callFunction = new CCCallFuncND(ChangePlayerHitState, player);
            MyLevelLayer.GroundLayer.RunAction(new CCSequence(delayTime, callFunction));
        }

        /// <summary>
        /// Creates cannon ball
        /// </summary>
        /// <param name="sender">Method sender object</param>
        private void ShootCannonBall(CCNode sender)
        {
            CCSprite cannon = (CCSprite)sender;
            CCSprite cannonBall = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("CannonBall_0.png"));
            cannonBall.AnchorPoint = new CCPoint(0.5f, 0);
            // The ball starts 8 units along X from the cannon (minus when the cannon is unflipped,
            // plus when flipped) and 32 units up. Over 2 seconds it arcs one full band width
            // toward the other wall, dropping one size unit with an arc height of two size units.
            cannonBall.Position = new CCPoint(cannon.PositionX - (cannon.FlipX ? -1 : 1) * 8, cannon.PositionY + 32);
            cannonBall.UserData = WallJumpMiniGameObstacle.CannonBall;
            MyGameLayer.AddChild(cannonBall);
            // Adding the ball to MyObstacles makes it collide with players. UpdateScreenScrolling
            // removes it once it leaves the bottom of the view.
            MyObstacles.Add(cannonBall);
            CCJumpBy jump = new CCJumpBy(2, new CCPoint((MyGameAreaRightX - MyGameAreaLeftX) * (cannon.FlipX ? -1 : 1), -General.SizeConstant), General.SizeConstant * 2, 1);
            cannonBall.RunAction(jump);
            CCRepeatForever animation = new CCRepeatForever(General.CreateAnimation("CannonBall", 0.075f, 0, 1));
            cannonBall.RunAction(animation);
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("CannonShot");
            }
        }

        private void RunWallSamuraiRunAction(CCNode sender)
        {
            // Clearing the samurai's actions first keeps the lunge or the old run from running
            // alongside the new one. The samurai then loops its run frames and slides down one
            // size unit per second forever.
            sender.StopAllActions();
            CCRepeatForever animation = new CCRepeatForever(General.CreateAnimation("SmallSamurai_WallRun_Right", 0.075f, 0, 3));
            sender.RunAction(animation);
            CCRepeatForever fallAnimation = new CCRepeatForever(new CCMoveBy(1, new CCPoint(0, -General.SizeConstant)));
            sender.RunAction(fallAnimation);
        }

        /// <summary>
        /// End game and level
        /// </summary>
        private void EndGameAndLevel()
        {
            CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.MiniGameUnlocked7]);
            // A stored WallJump high score below zero is raised to zero and saved.
            if (Settings.HighScores[GameType.WallJump] < 0)
            {
                Settings.HighScores[GameType.WallJump] = 0;
                Settings.SaveSettings();
            }
            MyLevelLayer.CurrentScrollPointState = ScrollPointState.Paused; // the section ends here, as at its last scroll point: the next section's scroll points start over
            MyLevelLayer.RaiseLevelEvent(LevelEventsMethods.LevelCompleted);
        }

        /// <summary>
        /// Processes received multiplayer command use this method only opponent's sides.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            // The base handles shared commands first. Only commands it leaves as NotProcessed are
            // read as wall-jump events.
            MultiPlayerProcessState processState = base.ProcessMultiPlayerCommand();
            if (processState == MultiPlayerProcessState.NotProcessed)
            {
                processState = MultiPlayerProcessState.Processed;
                byte command = (byte)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.Command];
                switch (command)
                {
                    case WallJumpMiniGameRaisedEvents.CreateObstacle:
                        // The obstacle type is read from the XCoordinate key, matching how
                        // UpdateObstacles sends it.
                        WallJumpMiniGameObstacle obstacle = (WallJumpMiniGameObstacle)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.XCoordinate];
                        bool isLeft = (bool)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.IsLeft];
                        float yCoordinate = (float)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.YCoordinate];
                        CreateObstacle(obstacle, isLeft, yCoordinate);
                        break;
                    case WallJumpMiniGameRaisedEvents.ShieldCollect:
                        CNPlayerSprite playerC = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.PlayerNo]);
                        // Messages for an unknown player number are ignored, as are messages for a
                        // shield that is no longer in MyObstacles.
                        if (playerC == null) break;
                        int shieldNo = (int)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.TagNo];
                        CCSprite shieldSprite = null;
                        foreach (CCSprite shield in MyObstacles) // Search shield item in collision items
                        {
                            if (shield.Tag == shieldNo)
                            {
                                shieldSprite = shield;
                                break;
                            }
                        }
                        if (shieldSprite == null) break;
                        ProcessShieldCollect(playerC, shieldSprite);
                        break;
                    case WallJumpMiniGameRaisedEvents.PlayerHit:
                        CNPlayerSprite playerH = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.PlayerNo]);
                        if (playerH == null) break;
                        float posX = (float)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.XPosition];
                        float posY = (float)CNMultiPlayer.LastEventData[MultiPlayerMiniGameData.YPosition];
                        // The hit is replayed for a player who is not User-managed, so
                        // ProcessPlayerHit does not broadcast it again.
                        ProcessPlayerHit(playerH, new CCPoint(posX, posY));
                        break;
                    default:
                        processState = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }

            return processState;
        }

        public override void UpdatePlayerAI(CNPlayerSprite player)
        {
            // A computer player considers jumping only while running, and only when Next(100) goes
            // above 70 + 15 times DifficultyRatio. For example, a ratio of 0 gives about a 29%
            // chance per call, and a ratio of 1 gives about 14%.
            if (player.GetWallJumpState() == WallJumpState.Run
                && CCRandom.Next(100) > (70 + Settings.DifficultyRatio * 15))
            {
                foreach (CCSprite obstacle in MyObstacles) // Search for obstacles, when a dangerous one is near jump
                {
                    if (obstacle.FlipX != player.FlipX) // Obstacle should be side where player facing
                    {
                        WallJumpMiniGameObstacle obstacleType = (WallJumpMiniGameObstacle)obstacle.UserData;
                        if (obstacleType == WallJumpMiniGameObstacle.WallObstacle1
                            || obstacleType == WallJumpMiniGameObstacle.WallObstacle2
                            || obstacleType == WallJumpMiniGameObstacle.WallCannon
                            || obstacleType == WallJumpMiniGameObstacle.CannonBall) // Jump if there is obstacle for players
                        {
                            // The player jumps when a cannon, cannon ball or plain wall obstacle
                            // on the side it faces is vertically within two size units plus a
                            // random fraction of one more.
                            if (Math.Abs(obstacle.PositionY - player.PositionY) < General.SizeConstant * 2 + CCRandom.NextDouble() * General.SizeConstant) // Jump height + random
                            {
                                player.WallJump();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is called when game states to finished. 
        /// All mini game lists are cleared.
        /// </summary>
        public override void CleanUp()
        {
            // GameType goes back to Main only after campaign play. Either way, every player's UI
            // is refreshed for the current type.
            if (Settings.IsCampaignPlay())
            {
                General.GameType = GameType.Main;
            }
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.ChangeUIDependingOnGameType();
            }

            // Only the tracking lists are emptied here. The sprites they referenced stay in their
            // layers.
            MyPlayerPositions.Clear();
            MyPlayerRunOrders.Clear();
            MyObstacles.Clear();
            MyPlayerChangeOrders.Clear();
            MyPlayerShields.Clear();

            base.CleanUp();
        }
    }
}
