/*
 * Moves the camera between a level's scroll points, spawns each point's characters as the camera
 * nears them, and runs ambient effects (clouds, fog, rain, falling blossoms and looping background
 * sprite motion). UpdateScreenScrolling gets a speed ratio from where the players stand inside the
 * view and steps ScrollPosition toward the current scroll point, spawning characters on the way.
 * On arrival it snaps onto the point and calls ProceedWithScrollPoint, which prunes empty AI
 * groups, resets player AI and then starts the point's characters or a mini-game AI.
 * ScrollPosition, CurrentScrollPointIndex, CurrentScrollPointState, ItemIdCounter and MyAirLayer
 * are shared by these methods. In online campaign play, scroll progress is sent to other players.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using System.Runtime.Serialization.Json;
using System.Linq;
using ExitGames.Client.Photon;


namespace SyteVik
{
	public partial class CNLevel: CCLayerColor
	{
		/// <summary>
		/// Acts only while Scrolling and only when the screen center (-ScrollPosition plus half the
		/// game area) equals the point's position exactly; UpdateScreenScrolling snaps
		/// ScrollPosition onto the point right before calling, which makes this equality hold.
		/// Setting the state to InPoint makes later calls do nothing until the state changes again.
		/// </summary>
		public void ProceedWithScrollPoint()
		{
			CNScrollPoint item = ScrollPoints[CurrentScrollPointIndex];

			if (CurrentScrollPointState == ScrollPointState.Scrolling && item.Position == (-ScrollPosition + General.GameAreaSize / 2))
			{
				// remove the emptied AI groups
				for (int i = 0; i < AI.Members.Count; i++)
				{
					AIBase aiBase = AI.Members[i];

					if (aiBase.Members.Count == 0)
					{
						if (!aiBase.IsStaticAI())
						{
							aiBase.CleanUp();
							AI.Members.RemoveAt(i);
							// Steps back one slot so the group that shifted into index i after
							// RemoveAt is not skipped.
							i = i - 1;
						}
					}
				}

				foreach (CNPlayerSprite playerSprite in AI.Players)
					AI.PlayerAIStates[playerSprite].Reset(true);

				CurrentScrollPointState = ScrollPointState.InPoint;

				// Basic points spawn their characters and run their commands; MiniGame points
				// instead read the game name from the first command named "Game" and add the
				// matching mini-game AI, built from the point's full command list.
				if (item.Type == ScrollPointType.Basic)
				{
					CreateScrollPointCharacters(item);
					ProcessScrollPointCommands(item);
				}
				else if (item.Type == ScrollPointType.MiniGame)
				{
					string gameName = string.Empty;

					for (int i = 0; i < item.Commands.Count; i++)
					{
						CNCommand command = item.Commands[i];
						if (command.Name == "Game")
						{
							gameName = command.Value;
							break;
						}
					}

					MiniGameAIBase miniGameAI = null;

					switch (gameName)
					{
						case "RockAvoid":
							miniGameAI = new RockAvoidMiniGameAI(this, item.Commands);
							break;
						case "WallCrush":
							miniGameAI = new WallCrushMiniGameAI(this, item.Commands);
							break;
						case "DojoFight":
							miniGameAI = new DojoFightMiniGameAI(this, item.Commands);
							break;
						case "FlappyDragon":
							miniGameAI = new FlappyDragonMiniGameAI(this, item.Commands);
							break;
						case "CliffJump":
							miniGameAI = new CliffJumpMiniGameAI(this, item.Commands);
							break;
						case "WallJump":
							miniGameAI = new WallJumpMiniGameAI(this, item.Commands);
							break;
						case "BridgeRunner":
							miniGameAI = new BridgeRunnerMiniGameAI(this, item.Commands);
							break;
					}

					AI.Members.Add(miniGameAI);
				}
			}
		}

		/// <summary>
		/// Called on every scrolling step while the camera moves and again on arrival, so the list
		/// is consumed: each created character is removed from scrollPoint.Characters and is
		/// created only once, while characters not yet allowed stay for a later call.
		/// </summary>
		public void CreateScrollPointCharacters(CNScrollPoint scrollPoint)
		{
			if(scrollPoint.Characters.Count == 0)
				return;

			// In level or multiplayer tests, points from index 1 up to LevelTest.ScrollPointNo - 1
			// are emptied without spawning anything, so their characters never appear.
			if ((LevelTest.IsTesting || MultiPlayerTest.IsTesting) && CurrentScrollPointIndex > 0 && CurrentScrollPointIndex < LevelTest.ScrollPointNo)
			{
				// during the test don't create any characters because the points has been already created
				scrollPoint.Characters.Clear();
				return;
			}

			// Distance from the point to the current screen center; it shrinks as the camera
			// scrolls toward the point.
			float scrollPointCharacterDistance = Math.Abs(CCPoint.Distance(scrollPoint.Position, -ScrollPosition + General.GameAreaSize / 2));

			for (int i = 0; i < scrollPoint.Characters.Count; i++)
			{
				CNCharacter character = scrollPoint.Characters[i];
				// A character may spawn once the camera is in the point, when its CreationRange is
				// negative, or when the camera is within that range.
				bool canCreate = CurrentScrollPointState == ScrollPointState.InPoint;

				if (character.CreationRange < 0 || scrollPointCharacterDistance <= character.CreationRange)
					canCreate = true;

				// Player-count gate: the allowance is the player count plus one for ExtraEnemy on
				// levels above 0, plus one for PlayerBurst. Example: 2 players, ExtraEnemy on
				// level 3, no burst gives 3, so a character needing 4 players is held back; it
				// stays in the list.
				if(character.Players > AI.Players.Count + (Settings.LevelNo > 0 && ExtraEnemy ? 1: 0) + (scrollPoint.PlayerBurst ? 1 : 0))
					canCreate = false;
				
				// On mobile local play, barrels override the range check. On level 0, or when the
				// barrel has Players == 1, it is created only if Players == 1; otherwise Next(100)
				// > 75 passes for 76..99, 24 of 100 rolls. A barrel that fails is removed for
				// good, so it is rolled only once.
				if (General.IsMobileGame && Settings.IsLocalPlay())
				{
					if (character.Name == "InteriorBarrel" || character.Name == "Barrel")
					{
						if (Settings.LevelNo == 0 || (Settings.LevelNo > 0 && character.Players == 1))
							canCreate = character.Players == 1;
						else
							canCreate = CCRandom.Next(100) > 75;

						if(!canCreate)
						{
							scrollPoint.Characters.RemoveAt(i);
							i = i - 1;
							continue;
						}
					}
				}

				if (canCreate)
				{
					switch (character.Name)
					{
						case "Ninja":

							// Ninja entries only place players at the first scroll point; each
							// entry takes the next player in AI.Players order, and entries beyond
							// the player count are dropped without effect.
							if (CurrentScrollPointIndex != 0)
								break;

							MyCurrentPlayerNo = MyCurrentPlayerNo + 1;

							if (MyCurrentPlayerNo > AI.Players.Count)
								break;

							CNPlayerSprite playerSprite = AI.Players[MyCurrentPlayerNo - 1];

							playerSprite.RealPosition = character.Position;
							playerSprite.Commands.AddRange(character.Commands);

							break;

						case "Pigeon":
						case "Seagull":
						case "Crow":
						case "InteriorBarrel":
						case "Barrel":
						case "CaveRock":
						case "Rock":
						case "GalleyMaster":
						case "Rat":
						case "Cart":
						case "Spike":
						case "ChildVillager":
						case "MaleVillager":
						case "FemaleVillager":
						case "MaleVillager_TillingField":
						case "MaleVillager_TillingWater":
						case "GroundHole":
						case "MansionDoor_Single_Exterior":
						case "MansionDoor_Single_Dark":
						case "MansionDoor_Single_Light":
						case "MansionDoor_Double_Exterior":
						case "MansionDoor_Double_Dark":
						case "MansionDoor_Double_Light":
						case "Shop":
						case "Deer":
						case "Rabbit":
						case "Crossbow_Up":
						case "Crossbow_Down":
						case "Crossbow_Right":
						case "ManHole":

							// Items use z order ZOrderStart minus their Y, so sprites lower on
							// screen draw in front.
							CNItemSpriteBase item = CreateItemSpriteFromTypeName(character.Name);

							item.Position = character.Position;

							PlayAreaLayer.AddChild(item, General.ZOrderStart - (int)item.RealPosition.Y, item.Tag);

							if (character.Commands.Count > 0)
							{
								item.Commands.AddRange(character.Commands);
								item.ProcessCommands();

								// Only items that carry commands are registered in TaggedItems,
								// since this check sits inside the commands branch.
								if (item.Tag != (int)ItemTags.NotTagged)
									TaggedItems.Add((ItemTags)item.Tag, item);
							}

							AI.AddItemToAI(item, this);

							break;

						default:

							// Unlike items, enemies join the AI before their commands are
							// processed.
							CNEnemySpriteBase enemy = CreateEnemySpriteFromTypeName(character.Name);

							enemy.Position = character.Position;

							PlayAreaLayer.AddChild(enemy, General.ZOrderStart - (int)enemy.RealPosition.Y, enemy.Tag);

							AI.AddItemToAI(enemy, this);

							if (character.Commands.Count > 0)
							{
								enemy.Commands.AddRange(character.Commands);
								enemy.ProcessCommands();
							}

							break;
					}

					// Removed after creation so the next call does not spawn the same character
					// again; i is stepped back to stay on the shifted element.
					scrollPoint.Characters.RemoveAt(i);
					i = i - 1;
				}
			}
		}

		/// <summary>
		/// Increments ItemIdCounter before building the sprite, so every created enemy or item gets
		/// a fresh id. UpdateScreenScrolling compares the counter before and after spawning to tell
		/// whether anything was created.
		/// </summary>
		public CNEnemySpriteBase CreateEnemySpriteFromTypeName(string typeName)
		{
			CNEnemySpriteBase enemy = null;

			ItemIdCounter = ItemIdCounter + 1;

			switch (typeName)
			{
				case "Soldier1":
				case "Soldier2":

					// The trailing digit (1 or 2) is the base color index. Local play adds a
					// random 0, 2, 4 or 6, which keeps the base's parity. Other play adds
					// ItemIdCounter % 7 instead, so the same counter always gives the same color.
					// Example: "Soldier2" with counter 10 gives 2 + 3 = 5.
					int colorIndex = Convert.ToInt32(typeName.Substring(typeName.Length - 1, 1));

					if (Settings.IsLocalPlay())
						colorIndex += MyRandom.Next(4) * 2;
					else
						colorIndex += ItemIdCounter % 7;

					enemy = new CNSoldierSprite(colorIndex, this);
					break;
				case "Samurai":
					enemy = new CNMidSamuraiSprite(this);
					break;
				case "Archer":
					enemy = new CNArcherSprite(this);
					break;
				case "ClawNinja":
					enemy = new CNClawNinjaSprite(this);
					break;
				case "Horse_Soldier":
					enemy = new CNHorseSprite(HorseRider.Soldier, this);
					break;
				case "Spider":
					enemy = new CNSpiderSprite(this);
					break;
				case "Wolf":
					enemy = new CNWolfSprite(this);
					break;
				case "GiantSpider":
					enemy = new CNGiantSpiderSprite(this);
					break;
				case "EnemyNinja":
					enemy = new CNEnemyNinjaSprite(this);
					break;
				case "Sorcerer":
					enemy = new CNSorcererSprite(this);
					break;
				case "HammerMan":
					enemy = new CNHammerManSprite(this);
					break;
				case "Skeleton":
					enemy = new CNSkeletonSprite(this);
					break;
				case "Bruiser":
					enemy = new CNBruiserSprite(this);
					break;
				case "SmallSamurai":
					enemy = new CNSmallSamuraiSprite(this);
					break;
				case "Scarecrow_Up":
				case "Scarecrow_Down":
				case "Scarecrow_DownRight":

					// The text after the underscore, such as "Down", is parsed as an
					// ItemDirections member; Enum.Parse throws if it is not one.
					string[] splittedString = typeName.Split('_');
					ItemDirections direction = (ItemDirections)Enum.Parse(typeof(ItemDirections), splittedString[1]);

					enemy = new CNScareCrowSprite(this, direction);
					break;
				case "GiantDragon":
					enemy = new CNGiantDragonSprite(this);
					break;
				case "WereWolf":
					enemy = new CNWereWolfSprite(this);
					break;
				case "Captain":
					enemy = new CNCaptainSprite(this);
					break;
				case "Snake":
					enemy = new CNSnakeSprite(this, SnakePart.Head);
					break;
				case "EvilMaster":
					enemy = new CNEvilMasterSprite(this);
					break;
				case "MansionSamurai":
					enemy = new CNMansionSamuraiSprite(this, true);
					break;
				case "Shinobi":
					enemy = new CNShinobiSprite(this);
					break;
				case "Target":
					enemy = new CNTargetSprite(this);
					break;
			}

			enemy.ItemId = ItemIdCounter;

			return enemy;
		}

		/// <summary>
		/// Same id pattern as the enemy factory: the counter advances first and the new item takes
		/// its value.
		/// </summary>
		private CNItemSpriteBase CreateItemSpriteFromTypeName(string typeName)
		{
			CNItemSpriteBase item = null;

			ItemIdCounter = ItemIdCounter + 1;

			switch (typeName)
			{
				case "Pigeon":
				case "Seagull":
				case "Crow":

					// "Seagull" and "Pigeon" map directly; any other name reaching this case
					// ("Crow") becomes a crow.
					item = new CNBirdSprite(typeName == "Seagull" ? BirdType.Seagull : (typeName == "Pigeon" ? BirdType.Pigeon : BirdType.Crow), this);
					break;
				case "Barrel":
				case "InteriorBarrel":

					item = new CNBarrelSprite(typeName == "InteriorBarrel" ? BarrelTypes.Interior : BarrelTypes.Normal, this);
					break;
				case "Rock":
				case "CaveRock":

					item = new CNRockSprite(typeName == "Rock" ? RockTypes.Ground : RockTypes.Cave, this);
					break;
				case "GalleyMaster":
					item = new CNGalleyMasterSprite(this);
					break;
				case "Rat":
					item = new CNRatSprite(this);
					break;
				case "Cart":
					item = new CNCartSprite(this);
					break;
				case "Spike":
					item = new CNSpikeSprite(this);
					break;
				case "ChildVillager":
					item = new CNVillagerSprite(this, VillagerTypes.Child);
					break;
				case "MaleVillager":
					item = new CNVillagerSprite(this, VillagerTypes.Male);
					break;
				case "MaleVillager_TillingField":
					item = new CNVillagerSprite(this, VillagerTypes.Male_TillingField);
					break;
				case "MaleVillager_TillingWater":
					item = new CNVillagerSprite(this, VillagerTypes.Male_TillingWater);
					break;
				case "FemaleVillager":
					item = new CNVillagerSprite(this, VillagerTypes.Female);
					break;
				case "GroundHole":
					item = new CNGroundHoleSprite(this);
					break;
				case "MansionDoor_Single_Exterior":
					item = new CNDoorSprite(DoorTypes.MansionSingle_Exterior, this);
					break;
				case "MansionDoor_Single_Dark":
					item = new CNDoorSprite(DoorTypes.MansionSingle_Dark, this);
					break;
				case "MansionDoor_Single_Light":
					item = new CNDoorSprite(DoorTypes.MansionSingle_Light, this);
					break;
				case "MansionDoor_Double_Exterior":
					item = new CNDoorSprite(DoorTypes.MansionDouble_Exterior, this);
					break;
				case "MansionDoor_Double_Dark":
					item = new CNDoorSprite(DoorTypes.MansionDouble_Dark, this);
					break;
				case "MansionDoor_Double_Light":
					item = new CNDoorSprite(DoorTypes.MansionDouble_Light, this);
					break;
				case "Shop":
					item = new CNShopSprite(this);
					break;
				case "Deer":
				case "Rabbit":

					item = new CNAnimalSprite(typeName == "Deer" ? AnimalType.Deer : AnimalType.Rabbit, this);
					break;
				case "Crossbow_Up":
				case "Crossbow_Down":
				case "Crossbow_Right":

					string[] splittedString = typeName.Split('_');
					ItemDirections direction = (ItemDirections)Enum.Parse(typeof(ItemDirections), splittedString[1]);

					item = new CNCrossbowSprite(this, direction);
					break;
				case "ManHole":
					item = new CNManHoleSprite(this);
					break;
			}

			item.ItemId = ItemIdCounter;

			return item;
		}

		public void UpdateScreenScrolling(float time, bool fullProcess)
		{
			CNScrollPoint item = ScrollPoints[CurrentScrollPointIndex];

			// Vector from the previous scroll point to the current one. At index 0 it is zero,
			// because the point is subtracted from itself.
			CCPoint previousPoint = item.Position - (CurrentScrollPointIndex > 0 ? ScrollPoints[CurrentScrollPointIndex - 1].Position : item.Position);
			// Unit direction of travel; a zero vector stays zero to avoid dividing by zero length.
			CCPoint moveVector = previousPoint == CCPoint.Zero ? CCPoint.Zero : previousPoint / previousPoint.Length;

			// Forward and backward ratios from player positions: each is 0 when no player pushes
			// that way, otherwise between 0.5 and 1.
			float scrollRatio = CheckScreenScrollableWithScrollRatio(previousPoint);
			float backScrollRatio = CheckScreenScrollableWithScrollRatio(-previousPoint);

			// If nobody pushes along the current leg but the point has a NextScrollRange, players
			// pushing toward the following point can drive the scroll; this reads the next point,
			// so one must exist.
			if (scrollRatio == 0 && item.NextScrollRange != 0)
			{
				CCPoint nextPoint = ScrollPoints[CurrentScrollPointIndex + 1].Position - item.Position;
				scrollRatio = CheckScreenScrollableWithScrollRatio(nextPoint);
			}
				
			// special scroll point means the area cannot be scroll
			if (previousPoint == CCPoint.Zero && AI.GetEnemyCount(true) == 0)
				scrollRatio = 1.0f;

			// Scrolls only when players push forward and none push backward; players pulling both
			// ways freeze the camera. With no forward push, only the Go marker is updated.
			if (!(scrollRatio > 0 && backScrollRatio > 0))
			{
				if (scrollRatio > 0)
				{
					if (backScrollRatio > 0)
						moveVector *= -1;

					// from limit proceed with alteration in the scroll speed via scroll ratio
					float moveSpeed = CNPlayerSprite.MoveSpeed * scrollRatio;
					float moveX = moveVector.X * moveSpeed * time;
					float moveY = moveVector.Y * moveSpeed * time;

					// Screen center after this step, in level coordinates.
					CCPoint nextScrollPosition = -ScrollPosition + General.GameAreaSize / 2 + new CCPoint(moveX, moveY);

					bool inPointX = false;
					bool inPointY = false;

					CCPoint checkPoint;

					if (scrollRatio > 0)
						checkPoint = item.Position;
					else
						checkPoint = item.ScrollRange < 0 ? ScrollPoints[CurrentScrollPointIndex - 1].Position : item.Position + moveVector * item.ScrollRange;

					// On each axis, the point counts as reached when this step would reach or pass
					// it. An axis with no motion counts only when it is already exactly aligned.
					if (moveVector.X > 0 && checkPoint.X < nextScrollPosition.X)
						inPointX = true;
					else if (moveVector.X < 0 && checkPoint.X > nextScrollPosition.X)
						inPointX = true;
					else if (checkPoint.X == nextScrollPosition.X)
						inPointX = true;

					if (moveVector.Y > 0 && checkPoint.Y < nextScrollPosition.Y)
						inPointY = true;
					else if (moveVector.Y < 0 && checkPoint.Y > nextScrollPosition.Y)
						inPointY = true;
					else if (checkPoint.Y == nextScrollPosition.Y)
						inPointY = true;

					// stay in place or special scroll point (Do not scroll and provide 0,0 vector for moveVector)
					if (moveVector == CCPoint.Zero)
					{
						inPointX = true;
						inPointY = true;
					}

					if (inPointX && inPointY)
					{
						if (scrollRatio > 0)
						{
							// Snaps the center exactly onto the point so no overshoot remains and
							// ProceedWithScrollPoint's equality check can pass.
							ScrollPosition = -checkPoint + General.GameAreaSize / 2;
							RaiseLevelEvent(LevelEventsMethods.BeforeScrollPoint);

							// BeforeScrollPoint is raised on every arriving call, but the point is
							// processed only on full updates and not while Paused; online campaign
							// then sends an in-point update.
							if (fullProcess && CurrentScrollPointState != ScrollPointState.Paused)
							{
								ProceedWithScrollPoint();

								if(!Settings.IsLocalPlay() && Settings.GameMode == GameModes.OnlineCampaign)
									SendScrollPointUpdateData(true);
							}

						}
						else
						{
							if (General.GameType == GameType.Main)
								UpdateGoMarker(time, previousPoint);
						}
					}
					else
					{
						ScrollPosition = -nextScrollPosition + General.GameAreaSize / 2;

						if (fullProcess)
						{
							// Counter saved so an update is sent only if
							// CreateScrollPointCharacters actually spawned something during this
							// step.
							int itemIdCounter = ItemIdCounter;

							CreateScrollPointCharacters(item);

							if (!Settings.IsLocalPlay() && Settings.GameMode == GameModes.OnlineCampaign && itemIdCounter < ItemIdCounter)
								SendScrollPointUpdateData(false);
						}

						// Reset on every moving step, so GoCounter only runs down while the camera
						// is not advancing.
						GoCounter = 7.5f;
					}
				}
				else
				{
					if(General.GameType == GameType.Main)
						UpdateGoMarker(time, previousPoint);
				}
			}
		}

		/// <summary>
		/// Packs scroll position, id counter and point index into the shared MyMPData, sends it as
		/// a ScrollPoint operation, then clears the buffer so the next sender starts empty. inPoint
		/// tells receivers whether this is an arrival or a mid-scroll spawn.
		/// </summary>
		private void SendScrollPointUpdateData(bool inPoint)
		{
			MyMPData.Add(MPConstants.MPCommand, inPoint);
			MyMPData.Add(MPConstants.ScrollPositionX, ScrollPosition.X);
			MyMPData.Add(MPConstants.ScrollPositionY, ScrollPosition.Y);
			MyMPData.Add(MPConstants.ItemIdCounter, ItemIdCounter);
			MyMPData.Add(MPConstants.ItemNo, CurrentScrollPointIndex);

			CNMultiPlayer.SendData(true, MyMPData, CNMultiPlayerOpCodes.ScrollPoint, false);

			MyMPData.Clear();
		}

		/// <summary>
		/// mainRect is a central box spanning 3/8 to 5/8 of the width and 5/16 to 7/16 of the
		/// height. A player pushes when they are inside a 60° cone around moveVector, seen from the
		/// box center, and past the box edge in that direction. The ratio is the overshoot divided
		/// by half the gap from box edge to screen edge, capped at 1 and never below 0.5. Example:
		/// a 300-unit gap gives a 150 divisor, so 75 past yields 0.5 and 150 or more yields 1.
		/// </summary>
		private float CheckScreenScrollableWithScrollRatio(CCPoint moveVector)
		{
			CCRect mainRect = new CCRect(-ScrollPosition.X + (General.GameAreaSize.Width * 3 / 8),
												-ScrollPosition.Y + (General.GameAreaSize.Height * 5 / 16),
												General.GameAreaSize.Width / 4,
												General.GameAreaSize.Height / 8);

			CCRect screenRect = GetVisibleScreenRect();

			bool hasXPoint = false;
			bool hasYPoint = false;
			float scrollRatio = 0.5f;
			float currentRatio = 0;

			foreach (CNPlayerSprite playerSprite in AI.Players)
			{
				// On mobile, players waiting for revival neither push nor hold the camera.
				if (!General.IsMobileGame || !playerSprite.IsWaitingRevival)
				{
					CCPoint playerPoint = playerSprite.RealPosition - mainRect.Center;

					// dot holds the 2D cross product and det the dot product, so Atan2 gives the
					// signed angle in degrees between the player offset and the direction. A zero
					// moveVector gives angle 0, but then none of the axis checks below can pass.
					double dot = playerPoint.X * moveVector.Y - moveVector.X * playerPoint.Y;
					double det = playerPoint.X * moveVector.X + playerPoint.Y * moveVector.Y;

					double angle = Math.Atan2(dot, det) / Math.PI * 180;

					if (Math.Abs(angle) <= 60)
					{
						if (!mainRect.ContainsPoint(playerSprite.RealPosition))
						{
							if (moveVector.X > 0 && playerSprite.RealPosition.X > mainRect.MaxX)
							{
								hasXPoint = true;
								currentRatio = Math.Abs((playerSprite.RealPosition.X - mainRect.MaxX) / ((screenRect.MaxX - mainRect.MaxX) / 2));

								if (currentRatio > 1.0f)
									currentRatio = 1.0f;

								if (currentRatio > scrollRatio)
									scrollRatio = currentRatio;
							}
							else if (moveVector.X < 0 && playerSprite.RealPosition.X < mainRect.MinX)
							{
								hasXPoint = true;
								currentRatio = Math.Abs((playerSprite.RealPosition.X - mainRect.MinX) / ((screenRect.MinX - mainRect.MinX) / 2));

								if (currentRatio > 1.0f)
									currentRatio = 1.0f;

								if (currentRatio > scrollRatio)
									scrollRatio = currentRatio;
							}				
							
							if (moveVector.Y > 0 && playerSprite.RealPosition.Y > mainRect.MaxY)
							{
								hasYPoint = true;
								currentRatio = Math.Abs((playerSprite.RealPosition.Y - mainRect.MaxY) / ((screenRect.MaxY - mainRect.MaxY) / 2));

								if (currentRatio > 1.0f)
									currentRatio = 1.0f;

								if (currentRatio > scrollRatio)
									scrollRatio = currentRatio;
							}
							else if (moveVector.Y < 0 && playerSprite.RealPosition.Y < mainRect.MinY)
							{
								hasYPoint = true;
								currentRatio = Math.Abs((playerSprite.RealPosition.Y - mainRect.MinY) / ((screenRect.MinY - mainRect.MinY) / 2));

								if (currentRatio > 1.0f)
									currentRatio = 1.0f;

								if (currentRatio > scrollRatio)
									scrollRatio = currentRatio;
							}
						}
					}
				}
			}

			// 0 means no player pushes this way, which the caller reads as "do not scroll".
			if (!hasXPoint && !hasYPoint)
				return 0;

			return scrollRatio;
		}

		/// <summary>
		/// Parallax: each layer with a nonzero ScrollSpeed is placed at ScrollPosition scaled by
		/// that speed; zero-speed layers keep whatever position they already have.
		/// </summary>
		private void UpdateLayerPositions()
		{
			foreach (CNLevelLayer layer in MyLevelLayers)
			{
				if (layer.ScrollSpeed != CCPoint.Zero)
					layer.Position = layer.ScrollSpeed * ScrollPosition;
			}
		}


		/// <summary>
		/// Returns true only when every AI group has finished or is independent of scroll points;
		/// it stops at the first blocking group. An empty member list returns true.
		/// </summary>
		private bool CanMoveToNextCheckPoint()
		{
			bool hasFinished = true;

			foreach (AIBase aiBase in AI.Members)
			{
				hasFinished = aiBase.HasFinished() || aiBase.IsScrollPointIndependent();

				if (!hasFinished)
					break;
			}

			return hasFinished;
		}

		private void CreateClouds(bool canPlaceInScreen)
		{
			// Adds 1 to 3 clouds, capped so the air layer never exceeds 5 children. Example: 4
			// children and a roll of 3 gives 1 cloud; 5 or more children adds none.
			int cloudNo = 1 + MyRandom.Next(3);

			if (MyAirLayer.ChildrenCount + cloudNo > 5)
			{
				cloudNo = 5 - MyAirLayer.ChildrenCount;

				if (cloudNo <= 0)
					return;
			}

			for (int i = 0; i < cloudNo; i++)
			{
				CCSprite cloud = CreateRandomCloudSprite();

				float posX = -ScrollPosition.X + MyRandom.Next((int)General.GameAreaSize.Width);
				float posY;

				// Initial clouds can appear anywhere in view; later ones start just above the top
				// edge, raised by half their scaled height.
				if (canPlaceInScreen)
					posY = -ScrollPosition.Y + MyRandom.Next((int)General.GameAreaSize.Height);
				else
					posY = -ScrollPosition.Y + General.GameAreaSize.Height + (cloud.ContentSize.Height * cloud.Scale) / 2f;

				cloud.Position = new CCPoint(posX, posY);
				// Per-cloud drift factor in [0, 0.5), read by UpdateClouds each frame.
				cloud.UserData = (float)MyRandom.NextDouble() / 2f; // speed

				MyAirLayer.AddChild(cloud, General.ZOrderStart);
			}

			// Timer until the next batch, 5 to 14 in the units of dt.
			MyNextCloudCounter = 5 + MyRandom.Next(10);
		}

		/// <summary>
		/// Drift is applied per call without scaling by dt. Clouds whose scaled bounds no longer
		/// touch the visible rect are removed, and i steps back because removal shifts the
		/// children. A new batch comes when the timer expires or the sky is empty.
		/// </summary>
		private void UpdateClouds(float dt)
		{
			CCRect rect = GetVisibleScreenRect();

			for (int i = 0; i < MyAirLayer.ChildrenCount; i++)
			{
				CCSprite cloudSprite = (CCSprite)MyAirLayer.Children[i];

				cloudSprite.Position += MyAirItemDirection * (float)cloudSprite.UserData;

				CCRect cloudRect = new CCRect(cloudSprite.PositionX - ((cloudSprite.ContentSize.Width / 2.0f) * cloudSprite.Scale),
												cloudSprite.PositionY - ((cloudSprite.ContentSize.Height / 2.0f) * cloudSprite.Scale),
												cloudSprite.ContentSize.Width * cloudSprite.Scale,
												cloudSprite.ContentSize.Height * cloudSprite.Scale);

				if (!rect.IntersectsRect(cloudRect))
				{
					cloudSprite.RemoveFromParentAndCleanup(true);
					i = i - 1;
				}
			}

			MyNextCloudCounter -= dt;

			if (MyNextCloudCounter < 0 || MyAirLayer.ChildrenCount == 0)
				CreateClouds(false);
		}

		private CCSprite CreateRandomCloudSprite()
		{
			// Picks one of three cloud images, drawn faint at opacity 48 and scaled to the screen.
			int cloudIndex = MyRandom.Next(3);
			CCSprite cloudSprite = new CCSprite("Cloud_" + cloudIndex.ToString() + ".png") 
			{ 
				AnchorPoint = new CCPoint(0.5f, 0.5f),
				Scale = General.ScreenScale,
				Opacity = 48,
				IsAntialiased = true
			};

			return cloudSprite;
		}

		/// <summary>
		/// Pins the air layer to ScrollPosition so fog moves with the scroll.
		/// </summary>
		private void UpdateFog(float dt)
		{
			MyAirLayer.Position = ScrollPosition;
		}

		/// <summary>
		/// Tiles the level rect with 300×100 cells plus two extra per axis, shifted back by half
		/// the leftover fraction to center the grid. Example: width 1000 gives 3.33 cells, so 5
		/// columns starting 50 left of MinX. Each fog is jittered by 1/4 to 3/4 of a cell.
		/// </summary>
		private void CreateFogAir()
		{
			CCSize fogSize = new CCSize(300, 100);

			float fogsNoX = MyLevelRectangle.Size.Width / fogSize.Width;
			int intFogsNoX = (int)fogsNoX + 2;
			fogsNoX = MyLevelRectangle.MinX - ((fogsNoX - (int)fogsNoX) / 2) * fogSize.Width;

			float fogsNoY = MyLevelRectangle.Size.Height / fogSize.Height;
			int intFogsNoY = (int)fogsNoY + 2;
			fogsNoY = MyLevelRectangle.MinY - ((fogsNoY - (int)fogsNoY) / 2) * fogSize.Height;

			for (int i = 0; i < intFogsNoX; i++)
			{
				for (int v = 0; v < intFogsNoY; v++)
				{
					float fogSizeXChange = ((float)MyRandom.NextDouble() * (fogSize.Width / 2)) + (fogSize.Width / 4);
					float fogSizeYChange = ((float)MyRandom.NextDouble() * (fogSize.Height / 2)) + (fogSize.Height / 4);

					CNSprite fogAiry = CreateRandomFogSprite();
					fogAiry.Position = new CCPoint(fogsNoX + i * fogSize.Width + fogSizeXChange, fogsNoY + v * fogSize.Height + fogSizeYChange);
					MyAirLayer.AddTileChild(fogAiry, 0);

					// Wobble offset of 1 to 5 per axis; the four eased moves sum to zero, so each
					// fog returns to its start every cycle.
					float diffX = 1 + (float)MyRandom.NextDouble() * 4;
					float diffY = 1 + (float)MyRandom.NextDouble() * 4;
					CCPoint fogChangePoint = new CCPoint(diffX, diffY);
					float moveDuration = 1 + (float)MyRandom.NextDouble() * 2;

					CNEaseSineOut easeOut1 = new CNEaseSineOut(new CCMoveBy(moveDuration, -fogChangePoint / 2));
					CNEaseSineIn easeIn1 = new CNEaseSineIn(new CCMoveBy(moveDuration, fogChangePoint / 2));
					CNEaseSineOut easeOut2 = new CNEaseSineOut(new CCMoveBy(moveDuration, fogChangePoint / 2));
					CNEaseSineIn easeIn2 = new CNEaseSineIn(new CCMoveBy(moveDuration, -fogChangePoint / 2));
					CCRepeatForever repeatForever = new CCRepeatForever(new CCSequence(easeOut1, easeIn1, easeOut2, easeIn2));

					fogAiry.RunAction(repeatForever);
				}
			}
		}

		private CNSprite CreateRandomFogSprite()
		{
			int fogIndex = MyRandom.Next(4);
			// Frame comes from the shared sprite frame cache, so the FogCloud frames must already
			// be loaded there.
			CNSprite airyFog = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FogCloud_" + fogIndex.ToString() + ".png"))
			{
				AnchorPoint = new CCPoint(0.5f, 0.5f),
				Opacity = 16,
				IsAntialiased = true
			};

			return airyFog;
		}

		private void UpdateRainDrops()
		{
			// Keeps about 25 drops: when the air layer holds fewer, it adds the shortfall plus 3
			// to 5. Example: 20 children gives 8 to 10 new drops. Every child of the air layer
			// counts, not just drops.
			int rainConst = 25;
			float speedConst = 240f;

			if (MyAirLayer.ChildrenCount < rainConst)
			{
				for (int i = (rainConst-MyAirLayer.ChildrenCount) + 3 + MyRandom.Next(3); i > 0; i--)
				{
					CCSprite rainDrop = new CCSprite("RainDrop_Angle_0.png");
					rainDrop.Opacity = 96;
					rainDrop.AnchorPoint = new CCPoint(0, 0);
					rainDrop.IsAntialiased = false;

					// Start x spans width plus height along the top edge, so drops moving
					// diagonally can still cover the whole screen.
					float posX = (float)MyRandom.NextDouble() * (General.GameAreaSize.Width + General.GameAreaSize.Height);
					rainDrop.Position = new CCPoint(posX, General.GameAreaSize.Height);

					MyAirLayer.AddChild(rainDrop);

					float vectorLength = (float)MyRandom.NextDouble() * (float)Math.Sqrt((General.GameAreaSize.Width * General.GameAreaSize.Width) + (General.GameAreaSize.Height * General.GameAreaSize.Height));
					// Random length up to the screen diagonal along MyAirItemDirection, at 240
					// units per second; RainDropFalled runs when the move ends.
					CCMoveBy moveBy = new CCMoveBy(vectorLength / speedConst, MyAirItemDirection * vectorLength);
					CCCallFuncN callFunc = new CCCallFuncN(RainDropFalled);
					rainDrop.RunAction(new CCSequence(moveBy, callFunc));
				}
			}
		}
		
		private void RainDropFalled(object sender)
		{
			CCSprite rainedDrop = (CCSprite)sender;
			CCRect screenRect = GetVisibleScreenRect();

			// Next(100) > 50 passes for 51..99, so 49 of 100 drops show a two-frame splash at 0.1
			// s per frame before removing themselves. Splashing drops still count toward the 25
			// until then.
			if (MyRandom.Next(100) > 50)
			{
				// add splash animation
				CCAnimation animation = new CCAnimation();
				animation.DelayPerUnit = 0.1f;

				for (int i = 0; i < 2; i++)
					animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("RainSplash_" + i.ToString() + ".png"));

				CCAnimate animateAction = new CCAnimate(animation);
				CCRemoveSelf removeAction = new CCRemoveSelf();

				rainedDrop.RunAction(new CCSequence(animateAction, removeAction));
			}
			else
				rainedDrop.RemoveFromParentAndCleanup(true);
		}

		/// <summary>
		/// Uses MyBlossomCount instead of a layer's child count, because blossoms move from the
		/// play area layer to the ground layer. Refills to 25 plus 3 to 5, as the rain does.
		/// </summary>
		private void UpdateBlossomFalls()
		{
			int blossomConst = 25;
			float speedConst = 60;

			CCRect screenRect = GetVisibleScreenRect();

			if (MyBlossomCount < blossomConst)
			{
				for (int i = (blossomConst - MyBlossomCount) + 3 + MyRandom.Next(3); i > 0; i--)
				{
					CCSprite blossom = new CCSprite("FallingBlossom_0.png");
					blossom.AnchorPoint = new CCPoint(0, 0);
					blossom.IsAntialiased = false;

					float posX = screenRect.MinX + ((float)MyRandom.NextDouble() * (General.GameAreaSize.Width + General.GameAreaSize.Height));
					blossom.Position = new CCPoint(posX, General.GameAreaSize.Height);

					float vectorLength = (float)MyRandom.NextDouble() * (float)Math.Sqrt((General.GameAreaSize.Width * General.GameAreaSize.Width) + (General.GameAreaSize.Height * General.GameAreaSize.Height));
					// Each component is a random fraction in (-1, 0] of the length, so blossoms
					// drift down and to the left at 60 units per second.
					CCPoint moveVector = new CCPoint((float)-MyRandom.NextDouble(), (float)-MyRandom.NextDouble()) * vectorLength;
					CCMoveBy moveBy = new CCMoveBy(vectorLength / speedConst, moveVector);
					CCCallFuncN callFunc = new CCCallFuncN(BlossomFalled);
					blossom.RunAction(new CCSequence(moveBy, callFunc));

					// Frame animation loops separately from the move, so BlossomFalled must stop
					// both.
					CCRepeatForever animate = new CCRepeatForever(General.CreateAnimation("FallingBlossom", 0.15f, 0, 3));
					blossom.RunAction(animate);

					PPlayAreaLayer.AddChild(blossom, General.ZOrderStart - (int)(blossom.PositionY - moveVector.Y));

					MyBlossomCount = MyBlossomCount + 1;
				}
			}
		}

		/// <summary>
		/// Stops the flutter and fall, detaches without cleanup so the node can be reused, and
		/// keeps it on GroundLayer as a resting petal. Lowering the count lets UpdateBlossomFalls
		/// spawn replacements; grounded blossoms are not removed here.
		/// </summary>
		private void BlossomFalled(CCNode sender)
		{
			// move from play layer to the ground layer
			sender.StopAllActions();
			sender.RemoveFromParentAndCleanup(false);
			GroundLayer.AddChild(sender);

			MyBlossomCount = MyBlossomCount - 1;
		}

		/// <summary>
		/// The view origin is the negated ScrollPosition, so this is the visible area in level
		/// coordinates.
		/// </summary>
		public CCRect GetVisibleScreenRect()
		{
			return new CCRect(-ScrollPosition.X, -ScrollPosition.Y, General.GameAreaSize.Width, General.GameAreaSize.Height);
		}

		/// <summary>
		/// A named animation is looked up in MyAnimations and must exist there; sprites hidden when
		/// not animating start at opacity 0. Unnamed sprites get motion chosen by frame key prefix.
		/// </summary>
		private void CheckSpriteAnimation(CNSprite sprite)
		{
			if (sprite.AnimationName != string.Empty)
			{
				CNAnimation animation = MyAnimations[sprite.AnimationName];

				if (animation.HiddenWhenNotAnimating)
					sprite.Opacity = 0;

				sprite.RunAction(animation.GetAnimation());
			}
			else
			{
				if (sprite.DisplayFrame.FrameKey.StartsWith("L_Graphic"))
				{
					// L_Graphic sprites sway diagonally by half their width; each flip mirrors the
					// sway on its axis, and the move and its reverse loop forever.
					float shakeDistance = sprite.ContentSize.Width / 2;
					CCPoint changePoint = new CCPoint(-shakeDistance, -shakeDistance);
				
					if (sprite.FlipX && sprite.FlipY)
					{
						changePoint.X = changePoint.X * -1;
						changePoint.Y = changePoint.Y * -1;
					}
					else if (sprite.FlipX)
					{
						changePoint.X = changePoint.X * -1;
					}
					else if (sprite.FlipY)
					{
						changePoint.Y = changePoint.Y * -1;
					}

					CNFrame frameDown = new CNFrame(new CCMoveBy(1, changePoint), 0.5f);
					CNFrame frameUp = new CNFrame(new CCMoveBy(1, -changePoint), 0.5f);

					sprite.RunAction(new CCRepeatForever(new CCSequence(frameDown, frameUp)));
				}
				else if (sprite.DisplayFrame.FrameKey.StartsWith("LavaDetails_"))
				{
                    // Lava details take a 1 to 3 step offset per axis and a fixed random delay of
                    // up to 2 s, then move back and out over twice the offset length; the net
                    // motion each cycle is zero.
                    CCPoint changePoint = new CCPoint(1 + (int)((float)MyRandom.NextDouble()*3), 1 + (int)((float)MyRandom.NextDouble() * 3));
                    CCDelayTime delay = new CCDelayTime((float)MyRandom.NextDouble() * 2);
                    CCMoveBy move = new CCMoveBy(changePoint.Length * 2, changePoint);
                    sprite.RunAction(new CCRepeatForever(new CCSequence(delay, move.Reverse(), move)));
				}
			}
		}
	}
}
