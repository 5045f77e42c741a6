/*
 * Runs a grid-based rock-dodging mini game. The constructor reads the grid size from the level
 * commands, lays out cell-centre coordinates around the screen centre and marks every cell empty.
 * Update then drives a state machine: a screen shake, walking up to four players onto the cells
 * around the centre, the ready logo, and the play phase. During play an attack timer calls
 * PrepareNextAttack, which picks random rows and columns as bit masks; these are replayed at once
 * locally or sent to other devices and replayed from ProcessMultiPlayerCommand, and each set bit
 * becomes a rolling rock. MyPlayGrid is shared by player moves, multiplayer updates and the
 * computer-player logic, with -1 for an empty cell.
 */
using System;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
	public class RockAvoidMiniGameAI : MiniGameAIBase
	{
		/// <summary>
		/// Phases in the order the code moves through them: Initializing, PreStartAnimation (set as
		/// soon as the shake starts), PositioningPlayers (set by ShakeFinished), PreStartAnimation
		/// again, GetReady, Playing (set by ReadyToPlay), PostGamePlay and Finished (set by
		/// GameEnded). Update has no case for GetReady, PostGamePlay or Finished.
		/// </summary>
		public enum RockAvoidMiniGameState
		{
			Initializing = 0,
			PreStartAnimation = 1,
            PositioningPlayers = 2,
			GetReady = 3,
			Playing = 4,
            PostGamePlay = 5,
			Finished = 6
		}

		/// <summary>
		/// Walk target for one player during PositioningPlayers. Direction is the unit vector from
		/// the start position to Destination. InPosition latches once the player has reached or
		/// passed Destination on both axes.
		/// </summary>
		protected class PlayerPosition
		{
			public CNPlayerSprite Player;
			public CCPoint Destination = CCPoint.Zero;
			public CCPoint Direction = CCPoint.Zero;
			public bool InPosition;
		}

		/// <summary>
		/// Spacing between neighbouring cell centres in points, 37 wide by 21 high. It is used for
		/// the layout, the rock travel times, the jump heights and the player start offsets.
		/// </summary>
		private static CCSize PCellSize = new CCSize (37f, 21f);
		protected CCAnimate MyRockExplosionAnimation;
		protected CCAnimate MyRockVerticalAnimation;
		protected CCAnimate MyRockHorizontalAnimation;
        /// <summary>
        /// Screen X of each grid column's centre, built once in the constructor and indexed by
        /// column number. The property below returns this same list object, so callers see and can
        /// change the live values.
        /// </summary>
        protected System.Collections.Generic.List<float> PXPositions = new System.Collections.Generic.List<float>();
        public System.Collections.Generic.List<float> XPositions
        {
            get
            {
                return PXPositions;
            }
        }
        /// <summary>
        /// Screen Y of each row's centre. Values grow with the index, so row 0 has the smallest Y
        /// and moving Up means row + 1.
        /// </summary>
        protected System.Collections.Generic.List<float> PYPositions = new System.Collections.Generic.List<float>();
        public System.Collections.Generic.List<float> YPositions
        {
            get
            {
                return PYPositions;
            }
        }
		public static CCSize CellSize
		{
			get
			{
				return RockAvoidMiniGameAI.PCellSize;
			}
		}
		private RockAvoidMiniGameAI.RockAvoidMiniGameState State { get; set; }
		/// <summary>
		/// Columns by rows, parsed from the level's Grid command. It stays zero-sized if the
		/// command is absent.
		/// </summary>
		protected CCSize MyGridSize = CCSize.Zero;
		protected CCRect MyScreenRect = CCRect.Zero;
		protected CCPoint MyScreenCenter = CCPoint.Zero;
		/// <summary>
		/// Filled by ShakeFinished with one entry per player and walked each frame in
		/// PositioningPlayers.
		/// </summary>
		protected System.Collections.Generic.List<RockAvoidMiniGameAI.PlayerPosition> MyPlayerPositions = new System.Collections.Generic.List<RockAvoidMiniGameAI.PlayerPosition>();
		/// <summary>
		/// Column and row numbers that no rock uses in the current attack. PrepareNextAttack
		/// refills them and draws from them, and ProceedWithNextCollectibles clears them
		/// afterwards.
		/// </summary>
		private System.Collections.Generic.List<byte> MyXRockEmptyPositions = new System.Collections.Generic.List<byte>();
		private System.Collections.Generic.List<byte> MyYRockEmptyPositions = new System.Collections.Generic.List<byte>();
        /// <summary>
        /// Rocks still in flight. Update checks them every frame, and the play phase can only end
        /// when this list is empty.
        /// </summary>
        private System.Collections.Generic.List<CNRockSprite> MyRollingRocks = new System.Collections.Generic.List<CNRockSprite>();
		/// <summary>
		/// Attacks launched so far, compared against MyAttackEndNo, which ReadyToPlay sets.
		/// </summary>
		private int MyAttackNo;
		private int MyAttackEndNo;
		/// <summary>
		/// Seconds left until the next attack. Update counts it down, and AnimateNextAttack resets
		/// it for the first rock of each attack.
		/// </summary>
		private float MyNextAttackTimeCounter;
		private System.Collections.Generic.List<CCPoint> MyCollectibleEmptyPositions = new System.Collections.Generic.List<CCPoint>();
		/// <summary>
		/// Cells whose column and row both stay free of rocks in the current attack. The computer
		/// players aim for one of these.
		/// </summary>
		private System.Collections.Generic.List<CCPoint> MyAIPlayerEmptyCellPoints = new System.Collections.Generic.List<CCPoint> ();
		/// <summary>
		/// Indexed [column, row]. Each entry holds the id of the player standing there, or -1 when
		/// the cell is empty.
		/// </summary>
		private int[,] MyPlayGrid;

		public RockAvoidMiniGameAI (CNLevel levelLayer, System.Collections.Generic.List<CNCommand> commands) : base(levelLayer)
		{
            // A Grid value such as "5x4" is split on 'x' and parsed with the invariant culture, so
            // the device locale cannot change how it is read. A later Grid command overrides an
            // earlier one.
            foreach (CNCommand command in commands)
            {
                if (command.Name == "Grid")
                {
                    string[] values = command.Value.Split('x');
                    MyGridSize = new CCSize(Convert.ToSingle(values[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(values[1], System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            General.GameType = GameType.RockAvoid;
            State = RockAvoidMiniGameState.Initializing;
            // The scroll position is negated so the rect covers the currently visible game area in
            // layer coordinates.
            MyScreenRect = new CCRect(-MyLevelLayer.ScrollPosition.X, -MyLevelLayer.ScrollPosition.Y, General.GameAreaSize.Width, General.GameAreaSize.Height);
            MyPlayGrid = new int[(int)MyGridSize.Width, (int)MyGridSize.Height];
			// Start with every cell empty. Any value other than -1 is read as a player id.
			for (int x = 0; x < MyGridSize.Width; x++) 
			{
				for (int y = 0; y < MyGridSize.Height; y++) 
				{
					MyPlayGrid [x, y] = -1;
				}
			}
				
            CNShapeCache.SharedShapeCache.AddShapesFromFile("Content/Collision/RockAttack.xml");

            MyRockHorizontalAnimation = General.CreateAnimation("Rock_Horizontal", 0.05f, 1, 8);
            MyRockVerticalAnimation = General.CreateAnimation("Rock_Vertical", 0.05f, 1, 8);
            MyRockExplosionAnimation = General.CreateAnimation("Rock_Explosion", 0.075f, 1, 9);

			// Columns are centred on the screen. For example, a width of 5 with MidX 240 starts at
			// 240 - 4 * 37 / 2 = 166, giving 166, 203, 240, 277 and 314.
			float xStartingPosition = MyScreenRect.MidX - ((MyGridSize.Width - 1) * RockAvoidMiniGameAI.CellSize.Width) / 2f;
			for (int xNo = 0; xNo < MyGridSize.Width; xNo++) 
			{
                PXPositions.Add(xStartingPosition + RockAvoidMiniGameAI.CellSize.Width * xNo);
			}

			// Rows are centred on MidY in the same way, one cell height apart and increasing
			// upward.
			float yStartingPosition = MyScreenRect.MidY - ((MyGridSize.Height - 1) * RockAvoidMiniGameAI.CellSize.Height) / 2f;
            for (int yNo = 0; yNo < MyGridSize.Height; yNo++) 
            {
                PYPositions.Add(yStartingPosition + RockAvoidMiniGameAI.CellSize.Height * yNo);
            }
				
			// shakeIndex counts players given a question bubble. Each player gets one when
			// Next(100) returns 51 to 99, a 49-in-100 chance. If no player got one, a random
			// player shows an exclamation instead, so at least one player reacts.
			int shakeIndex = 0;
            foreach (CNPlayerSprite player in AI.Players)
            {
                player.ResetPlayerAction();
				player.MoveRatio = CCPoint.Zero;
                // Players stay paused until ReadyToPlay unpauses them through
                // ChangePlayerPauseState.
                player.Paused = true;
                player.ChangeUIDependingOnGameType();

                if (MyRandom.Next(100) > 50)
                {
                    player.ShowSpeechBubble(BubbleIcons.Question);
					shakeIndex++;
                }
            }

			if (shakeIndex == 0 && AI.Players.Count > 0)
			{
				AI.Players [MyRandom.Next (AI.Players.Count)].ShowSpeechBubble (BubbleIcons.Exclamation);
			}

            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PreloadEffect("VolcanoCrumbleLow");
            }

            // With the on-screen gamepad active, the thumb-move tutorial is shown and then stopped
            // by an action on the level layer 6 s later.
            if (General.VirtualGamePad != null && CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
            {
                General.VirtualGamePad.ShowTutorialAnimation(VirtualGamePadTutorialTypes.LeftThumbMove, 0f);
                CCDelayTime delay = new CCDelayTime(6f);
                CCCallFunc call = new CCCallFunc(General.VirtualGamePad.StopActiveTutorialAnimation);
                MyLevelLayer.RunAction(new CCSequence(delay, call));
            }
        }

		public override void Update (float time)
		{
			switch (State)
			{
				// Runs once. It starts the rumble sound, a 2.5 s shake and then ShakeFinished, and
				// switches state at once so this setup is not queued again on the next frame.
				case RockAvoidMiniGameState.Initializing:
	                CNPlaySound playSound = new CNPlaySound("VolcanoCrumbleLow", Settings.PlaySound, -1f);
					
	                CNShake shakeAction = new CNShake(2.5f, 2f);
	                CCCallFunc shakeFinished = new CCCallFunc(ShakeFinished);
	                MyLevelLayer.RunAction(new CCSequence(playSound, shakeAction, shakeFinished));

	                if (Settings.PlayMusic)
	                {
	                    CNFadeMusic fadeMusic = new CNFadeMusic(0f, true, 0.05f);
	                    MyLevelLayer.RunAction(fadeMusic);
	                }
	                State = RockAvoidMiniGameState.PreStartAnimation;
				break;
				// Each frame walks every player not yet placed toward its destination. An axis
				// counts as finished once the player has passed the destination in its travel
				// direction or sits exactly on it. A frame that overshoots is then snapped back to
				// the exact destination.
				case RockAvoidMiniGameState.PositioningPlayers:
					int counter = 0;
					foreach (RockAvoidMiniGameAI.PlayerPosition position in MyPlayerPositions)
					{
						if (!position.InPosition)
						{
							position.Player.WalkPlayer(time * position.Direction.X * CNPlayerSprite.MoveSpeed, time * position.Direction.Y * CNPlayerSprite.MoveSpeed);

							bool xEnded = false;
							bool yEnded = false;
							if (position.Direction.X > 0f && position.Destination.X < position.Player.RealPosition.X)
							{
								xEnded = true;
							}
							else if (position.Direction.X < 0f && position.Destination.X > position.Player.RealPosition.X)
							{
								xEnded = true;
							}
                            else if (position.Destination.X == position.Player.RealPosition.X)
                            {
                                xEnded = true;
                            }

							if (position.Direction.Y > 0f && position.Destination.Y < position.Player.RealPosition.Y)
							{
								yEnded = true;
							}
							else if (position.Direction.Y < 0f && position.Destination.Y > position.Player.RealPosition.Y)
							{
								yEnded = true;
							}
                            else if (position.Destination.Y == position.Player.RealPosition.Y)
                            {
                                yEnded = true;
                            }

							// Snapping puts the player exactly on the cell centre, whatever
							// distance the last frame covered.
							if (xEnded && yEnded)
							{
								position.Player.RealPosition = position.Destination;
								position.InPosition = true;
								position.Player.IdlePlayer(ItemDirections.Right);
								counter++;
							}
						}
						else
						{
							counter++;
						}

	                    // counter includes players placed on earlier frames, so the state switches
	                    // once every player in AI.Players is in position.
	                    if (counter == AI.Players.Count)
	                    {
	                        State = RockAvoidMiniGameState.PreStartAnimation;
	                    }
					}
				break;
				// This state is entered twice: right after the shake starts, and again after
				// positioning. It only advances once MyReadyLogoIsShown is set. ShowReadyLogo is
				// scheduled by ShakeFinished 0.5 s after positioning starts.
				case RockAvoidMiniGameState.PreStartAnimation:
					if (MyReadyLogoIsShown)
					{
						HideReadyLogo();
                        State = RockAvoidMiniGameState.GetReady;
					}
				break;
				case RockAvoidMiniGameState.Playing:
                    // This is an index loop because rocks can be removed from the list inside it.
                    for (int rlNo = 0; rlNo < MyRollingRocks.Count; rlNo++)
                    {
	                    CNRockSprite rock = MyRollingRocks [rlNo];
	                    // Only rocks rolling upward (end point above start) are tested against the
	                    // Custom1 polygons. A rock whose position falls inside one stops, silences
	                    // its roll loop, plays the explosion and removes itself. It is also
	                    // dropped from MyRollingRocks and from the RockAI members.
	                    if (rock.RollEndPoint.Y > rock.RollStartPoint.Y)
	                    {
	                        bool hitStaticPlatform = false;
	                        for (int pNo = 0; pNo < MyLevelLayer.Polygons[PolygonTypes.Custom1].Count; pNo++)
	                        {
	                            Collision polygon = MyLevelLayer.Polygons[PolygonTypes.Custom1][pNo];
	                            CCPoint[] polygonPoints = polygon.CalculatedPoints.ToArray();
	                            if (polygon.IsPointInPolygon(rock.RealPosition, polygonPoints))
	                            {
	                                rock.StopAllActions();

                                    if (rock.RollSoundId > int.MinValue)
                                    {
                                        CocosDenshion.CCSimpleAudioEngine.SharedEngine.StopEffect(rock.RollSoundId);
                                        rock.RollSoundId = int.MinValue;
                                    }

	                                CCRemoveSelf remove = new CCRemoveSelf();
	                                CNPlaySound playSoundLocal = new CNPlaySound("RockExplode1", Settings.PlaySound, -1f);
	                                CCSequence sequence = new CCSequence(playSoundLocal, MyRockExplosionAnimation.Copy(), remove);
	                                rock.RunAction(sequence);
	                                rock.Shadow.StopAllActions();
	                                rock.Shadow.Visible = false;

	                                MyRollingRocks.RemoveAt(rlNo);
	                                // Step back so the rock that moved into this slot is not
	                                // skipped.
	                                rlNo--;
	                                RockAI ai = (RockAI)AI.GetAIFromType(typeof(RockAI));
	                                if (ai != null)
	                                {
	                                    ai.Members.Remove(rock);
	                                }

	                                hitStaticPlatform = true;
	                                break;
	                            }
	                        }

	                        // An exploded rock gets no hit handling or reordering.
	                        if (hitStaticPlatform)
	                        {
	                            continue;
	                        }
	                    }

	                    // Each player hit by this rock is slid back over 0.25 s to the centre of
	                    // the cell the grid says they occupy. A player not on the grid gets (-1,
	                    // -1) and is left where it is.
	                    if (rock.HitItems.Count > 0)
	                    {
	                        for (int hiNo = 0; hiNo < rock.HitItems.Count; hiNo++)
	                        {
	                            CNPlayerSprite playerSprite = (CNPlayerSprite)rock.HitItems[hiNo];
	                            CCPoint cellPoint = GetPlayerCellPoint(playerSprite.GetPlayerId());
	                            if (cellPoint.X > -1 && cellPoint.Y > -1)
	                            {
	                                CNMoveBy moveBy = new CNMoveBy(0.25f, new CCPoint(PXPositions[(int)cellPoint.X], PYPositions[(int)cellPoint.Y]) - playerSprite.RealPosition, MyLevelLayer, true);
	                                playerSprite.RunAction(moveBy);
	                            }
	                        }
	                        rock.HitItems.Clear();
	                    }

	                    // Lower rocks get a higher z-order, so rocks further down the screen draw
	                    // in front.
	                    rock.Parent.ReorderChild(rock, General.ZOrderStart - (int)rock.Position.Y);
	                }

					MyNextAttackTimeCounter -= time;
					// Once the last attack has been launched, the phase waits for the remaining
					// rocks to finish before moving to PostGamePlay. In local play the post-game
					// animation runs here; online only the host announces it.
					if (MyAttackNo >= MyAttackEndNo)
					{
						if (MyRollingRocks.Count == 0)
						{
							State = RockAvoidMiniGameState.PostGamePlay;

							if (Settings.IsLocalPlay())
							{
								RunPostGameAnimation();
							}
							else
							{
								if (CNMultiPlayer.IsHost)
								{
									SendMultiPlayerData(MultiPlayerDataKeys.PostGamePlay, true);
								}
							}
						}
					}
					else if (MyNextAttackTimeCounter <= 0f && !IsGameOver && Settings.IsAIDecider())
	                {
	                    PrepareNextAttack();

						if (Settings.IsLocalPlay())
						{
                            ProceedWithNextCollectibles();
						}
	                }
				break;
			}
		}

		protected override void ReadyToPlay ()
		{
			base.ReadyToPlay ();
			// Number of attacks in a round. For example, a DifficultyRatio of 0.5 gives 20 -
			// (int)2.5 = 18, and a ratio of 1 gives 15.
			MyAttackEndNo = 20 - (int)(Settings.DifficultyRatio * 5f);
			MyAttackNo = 0;
			State = RockAvoidMiniGameState.Playing;

			ChangePlayerPauseState (false);

			// The first attack is launched at once instead of waiting for the timer.
			if (Settings.IsAIDecider())
			{
				PrepareNextAttack();

				if (Settings.IsLocalPlay())
				{
					ProceedWithNextCollectibles ();
				}
			}
		}

		private void ChangePlayerPauseState (bool pause)
		{
			foreach (CNPlayerSprite player in AI.Players)
			{
				player.Paused = pause;
			}
		}

        private void ShakeFinished()
        {
            int counter = 1;
            // The centre of the visible area at the moment the shake ends, in layer coordinates.
            MyScreenCenter = -MyLevelLayer.ScrollPosition + (General.GameAreaSize / 2f);
            foreach (CNPlayerSprite player in AI.Players)
            {
				RockAvoidMiniGameAI.PlayerPosition position = new RockAvoidMiniGameAI.PlayerPosition();
				position.Player = player;
                // Up to four players take the cells around the screen centre, offset by half a
                // cell: the first lower-left, the second upper-right, the third upper-left and the
                // fourth lower-right. Any further player keeps a zero destination.
                switch(counter)
                {
                    case 1:
						position.Destination = MyScreenCenter - CellSize / 2f;
                    break;
                    case 2:
						position.Destination = MyScreenCenter + CellSize / 2f;
                    break;
                    case 3:
						position.Destination = MyScreenCenter + new CCPoint(-CellSize.Width / 2f, CellSize.Height / 2f);
                    break;
                    case 4:
						position.Destination = MyScreenCenter + new CCPoint(CellSize.Width / 2f, - CellSize.Height / 2f);
                    break;
                }

				// Normalised so that, in Update, the per-frame step is time * MoveSpeed along this
				// direction.
				position.Direction = position.Destination - player.RealPosition;
				position.Direction /= position.Direction.Length;
                MyPlayerPositions.Add(position);

				// The destination is matched exactly against the cell centres. With an even width
				// of 4, columns sit at MidX -55.5, -18.5, +18.5 and +55.5, so MidX - 18.5 hits
				// column 1 when the screen centre equals MyScreenRect's centre. If nothing
				// matches, the player is not entered in the grid.
				bool breakOut = false;
				for (int xNo = 0; xNo < XPositions.Count; xNo++) 
				{
					for (int yNo = 0; yNo < YPositions.Count; yNo++) 
					{
						if (XPositions [xNo] == position.Destination.X && YPositions [yNo] == position.Destination.Y) 
						{
							MyPlayGrid [xNo, yNo] = player.GetPlayerId ();
							breakOut = true;
							break;
						}
					}

					if (breakOut) 
					{
						break;
					}
				}

                counter++;
            }

            // Walking starts on the next Update, and the ready logo is scheduled half a second
            // later.
            State = RockAvoidMiniGameState.PositioningPlayers;
            CCDelayTime delay = new CCDelayTime(0.5f);
            CCCallFunc call = new CCCallFunc(ShowReadyLogo);
            MyReadyLogo.RunAction(new CCSequence(delay, call));
        }

		private void PrepareNextAttack ()
		{
            // Rocks per attack grow with the attack count. The loop below runs rollCount + 1
            // times, so attacks 0-4 get 4 rocks, 5-9 get 5 and 10-14 get 6.
            int rollCount = 3 + MyAttackNo / 5;
			MyXRockEmptyPositions.Clear ();
			MyYRockEmptyPositions.Clear ();
            // Every column and row starts free for this attack.
            for (byte xPositionNo = 0; xPositionNo < MyGridSize.Width; xPositionNo++)
            {
                MyXRockEmptyPositions.Add(xPositionNo);
            }

            for (byte yPositionNo = 0; yPositionNo < MyGridSize.Height; yPositionNo++)
            {
                MyYRockEmptyPositions.Add(yPositionNo);
            }

			// Bit n of roadDataX marks column n as used and bit n of roadDataY marks row n, so
			// only roads 0-7 fit, matching the eight-bit scans in ProceedWithNextAttack. A
			// direction bit is set only for roads picked in the row-preferring branch, and
			// ProceedWithNextAttack later turns that bit into the rock's entry edge.
			byte roadDataX = 0;
			byte roadDataY = 0;
			byte directionDataX = 0;
			byte directionDataY = 0;

            for (int rollNo = 0; rollNo <= rollCount; rollNo++)
            {
				// Values 51-99 prefer a column and 0-50 prefer a row. The preferred axis is only
				// used while it still has more than one free road; once it is down to one, the
				// road comes from the other axis instead.
				byte rollPositionChance = (byte)MyRandom.Next(100);
				byte roadNo = 0;
				if (rollPositionChance > 50)
                {
					if (MyXRockEmptyPositions.Count > 1)
					{
						roadNo = MyXRockEmptyPositions[MyRandom.Next(MyXRockEmptyPositions.Count)];
	                    MyXRockEmptyPositions.Remove(roadNo);
						roadDataX |= (byte)Math.Pow(2, roadNo);
					}
					else
					{
						roadNo = MyYRockEmptyPositions[MyRandom.Next(MyYRockEmptyPositions.Count)];
						MyYRockEmptyPositions.Remove(roadNo);
						roadDataY |= (byte)Math.Pow(2, roadNo);
					}
                }
                else
                {
					if (MyYRockEmptyPositions.Count > 1)
					{
						roadNo = MyYRockEmptyPositions[MyRandom.Next(MyYRockEmptyPositions.Count)];
						MyYRockEmptyPositions.Remove(roadNo);
						roadDataY |= (byte)Math.Pow(2, roadNo);
						directionDataY |= (byte)Math.Pow(2, roadNo);
					}
					else
					{
						roadNo = MyXRockEmptyPositions[MyRandom.Next(MyXRockEmptyPositions.Count)];
						MyXRockEmptyPositions.Remove(roadNo);
						roadDataX |= (byte)Math.Pow(2, roadNo);
						directionDataX |= (byte)Math.Pow(2, roadNo);
					}
				}
            }

			// Safe cells are every pairing of a free column with a free row. For example, free
			// column {1} and free rows {0, 2} give cells (1, 0) and (1, 2).
			MyAIPlayerEmptyCellPoints.Clear ();
			foreach (byte xCellNo in MyXRockEmptyPositions) 
			{
				foreach (byte yCellNo in MyYRockEmptyPositions) 
				{
					MyAIPlayerEmptyCellPoints.Add (new CCPoint (xCellNo, yCellNo));
				}
			}

			if (Settings.IsLocalPlay())
			{
				ProceedWithNextAttack (roadDataX, roadDataY, directionDataX, directionDataY);
			}
			else
			{
				// Online, the four masks are sent as a NextAttack event. The timer is parked at
				// float.MaxValue so Update starts no new attack until AnimateNextAttack resets it
				// for the first rock of an attack.
				MyMultiplayerData.Add (MultiPlayerDataKeys.AIValue0, roadDataX);
				MyMultiplayerData.Add (MultiPlayerDataKeys.AIValue1, roadDataY);
				MyMultiplayerData.Add (MultiPlayerDataKeys.AIValue2, directionDataX);
				MyMultiplayerData.Add (MultiPlayerDataKeys.AIValue3, directionDataY);
				SendMultiPlayerData(MultiPlayerDataKeys.NextAttack, true);
				MyNextAttackTimeCounter = float.MaxValue;
			}
		}

		private void ProceedWithNextAttack(byte roadDataX, byte roadDataY, byte directionDataX, byte directionDataY)
        {
			int index = 0;
			int rollDirection = 0;

			bool isFirst = true;
			// Column rocks are created before row rocks, and only the first rock created gets
			// isFirst. For example, roadDataX 0b0101 with directionDataX 0b0100 sends a rock down
			// column 0 (bucket 100) and one up column 2 (bucket 75).
			for (int xRockNo = 0; xRockNo < 8; xRockNo++) 
			{
				index = 0;
				rollDirection = 0;
				index = roadDataX & (int)Math.Pow (2, xRockNo);
				if (index > 0) 
				{
					if ((directionDataX & index) == index) 
					{
						rollDirection = 75;
					} 
					else 
					{
						rollDirection = 100;
					}

					AnimateNextAttack (xRockNo, rollDirection, isFirst);
					isFirst = false;
				}
			}

			// For rows, a set direction bit gives 50, which enters from the right edge and rolls
			// left. A clear bit gives 25, which enters from the left and rolls right.
			for (int yRockNo = 0; yRockNo < 8; yRockNo++) 
			{
				index = 0;
				rollDirection = 0;
				index = roadDataY & (int)Math.Pow (2, yRockNo);
				if (index > 0) 
				{
					if ((directionDataY & index) == index) 
					{
						rollDirection = 50;
					} 
					else 
					{
						rollDirection = 25;
					}

					AnimateNextAttack (yRockNo, rollDirection, isFirst);
					isFirst = false;
				}
			}
			MyAttackNo++;

            // Outside campaign play, MyAttackNo is held at MyAttackEndNo - 1. The end check in
            // Update then never passes, and attacks keep coming at the pace set by that final
            // attack number.
            if (!Settings.IsCampaignPlay() && MyAttackNo >= MyAttackEndNo)
            {
                MyAttackNo = MyAttackEndNo - 1;
            }
		}

        /// <summary>
        /// Builds one rock for the given road: a 1.5 s warning arrow, two one-cell bounces of
        /// decreasing height, then a straight roll across the rest of the area. A shadow follows
        /// the same path and a screen shake marks each landing.
        /// </summary>
        private void AnimateNextAttack (int roadNo, int rollDirection, bool isFirst)
        {
			CNRockSprite rockSprite = new CNRockSprite(RockTypes.Regular, MyLevelLayer);
            rockSprite.AnchorPoint = new CCPoint(0.5f, 0f);
		    rockSprite.CanHitPlayer = true;
            // Each rock gets a fresh item id before it is registered with the AI and added to the
            // play area.
            MyLevelLayer.ItemIdCounter++;
			rockSprite.ItemId = MyLevelLayer.ItemIdCounter;
			AI.AddItemToAI (rockSprite, MyLevelLayer);
		    MyLevelLayer.PlayAreaLayer.AddChild(rockSprite);

            CCMoveBy mainMoveBy = null;
			CCJumpBy jumpBy0 = null;
			CCJumpBy jumpBy1 = null;
			float totalDistance = 0f;
			string directionString = string.Empty;
            CCPoint warningPoint = CCPoint.Zero;
            CCPoint warningAnchor = CCPoint.Zero;
			CCMoveBy shadowMoveBy = null;

			// Buckets: up to 25 rolls right from the left edge, up to 50 rolls left from the right
			// edge, up to 75 rolls up from below the bottom edge, and anything higher rolls down
			// from the top edge.
			if (rollDirection <= 25)
			{
				//Left
				totalDistance = General.GameAreaSize.Width + rockSprite.ContentSize.Width;
				// Speed is three cells per second: the duration is the distance in cells divided
				// by 3, so each one-cell jump takes exactly 1/3 s. For example, a 480-wide area
				// and a 40-wide rock give 520 / 37 / 3, about 4.68 s.
				float totaDuration3 = ((General.GameAreaSize.Width + rockSprite.ContentSize.Width) / RockAvoidMiniGameAI.CellSize.Width) / 3f;
				// The rock starts half its width outside the left edge and an eighth of a cell
				// (2.625) below the row centre.
				rockSprite.RollStartPoint = new CCPoint(MyScreenRect.MinX - rockSprite.ContentSize.Width / 2, PYPositions[roadNo] - (CellSize.Height / 8f));
				// RollEndPoint is RollStartPoint plus the straight-roll length, which is the total
				// distance minus the two jumped cells. It serves as the move vector for
				// mainMoveBy, and Update compares its Y with the start to spot upward rolls.
				rockSprite.RollEndPoint = rockSprite.RollStartPoint + new CCPoint (General.GameAreaSize.Width + rockSprite.ContentSize.Width - (CellSize.Width * 2f), 0f);					
				jumpBy0 = new CCJumpBy ((totaDuration3 / totalDistance) * CellSize.Width, new CCPoint(CellSize.Width, 0f), CellSize.Width / 2f, 1);
				jumpBy1 = new CCJumpBy ((totaDuration3 / totalDistance) * CellSize.Width, new CCPoint(CellSize.Width, 0f), CellSize.Width / 4f, 1);
				mainMoveBy = new CCMoveBy ((totaDuration3 / totalDistance) * (totalDistance - (CellSize.Width * 2f)), rockSprite.RollEndPoint - rockSprite.RollStartPoint);
				rockSprite.RunAction (new CCRepeatForever (MyRockHorizontalAnimation.Copy ()));
				//Warning Arrow
				rockSprite.Direction = ItemDirections.Right;
				directionString = "Right";
				warningPoint = new CCPoint(PXPositions[0] - CellSize.Width / 2f, PYPositions[roadNo]);
				warningAnchor = new CCPoint(1f, 0.5f);
				// The shadow covers the whole distance in the rock's total time, so it keeps pace
				// with the bounces plus the roll.
				shadowMoveBy = new CCMoveBy (totaDuration3, new CCPoint (General.GameAreaSize.Width + rockSprite.ContentSize.Width, 0f));
			}
			else if (rollDirection <= 50)
			{
				//Right
				totalDistance = General.GameAreaSize.Width + rockSprite.ContentSize.Width;
				float totaDuration4 = ((General.GameAreaSize.Width + rockSprite.ContentSize.Width) / RockAvoidMiniGameAI.CellSize.Width) / 3f;
				rockSprite.RollStartPoint = new CCPoint(MyScreenRect.MaxX + rockSprite.ContentSize.Width / 2, PYPositions[roadNo] - (CellSize.Height / 8f));
				rockSprite.RollEndPoint = rockSprite.RollStartPoint + new CCPoint (-(General.GameAreaSize.Width + rockSprite.ContentSize.Width - (CellSize.Width * 2f)), 0f);					
				jumpBy0 = new CCJumpBy ((totaDuration4 / totalDistance) * CellSize.Width, new CCPoint(-CellSize.Width, 0f), CellSize.Width / 2f, 1);
				jumpBy1 = new CCJumpBy ((totaDuration4 / totalDistance) * CellSize.Width, new CCPoint(-CellSize.Width, 0f), CellSize.Width / 4f, 1);
				mainMoveBy = new CCMoveBy ((totaDuration4 / totalDistance) * (totalDistance - (CellSize.Width * 2f)), rockSprite.RollEndPoint - rockSprite.RollStartPoint);
				// The horizontal animation is reversed so the rock appears to spin the other way
				// while rolling left.
				rockSprite.RunAction (new CCRepeatForever (MyRockHorizontalAnimation.Reverse().Copy ()));
				//Warning Arrow
				rockSprite.Direction = ItemDirections.Left;
				directionString = "Left";
				warningPoint = new CCPoint(PXPositions[PXPositions.Count - 1] + CellSize.Width / 2f, PYPositions[roadNo]);
				warningAnchor = new CCPoint(0f, 0.5f);
				shadowMoveBy = new CCMoveBy (totaDuration4, new CCPoint (-(General.GameAreaSize.Width + rockSprite.ContentSize.Width), 0f));
			}
			else if (rollDirection <= 75)
			{
				//Top
				totalDistance = General.GameAreaSize.Height + rockSprite.ContentSize.Height;
				float totaDuration1 = ((General.GameAreaSize.Height + rockSprite.ContentSize.Height) / RockAvoidMiniGameAI.CellSize.Height) / 3f;
				// With the bottom-centre anchor set above, the rock starts a full rock height
				// below the visible area.
				rockSprite.RollStartPoint = new CCPoint(PXPositions[roadNo], MyScreenRect.MinY - rockSprite.ContentSize.Height);
				rockSprite.RollEndPoint = rockSprite.RollStartPoint + new CCPoint (0f, General.GameAreaSize.Height + rockSprite.ContentSize.Height - (CellSize.Height * 2f));					
				jumpBy0 = new CCJumpBy ((totaDuration1 / totalDistance) * CellSize.Height, new CCPoint(0f, CellSize.Height), CellSize.Height / 2f, 1);
				jumpBy1 = new CCJumpBy ((totaDuration1 / totalDistance) * CellSize.Height, new CCPoint(0f, CellSize.Height), CellSize.Height / 4f, 1);
				mainMoveBy = new CCMoveBy ((totaDuration1 / totalDistance) * (totalDistance - (CellSize.Height * 2f)), rockSprite.RollEndPoint - rockSprite.RollStartPoint);
				rockSprite.RunAction (new CCRepeatForever (MyRockVerticalAnimation.Reverse().Copy ()));
				//Warning Arrow
				rockSprite.Direction = ItemDirections.Up;
				directionString = "Up";
				warningPoint = new CCPoint(PXPositions[roadNo], PYPositions[0] - CellSize.Height / 2f);
				warningAnchor = new CCPoint(0.5f, 1f);
				shadowMoveBy = new CCMoveBy (totaDuration1, new CCPoint (0f, General.GameAreaSize.Height + rockSprite.ContentSize.Height));
			}
			else
			{
				//Bottom
				totalDistance = General.GameAreaSize.Height + rockSprite.ContentSize.Height;
				float totaDuration2 = ((General.GameAreaSize.Height + rockSprite.ContentSize.Height) / RockAvoidMiniGameAI.CellSize.Height) / 3f;
				// Anchored at its bottom, the rock starts just above the top edge.
				rockSprite.RollStartPoint = new CCPoint(PXPositions[roadNo], MyScreenRect.MaxY);
				rockSprite.RollEndPoint = rockSprite.RollStartPoint + new CCPoint (0f, -(General.GameAreaSize.Height + rockSprite.ContentSize.Height - (CellSize.Height * 2f)));					
				// The jump heights are negated for the downward roll.
				jumpBy0 = new CCJumpBy ((totaDuration2 / totalDistance) * CellSize.Height, new CCPoint(0f, -CellSize.Height), -CellSize.Height / 2f, 1);
				jumpBy1 = new CCJumpBy ((totaDuration2 / totalDistance) * CellSize.Height, new CCPoint(0f, -CellSize.Height), -CellSize.Height / 4f, 1);
				mainMoveBy = new CCMoveBy ((totaDuration2 / totalDistance) * (totalDistance - (CellSize.Height * 2f)), rockSprite.RollEndPoint - rockSprite.RollStartPoint);
				rockSprite.RunAction (new CCRepeatForever (MyRockVerticalAnimation.Copy ()));
				//Warning Arrow
				rockSprite.Direction = ItemDirections.Down;
				directionString = "Down";
				warningPoint = new CCPoint(PXPositions[roadNo], PYPositions[PYPositions.Count - 1] + CellSize.Height / 2f);
				warningAnchor = new CCPoint(0.5f, 0f);
				shadowMoveBy = new CCMoveBy (totaDuration2, new CCPoint (0f, -(General.GameAreaSize.Height + rockSprite.ContentSize.Height)));
			}

			// The shadow starts hidden at the rock's start point and is shown when it starts to
			// move.
			rockSprite.Position = rockSprite.RollStartPoint;
			rockSprite.Shadow.Position = rockSprite.RollStartPoint;
			rockSprite.Shadow.Visible = false;

            CCDelayTime roadDelay = new CCDelayTime(1.5f);
            CCShow shadowShow = new CCShow();
            // Two actions run in parallel on the shadow after the same 1.5 s delay. The scale
            // shrinks to 0.5 and back during the half-cell first bounce, and to 0.75 during the
            // quarter-cell second bounce, while the other action moves it.
            CCScaleTo scaleUp0 = new CCScaleTo(jumpBy0.Duration / 2f, 0.5f);
            CCScaleTo scaleDown0 = new CCScaleTo (jumpBy0.Duration / 2f, 1f);
            CCScaleTo scaleUp1 = new CCScaleTo(jumpBy1.Duration / 2f, 0.75f);
            CCScaleTo scaleDown1 = new CCScaleTo (jumpBy1.Duration / 2f, 1f);
            rockSprite.Shadow.RunAction (new CCSequence (roadDelay.Copy (), scaleUp0, scaleDown0, scaleUp1, scaleDown1));
            rockSprite.Shadow.RunAction(new CCSequence(roadDelay, shadowShow, shadowMoveBy));

			// The arrow sits half a cell outside the outermost cell on the entry side, anchored on
			// its inner edge. Its two blinks last 0.75 + 0.75 = 1.5 s, the same as the rock's
			// start delay, and then it removes itself.
			CCSprite warningSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("WarningArrow_" + directionString + ".png"));
            warningSprite.Position = warningPoint;
            warningSprite.AnchorPoint = warningAnchor;
		    MyLevelLayer.PlayAreaLayer.AddChild(warningSprite, int.MaxValue);
            CCBlink blink0 = new CCBlink(0.75f, 2);
            CCBlink blink1 = new CCBlink(0.75f, 4);
            CCRemoveSelf removeWarning = new CCRemoveSelf();
            warningSprite.RunAction(new CCSequence(blink0, blink1, removeWarning));

            CCDelayTime tigerDelay = new CCDelayTime(1.5f);
            CCCallFuncN rollRoad = new CCCallFuncN(PlayRollSound);
            CNPlaySound playSound0 = new CNPlaySound("RockBumpGround", Settings.PlaySound, -1f);
            CNPlaySound playSound1 = new CNPlaySound("RockBumpGround", Settings.PlaySound, -1f);
            CCCallFuncN removeRock = new CCCallFuncN(RemoveRollingRock);
            // A bump sound plays before each bounce, and the roll loop starts before the straight
            // roll. RemoveRollingRock runs when the roll ends.
            rockSprite.RunAction(new CCSequence(tigerDelay, playSound0, jumpBy0, playSound1, jumpBy1, rollRoad, mainMoveBy, removeRock));
            MyRollingRocks.Add(rockSprite);

            if (isFirst)
            {
                // The next attack comes after this rock's full run minus a head start that grows
                // with the attack number, so later attacks overlap earlier ones. With
                // MyAttackEndNo 18 and MyAttackNo 9: 1.5 + 2/3 + main roll - 9 / (18 / 3.5) is
                // about main roll + 0.42 s. MyAttackNo has not been incremented yet here.
                MyNextAttackTimeCounter = jumpBy0.Duration + jumpBy1.Duration + mainMoveBy.Duration + tigerDelay.Duration - (MyAttackNo / (MyAttackEndNo / 3.5f));

                // The level shakes at each landing: first after the 1.5 s delay plus one jump,
                // then after the second jump, with the first shake's 0.25 s counted inside that
                // wait.
                CCDelayTime bombDelay = new CCDelayTime(tigerDelay.Duration + jumpBy0.Duration);
                CNShake shake0 = new CNShake(0.25f, 2f);
                CCDelayTime delay = new CCDelayTime(jumpBy1.Duration - shake0.Duration);
                CNShake shake1 = new CNShake(0.25f, 1f);
                CCSequence sequence = new CCSequence(bombDelay, shake0, delay, shake1);
                MyLevelLayer.RunAction(sequence);
            }
		}
        
        /// <summary>
        /// Stores the looping effect's id so the explosion path in Update or RemoveRollingRock can
        /// stop it. With sound off, the id is left unchanged.
        /// </summary>
        private void PlayRollSound(CCNode node)
        {
            CNRockSprite rock = (CNRockSprite)node;
            if (Settings.PlaySound)
            {
                rock.RollSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("RockRoll", true);
            }
        }

        /// <summary>
        /// Runs at the end of a rock's action sequence when it has crossed the whole area without
        /// exploding.
        /// </summary>
        private void RemoveRollingRock(CCNode node)
        {
			CNRockSprite rock = (CNRockSprite)node;
            // In this class int.MinValue marks a rock with no roll loop running.
            if (rock.RollSoundId > int.MinValue)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.StopEffect(rock.RollSoundId);
                rock.RollSoundId = int.MinValue;
            }

            MyRollingRocks.Remove(rock);
            AI.GetAIFromType(typeof(RockAI)).Members.Remove(rock);
            rock.RemoveFromParentAndCleanup(true);
        }

		/// <summary>
		/// Finished is set by GameEnded.
		/// </summary>
		public override bool HasFinished ()
		{
			return State == RockAvoidMiniGameState.Finished;
		}


		/// <summary>
		/// Moves a player one cell if the neighbouring cell lies inside the grid and is empty. It
		/// updates both grid cells and returns whether the move happened. Up is row + 1 because row
		/// Y values grow upward. The player is expected to be on the grid.
		/// </summary>
		public bool CheckPlayerMove(int playerIndex, ItemDirections direction)
		{
			bool result = false;
			CCPoint point = GetPlayerCellPoint (playerIndex);
			int xPoint = (int)point.X;
            int yPoint = (int)point.Y;
            if (direction == ItemDirections.Up && yPoint < MyGridSize.Height - 1 && MyPlayGrid[xPoint, yPoint + 1] == -1)
			{
				result = true;
				MyPlayGrid [xPoint, yPoint] = -1;
				MyPlayGrid [xPoint, yPoint + 1] = playerIndex;
			}
            else if (direction == ItemDirections.Down && yPoint > 0 && MyPlayGrid[xPoint, yPoint - 1] == -1)
			{
				result = true;
				MyPlayGrid [xPoint, yPoint] = -1;
				MyPlayGrid [xPoint, yPoint - 1] = playerIndex;
			}
            else if (direction == ItemDirections.Left && xPoint > 0 && MyPlayGrid[xPoint - 1, yPoint] == -1)
			{
				result = true;
				MyPlayGrid [xPoint, yPoint] = -1;
				MyPlayGrid [xPoint - 1, yPoint] = playerIndex;
			}
			else if (direction == ItemDirections.Right && xPoint < MyGridSize.Width - 1 && MyPlayGrid[xPoint + 1, yPoint] == -1)
			{
				result = true;
				MyPlayGrid [xPoint, yPoint] = -1;
				MyPlayGrid [xPoint + 1, yPoint] = playerIndex;
			}

			return result;
		}

		/// <summary>
		/// Scans column by column for the first cell holding the id. When nothing matches, the
		/// outer loop runs out with x equal to the width and (-1, -1) is returned.
		/// </summary>
		public CCPoint GetPlayerCellPoint(int playerIndex)
		{
			bool found = false;
			int x = -1;
			int y = -1;
			for (x = 0; x < MyGridSize.Width; x++) 
			{
				for (y = 0; y < MyGridSize.Height; y++) 
				{
					if (MyPlayGrid [x, y] == playerIndex) 
					{
						found = true;
						break;
					}
				}

				if (found) 
				{
					break;
				}
			}

			if (x == MyGridSize.Width || y == MyGridSize.Height) 
			{
				x = -1;
				y = -1;
			}

			return new CCPoint (x, y);
		}

		/// <summary>
		/// Frees the player's cell. It does nothing when the player is not on the grid.
		/// </summary>
		public void RemovePlayerFromGame(int playerIndex)
		{
			CCPoint point = GetPlayerCellPoint (playerIndex);
			if (point.X != -1 && point.Y != -1) 
			{
				MyPlayGrid [(int)point.X, (int)point.Y] = -1;
			}
		}

		/// <summary>
		/// Applies a cell reported for a player only if that cell is empty. The old cell is freed
		/// first. With changePlayerPosition, the sprite's actions stop and it jumps to the new cell
		/// centre facing no direction.
		/// </summary>
		public void UpdateMultiPlayerCellPoint(int x, int y, CNPlayerSprite player, bool changePlayerPosition = true)
		{
			if (MyPlayGrid [x, y] == -1) 
			{
				CCPoint point = GetPlayerCellPoint (player.GetPlayerId ());
				MyPlayGrid [(int)point.X, (int)point.Y] = -1;
				MyPlayGrid [x, y] = player.GetPlayerId ();
				if (changePlayerPosition) 
				{					
					player.StopAllActions ();
					player.RealPosition = new CCPoint (XPositions [x], YPositions [y]);
					player.IdlePlayer (ItemDirections.None);
				}
			}
		}

		private void ProceedWithNextCollectibles()
		{
			// Skip chance. With DifficultyRatio 0.5 the threshold is 72.5, so rolls 0-72 return
			// early and collectibles appear 27 times in 100.
			if (MyRandom.Next (100) < 80f - (Settings.DifficultyRatio * 15f)) 
			{
				return;
			}

			// Between 0 and twice the player count minus one items.
			int maxCount = MyRandom.Next(AI.Players.Count * 2);
			// The current attack's safe cells were already copied into MyAIPlayerEmptyCellPoints,
			// and PrepareNextAttack refills both road lists before using them again.
			MyXRockEmptyPositions.Clear ();
			MyYRockEmptyPositions.Clear ();
			MyCollectibleEmptyPositions.Clear ();
			for (int xNo = 0; xNo < MyGridSize.Width; xNo++) 
			{
				for (int yNo = 0; yNo < MyGridSize.Height; yNo++) 
				{
					MyCollectibleEmptyPositions.Add (new CCPoint (xNo, yNo));
				}
			}

			while (maxCount > 0) 
			{
				maxCount--;
				// Each item starts within the first half of the time left before the next attack
				// and ends between 2 s and that time. It takes a cell no other item in this batch
				// uses, placed an eighth of a cell below the cell centre.
				float startTime = (float)MyRandom.NextDouble () * (MyNextAttackTimeCounter / 2f);
				CCPoint destination = MyCollectibleEmptyPositions [MyRandom.Next (MyCollectibleEmptyPositions.Count)];
				MyCollectibleEmptyPositions.Remove (destination);
				float endTime = 2f + (float)MyRandom.NextDouble () * (MyNextAttackTimeCounter - 2f);
				MyLevelLayer.CreateCollectibleItem (new CCPoint (XPositions [(int)destination.X], YPositions [(int)destination.Y] - CellSize.Height / 8f), -1, -1, startTime, endTime, !Settings.IsLocalPlay());
			}
		}

		public override MultiPlayerProcessState ProcessMultiPlayerCommand ()
		{
			// The base class handles its shared events first. Only an event it left unprocessed is
			// checked for NextAttack.
			MultiPlayerProcessState result = base.ProcessMultiPlayerCommand ();

			if (result == MultiPlayerProcessState.NotProcessed) 
			{
				if ((byte)CNMultiPlayer.LastEventData [MultiPlayerDataKeys.EventType] == MultiPlayerDataKeys.NextAttack)
				{
					result = MultiPlayerProcessState.Processed;
					// The four masks come back in the same AIValue slots PrepareNextAttack packed
					// them into.
					byte roadDataX = (byte)CNMultiPlayer.LastEventData[MultiPlayerDataKeys.AIValue0];
					byte roadDataY = (byte)CNMultiPlayer.LastEventData[MultiPlayerDataKeys.AIValue1];
					byte directionDataX = (byte)CNMultiPlayer.LastEventData[MultiPlayerDataKeys.AIValue2];
					byte directionDataY = (byte)CNMultiPlayer.LastEventData[MultiPlayerDataKeys.AIValue3];
					ProceedWithNextAttack (roadDataX, roadDataY, directionDataX, directionDataY);
					// Only the host adds collectibles, after the attack has reset the timer they
					// are timed against.
					if (CNMultiPlayer.IsHost) 
					{
						ProceedWithNextCollectibles ();
					}
				}
			}

			return result;
		}

		protected override void GameEnded ()
		{
			base.GameEnded ();
			State = RockAvoidMiniGameState.Finished;
		}

		/// <summary>
		/// Computer player: only when idle, it chooses a target cell among this attack's safe cells
		/// and sets MoveRatio toward it along one axis.
		/// </summary>
		public override void UpdatePlayerAI (CNPlayerSprite player)
		{
			if (player.CurrentPlayerAction == PlayerActions.Idle) 
			{				
				CCPoint pointPlayer = GetPlayerCellPoint (player.PlayerIndex);
				CCPoint point = CCPoint.Zero;
				// If the player already stands on a safe cell, it stays put. Otherwise the first
				// safe cell is taken, and any empty safe cell closer to the player replaces it.
				foreach (CCPoint cellPoint in MyAIPlayerEmptyCellPoints) 
				{
					if (MyPlayGrid [(int)cellPoint.X, (int)cellPoint.Y] == player.PlayerIndex) 
					{
						point = pointPlayer;
						break;
					}
						
					if (point == CCPoint.Zero) 
					{
						point = cellPoint;
					}
					else
					{
						if (MyPlayGrid [(int)cellPoint.X, (int)cellPoint.Y] == -1 && CCPoint.Distance (pointPlayer, cellPoint) < CCPoint.Distance (pointPlayer, point)) 
						{
							point = cellPoint;
						}
					}
				}

				if (point != pointPlayer)
				{
					CCPoint dif = point - pointPlayer;
                    // Moves vertically when the vertical gap is larger, or when the horizontal
                    // neighbour toward the target is taken. For example, from (2, 1) to (3, 3) the
                    // gap is (1, 2), giving MoveRatio (0, 2). From (1, 1) to (3, 2), with cell (2,
                    // 1) empty, it gives (2, 0).
                    if (Math.Abs(dif.Y) > Math.Abs(dif.X) || MyPlayGrid[(int)pointPlayer.X + (dif.X < 0f ? -1 : 1), (int)pointPlayer.Y] != -1)
                    {
						player.MoveRatio = new CCPoint (0f, point.Y - pointPlayer.Y);
					} 
					else 
					{
						player.MoveRatio = new CCPoint (point.X - pointPlayer.X, 0f);
					}
				}
				else 
				{
					player.MoveRatio = CCPoint.Zero;					
				}
			}
		}

		/// <summary>
		/// Empties every list and drops the animations before the base clean-up runs.
		/// </summary>
		public override void CleanUp ()
		{
			MyPlayerPositions.Clear ();
            PXPositions.Clear();
            PYPositions.Clear();
			MyXRockEmptyPositions.Clear ();
			MyYRockEmptyPositions.Clear ();
			MyCollectibleEmptyPositions.Clear ();
			MyRollingRocks.Clear ();
			MyRockExplosionAnimation = null;
			MyRockVerticalAnimation = null;
			MyRockHorizontalAnimation = null;
			MyAIPlayerEmptyCellPoints.Clear ();
			base.CleanUp ();
		}
	}
}
