/*
 * Runs a side-scrolling dragon-flight mini game in which each player walks to a dragon, mounts it,
 * and flies through pairs of obstacle blocks until enough waves have passed, after which the
 * screen stops, riders jump off and the riderless dragons fly away. Update drives a state machine
 * (positioning, pre-start, playing, ending), and ScrollScreenAndItems scrolls the level and keeps
 * the dragons in screen slots every frame once any dragon is airborne. The ordered list of flying
 * dragons is shared by scrolling, collision, AI and ending code; its order decides each dragon's
 * horizontal slot and the order in which riders jump off. The AI decider spawns obstacle waves
 * and, in networked play, the host sends block, hit and finish events to peers, which replay them
 * through ProcessMultiPlayerCommand.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework.Media;

namespace SyteVik
{
    public class FlappyDragonMiniGameAI : MiniGameAIBase
    {
        /// <summary>
        /// States run roughly in declared order, except that Initializing moves to
        /// PositioningPlayers before PreStartAnimation; GetReady has no case in Update and is left
        /// only when ReadyToPlay sets Playing.
        /// </summary>
        public enum FlappyDragonMiniGameState
        {
            Initializing,
            PreStartAnimation,
            PositioningPlayers,
            GetReady,
            Playing,
            EndingPlay,
            PostGamePlay,
            Finished
        }

        /// <summary>
        /// Per-player walk-in data. Direction is a unit vector toward Destination, and InPosition
        /// latches once the player has reached or passed it on both axes.
        /// </summary>
        protected class PlayerPosition
        {
            public CNPlayerSprite Player;
            public CCSprite Dragon;
            public CCPoint Destination = CCPoint.Zero;
            public CCPoint Direction = CCPoint.Zero;
            public bool InPosition;
        }

        /// <summary>
        /// Aliases of the shared multiplayer keys, declared const so they can serve as case labels
        /// in ProcessMultiPlayerCommand.
        /// </summary>
        private const byte CommandDataKey = MultiPlayerDataKeys.EventType;
        private const byte FlappyDragonHitCommand = CNMultiPlayerData.FlappyDragonHit;
        private const byte FlappyDragonCreateBlockCommand = CNMultiPlayerData.FlappyDragonBlock;
        private const byte FlappyDragonAttackFinishedCommand = CNMultiPlayerData.FlappyDragonCompleted;

        /// <summary>
        /// Filled once by PreparePlayerPositions, one entry per player in AI.Players order.
        /// </summary>
        protected List<PlayerPosition> MyPlayerPositions = new List<PlayerPosition>();
        /// <summary>
        /// Airborne dragons in slot order: index i is held at SizeConstant * 1.5 * i behind the
        /// screen centre, and index 0 is the first to jump off at the end.
        /// </summary>
        protected List<CNPlayerSprite> MyDragonFlyOrder = new List<CNPlayerSprite>();
        /// <summary>
        /// Scratch list of dragons hit this frame, so the fly order can be rearranged after the
        /// foreach over it has finished.
        /// </summary>
        protected List<CNPlayerSprite> MyHitDragons = new List<CNPlayerSprite>();
        /// <summary>
        /// Live obstacle sprites in creation order, added as upper/lower pairs; removed once they
        /// scroll past the left screen edge.
        /// </summary>
        private List<CCSprite> MyBlocks = new List<CCSprite>();
        private bool MyShouldPositionDragons;
        /// <summary>
        /// World units per second; used for level scrolling, dragon drift and the ending fly-away
        /// speed.
        /// </summary>
        private float MyScrollSpeed = 80.0f;
        
        /// <summary>
        /// Reused scratch objects filled by each shape collision test; their centres give the hit
        /// position.
        /// </summary>
        private Collision MySourceCollision = new Collision();
        private Collision MyTargetCollision = new Collision();
        
        /// <summary>
        /// Waves created so far and the wave count that ends play; MyNextAttackTimeCounter is
        /// seconds until the next wave.
        /// </summary>
        private int MyAttackNo;
        private int MyAttackEndNo;
        private float MyNextAttackTimeCounter;
        
        /// <summary>
        /// Vertical centre of the current gap; it carries over between waves, so each gap moves
        /// from the previous one rather than being chosen afresh.
        /// </summary>
        private float MyGapCenterY;

        /// <summary>
        /// Stays zero until RunPlayEndingAnimation sets it, so a non-zero X doubles as the sign
        /// that the ending has begun and the scroll must be clamped.
        /// </summary>
        private CCPoint MyPlayEndPosition = CCPoint.Zero;
        private CCPoint MyGameEndPosition = CCPoint.Zero;
        private CCRect MyPlayEndJumpRect = CCRect.Zero;

        private CNParallaxScroller MyBackgroundScroller;
        private CNLevelLayer MyGroundEndLayer;
        private CNLevelLayer MyPlayEndLayer;

        private FlappyDragonMiniGameState State { get; set; }
        
        /// <summary>
        /// Reads level commands, moves the tagged background items into a parallax scroller, and
        /// pauses players and level scrolling so that this class drives movement itself.
        /// </summary>
        public FlappyDragonMiniGameAI(CNLevel levelLayer, List<CNCommand> commands)
            : base(levelLayer)
        {
            foreach (var command in commands)
            {
                switch (command.Name)
                {
                    case "GameEnd":
                        {
                            // GameEnd is given as "XxY" and parsed with the invariant culture so
                            // the decimal separator does not depend on the device locale; the
                            // result is shifted by half the game area.
                            var pos = command.Value.Split('x');
                            MyGameEndPosition = new CCPoint(Convert.ToSingle(pos[0], System.Globalization.CultureInfo.InvariantCulture),
                                                            Convert.ToSingle(pos[1], System.Globalization.CultureInfo.InvariantCulture));
                            MyGameEndPosition -= General.GameAreaSize / 2;
                        }
                        break;
                    case "PlayEndJumpArea":
                        {
                            // PlayEndJumpArea is "XxYxWxH"; it is shifted horizontally again when
                            // the ending starts.
                            var data = command.Value.Split('x');
                            MyPlayEndJumpRect = new CCRect(Convert.ToSingle(data[0], System.Globalization.CultureInfo.InvariantCulture),
                                                           Convert.ToSingle(data[1], System.Globalization.CultureInfo.InvariantCulture),
                                                           Convert.ToSingle(data[2], System.Globalization.CultureInfo.InvariantCulture),
                                                           Convert.ToSingle(data[3], System.Globalization.CultureInfo.InvariantCulture));
                        }
                        break;
                }
            }

            General.GameType = GameType.FlappyDragon;

            CNShapeCache.SharedShapeCache.AddShapesFromFile("Content/Collision/FlappyDragonBody.xml");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("DragonFlap");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("HorseBreath");

            var backgroundLayer = MyLevelLayer.GetLevelLayerWithName("Hill");
            MyBackgroundScroller = new CNParallaxScroller(backgroundLayer, -General.ScreenSize.Width / 2, 120, 4);

            var rocksBackgroundItem = MyLevelLayer.TaggedItems[ItemTags.VillageBackgroundRocks];
            var bushBackgroundItem = MyLevelLayer.TaggedItems[ItemTags.VillageBackgroundBushes];
            var backCloudBackgroundItem = MyLevelLayer.TaggedItems[ItemTags.VillageBackgroundBackClouds];
            var foreCloudBackgroundItem = MyLevelLayer.TaggedItems[ItemTags.VillageBackgroundForeClouds];

            // Each tagged item's frame and height are copied into a scroller row; the items
            // themselves are then dropped from the tag table and the scene so only the scroller's
            // copies are drawn.
            MyBackgroundScroller.AddParallaxRow(backCloudBackgroundItem.DisplayFrame.FrameKey, (int)backCloudBackgroundItem.PositionY, 0.05f, 1.0f, 2147483643, 128);
            MyBackgroundScroller.AddParallaxRow(rocksBackgroundItem.DisplayFrame.FrameKey, (int)rocksBackgroundItem.PositionY, 0.1f, 1.0f, 2147483644, 255);
            MyBackgroundScroller.AddParallaxRow(foreCloudBackgroundItem.DisplayFrame.FrameKey, (int)foreCloudBackgroundItem.PositionY, 0.15f, 1.0f, 2147483645, 128);
            MyBackgroundScroller.AddParallaxRow(bushBackgroundItem.DisplayFrame.FrameKey, (int)bushBackgroundItem.PositionY, 0.5f, 1.0f, 2147483646, 255);

            MyLevelLayer.TaggedItems.Remove(ItemTags.VillageBackgroundRocks);
            MyLevelLayer.TaggedItems.Remove(ItemTags.VillageBackgroundBushes);
            MyLevelLayer.TaggedItems.Remove(ItemTags.VillageBackgroundBackClouds);
            MyLevelLayer.TaggedItems.Remove(ItemTags.VillageBackgroundForeClouds);
            rocksBackgroundItem.RemoveFromParentAndCleanup(true);
            bushBackgroundItem.RemoveFromParentAndCleanup(true);
            backCloudBackgroundItem.RemoveFromParentAndCleanup(true);
            foreCloudBackgroundItem.RemoveFromParentAndCleanup(true);
            rocksBackgroundItem = bushBackgroundItem = backCloudBackgroundItem = foreCloudBackgroundItem = null;

            MyGroundEndLayer = MyLevelLayer.GetLevelLayerWithName("Ground_End");
            MyPlayEndLayer = MyLevelLayer.GetLevelLayerWithName("Play_End");

            // Players stay paused until ReadyToPlay releases them, so input cannot move them
            // during the walk-in and take-off.
            foreach (var player in AI.Players)
            {
                player.ResetPlayerAction();
                player.Paused = true;
                player.ChangeUIDependingOnGameType();
            }

            // The level's own scrolling stays off for the whole game; ScrollScreenAndItems moves
            // ScrollPosition by hand and GameEnded turns it back on.
            MyLevelLayer.PauseScroll = true;
        }

        /// <summary>
        /// Advances the current state, then scrolls whenever at least one dragon is airborne, so
        /// scrolling starts with the first take-off and goes on through the ending states.
        /// </summary>
        public override void Update(float time)
        {
            switch (State)
            {
                case FlappyDragonMiniGameState.Initializing:
                    // PreparePlayerPositions switches the state itself, so this branch runs only
                    // once.
                    PreparePlayerPositions();
                    if (Settings.PlayMusic)
                    {
                        var fadeAction = new CNFadeMusic(0.0f, true, 0.05f);
                        MyLevelLayer.RunAction(fadeAction);
                    }
                    break;
                case FlappyDragonMiniGameState.PositioningPlayers:
                    var pCount = 0;
                    // Each frame walks every unfinished player one step toward its dragon and
                    // counts players already in place.
                    foreach (var position in MyPlayerPositions)
                    {
                        if (!position.InPosition)
                        {
                            position.Player.WalkPlayer(
                                                       time * position.Direction.X * CNPlayerSprite.MoveSpeed,
                                                       time * position.Direction.Y * CNPlayerSprite.MoveSpeed,
                                                       1, 
                                                       true,
                                                       false, 
                                                       false);

                            var x = false;
                            var y = false;

                            // An axis counts as reached when the player has passed the destination
                            // in the direction of travel or sits exactly on it, so overshoot from
                            // a large time step still ends the walk.
                            if (position.Direction.X > 0 && position.Destination.X < position.Player.RealPosition.X)
                            {
                                x = true;
                            }
                            else if (position.Direction.X < 0 && position.Destination.X > position.Player.RealPosition.X)
                            {
                                x = true;
                            }
                            else if (position.Destination.X == position.Player.RealPosition.X)
                            {
                                x = true;
                            }

                            if (position.Direction.Y > 0 && position.Destination.Y < position.Player.RealPosition.Y)
                            {
                                y = true;
                            }
                            else if (position.Direction.Y < 0 && position.Destination.Y > position.Player.RealPosition.Y)
                            {
                                y = true;
                            }
                            else if (position.Destination.Y == position.Player.RealPosition.Y)
                            {
                                y = true;
                            }

                            if (x && y)
                            {
                                // Snaps to the exact destination so the later jump offset is
                                // measured from a known point.
                                position.Player.RealPosition = position.Destination;
                                position.InPosition = true;
                                HoopToDragon(position);
                                pCount++;
                            }
                        }
                        else
                        {
                            pCount++;
                        }

                        // The check is inside the loop, so the state changes on the iteration
                        // where the last player is counted; later iterations in the same frame
                        // still walk any unfinished players.
                        if (pCount == AI.Players.Count)
                        {
                            if (General.VirtualGamePad != null && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
                            {
                                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbTap2, 1);
                                var message = new CCDelayTime(5f);
                                var action = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);
                                MyLevelLayer.RunAction(new CCSequence(message, action));
                            }
                            
                            State = FlappyDragonMiniGameState.PreStartAnimation;
                        }
                    }
                    break;
                case FlappyDragonMiniGameState.PreStartAnimation:
                    // MyReadyLogoIsShown is set once ScrollScreenAndItems has seen every dragon
                    // settle in its slot and shown the logo.
                    if (MyReadyLogoIsShown)
                    {
                        HideReadyLogo();
                        State = FlappyDragonMiniGameState.GetReady;
                    }
                    break;
                case FlappyDragonMiniGameState.Playing:
                    CheckCollisions();
                    // Only the deciding peer counts down and spawns waves; other peers get blocks
                    // through ProcessMultiPlayerCommand.
                    if (Settings.IsAIDecider())
                    {
                        MyNextAttackTimeCounter -= time;
                        // Play ends only after the last wave is spawned and every block has
                        // scrolled off; in non-campaign play ProceedWithNextAttackWave caps
                        // MyAttackNo below MyAttackEndNo, so this branch is not reached and waves
                        // keep coming.
                        if (MyAttackNo >= MyAttackEndNo)
                        {
                            if (MyBlocks.Count == 0)
                            {
                                if (Settings.IsLocalPlay())
                                {
                                    RunPlayEndingAnimation();
                                }
                                else
                                {
                                    // In networked play the finish is broadcast and this peer
                                    // waits in PostGamePlay; on receipt, peers run
                                    // RunPlayEndingAnimation from ProcessMultiPlayerCommand.
                                    SendMultiPlayerData(FlappyDragonAttackFinishedCommand, true, true);
                                    State = FlappyDragonMiniGameState.PostGamePlay;
                                }
                            }
                        }
                        else if (MyNextAttackTimeCounter <= 0)
                        {
                            ProceedWithNextAttackWave();
                        }
                    }
                    break;
                case FlappyDragonMiniGameState.EndingPlay:
                    // Moves end-of-level sprites into the live layers a few per frame (10 is
                    // passed), offset by the gap between where play stopped and the level's stored
                    // end position.
                    if (MyGroundEndLayer.ChildrenCount > 0)
                    {
                        TransferSpritesBetweenLayers(MyGroundEndLayer, MyLevelLayer.GroundLayer, MyPlayEndPosition - MyGameEndPosition, 10);
                    }
                    if (MyPlayEndLayer.ChildrenCount > 0)
                    {
                        TransferSpritesBetweenLayers(MyPlayEndLayer, MyLevelLayer.PlayAreaLayer, MyPlayEndPosition - MyGameEndPosition, 10);
                    }
                    UpdatePlayEnding();
                    break;
                case FlappyDragonMiniGameState.PostGamePlay:
                    break;
                case FlappyDragonMiniGameState.Finished:
                    break;
            }

            if (MyDragonFlyOrder.Count > 0)
            {
                ScrollScreenAndItems(time);
            }
        }

        /// <summary>
        /// Pairs players with dragons whose tags run consecutively from 9971 in AI.Players order,
        /// so the second player takes the dragon tagged 9972.
        /// </summary>
        private void PreparePlayerPositions()
        {
            var index = 9971;
            
            foreach (var player in AI.Players)
            {
                var position = new PlayerPosition();
                var dragon = MyLevelLayer.TaggedItems[(ItemTags)index];
                position.Player = player;
                position.Dragon = dragon;
                // Target sits half a dragon width left and one and a half dragon heights below the
                // dragon's position; the walk step is Direction times MoveSpeed times the frame
                // time.
                position.Destination = dragon.Position - new CCPoint((int)dragon.ContentSize.Width / 2, (int)(dragon.ContentSize.Height * 3 / 2));
                position.Direction = position.Destination - player.RealPosition;
                position.Direction /= position.Direction.Length;
                MyPlayerPositions.Add(position);
                index++;
            }

            State = FlappyDragonMiniGameState.PositioningPlayers;
        }

        /// <summary>
        /// Makes the player jump to a point 5 right and 14 below the dragon, then mounts the dragon
        /// when the move finishes; CCCallFuncND passes the player as sender and the dragon as data.
        /// </summary>
        private void HoopToDragon(PlayerPosition playerPosition)
        {
            var destination = playerPosition.Dragon.Position - new CCPoint(-5f, 14f);
            
            playerPosition.Player.SetDirection(playerPosition.Player.GetDirectionFromRatio(destination - playerPosition.Player.RealPosition,
                                                                                                      false)); 
            playerPosition.Player.JumpPlayer();

            var positionAction = new CNMoveBy(General.JumpTimer,
                                              destination - playerPosition.Player.RealPosition, 
                                              MyLevelLayer,
                                              false, 
                                              int.MinValue);
            var mountAction = new CCCallFuncND(PlayerStartRaidingDragon, playerPosition.Dragon);
            playerPosition.Player.RunAction(new CCSequence(positionAction, mountAction));
        }

        /// <summary>
        /// The dragon sprite is hidden rather than removed, and the player sprite takes over its
        /// look using the dragon frames for the player's colour.
        /// </summary>
        private void PlayerStartRaidingDragon(CCNode sender, object data)
        {
            var player = (CNPlayerSprite) sender;
            var dragonSprite = ((CCSprite) data);
            dragonSprite.StopAllActions();
            dragonSprite.Opacity = 0;
            player.Position = dragonSprite.Position - new CCPoint(-4f, 39f);
            player.PrepareForFlappyDragonGame();
            // Stopping the player's actions before the take-off sequence clears any jump action
            // still running.
            player.StopAllActions();
            player.FlipX = false;
            player.ShadowSprite.Opacity = 0;
            player.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(player.GetDragonColorPrefix() + "Dragon_TakeOff_0.png");

            // Take-off plays frames 0 to 2, holds a quarter second, plays frames 3 to 6, then
            // starts the jump.
            var animation1 = General.CreateAnimation(player.GetDragonColorPrefix() + "Dragon_TakeOff", 0.075f, 0, 2);
            var message = new CCDelayTime(0.25f);
            var animation2 = General.CreateAnimation(player.GetDragonColorPrefix() + "Dragon_TakeOff", 0.075f, 3, 6);

            var startJump = new CCCallFuncN(StartDragonJump);
            player.RunAction(new CCSequence(animation1, message, animation2, startJump));
            
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseBreath");
            }
        }

        /// <summary>
        /// Dragons join the fly order in the order their take-off finishes, which sets their first
        /// screen slots.
        /// </summary>
        private void StartDragonJump(CCNode sender)
        {
            var visibleRect = MyLevelLayer.GetVisibleScreenRect();
            var player = (CNPlayerSprite)sender;
            MyDragonFlyOrder.Add(player);
            
            var jumpDistance = General.ScreenSize.Height / 4;
            // A single jump lasting 1.5 s, with height SizeConstant * 2, moves the dragon up by
            // the visible rect's MinY plus a quarter of the screen height; flapping starts 1.3 s
            // in, just before it lands.
            var jumpAction = new CCJumpBy(1.5f, new CCPoint(0, visibleRect.MinY + jumpDistance), General.SizeConstant * 2, 1);
            player.RunAction(jumpAction);
            var message = new CCDelayTime(1.3f);
            var startFlap = new CCCallFunc(player.FlapDragon);
            player.RunAction(new CCSequence(message, startFlap));

            // Only the last dragon to take off turns on slot positioning, after its own jump has
            // finished.
            if (MyDragonFlyOrder.Count == AI.Players.Count)
            {
                var delayAction = new CCDelayTime(jumpAction.Duration);
                var startPositioning = new CCCallFunc(EnableDragonPositioning);
                player.RunAction(new CCSequence(delayAction, startPositioning));
            }
        }

        private void EnableDragonPositioning()
        {
            MyShouldPositionDragons = true;
        }

        /// <summary>
        /// Sets wave count, gap start and the Playing state, releases the players and spawns the
        /// first wave at once.
        /// </summary>
        protected override void ReadyToPlay()
        {
            base.ReadyToPlay();
            
            // (int) truncates the difficulty part: a ratio of 0.5 gives 30 - 2 = 28 waves, a ratio
            // of 1 gives 25.
            MyAttackEndNo = 30 - (int)(Settings.DifficultyRatio * 5);
            MyAttackNo = 0;

            MyGapCenterY = MyLevelLayer.GetVisibleScreenRect().MidY;
            
            State = FlappyDragonMiniGameState.Playing;
            ChangePlayerPauseState(false);
            MyShouldPositionDragons = true;
            ProceedWithNextAttackWave();
        }

        private void ChangePlayerPauseState(bool pause)
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.Paused = pause;
            }
        }

        /// <summary>
        /// Builds one obstacle pair: half the gap height shrinks slightly with each wave, the
        /// centre random-walks by up to a quarter of the game area height, and the pair is placed
        /// just past the right screen edge.
        /// </summary>
        private void ProceedWithNextAttackWave()
        {
            if (!Settings.IsAIDecider())
            {
                return;
            }

            var screenRect = MyLevelLayer.GetVisibleScreenRect();
            // A fresh generator seeded from General.GetRandomSeed is made on each call.
            var random = new CCFastRandom((int)General.GetRandomSeed());
            // Half gap: with SizeConstant 100, ratio 1 and MyAttackNo 0 this is (100 * 1.75) / 2 =
            // 87.5, so the gap is 175 high; later waves subtract up to MyAttackNo / 2 before
            // halving.
            var distance = (General.SizeConstant * (1.5f + Settings.DifficultyRatio * 0.25f) - MyAttackNo * (float)random.NextDouble() / 2) / 2;
            var difference = random.Next((int)General.GameAreaSize.Height / 4);

            // The shift direction is chosen so the gap moves away from a screen edge it would
            // cross, otherwise up or down at random; the clamp below then keeps the whole gap
            // inside the visible rect.
            if (MyGapCenterY + distance + difference > screenRect.MaxY)
            {
                MyGapCenterY -= difference;
            }
            else if (MyGapCenterY - distance - difference < screenRect.MinY)
            {
                MyGapCenterY += difference;
            }
            else
            {
                MyGapCenterY += difference * (random.Next(100) > 50 ? 1 : -1);
            }

            if (MyGapCenterY + distance > screenRect.MaxY)
            {
                MyGapCenterY = screenRect.MaxY - distance;
            }
            else if (MyGapCenterY - distance < screenRect.MinY)
            {
                MyGapCenterY = screenRect.MinY + distance;
            }

            CreateBlock(screenRect.MaxX + General.SizeConstant, MyGapCenterY + distance, MyGapCenterY - distance);

            // Wave interval shortens as waves progress: ratio 1, wave 10 of 25 gives 2.5 + 0.25 -
            // 0.4 = 2.35 s.
            MyNextAttackTimeCounter = 2.5f + Settings.DifficultyRatio * 0.25f - MyAttackNo / (float)MyAttackEndNo;
            MyAttackNo++;
            // Outside campaign play the count is capped one below the end, so the end condition in
            // Update never triggers and waves do not stop.
            if (!Settings.IsCampaignPlay())
            {
                if (MyAttackNo >= MyAttackEndNo)
                {
                    MyAttackNo = MyAttackEndNo - 1;
                }
            }
        }

        /// <summary>
        /// Both blocks share positionX; the upper one is anchored at its bottom-left on topY and
        /// grows upward, the lower one is anchored at its top-left on bottomY and hangs down,
        /// leaving the gap between them.
        /// </summary>
        private void CreateBlock(float positionX, float topY, float bottomY)
        {
            var upperBlock = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DragonObstacle_0.png"));
            upperBlock.AnchorPoint = new CCPoint(0, 0);
            upperBlock.Position = new CCPoint(positionX, topY);
            MyLevelLayer.PlayAreaLayer.AddChild(upperBlock, 0);

            var lowerBlock = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DragonObstacle_1.png"));
            lowerBlock.AnchorPoint = new CCPoint(0, 1);
            lowerBlock.Position = new CCPoint(positionX, bottomY);
            MyLevelLayer.PlayAreaLayer.AddChild(lowerBlock, 0);

            // UpdatePlayerAI tells the lower block apart by its anchor Y of 1, so the anchors must
            // stay as set here.
            MyBlocks.Add(upperBlock);
            MyBlocks.Add(lowerBlock);

            if (Settings.IsAIDecider())
            {
                // Collectible chance: with 2 players and ratio 1 the threshold is 85 - 5 - 5 = 75,
                // so values 76 to 99 pass, about 24 percent.
                if (MyRandom.Next(100) > 85 - (AI.Players.Count - 1) * 5 - Settings.DifficultyRatio * 5)
                {
                    // The item is placed within the block's first half width and in the middle
                    // half of the gap, between a quarter and three quarters of its height above
                    // bottomY.
                    MyLevelLayer.CreateCollectibleItem(new CCPoint(positionX + MyRandom.Next((int)(upperBlock.ContentSize.Width / 2)),
                                                                   lowerBlock.PositionY + (topY - bottomY) / 4 + MyRandom.Next((int) ((topY - bottomY) / 2))),
                                                       -1, 
                                                       -1, 
                                                       0, 
                                                       10, 
                                                       !Settings.IsLocalPlay() && CNMultiPlayer.IsHost);
                }
            }
            
            // The host sends the block with the current wave number so peers build the same pair
            // and keep their wave count in step.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
            {
                MyMultiplayerData.Add(CNMultiPlayerData.AttackNo, MyAttackNo);
                MyMultiplayerData.Add(CNMultiPlayerData.FlappyDragonBlockX, positionX);
                MyMultiplayerData.Add(CNMultiPlayerData.FlappyDragonBlockTopY, topY);
                MyMultiplayerData.Add(CNMultiPlayerData.FlappyDragonBlockBottomY, bottomY);
                SendMultiPlayerData(FlappyDragonCreateBlockCommand, true, false);
            }
        }

        /// <summary>
        /// Moves the dragons forward with the scroll, pulls them toward their slots when
        /// positioning is on, scrolls level and background, shows the ready logo once all are
        /// settled, and drops blocks that have left the screen.
        /// </summary>
        private void ScrollScreenAndItems(float time)
        {
            var distance = MyScrollSpeed * time;
            // Screen centre in play-area layer coordinates, since the layer moves left as the
            // level scrolls.
            var midX = -MyLevelLayer.PlayAreaLayer.PositionX + General.GameAreaSize.Width / 2;
            var readyPosition = 0;

            for (var i = 0; i < MyDragonFlyOrder.Count; i++)
            {
                var dragon = MyDragonFlyOrder[i];
                // The forward step matches the scroll, so a dragon not being positioned keeps its
                // screen position; a correction of one more distance toward the slot moves it on
                // screen by distance per frame.
                dragon.PositionX += distance;

                if (MyShouldPositionDragons)
                {
                    // Slot for index i: with SizeConstant 40, index 2 targets midX - 120.
                    var dif = midX - (i * General.SizeConstant * 1.5f);
                    if (dragon.PositionX > dif)
                    {
                        dragon.PositionX -= distance;
                        if (dragon.PositionX < dif)
                        {
                            dragon.PositionX = dif;
                        }
                    }
                    else if (dragon.PositionX < dif)
                    {
                        dragon.PositionX += distance;
                        if (dragon.PositionX > dif)
                        {
                            dragon.PositionX = dif;
                        }
                    }
                    else
                    {
                        // A dragon counts as settled only when, after the forward step, it sits
                        // exactly on its slot.
                        readyPosition++;
                    }
                }
            }

            // During the ending the scroll is clamped so ScrollPosition.X stops at
            // -MyPlayEndPosition.X: at -990 with an end X of 1000 and distance 20, distance
            // becomes 10 and then 0; the dragons were already moved forward above, so they keep
            // flying while the screen halts.
            if (MyPlayEndPosition.X != 0)
            {
                if (MyLevelLayer.ScrollPosition.X - distance < -MyPlayEndPosition.X)
                {
                    distance = MyLevelLayer.ScrollPosition.X + MyPlayEndPosition.X;
                }
            }

            MyBackgroundScroller.Update(-distance);
            MyLevelLayer.ScrollPosition -= new CCPoint(distance, 0);

            if (State == FlappyDragonMiniGameState.PreStartAnimation)
            {
                if (readyPosition == MyDragonFlyOrder.Count)
                {
                    MyShouldPositionDragons = false;
                    ShowReadyLogo();
                }
            }

            // A block is removed once its right edge is left of the visible left edge; i-- keeps
            // the loop from skipping the next entry after RemoveAt.
            for (int i = 0; i < MyBlocks.Count; i++)
            {
                var sprite = MyBlocks[i];
                if (sprite.PositionX + sprite.ContentSize.Width < -MyLevelLayer.ScrollPosition.X)
                {
                    MyBlocks.RemoveAt(i);
                    i--;
                    sprite.RemoveFromParentAndCleanup(true);
                }
            }
        }

        /// <summary>
        /// Tests only human dragons in no special action, so hit or falling dragons are not tested
        /// again, then moves every hit dragon behind the flying ones and in front of the first
        /// falling one.
        /// </summary>
        private void CheckCollisions()
        {
            //check dragon collisions
            foreach (var player in MyDragonFlyOrder)
            {
                if (player.PlayerManager == PlayerManagers.Human && player.CurrentPlayerAction == PlayerActions.None)
                {
                    foreach (var block in MyBlocks)
                    {
                        // Shapes are looked up by key: the dragon uses "FlappyDragon" and a block
                        // uses its frame name without ".png", so each obstacle frame needs a shape
                        // of that name in the loaded shape file.
                        var hasHit = player.CheckShapeCollision(
                          player.Position, 
                          block.Position, 
                          MySourceCollision, 
                          MyTargetCollision,
                          false,
                          false,
                          CNShapeCache.SharedShapeCache.ShapeFromKey("FlappyDragon"),
                          CNShapeCache.SharedShapeCache.ShapeFromKey(block.DisplayFrame.FrameKey.Replace(".png", "")));

                        if (hasHit)
                        {
                            ShowPlayerHitAnimation(player, (MySourceCollision.Center + MyTargetCollision.Center) / 2);
                            MyHitDragons.Add(player);
                        }
                    }
                }
            }
            
            // The hit dragon is moved to the back of the dragons still flying, which shifts it to
            // a rear slot and lets those behind move up.
            foreach (var player in MyHitDragons)
            {
                MyDragonFlyOrder.Remove(player);
                var found = false;
                
                for (var i = 0; i < MyDragonFlyOrder.Count; i++)
                {
                    if (MyDragonFlyOrder[i].CurrentPlayerAction == PlayerActions.Fall)
                    {
                        MyDragonFlyOrder.Insert(i, player);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    MyDragonFlyOrder.Add(player);
                }
            }
            
            MyHitDragons.Clear();
        }

        /// <summary>
        /// Applies damage, feedback and the hit or fall state, and in networked play sends the hit
        /// so peers replay it with the same position and score.
        /// </summary>
        private void ShowPlayerHitAnimation(CNPlayerSprite player, CCPoint hitPosition)
        {
            player.CreateAttackHitAnimation(hitPosition, int.MaxValue, 0, 1, true);
            // Damage is 35 minus ratio * 10, truncated: ratio 0.5 removes 30 energy. Energy is
            // clamped to 0 only when it goes negative and no lives remain; otherwise it may stay
            // negative.
            var energy = player.Energy - (35 - (int)(Settings.DifficultyRatio * 10));
            player.Energy = energy < 0 && player.GetPlayerLifeCount() == 0 ? 0 : energy;
            player.AnimateAttackHitUI();

            if (player.PlayerManager == PlayerManagers.Human && Settings.VibrateGamePad)
            {
                player.VibrateGamePad(0.5f, 0.5f, 0.25f);
            }

            player.Opacity = 128;
            // Outside campaign play a dragon at zero energy falls for good; otherwise it is marked
            // Hit, drawn at half opacity, and restored after 2 s by ChangePlayerHitState.
            if (!Settings.IsCampaignPlay() && player.Energy <= 0)
            {
                player.CurrentPlayerAction = PlayerActions.Fall;
            }
            else
            {
                player.CurrentPlayerAction = PlayerActions.Hit;

                var delay = new CCDelayTime(2f);
                var playerAction = new CCCallFuncND(ChangePlayerHitState, player);
                // The delayed restore is run on the ground layer rather than on the player, so
                // stopping the player's actions, as in UpdatePlayerAI, does not cancel it.
                MyLevelLayer.GroundLayer.RunAction(new CCSequence(delay, playerAction));
            }
            
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
            }

            if (!Settings.IsLocalPlay() && player.PlayerManager == PlayerManagers.Human)
            {
                MyMultiplayerData.Add(CNMultiPlayerData.TargetPlayer, player.MultiPlayerNo);
                MyMultiplayerData.Add(CNMultiPlayerData.TargetX, hitPosition.X);
                MyMultiplayerData.Add(CNMultiPlayerData.TargetY, hitPosition.Y);
                MyMultiplayerData.Add(CNMultiPlayerData.CurrentScore, player.GetPlayerCurrentScore());
                SendMultiPlayerData(FlappyDragonHitCommand, true, false);
            }
        }

        /// <summary>
        /// The player arrives as the data argument because the sequence runs on the ground layer;
        /// resetting to None lets CheckCollisions test it again.
        /// </summary>
        private void ChangePlayerHitState(CCNode sender, object data)
        {
            var player = (CNPlayerSprite) data;
            player.CurrentPlayerAction = PlayerActions.None;
            player.Opacity = byte.MaxValue;
        }
        
        /// <summary>
        /// Freezes the screen at its current bottom-right, shifts the level's remaining scroll
        /// points, exit, jump area and border shape to match, flies the dragons to mid-height and
        /// enters EndingPlay.
        /// </summary>
        private void RunPlayEndingAnimation()
        {
            var screenRect = MyLevelLayer.GetVisibleScreenRect();
            MyPlayEndPosition = new CCPoint(screenRect.MaxX, screenRect.MinY);

            // The jump rect is shifted by the screen's horizontal middle once; calling this twice
            // would shift it again.
            MyPlayEndJumpRect.Origin.X += screenRect.MidX;

            for (var i = MyLevelLayer.CurrentScrollPointIndex + 1; i < MyLevelLayer.ScrollPoints.Count; i++)
            {
                var scrollPoint = MyLevelLayer.ScrollPoints[i];
                scrollPoint.Position = new CCPoint(scrollPoint.Position.X + screenRect.MidX, scrollPoint.Position.Y);
                if (i == MyLevelLayer.ScrollPoints.Count - 1)
                {
                    // The last scroll point gets an "Exit" command in the same "XxY"
                    // invariant-culture format the constructor parses: 25 beyond a full game-area
                    // width past the point, 10 above the visible bottom.
                    scrollPoint.Commands.Add(new CNCommand("Exit", (scrollPoint.Position.X + General.GameAreaSize.Width + 25).ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" +
                                                                                            (screenRect.MinY + 10).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
            }

            for (var i = 0; i < MyLevelLayer.Polygons[PolygonTypes.Border].Count; i++)
            {
                var shape = MyLevelLayer.Polygons[PolygonTypes.Border][i];
                // Only border shapes with Id 1 are moved, by the end X less half the game area;
                // UpdateCollisionData must follow so collisions use the moved points.
                if (shape.Id == 1)
                {
                    for (var k = 0; k < shape.Points.Count; k++)
                    {
                        var point = shape.Points[k];
                        shape.Points[k] = point + new CCPoint(MyPlayEndPosition.X - General.GameAreaSize.Width / 2, 0);
                    }
                    shape.UpdateCollisionData();
                }
            }
            
            RunPlayEndingAutoFlap(screenRect);
            
            if (Settings.PlayMusic)
            {
                var fadeAction = new CNFadeMusic(0.0f, true, 0.1f);
                MyLevelLayer.RunAction(fadeAction);
            }

            State = FlappyDragonMiniGameState.EndingPlay;
        }

        /// <summary>
        /// Pauses each player so input stops, then moves it to the vertical screen middle; the
        /// duration is the distance over half of MoveSpeed, so 120 units at MoveSpeed 120 take 2 s.
        /// </summary>
        private void RunPlayEndingAutoFlap(CCRect screenRect)
        {
            foreach (var player in MyDragonFlyOrder)
            {
                player.Paused = true;
                player.FlapDragon();
                var distance = screenRect.MinY + General.ScreenSize.Height / 2 - player.PositionY;
                var move = new CCMoveBy(distance / (CNPlayerSprite.MoveSpeed / 2), new CCPoint(0f, distance));
                player.RunAction(move);
            }

            MyShouldPositionDragons = true;
        }

        /// <summary>
        /// Lets riders jump off strictly in fly order: the loop handles the front dragon only once
        /// it has crossed the end position, so several may leave in one frame but none ahead of one
        /// still flying.
        /// </summary>
        private void UpdatePlayEnding()
        {
            while (MyDragonFlyOrder.Count > 0)
            {
                var player = MyDragonFlyOrder[0];
                if (player.PositionX - General.GameAreaSize.Width / 2 >= MyPlayEndPosition.X)
                {
                    // Landing point is random inside the jump rect; the jump vector also sets the
                    // facing and is passed on to the tumble.
                    var jumpTarget = new CCPoint(MyPlayEndJumpRect.MinX + MyRandom.Next((int)MyPlayEndJumpRect.Size.Width),
                                                 MyPlayEndJumpRect.MinY + MyRandom.Next((int)MyPlayEndJumpRect.Size.Height));
                    var positionDifference = jumpTarget - player.RealPosition;
                    player.Direction = player.GetDirectionFromRatio(positionDifference, false);
                    player.JumpPlayer();

                    var jumpAction = new CNMoveBy(General.JumpTimer, positionDifference, MyLevelLayer, false, int.MinValue);
                    var playerTumbleAction = new CCCallFuncND(TumblePlayerAfterJumpOut, positionDifference);
                    player.RunAction(new CCSequence(jumpAction, playerTumbleAction));

                    var fadeAction = new CCFadeTo(General.JumpTimer, byte.MaxValue);
                    player.ShadowSprite.RunAction(fadeAction);
                    
                    MyDragonFlyOrder.RemoveAt(0);
                    
                    // A riderless dragon sprite replaces the player's dragon look at the same
                    // spot, bobs with a flap sound forever, and flies off half the game width plus
                    // its own width at scroll speed before removing itself.
                    var dragon = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(player.GetDragonColorPrefix() + "Dragon_NoRider_Fly_0.png"));
                    dragon.AnchorPoint = player.AnchorPoint;
                    dragon.Position = player.Position;
                    MyLevelLayer.PlayAreaLayer.AddChild(dragon);

                    var sound = new CNPlaySound("DragonFlap", Settings.PlaySound);
                    var moveUp = new CNEaseSineOut(new CCMoveBy(0.3f, new CCPoint(0, General.SizeConstant)));
                    var moveDown = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(0, -General.SizeConstant)));
                    var forever = new CCRepeatForever(new CCSequence(sound, moveUp, moveDown));

                    dragon.RunAction(forever);

                    var fly = General.CreateAnimation(player.GetDragonColorPrefix() + "Dragon_NoRider_Fly", 0.05f, 0, 3);
                    var idle = new CCRepeat(General.CreateAnimation(player.GetDragonColorPrefix() + "Dragon_NoRider_Idle", 0.075f, 0, 1), 4);
                    var aggregate = new CCRepeat(new CCSequence(fly, idle), 100);
                    
                    dragon.RunAction(aggregate);

                    var distance = General.GameAreaSize.Width / 2 + dragon.ContentSize.Width;
                    var flyAway = new CCMoveBy(distance / MyScrollSpeed, new CCPoint(distance, 0));
                    var remover = new CCRemoveSelf();
                    dragon.RunAction(new CCSequence(flyAway, remover));

                    // After the last rider leaves, the post-game animation starts one second
                    // later.
                    if (MyDragonFlyOrder.Count == 0)
                    {
                        var del = new CCDelayTime(1);
                        var act = new CCCallFunc(RunPostGameAnimation);
                        MyLevelLayer.RunAction(new CCSequence(del, act));
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Normalises the jump vector so the tumble goes in the jump direction at unit strength.
        /// </summary>
        private void TumblePlayerAfterJumpOut(CCNode sender, object data)
        {
            var tDir = (CCPoint)data;
            tDir /= tDir.Length;

            var player = (CNPlayerSprite) sender;
            player.CurrentPlayerAction = PlayerActions.Idle;
            player.TumblePlayer(tDir.X, tDir.Y, true, false);
        }

        /// <summary>
        /// Marks the game finished for HasFinished and hands scrolling back to the level.
        /// </summary>
        protected override void GameEnded()
        {
            base.GameEnded();

            State = FlappyDragonMiniGameState.Finished;
            MyLevelLayer.PauseScroll = false;
        }

        public override bool HasFinished()
        {
            return State == FlappyDragonMiniGameState.Finished;
        }

        /// <summary>
        /// Handles only events the base left unprocessed; anything not listed here is returned as
        /// NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            var processed = base.ProcessMultiPlayerCommand();

            if (processed == MultiPlayerProcessState.NotProcessed)
            {
                processed = MultiPlayerProcessState.Processed;
                switch ((byte)CNMultiPlayer.LastEventData[CommandDataKey])
                {
                    case FlappyDragonCreateBlockCommand:
                        // The wave number is copied before CreateBlock so the peer's count matches
                        // the host's.
                        MyAttackNo = (int)CNMultiPlayer.LastEventData[CNMultiPlayerData.AttackNo];
                        CreateBlock(
                            (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.FlappyDragonBlockX], 
                            (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.FlappyDragonBlockTopY], 
                            (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.FlappyDragonBlockBottomY]);
                        break;
                    case FlappyDragonHitCommand:
                        // A hit for an unknown player number is dropped but still reported as
                        // Processed.
                        var player = AI.GetMultiPlayerPlayer((int)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetPlayer]);
                        if (player == null)
                        {
                            break;
                        }
                        // The score is set before the hit animation so any score shown during it
                        // is the sender's value.
                        player.SetPlayerCurrentScore((int)CNMultiPlayer.LastEventData[CNMultiPlayerData.CurrentScore]);
                        var position = new CCPoint((float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetX], (float)CNMultiPlayer.LastEventData[CNMultiPlayerData.TargetY]);
                        ShowPlayerHitAnimation(player, position);
                        // Repeats the reordering from CheckCollisions so peers keep the same slot
                        // order after a remote hit.
                        MyDragonFlyOrder.Remove(player);
                        var found = false;
                        
                        for (var i = 0; i < MyDragonFlyOrder.Count; i++)
                        {
                            if (MyDragonFlyOrder[i].CurrentPlayerAction == PlayerActions.Fall)
                            {
                                MyDragonFlyOrder.Insert(i, player);
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            MyDragonFlyOrder.Add(player);
                        }
                        break;
                    case FlappyDragonAttackFinishedCommand:
                        RunPlayEndingAnimation();
                        break;
                    default:
                        processed = MultiPlayerProcessState.NotProcessed;
                        break;
                }
            }

            return processed;
        }

        /// <summary>
        /// Computer dragons aim for the top of the lower block of the first pair not yet passed, or
        /// the screen middle when none is ahead, and flap with some chance when below that height
        /// less a random margin.
        /// </summary>
        public override void UpdatePlayerAI(CNPlayerSprite player)
        {
            if (player.GetDragonRaiseState())
            {
                return;
            }

            var flyHeight = MyLevelLayer.GetVisibleScreenRect().MidY;
            
            foreach (var sprite in MyBlocks)
            {
                // Blocks are in creation order, so the first lower block whose right edge is ahead
                // of the player is the nearest one.
                if (sprite.AnchorPoint.Y == 1 && sprite.PositionX + sprite.ContentSize.Width > player.PositionX)
                {
                    flyHeight = sprite.PositionY;
                    break;
                }
            }

            if (player.PositionY < flyHeight - General.SizeConstant / 2 * CCRandom.NextDouble())
            {
                // Flap chance: with ratio 1 values above 60 pass, about 39 percent per check.
                if (CCRandom.Next(100) > 50 + Settings.DifficultyRatio * 10)
                {
                    player.StopAllActions();
                    player.FlapDragon();
                }
            }
        }

        /// <summary>
        /// Empties the player lists before the base clean-up.
        /// </summary>
        public override void CleanUp()
        {
            MyPlayerPositions.Clear();
            MyDragonFlyOrder.Clear();
            MyHitDragons.Clear();
            base.CleanUp();
        }
    }
}
