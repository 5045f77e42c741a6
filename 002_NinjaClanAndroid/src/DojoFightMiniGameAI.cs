/*
 * Runs the dojo fight mini-game as a state machine driven by Update. It starts by closing the room
 * doors, then walks the players to fixed spots around the screen centre and waits for the ready
 * logo. Next it spawns timed waves of archers and small samurai inside a reveal rectangle until
 * the wave count is used up and the room is empty. Wave contents are rolled once and either built
 * locally or sent by the multiplayer host as parallel arrays. Clients rebuild them in
 * ProcessMultiPlayerCommand. GameEnded reopens a door and marks the game finished.
 */
using Cocos2D;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyteVik
{
    public class DojoFightMiniGameAI : MiniGameAIBase
    {
        /// <summary>
        /// Number of waves created so far, advanced in CreateNextWaveEnemies.
        /// </summary>
        private int MyAttackNo;
        private int MyAttackEndNo;
        /// <summary>
        /// Seconds until the next wave is due. It is held at Single.MaxValue between rolling a wave
        /// and creating it.
        /// </summary>
        private float MyNextAttackTimeCounter;
        /// <summary>
        /// Enemy count from the previous Playing frame, used to detect the moment the room is
        /// cleared.
        /// </summary>
        private int MyLastEnemyCount;
        private CCRect MyRevealRectangle = CCRect.Zero;
        private DojoFightMiniGameState State { get; set; }
        /// <summary>
        /// Scratch lists for one wave, read by index in parallel and emptied after each roll.
        /// </summary>
        private List<byte> MyAttackEnemyTypes = new List<byte>();
        private List<float> MyAttackDelays = new List<float>();
        private List<float> MyAttackXPositions = new List<float>();
        private List<float> MyAttackYPositions = new List<float>();

        protected List<PlayerPosition> MyPlayerPositions = new List<PlayerPosition>();

        /// <summary>
        /// Reads the reveal rectangle from a "RevealRect" command written as minX x minY x maxX x
        /// maxY. For example, "100x50x300x200" gives origin (100,50) and size 200x150. Players are
        /// reset and paused until ReadyToPlay releases them.
        /// </summary>
        public DojoFightMiniGameAI(CNLevel levelLayer, List<CNCommand> commands)
            : base(levelLayer)
        {
            foreach (CNCommand command in commands)
            {
                if (command.Name == "RevealRect")
                {
                    String[] values = command.Value.Split('x');
                    MyRevealRectangle = new CCRect(Convert.ToSingle(values[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(values[1], System.Globalization.CultureInfo.InvariantCulture),
                        Convert.ToSingle(values[2], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(values[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(values[3], System.Globalization.CultureInfo.InvariantCulture) - Convert.ToSingle(values[1], System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            General.GameType = GameType.DojoFight;
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.ResetPlayerAction();
                player.Paused = true;
                player.ChangeUIDependingOnGameType();
            }
        }

        public override void Update(float time)
        {
            switch (State)
            {
                case DojoFightMiniGameState.Initializing:
                    // CloseRoomDoors moves the state on to ClosingDoors. With no players the state
                    // stays Initializing and this branch runs again next frame.
                    if (AI.Players.Count > 0)
                    {
                        CloseRoomDoors();
                    }
                    if (Settings.PlayMusic)
                    {
                        CNFadeMusic fadeOut = new CNFadeMusic(0.0f, true, 0.05f);
                        MyLevelLayer.RunAction(fadeOut);
                    }
                    break;
                // Nothing to do here; a delayed call to PreparePlayerPositions, scheduled by
                // CloseRoomDoors, ends this state.
                case DojoFightMiniGameState.ClosingDoors:
                    break;
                case DojoFightMiniGameState.PreStartAnimation:
                    if (MyReadyLogoIsShown)
                    {
                        HideReadyLogo();
                        State = DojoFightMiniGameState.GetReady;
                    }
                    break;
                case DojoFightMiniGameState.PositioningPlayers:
                    // Counts players already in place; when it reaches the player count, every
                    // player has arrived.
                    int counter = 0;
                    foreach (PlayerPosition playerPosition in MyPlayerPositions)
                    {
                        if (!playerPosition.InPosition)
                        {
                            playerPosition.Player.WalkPlayer(time * playerPosition.Direction.X * CNPlayerSprite.MoveSpeed, time * playerPosition.Direction.Y * CNPlayerSprite.MoveSpeed, 1f, true, false, false);
                            bool xInCheckPosition = false;
                            bool yInCheckPosition = false;
                            // An axis counts as reached once the player has passed the destination
                            // in the direction of travel, or sits exactly on it. A whole step can
                            // overshoot, so the position is then snapped to the destination.
                            if (playerPosition.Direction.X > 0 && playerPosition.Destination.X < playerPosition.Player.RealPosition.X)
                            {
                                xInCheckPosition = true;
                            }
                            else if (playerPosition.Direction.X < 0 && playerPosition.Destination.X > playerPosition.Player.RealPosition.X)
                            {
                                xInCheckPosition = true;
                            }
                            else if (playerPosition.Destination.X == playerPosition.Player.RealPosition.X)
                            {
                                xInCheckPosition = true;
                            }
                            if (playerPosition.Direction.Y > 0 && playerPosition.Destination.Y < playerPosition.Player.RealPosition.Y)
                            {
                                yInCheckPosition = true;
                            }
                            else if (playerPosition.Direction.Y < 0 && playerPosition.Destination.Y > playerPosition.Player.RealPosition.Y)
                            {
                                yInCheckPosition = true;
                            }
                            else if (playerPosition.Destination.Y == playerPosition.Player.RealPosition.Y)
                            {
                                yInCheckPosition = true;
                            }
                            if (xInCheckPosition && yInCheckPosition)
                            {
                                playerPosition.Player.RealPosition = playerPosition.Destination;
                                playerPosition.InPosition = true;
                                playerPosition.Player.IdlePlayer(ItemDirections.Right);
                                counter++;
                            }
                        }
                        else
                        {
                            counter++;
                        }
                        if (counter == AI.Players.Count)
                        {
                            State = DojoFightMiniGameState.PreStartAnimation;
                        }
                    }
                    break;
                case DojoFightMiniGameState.Playing:
                    // The countdown keeps running on every device, but only the AI decider acts on
                    // it.
                    MyNextAttackTimeCounter -= time;
                    // Only reachable in campaign play, because elsewhere CreateNextWaveEnemies
                    // keeps MyAttackNo below MyAttackEndNo.
                    if (MyAttackNo >= MyAttackEndNo)
                    {
                        if (AI.GetEnemyCount(true) == 0)
                        {
                            State = DojoFightMiniGameState.EndingPlay;
                            RunPostGameAnimation();
                        }
                    }
                    else if (Settings.IsAIDecider())
                    {
                        // A new wave starts when the timer runs out, or at once when the enemy
                        // count has just dropped from above zero to zero.
                        if ((MyNextAttackTimeCounter <= 0) ||
                            (AI.GetEnemyCount(true) == 0) && MyLastEnemyCount > 0)
                        {
                            if (!IsGameOver)
                            {
                                ProceedWithNextAttackWave();
                            }
                        }
                    }
                    MyLastEnemyCount = AI.GetEnemyCount(true);
                    break;
            }
        }

        /// <summary>
        /// Gives player 1 a spot half a size unit left of the visible screen centre, player 2 the
        /// same distance right, player 3 above and player 4 below. Each direction is a unit vector,
        /// so walking covers MoveSpeed times the frame time per frame. The ready logo is shown 0.5
        /// seconds later.
        /// </summary>
        private void PreparePlayerPositions()
        {
            int counter = 1;
            CCPoint screenCenter = -MyLevelLayer.ScrollPosition + General.GameAreaSize / 2;
            foreach (CNPlayerSprite player in AI.Players)
            {
                PlayerPosition pp = new PlayerPosition();
                pp.Player = player;
                switch (counter)
                {
                    case 1:
                        pp.Destination = screenCenter + new CCPoint(-General.SizeConstant / 2, 0);
                        break;
                    case 2:
                        pp.Destination = screenCenter + new CCPoint(General.SizeConstant / 2, 0);
                        break;
                    case 3:
                        pp.Destination = screenCenter + new CCPoint(0, General.SizeConstant / 2);
                        break;
                    case 4:
                        pp.Destination = screenCenter + new CCPoint(0, -General.SizeConstant / 2);
                        break;
                }
                pp.Direction = pp.Destination - player.RealPosition;
                pp.Direction /= pp.Direction.Length;
                MyPlayerPositions.Add(pp);
                counter++;
            }
            State = DojoFightMiniGameState.PositioningPlayers;
            CCDelayTime delay = new CCDelayTime(0.5f);
            CCCallFunc callReady = new CCCallFunc(ShowReadyLogo);
            MyReadyLogo.RunAction(new CCSequence(delay, callReady));
        }

        protected override void ReadyToPlay()
        {
            base.ReadyToPlay();
            // Fewer waves at higher difficulty, with truncation. For example, ratio 2 gives 20 - 5
            // = 15 waves, and ratio 1.5 gives 20 - 3 = 17.
            MyAttackEndNo = 20 - (Int32)(Settings.DifficultyRatio * 2.5f);
            MyAttackNo = 0;
            State = DojoFightMiniGameState.Playing;
            ChangePlayerPauseState(false);
            // The first wave is rolled at once instead of waiting for a countdown.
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
        /// Rolls one wave: 2 plus random.Next of (players + 1) * 1.5 enemies. With one player that
        /// is 2 plus random.Next(3). About a quarter become archers (type 0) and the rest small
        /// samurai (type 1). Positions are picked inside the reveal rectangle. Delays add up, so
        /// each enemy appears a random fraction of a second after the previous one.
        /// </summary>
        private void ProceedWithNextAttackWave()
        {
            CCFastRandom random = new CCFastRandom((Int32)General.GetRandomSeed());
            int enemiesSpawned = random.Next((Int32)((AI.Players.Count + 1) * 1.5f)) + 2;
            float delay = 0;
            for (; enemiesSpawned > 0; enemiesSpawned--)
            {
                if (random.Next(100) > 75)
                {
                    MyAttackEnemyTypes.Add(0);
                }
                else
                {
                    MyAttackEnemyTypes.Add(1);
                }
                MyAttackXPositions.Add(MyRevealRectangle.MinX + random.Next((int)MyRevealRectangle.Size.Width));
                MyAttackYPositions.Add(MyRevealRectangle.MinY + random.Next((int)MyRevealRectangle.Size.Height));
                delay += (Single)random.NextDouble();
                MyAttackDelays.Add(delay);
            }
            // Blocks another wave from being triggered until CreateNextWaveEnemies sets the real
            // countdown.
            MyNextAttackTimeCounter = Single.MaxValue;
            if (Settings.IsLocalPlay())
            {
                CreateNextWaveEnemies(MyAttackEnemyTypes.ToArray(), MyAttackDelays.ToArray(), MyAttackXPositions.ToArray(), MyAttackYPositions.ToArray());
            }
            else if (CNMultiPlayer.IsHost)
            {
                // Keys 131 to 134 carry the four arrays under event code 130;
                // ProcessMultiPlayerCommand reads the same keys back.
                MyMultiplayerData.Add((Byte)131, MyAttackEnemyTypes.ToArray());
                MyMultiplayerData.Add((Byte)132, MyAttackDelays.ToArray());
                MyMultiplayerData.Add((Byte)133, MyAttackXPositions.ToArray());
                MyMultiplayerData.Add((Byte)134, MyAttackYPositions.ToArray());
                SendMultiPlayerData(130, true, true);
            }
            // Safe to clear because ToArray has already copied the values that were used or sent.
            MyAttackEnemyTypes.Clear();
            MyAttackDelays.Clear();
            MyAttackXPositions.Clear();
            MyAttackYPositions.Clear();
        }

        /// <summary>
        /// The four arrays must have matching lengths; the same index describes one enemy. Each
        /// enemy faces down, takes the next item id from the level counter, and is layered by its Y
        /// position. It is registered with the AI and then runs a delay followed by a smoke
        /// appearance.
        /// </summary>
        private void CreateNextWaveEnemies(byte[] enemyTypes, float[] delays, float[] xPositions, float[] yPositions)
        {
            for (int counter = 0; counter < enemyTypes.Length; counter++)
            {
                Byte enemyType = enemyTypes[counter];
                Single delay = delays[counter];
                Single xPosition = xPositions[counter];
                Single yPosition = yPositions[counter];
                CNEnemySpriteBase enemy = null;
                if (enemyType == 0)
                {
                    enemy = MyLevelLayer.CreateEnemySpriteFromTypeName("Archer");
                }
                else
                {
                    enemy = MyLevelLayer.CreateEnemySpriteFromTypeName("SmallSamurai");
                }
                CCPoint position = new CCPoint(xPosition, yPosition);
                enemy.SetDirection(ItemDirections.Down);
                MyLevelLayer.ItemIdCounter++;
                enemy.ItemId = MyLevelLayer.ItemIdCounter;
                enemy.RealPosition = position;
                // Subtracting Y puts enemies lower on screen in front of those above them.
                MyLevelLayer.PlayAreaLayer.AddChild(enemy, General.ZOrderStart - (Int32)enemy.PositionY);
                AI.AddItemToAI(enemy, MyLevelLayer);
                enemy.Commands.Add(new CNCommand("Action", "Delay," + delay.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                enemy.Commands.Add(new CNCommand("Action", "Smoke"));
                enemy.ProcessCommands();
            }
            // The gap between waves shrinks as waves advance. For example, with ratio 2 and 15
            // waves it is 4.5 seconds before the first wave and 4.5 - 14/7.5, about 2.63 seconds,
            // before the last.
            MyNextAttackTimeCounter = 4.0f + Settings.DifficultyRatio * 0.25f - (MyAttackNo / (MyAttackEndNo / 2.0f));
            MyAttackNo++;
            // Outside campaign play the wave number is pinned just below the end, so waves keep
            // coming and the end-of-waves branch in Update never runs.
            if (!Settings.IsCampaignPlay())
            {
                if (MyAttackNo >= MyAttackEndNo)
                {
                    MyAttackNo = MyAttackEndNo - 1;
                }
            }
        }

        /// <summary>
        /// Shuts door 1 and slides doors 2 and 3 down by their own height after random delays of up
        /// to one second. The door lights fade out over 1.5 seconds, lights 2 and 3 matching those
        /// door delays. Player positioning is scheduled two seconds later on the ground layer.
        /// </summary>
        private void CloseRoomDoors()
        {
            CNDoorSprite door = (CNDoorSprite) MyLevelLayer.TaggedItems[ItemTags.Door1];
            door.MoveDoor(false, true);
            CNSprite door2 = MyLevelLayer.TaggedItems[ItemTags.Door2];
            CNSprite door3 = MyLevelLayer.TaggedItems[ItemTags.Door3];
            CNSprite doorLight1 = MyLevelLayer.TaggedItems[ItemTags.DoorLight1];
            CNSprite doorLight2 = MyLevelLayer.TaggedItems[ItemTags.DoorLight2];
            CNSprite doorLight3 = MyLevelLayer.TaggedItems[ItemTags.DoorLight3];
            CNSprite doorLight4 = MyLevelLayer.TaggedItems[ItemTags.DoorLight4];
            CCFadeTo fadeOut = new CCFadeTo(1.5f, 0);
            Single randomSec1 = (Single) MyRandom.NextDouble();
            Single randomSec2 = (Single)MyRandom.NextDouble();
            door2.RunAction(new CCSequence(new CCDelayTime(randomSec1),
                new CNEaseSineIn(new CCMoveBy(0.75f, new CCPoint(0, -door2.ContentSize.Height)))));
            door3.RunAction(new CCSequence(new CCDelayTime(randomSec2),
                new CNEaseSineIn(new CCMoveBy(0.75f, new CCPoint(0, -door3.ContentSize.Height)))));
            // Copies are used so each light runs its own fade action; the original instance goes
            // to the last light.
            doorLight1.RunAction(fadeOut.Copy());
            doorLight2.RunAction(new CCSequence(new CCDelayTime(randomSec1), (CCFadeTo) fadeOut.Copy()));
            doorLight3.RunAction(new CCSequence(new CCDelayTime(randomSec2), (CCFadeTo) fadeOut.Copy()));
            doorLight4.RunAction(new CCSequence(new CCDelayTime((Single)MyRandom.NextDouble()), fadeOut));
            CCDelayTime delay = new CCDelayTime(2);
            CCCallFunc enablePlayers = new CCCallFunc(PreparePlayerPositions);
            MyLevelLayer.GroundLayer.RunAction(new CCSequence(delay, enablePlayers));
            State = DojoFightMiniGameState.ClosingDoors;
            // On a touch virtual gamepad that is not in traditional mode, the move tutorial plays
            // for five seconds.
            if (General.VirtualGamePad != null && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad
                && !General.VirtualGamePad.TraditionalGamePad)
            {
                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbMove, 0f);
                CCDelayTime delay2 = new CCDelayTime(5);
                CCCallFunc hideTutorial = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);
                MyLevelLayer.RunAction(new CCSequence(delay2, hideTutorial));
            }
        }

        public override MultiPlayerProcessState ProcessMultiPlayerCommand()
        {
            MultiPlayerProcessState state = base.ProcessMultiPlayerCommand();
            if (state == MultiPlayerProcessState.NotProcessed)
            {
                // Key 88 holds the event code; code 130 is the wave event built by
                // ProceedWithNextAttackWave.
                if ((Byte)CNMultiPlayer.LastEventData[(Byte)88] == 130)
                {
                    state = MultiPlayerProcessState.Processed;
                    Byte[] enemyTypes = (Byte[])CNMultiPlayer.LastEventData[(Byte)131];
                    Single[] delays = (Single[])CNMultiPlayer.LastEventData[(Byte)132];
                    Single[] xPositions = (Single[])CNMultiPlayer.LastEventData[(Byte)133];
                    Single[] yPositions = (Single[])CNMultiPlayer.LastEventData[(Byte)134];
                    CreateNextWaveEnemies(enemyTypes, delays, xPositions, yPositions);
                }
            }
            return state;            
        }

        /// <summary>
        /// Slides door 3 back up by its height and fades its light in, reopening the way out. The
        /// state becomes Finished, which HasFinished reports.
        /// </summary>
        protected override void GameEnded()
        {
            base.GameEnded();
            State = DojoFightMiniGameState.Finished;
            CNSprite door = MyLevelLayer.TaggedItems[ItemTags.Door3];
            CNSprite doorLight = MyLevelLayer.TaggedItems[ItemTags.DoorLight3];
            door.RunAction(new CNEaseSineIn(new CCMoveBy(0.75f, new CCPoint(0, door.ContentSize.Height))));
            CCFadeTo fadeIn = new CCFadeTo(0.5f, 255);
            doorLight.RunAction(fadeIn);
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("MansionDoorOpen");
            }
        }

        public override bool HasFinished()
        {
            return State == DojoFightMiniGameState.Finished;
        }

        public override void CleanUp()
        {
            // Positions are cleared before the base cleanup runs.
            MyPlayerPositions.Clear();
            base.CleanUp();
        }

        /// <summary>
        /// Walking target for one player during positioning: where to go, the unit direction to
        /// walk in, and whether the player has arrived.
        /// </summary>
        protected class PlayerPosition
        {
            public CCPoint Destination = CCPoint.Zero;
            public CCPoint Direction = CCPoint.Zero;
            public CNPlayerSprite Player;
            public Boolean InPosition;
        }

        public enum DojoFightMiniGameState
        {
            Initializing,
            ClosingDoors,
            PreStartAnimation,
            PositioningPlayers,
            GetReady,
            Playing,
            EndingPlay,
            PostGamePlay,
            Finished
        }
    }
}
