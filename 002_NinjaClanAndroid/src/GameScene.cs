/*
 * Runs one play session of the game as a cocos2d scene. The constructor builds player sprites from
 * connected pads, saved character picks or the online room, restores or resets progress, and loads
 * the current section into a CNLevel layer. It then starts the level entry, or, in online play, a
 * ready handshake first. From there the session advances through calls from the level layer
 * (EntryCompleted, LevelCompleted, MiniGameCompleted, GameOverShown) and from the network
 * (OnMultiPlayerEvent), while Update checks for lost pads, network drops, finished online games
 * and invitations every frame. Two black layers act as curtains that open at entry and close
 * before the next section, and their visibility doubles as a "transition running" flag for pause,
 * update and input checks. Leaving the scene goes through a fade layer and then clears the shared
 * AI player lists and the network callback before the scene is replaced.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using CocosDenshion;
using Photon.Realtime;
using ExitGames.Client.Photon;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;
namespace SyteVik
{
	/// <summary>
	/// Implements ILevelEvents so the CNLevel layer can call back into it (the constructor
	/// registers it with AddLevelEventsDelagate) and IMultiPlayerCallback so CNMultiPlayer delivers
	/// room events here. The constructor makes this scene CNMultiPlayer.Callback, and each of the
	/// four scene-replacing methods sets it back to null.
	/// </summary>
	public class GameScene : CCScene, ILevelEvents, IMultiPlayerCallback
	{
		/// <summary>
		/// Rating word chosen from the local player's success rate in ShowMobileResultsScreen; it
		/// also selects the medal (Good bronze, Great silver, Fantastic and Perfect gold) and
		/// whether a trophy is added.
		/// </summary>
		private SentenceDefinitions MySuccessWord = SentenceDefinitions.Good;
		private CNLevel MyLevelLayer;
		private CCLayerColor MyTopBlackLayer;
		private CCLayerColor MyBottomBlackLayer;
		/// <summary>
		/// Level title faded in over the map intro; DemoCompleted assigns a new label to this field
		/// for its closing text.
		/// </summary>
		private CCLabelBMFont MyTitleText;
		/// <summary>
		/// World map layer built fresh by CreateAndAnimateLevelMap for each map intro; its own
		/// action sequence removes it afterwards.
		/// </summary>
		private CCLayer MyLevelMap;
		/// <summary>
		/// Dimmed full-screen layer that parents the pause, exit confirmation, disconnect, mobile
		/// pause and pad editor panels; its visibility is what ProcessPauseRequest, Update and the
		/// ad counter treat as paused.
		/// </summary>
		private CCLayerColor MyPauseLayer; 
		private CCLabelBMFont MyPauseLabel;
		private CCLabelBMFont MyExitConfirmationLabel;
		
		private CCLayer MyPauseMenuLayer;
		private CCMenu MyPauseMenu;
		private CCMenuItemLabel MyExitGameMenuItem;
		private CCMenuItemLabel MyBackMenuItem;
		/// <summary>
		/// Filled through ref parameters by General.CreateSettingsSliderItem in CreateMenuItems, so
		/// both stay null off mobile.
		/// </summary>
		private CCSprite MyPauseGamePadScaleBackground;
		private CCLabelBMFont MyPauseGamePadScaleLabel;
		
		private CCLayer MyExitGameMenuLayer;
		private CCMenu MyExitGameMenu;
		private CCMenuItemLabel MyExitYesMenuItem;
		private CCMenuItemLabel MyExitNoMenuItem;
		
		/// <summary>
		/// One panel serves controller, player and network disconnects; ShowMenu rewrites its text
		/// and repositions its OK prompt for the case at hand.
		/// </summary>
		private CCLayer MyDisconnectedLayer;
		private CCLabelBMFont MyDisconnectedLabel;
		private CCLabelBMFont MyDisconnectedBackLabel;
		private CCSprite MyDisconnectedBackButton;
		private CCSprite MyDisconnectedBackKey;

		/// <summary>
		/// Assigned only in MiniGameCompleted; the pad and keyboard handlers treat a non-null value
		/// as the sign that the mini-game result prompt is up.
		/// </summary>
		private CCSprite MyMiniGamePlayAgainButton;
		private CCSprite MyMiniGamePlayAgainKey;
		private CCLabelBMFont MyMiniGamePlayAgainLabel;
		
		private CCSprite MyMiniGameBackButton;
		private CCSprite MyMiniGameBackKey;
		private CCLabelBMFont MyMiniGameBackLabel;
		
		/// <summary>
		/// Pad whose loss raised the controller-disconnect panel; for that kind of disconnect only
		/// this pad can dismiss the panel.
		/// </summary>
		private PlayerIndex MyDisconnectedPlayerIndex;
		/// <summary>
		/// Set after an online resume when the network has already dropped, so further A presses
		/// are ignored until A is released; the release clears it again.
		/// </summary>
		private bool MyUserDisconnectShownBefore;
		
		/// <summary>
		/// Nodes of the results-screen ad offer. When the video offer is built, the gem sprite, the
		/// gem count label, the offer menu, the value label and the icon are added in that order,
		/// so index 0 is the gem sprite and index 1 its count label; the offer-wall branch adds
		/// just its value label.
		/// </summary>
		private List<CCNode> MyMobileOfferItems = new List<CCNode>();

		private CCLayer MyMobilePauseMenuLayer;
		private CCMenu MyMobilePauseMenu;
		
		private CNMobileMenuItem MyMobilePauseCustomizeGamePadMenuItem;
		private CNMobileMenuItem MyMobilePauseExitGameMenuItem;
		private CNMobileMenuItem MyMobilePauseStoreMenuItem;
		private CNMobileMenuItem MyMobilePauseBackMenuItem;
		
		private CCLayer MyMobileResultsLayer;
		private CCLayerColor MyMobileResultsBackground;
		private CCLayer MyMobileResultsTextLayer;
		private CCLayer MyMobileResultsTorphyMedalLayer;
		private CCSprite MyMobileClearedLogo;
		private CCSprite MyMobileClearedGlowLogo;
		private CCTexture2D MyMobileClearedTexture;
		private CCTexture2D MyMobileClearedGlowTexture;
		private CCMenu MyMobileResultsMenu;
		private CNMobileMenuItem MyMobileResultsContinueMenuItem;
		private CNMobileMenuItem MyMobileResultsStoreMenuItem;
		private CNMobileMenuItem MyMobileResultsExitGameMenuItem;
		
		private CCLayer MyMobileGameOverLayer;
		private CCMenu MyMobileGameOverMenu;
		private CNMobileMenuItem MyMobileGameOverTryAgainMenuItem;
		private CNMobileMenuItem MyMobileGameOverExitGameMenuItem;
		
		private CCLayer MyMobileCustomizeGamePadLayer;
		private CCMenu MyMobileCustomizeGamePadMenu;
		private CNMobileMenuItem MyMobileCustomizeGamePadFixJoystickYesMenuItem;
		private CNMobileMenuItem MyMobileCustomizeGamePadFixJoystickNoMenuItem;
		private CNMobileMenuItem MyMobileCustomizeGamePadResetMenuItem;
		private CNMobileMenuItem MyMobileCustomizeGamePadBackMenuItem;
		
		/// <summary>
		/// True while the shop opened from a store button is up; most mobile button handlers return
		/// early until DisableMobileShop clears it.
		/// </summary>
		private bool MyMobileShopActive;
		/// <summary>
		/// Size of the current video-ad offer, drawn in ShowMobileResultsScreenPart2 together with
		/// MyMobileOfferType and applied in MobileRewardGameOverOffer.
		/// </summary>
		private int MyMobileResultsOfferValue;
		private MobileOfferTypes MyMobileOfferType;
		
		/// <summary>
		/// Created only on mobile in online play; it holds the waiting-for-players list that
		/// UpdateMobileWaitingForPlayersScreen rebuilds.
		/// </summary>
		private CCLayer MyMobileMultiplayerWaitLayer;
		
		/// <summary>
		/// Latched when Update first sees the client disconnected. It keeps the disconnect handling
		/// from repeating on mobile, and it makes the panel's confirm exit the game instead of
		/// resuming.
		/// </summary>
		private bool MyDidNetworkDisconnect;
		
		/// <summary>
		/// Label-to-value rows for the mobile results screen, refilled in ShowMobileResultsScreen
		/// and laid out in ShowMobileResultsScreenPart2.
		/// </summary>
		private Dictionary<string, string> MyMobileResultsData;

		/// <summary>
		/// Whether the last section step moved to a new level. It starts true so the first online
		/// start, whether from StartPlayingData or the timeout, runs the full BeginLevelEntry
		/// intro.
		/// </summary>
		private bool MyDidChangeLevel = true;
		
		/// <summary>
		/// Set through the MiniGameStarted level event; it switches the results screen's hit bonus
		/// to the mini-game formula and is cleared once the results are built.
		/// </summary>
		private bool MyMiniGamePlayed;
		/// <summary>
		/// Bouncing arrow hint on the results store button, created on a random draw and removed
		/// when the store or Continue is chosen.
		/// </summary>
		private CCSprite MyStoreArrowSprite;
		
		/// <summary>
		/// Set when an online session ends inside this scene and the mode falls back to its offline
		/// form; it hides and blocks the mini-game Play Again prompt.
		/// </summary>
		public bool WasOnlineGame
		{
			get;
			set;
		}
		
		/// <summary>
		/// Construction order matters: player sprites must exist before progress is loaded, because
		/// the online score rescale reads the local player, and the level must be loaded before the
		/// title label reads its Title and before the entry starts.
		/// </summary>
		public GameScene()
		{
			AnchorPoint = CCPoint.Zero;
			Position = CCPoint.Zero;
			Scale = General.ScreenScale;
			WasOnlineGame = false;
			CNMultiPlayer.Callback = this;
			
			// Frames looked up by name throughout this scene (map, players, buttons, icons) come
			// from these two sprite sheets.
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("PlayersSheet.plist");
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("CommonSheet.plist");
			
			CCSimpleAudioEngine.SharedEngine.EffectsVolume = 1.0f;

			MyLevelLayer = new CNLevel();
			MyLevelLayer.AddLevelEventsDelagate(this);
			AddChild(MyLevelLayer);
			
			GamePadEnabled = true;
			TouchEnabled = true;
			
			MyMobileResultsData = new Dictionary<string, string>();
			
			// Mobile builds preload the results jingles (only when music is on) and the
			// MiniGameBody collision shapes.
			if (General.IsMobileGame)
			{
				if (Settings.PlayMusic)
				{
					CCSimpleAudioEngine.SharedEngine.PreloadEffect("MiniGameComplete");
					CCSimpleAudioEngine.SharedEngine.PreloadEffect("AbruptStop");
				}
				
				CNShapeCache.SharedShapeCache.AddShapesFromFile("MiniGameBody.xml");
			}
			
			if (Settings.IsLocalPlay())
			{
				// With no characters picked in the menu, players are made from connected pads, and
				// the n-th player found gets PlayerTypes value n-1. In a level test, players
				// without pads are added up to LevelTest.PlayerCount; && binds tighter than ||, so
				// a connected pad is taken whether or not a test runs.
				if (General.SelectedCharacters.Count == 0)
				{
					var existPlayers = 0;
					// Index handed to players without a pad, starting just after the virtual pad
					// index and counting up by one for each such player. Example: pads One and
					// Three connected, no test: two players, types 0 and 1, with pad indices 0 and
					// 2.
					var playerGamePadIndex = General.VirtualGamePadPlayerIndex + 1;
					
					foreach (PlayerIndex playerIndex in Enum.GetValues(typeof(PlayerIndex)))
					{
						var isGamePadConnected = General.IsGamePadConnected(playerIndex);
						
						if (isGamePadConnected || LevelTest.IsTesting && existPlayers < LevelTest.PlayerCount)
						{
							existPlayers++;
							
							// In a mobile test every player shares the virtual pad index;
							// otherwise a connected pad's own index is used, or else the next
							// spare index.
							AI.AddPlayerToAI(new CNPlayerSprite((PlayerTypes)(existPlayers - 1), LevelTest.IsTesting && General.IsMobileGame ? General.VirtualGamePadPlayerIndex : 
							                                    isGamePadConnected ? (int)playerIndex : playerGamePadIndex, MyLevelLayer, PlayerManagers.Local){Paused = true});
							
							if (!isGamePadConnected)
							{
								playerGamePadIndex++;
							}
						}
					}
				}
				else
				{
					// Characters chosen in the menu or carried over by a Play Again are keyed by
					// pad index; the map is emptied once the sprites are built.
					foreach (int playerIndex in General.SelectedCharacters.Keys)
					{
						AI.AddPlayerToAI(new CNPlayerSprite(General.SelectedCharacters[playerIndex], playerIndex, MyLevelLayer, PlayerManagers.Local){Paused = true});
					}
					
					General.SelectedCharacters.Clear();
				}
			}
			else
			{
				// Online: one sprite per room member, typed by the member's PT custom property.
				// The local one takes its pad index from the device that drove the menu; remote
				// ones get PlayerIndex -1, are driven as Remote, and are identified by actor
				// number.
				foreach (Player player in CNMultiPlayer.Players.Values)
				{
					if (player.IsLocal)
					{
						AI.AddPlayerToAI(new CNPlayerSprite((PlayerTypes)player.CustomProperties["PT"], 
						                                    CNMenuManager.InputType == MenuInputTypes.VirtualGamePad ? General.VirtualGamePadPlayerIndex : 
						                                    CNMenuManager.InputType != MenuInputTypes.Keyboard ? (int)CNMenuManager.GamePadIndex : General.KeyboardPlayerIndex, MyLevelLayer, PlayerManagers.Local){MultiPlayerNo = player.ActorNumber, Paused = true});
					}
					else
					{
						AI.AddPlayerToAI(new CNPlayerSprite((PlayerTypes)player.CustomProperties["PT"], player.ActorNumber, MyLevelLayer, PlayerManagers.Remote){PlayerIndex = -1, Paused = true});
					}
				}
				
				// Sorting by actor number gives the player list a deterministic order on every
				// client.
				AI.Players.Sort(delegate(CNPlayerSprite player1, CNPlayerSprite player2)
				                {
				                	return player1.MultiPlayerNo.CompareTo(player2.MultiPlayerNo);
				                });
			}

			// A new game wipes progress and a continued game reloads it; level tests skip both and
			// keep what is in memory.
			if (Settings.IsNewGame)
			{
				if (!LevelTest.IsTesting)
				{
					General.ResetGameProgress();
				}
			}
			else
			{
				if (!LevelTest.IsTesting)
				{
					// LoadGameProgress may overwrite Settings.LevelNo and SectionNo, so the values
					// chosen before loading are kept here.
					var levelNo = Settings.LevelNo;
					var sectionNo = Settings.SectionNo;
					
					General.LoadGameProgress();
					
					if (Settings.GameMode == GameModes.OnlineCampaign)
					{
						var maxRowStat = General.GetSectionRow(Settings.LevelNo, Settings.SectionNo);
						var loadedRowStat = General.GetSectionRow(levelNo, sectionNo);
						
						// If the online level is earlier than the saved one, the local score is
						// scaled by section position: score / savedRow * pickedRow - score is
						// added. Example: score 1000, saved row 10, picked row 5 gives 1000 / 10 *
						// 5 - 1000 = -500, leaving 500.
						if (loadedRowStat < maxRowStat)
						{
							var localPlayer = AI.GetLocalPlayer();
							var addScore = localPlayer.GetPlayerCurrentScore() / maxRowStat * loadedRowStat - localPlayer.GetPlayerCurrentScore();
							
							localPlayer.AddScore(addScore, false);
							localPlayer.UpdateScoreLabel();
						}
						
						// The chosen level and section are restored after the rescale, so online
						// campaign plays the level picked for the room.
						Settings.LevelNo = levelNo;
						Settings.SectionNo = sectionNo;
					}
				}
			}
			
			// Finds the local player using the same input device that drove the menu; that player
			// receives the one-shot extra life or health refill.
			CNPlayerSprite playerSelected = null;
			
			foreach (var player in AI.Players)
			{
				if (player.PlayerManager == PlayerManagers.Local)
				{
					if ((CNMenuManager.InputType == MenuInputTypes.GamePad && player.PlayerIndex == (int)CNMenuManager.GamePadIndex) ||
					    (CNMenuManager.InputType == MenuInputTypes.Keyboard && player.PlayerIndex == General.KeyboardPlayerIndex) ||
					    (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad && player.PlayerIndex == General.VirtualGamePadPlayerIndex))
					{
						playerSelected = player;
						break;
					}
				}
			}

			// GiveExtraLife wins when both flags are set, and both are cleared right after, so
			// each grant applies to one scene start.
			if (General.GiveExtraLife)
			{
				playerSelected.SetPlayerLifeCount(playerSelected.GetPlayerLifeCount() + 1);
			}
			else if (General.FillHealth)
			{
				// Energy is set to 200 (100 * 2) and the bar redrawn.
				playerSelected.Energy = 100 * 2;
				playerSelected.UpdateEnergyBar();
			}
			
			General.FillHealth = false;
			General.GiveExtraLife = false;
			
			// On mobile, level 3 section 11 is not played: it is mapped to section 12 here and
			// again in MoveToNextLevelSection.
			if (General.IsMobileGame && Settings.LevelNo == 3 && Settings.SectionNo == 11)
			{
				Settings.SectionNo = 12;
			}

			// CleanLevel runs before LoadLevel so the layer starts empty.
			MyLevelLayer.CleanLevel();
			MyLevelLayer.LoadLevel(Settings.LevelNo, Settings.SectionNo);

			// Together the two bars cover the screen before the entry. Horizontal: each is half
			// the width and full height, at x 0 and x Width/2. Otherwise each is full width and
			// half the height, at y Height/2 and y 0. Example, 480 x 320 horizontal: two 240 x 320
			// bars at x 0 and x 240.
			MyTopBlackLayer = new CCLayerColor(new CCColor4B(0, 0, 0), General.ScreenSize.Width / (General.BlackBarDirection == BlackBarDirections.Horizontal ? 2 : 1), General.ScreenSize.Height / (General.BlackBarDirection == BlackBarDirections.Horizontal ? 1 : 2));
			MyTopBlackLayer.Opacity = 255;
			MyTopBlackLayer.Visible = true;
			MyTopBlackLayer.Position = new CCPoint(0, General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 2);
			AddChild(MyTopBlackLayer);
			
			MyBottomBlackLayer = new CCLayerColor(new CCColor4B(0, 0, 0), General.ScreenSize.Width / (General.BlackBarDirection == BlackBarDirections.Horizontal ? 2 : 1), General.ScreenSize.Height / (General.BlackBarDirection == BlackBarDirections.Horizontal ? 1 : 2));
			MyBottomBlackLayer.Opacity = 255;
			MyBottomBlackLayer.Visible = true;
			MyBottomBlackLayer.Position = new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 2 : 0, 0);
			AddChild(MyBottomBlackLayer);
			
			MyTitleText = new CCLabelBMFont(MyLevelLayer.Title, "InGameMainFont" + Translation.FileExtension);
			MyTitleText.Visible = false;
			MyTitleText.HorizontalAlignment = CCTextAlignment.Center;
			// Russian titles are drawn at half the scale of the others.
			MyTitleText.Scale = Settings.Language == Languages.Russian ? 0.25f : 0.5f;			
			MyTitleText.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
			MyTitleText.Opacity = 0;
			MyTitleText.IsAntialiased = false;
			AddChild(MyTitleText, 1);
			
			CreateMenuItems();
			
			// Built before SendInGameReadySignal below, which makes it visible.
			if (General.IsMobileGame && !Settings.IsLocalPlay())
			{
				MyMobileMultiplayerWaitLayer = new CCLayer();
				MyMobileMultiplayerWaitLayer.Visible = false;
				AddChild(MyMobileMultiplayerWaitLayer);
			}

			// Starts the per-frame Update calls that drive menu navigation, network polling and
			// the disconnect checks.
			ScheduleUpdate();
			
			// Local play starts the entry at once. Online play announces readiness and waits for
			// StartPlayingData in OnMultiPlayerEvent; off mobile it also gives up after 10 s (100
			// s under MultiPlayerTest) through MultiplayerGameStartExpired, and on mobile no such
			// timeout is set.
			if (Settings.IsLocalPlay())
			{
				BeginLevelEntry();
			}
			else
			{
				SendInGameReadySignal();
				
				if (!General.IsMobileGame)
				{
					ScheduleOnce(MultiplayerGameStartExpired, MultiPlayerTest.IsTesting ? 100.0f : 10.0f);
				}
			}
		}
		
		/// <summary>
		/// Tells the room this client has loaded the section. Campaign play sends the local
		/// player's score, lives, energy, throw items and special-attack level, which receivers
		/// copy onto their remote copy of this player; other modes send one placeholder entry. On
		/// mobile the waiting layer stays up until StartPlayingData hides it.
		/// </summary>
		private void SendInGameReadySignal()
		{
			var data = new Hashtable();
			var localPlayer = AI.GetLocalPlayer();
			
			if (Settings.IsCampaignPlay())
			{
				data.Add(CNMultiPlayer.CurrentScore, localPlayer.GetPlayerCurrentScore());
				data.Add(CNMultiPlayer.LifeCount, localPlayer.GetPlayerLifeCount());
				data.Add(CNMultiPlayer.Energy, localPlayer.Energy);
				data.Add(CNMultiPlayer.ThrowItemCount, localPlayer.GetPlayerThrowItemCount());
				data.Add(CNMultiPlayer.SpecialAttackLevel, localPlayer.GetPlayerSpecialAttackLevel());
			}
			else
			{
				data.Add(CNMultiPlayer.MeaninglessData, 0);
			}
			
			CNMultiPlayer.SendData(true, data, CNMultiPlayer.ReadyForLevelData, true);
			
			if (General.IsMobileGame)
			{
				MyMobileMultiplayerWaitLayer.Visible = true;
			}
		}
		
		private void StartLevelMusic()
		{
			// Level 0 has no music, and a track that is already playing is left running. Otherwise
			// the track named LevelMusic plus the level number loops at half volume.
			if (Settings.LevelNo > 0 && Settings.PlayMusic && !CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
			{
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
				CCSimpleAudioEngine.SharedEngine.PlayBackgroundMusic("LevelMusic" + Settings.LevelNo, true);
			}
		}
		
		/// <summary>
		/// Builds the animated world map for the level intro on a layer parked just off the right
		/// edge (x equals screen width); BeginLevelEntry then slides it in. The base map is centred
		/// vertically and every decoration is offset from its bottom edge, so the numbers below are
		/// in map pixels. Draw order follows insertion: back clouds are added before the map
		/// sprite, and fish and front clouds after everything else.
		/// </summary>
		private void CreateAndAnimateLevelMap()
		{
			MyLevelMap = new CCLayer();
			MyLevelMap.AnchorPoint = CCPoint.Zero;
			MyLevelMap.Position = new CCPoint(General.ScreenSize.Width, 0);
			AddChild(MyLevelMap, 0);
			
			var sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_0.png"));
			sprite.AnchorPoint = CCPoint.Zero;
			// The int cast keeps the map's y on a whole pixel.
			sprite.Position = new CCPoint(0, (int)((General.ScreenSize.Height - sprite.ContentSize.Height) / 2));
			sprite.IsAntialiased = false;
			CreateAndAnimateLevelMapCloud(new CCPoint(4, sprite.PositionY + 76), 0, "Back", 0.6f);
			CreateAndAnimateLevelMapCloud(new CCPoint(206, sprite.PositionY + 120), 1, "Back", 1.0f);
			CreateAndAnimateLevelMapCloud(new CCPoint(306, sprite.PositionY + 104), 3, "Back", 0.2f);
			CreateAndAnimateLevelMapCloud(new CCPoint(462, sprite.PositionY + 98), 2, "Back", 0.8f);
			CreateAndAnimateLevelMapCloud(new CCPoint(608, sprite.PositionY + 108), 0, "Back", 0.5f);
			MyLevelMap.AddChild(sprite);
			
			// The mountain overlay is drawn for levels 0 and 1 only.
			if (Settings.LevelNo < 2)
			{
				var mountainSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_MountainOverlay.png"));
				mountainSprite.AnchorPoint = CCPoint.Zero;
				mountainSprite.IsAntialiased = false;
				mountainSprite.Position = new CCPoint(136, sprite.PositionY + 72);
				MyLevelMap.AddChild(mountainSprite);
			}
			
			var mistSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Mist_0.png"));
			mistSprite.AnchorPoint = CCPoint.Zero;
			mistSprite.IsAntialiased = false;
			mistSprite.Position = new CCPoint(260, sprite.PositionY + 64);
			MyLevelMap.AddChild(mistSprite);
			
			var shipSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Ship_0.png"));
			shipSprite.AnchorPoint = new CCPoint(0.5f, 1.0f);
			shipSprite.IsAntialiased = false;
			shipSprite.Position = new CCPoint(454, sprite.PositionY + 28);
			MyLevelMap.AddChild(shipSprite);
			
			// The ship moves with progress: from level 5 section 3 it sits on the level's map
			// point, after level 5 at 566, 25 from the map corner, and before that at its default
			// spot.
			if (Settings.LevelNo == 5 && Settings.SectionNo > 2)
			{
				shipSprite.Position = sprite.Position + MyLevelLayer.MapPoint;
			}
			else if (Settings.LevelNo > 5)
			{
				shipSprite.Position = sprite.Position + new CCPoint(566, 25);
			}

			var whale1Sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Whale_0.png"));
			whale1Sprite.AnchorPoint = CCPoint.Zero;
			whale1Sprite.IsAntialiased = false;
			whale1Sprite.Position = new CCPoint(468, sprite.PositionY + 62);
			// Whales start hidden; their actions show them only while the spout frames play.
			whale1Sprite.Visible = false;
			MyLevelMap.AddChild(whale1Sprite);
			
			var whale2Sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Whale_0.png"));
			whale2Sprite.AnchorPoint = CCPoint.Zero;
			whale2Sprite.IsAntialiased = false;
			whale2Sprite.Position = new CCPoint(520, sprite.PositionY + 26);
			whale2Sprite.FlipX = true;
			whale2Sprite.Visible = false;
			MyLevelMap.AddChild(whale2Sprite);
			
			var dragon1Sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Dragon_Blue_Flying_0.png"));
			dragon1Sprite.AnchorPoint = CCPoint.Zero;
			dragon1Sprite.IsAntialiased = false;
			dragon1Sprite.Position = new CCPoint(240, sprite.PositionY + 24);
			MyLevelMap.AddChild(dragon1Sprite);
			
			var dragon2Sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Dragon_Red_Flying_0.png"));
			dragon2Sprite.AnchorPoint = CCPoint.Zero;
			dragon2Sprite.IsAntialiased = false;
			dragon2Sprite.Position = new CCPoint(290, sprite.PositionY + 36);
			dragon2Sprite.FlipX = true;
			MyLevelMap.AddChild(dragon2Sprite);

			// CreateAnimation ranges are inclusive, so 0..3 gives four frames, Map_0 to Map_3.
			var mapSmokeAnimation = new CCRepeatForever(CreateAnimation("Map", 0.3f, 0, 3));
			sprite.RunAction(mapSmokeAnimation);
			
			var mapMistAnimation = new CCRepeatForever(CreateAnimation("Map_Mist", 0.5f, 0, 3));
			mistSprite.RunAction(mapMistAnimation);
			
			var mapShipAnimation = new CCRepeatForever(CreateAnimation("Map_Ship", 0.3f, 0, 1));
			shipSprite.RunAction(mapShipAnimation);
			
			// Each whale loop waits, shows, plays frames 0..8 at 0.15 s each (1.35 s) and hides;
			// the different waits of 0.45 s and 0.9 s keep the two whales out of step.
			var whale1Animation = new CCRepeatForever(new CCSequence(new CCDelayTime(0.45f), new CCShow(), CreateAnimation("Map_Whale", 0.15f, 0, 8), new CCHide()));
			whale1Sprite.RunAction(whale1Animation);
			
			var whale2Animation = new CCRepeatForever(new CCSequence(new CCDelayTime(0.9f), new CCShow(), CreateAnimation("Map_Whale", 0.15f, 0, 8), new CCHide()));
			whale2Sprite.RunAction(whale2Animation);
			
			// Blue dragon path: clear flips, fly 20 px right in 2 s, drop 5 px, set FlipX, fly 20
			// px back, set FlipY, rise 5 px. The net move is zero, so it circles in place while
			// the wing animation runs as a second action alongside.
			var dragonXYMoveToAction = new CCRepeatForever(new CCSequence(new CCCallFuncN(ResetLevelMapDragonFlipXY), 
				new CCMoveBy(2.0f, new CCPoint(20, 0)), new CCMoveBy(0.6f, new CCPoint(0, -5)), new CCCallFuncN(ChangeLevelMapDragonFlipX),
				new CCMoveBy(2.0f, new CCPoint(-20, 0)), new CCCallFuncN(ChangeLevelMapDragonFlipY), new CCMoveBy(0.6f, new CCPoint(0, 5))));
			
			var dragon1AnimationAction = new CCRepeatForever(new CCSequence(new CCRepeat(CreateAnimation("Map_Dragon_Blue_Flying", 0.125f, 0, 3), 4),
			                                                                CreateAnimation("Map_Dragon_Blue_Turning", 0.1f, 0, 5), new CCRepeat(CreateAnimation("Map_Dragon_Blue_Flying", 0.125f, 0, 3), 4),
			                                                                CreateAnimation("Map_Dragon_Blue_Turning", 0.1f, 0, 5)));
			
			dragon1Sprite.RunAction(dragonXYMoveToAction);
			dragon1Sprite.RunAction(dragon1AnimationAction);

			// The red dragon runs the same path in the opposite phase, starting with the leftward
			// leg.
			var dragonXYMoveToAction2 = new CCRepeatForever(new CCSequence(new CCCallFuncN(ChangeLevelMapDragonFlipX), new CCMoveBy(2.0f, new CCPoint(-20, 0)), new CCCallFuncN(ChangeLevelMapDragonFlipY), 
				new CCMoveBy(0.6f, new CCPoint(0, 5)), new CCCallFuncN(ResetLevelMapDragonFlipXY), new CCMoveBy(2.0f, new CCPoint(20, 0)), new CCMoveBy(0.6f, new CCPoint(0, -5))));
			
			var dragon2AnimationAction = new CCRepeatForever(new CCSequence(new CCRepeat(CreateAnimation("Map_Dragon_Red_Flying", 0.125f, 0, 3), 4),
			                                                                CreateAnimation("Map_Dragon_Red_Turning", 0.1f, 0, 5), new CCRepeat(CreateAnimation("Map_Dragon_Red_Flying", 0.125f, 0, 3), 4),
			                                                                CreateAnimation("Map_Dragon_Red_Turning", 0.1f, 0, 5)));
			
			dragon2Sprite.RunAction(dragonXYMoveToAction2);
			dragon2Sprite.RunAction(dragon2AnimationAction);
			
			// Fish and front clouds are added last, so they draw over the map, ship and dragons.
			CreateAndAnimateLevelMapFish(new CCPoint(82, sprite.PositionY + 16), true, 0.4f);
			CreateAndAnimateLevelMapFish(new CCPoint(206, sprite.PositionY + 20), false, 0.2f);
			CreateAndAnimateLevelMapFish(new CCPoint(220, sprite.PositionY + 44), true, 0.8f);
			CreateAndAnimateLevelMapFish(new CCPoint(680, sprite.PositionY + 20), false, 0.2f);
			CreateAndAnimateLevelMapFish(new CCPoint(704, sprite.PositionY + 34), true, 0.9f);
			CreateAndAnimateLevelMapCloud(new CCPoint(8, sprite.PositionY + 70), 0, "Front", 0.2f);
			CreateAndAnimateLevelMapCloud(new CCPoint(202, sprite.PositionY + 112), 1, "Front", 0.7f);
			CreateAndAnimateLevelMapCloud(new CCPoint(312, sprite.PositionY + 98), 3, "Front", 0.4f);
			CreateAndAnimateLevelMapCloud(new CCPoint(462, sprite.PositionY + 90), 2, "Front", 1.5f);
			CreateAndAnimateLevelMapCloud(new CCPoint(606, sprite.PositionY + 102), 4, "Front", 0.3f);
			
			// The arrow marks the level's MapPoint, the same point BeginLevelEntry centres the map
			// on.
			var arrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LocationArrow_5.png"));
			arrowSprite.AnchorPoint = new CCPoint(0.5f, 0);
			arrowSprite.Position = sprite.Position + MyLevelLayer.MapPoint;
			MyLevelMap.AddChild(arrowSprite);
			
			var arrowAnimation = new CCRepeatForever(CreateAnimation("LocationArrow", 0.15f, 5, 6));
			arrowSprite.RunAction(arrowAnimation);
		}
		
		/// <summary>
		/// Adds one cloud that sways 2 px left and back, then 2 px right and back, eased, 4 s per
		/// cycle. The frame name is Map_ + type + Cloud_ + number, for example Map_BackCloud_3.png.
		/// Stepping the new action twice by delay advances it by 2 x delay, so clouds with
		/// different delays start at different points of the sway.
		/// </summary>
		private void CreateAndAnimateLevelMapCloud(CCPoint position, int cloudNo, string type, float delay)
		{
			var cloudSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_" + type + "Cloud_" + cloudNo + ".png"));
			cloudSprite.AnchorPoint = CCPoint.Zero;
			cloudSprite.Position = position;
			MyLevelMap.AddChild(cloudSprite);
			
			var cloudLeftAction = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(-2, 0)));
			var cloudRightAction = new CNEaseSineIn(new CCMoveBy(1.0f, new CCPoint(2, 0)));
			var cloudRight2Action = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(2, 0)));
			var cloudLeft2Action = new CNEaseSineIn(new CCMoveBy(1.0f, new CCPoint(-2, 0)));
			var cloudAction = new CCRepeatForever(new CCSequence(cloudLeftAction, cloudRightAction, cloudRight2Action, cloudLeft2Action));
			cloudSprite.RunAction(cloudAction);
			cloudAction.Step(delay);
			cloudAction.Step(delay);
		}
		
		/// <summary>
		/// Each fish waits delay seconds once, then loops: show, frames 0..6 at 0.1 s each, hide,
		/// rest 1 s.
		/// </summary>
		private void CreateAndAnimateLevelMapFish(CCPoint position, bool flipX, float delay)
		{
			var fishSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Map_Fish_0.png"));
			fishSprite.AnchorPoint = CCPoint.Zero;
			fishSprite.Position = position;
			fishSprite.FlipX = flipX;
			fishSprite.Visible = false;			
			MyLevelMap.AddChild(fishSprite);
			
			var fishDelayAction = new CCDelayTime(delay);
			var fishAnimateAction = CreateAnimation("Map_Fish", 0.1f, 0, 6);
			var fishPauseAction = new CCDelayTime(1.0f);
			fishSprite.RunAction(new CCSequence(fishDelayAction, new CCRepeatForever(new CCSequence(new CCShow(), fishAnimateAction, new CCHide(), fishPauseAction))));
		}
		
		/// <summary>
		/// Called through CCCallFuncN in the dragon move sequences; sender is the dragon sprite
		/// being moved.
		/// </summary>
		private void ChangeLevelMapDragonFlipX(CCNode sender)
		{
			((CCSprite)sender).FlipX = true;
		}

		private void ChangeLevelMapDragonFlipY(CCNode sender)
		{
			((CCSprite)sender).FlipY = true;
		}
		
		/// <summary>
		/// Clears both flips at the start of the dragon's rightward leg.
		/// </summary>
		private void ResetLevelMapDragonFlipXY(CCNode sender)
		{
			var sprite = (CCSprite)sender;
			sprite.FlipX = false;
			sprite.FlipY = false;
		}
		
		/// <summary>
		/// Sets the mobile difficulty from progress and starts the section intro. The ratio is 2 -
		/// row * 2 / total sections, going from 2 at the first section towards 1 as the row nears
		/// the total; for example with 100 sections in all and row 25 it is 2 - 50 / 100 = 1.5.
		/// </summary>
		private void BeginLevelEntry()
		{
			var levelTotalCount = 0.0f;
			
			for (var levelNo = 0; levelNo < General.Levels.Length; levelNo++)
			{
				levelTotalCount += General.Levels[levelNo];
			}
			
			Settings.SetMobileDifficultyRatio(2 - General.GetSectionRow(Settings.LevelNo, Settings.SectionNo) * 2 / levelTotalCount);

			// Non-main game types and level 0 go straight to the curtain opening; otherwise the
			// map and title play first and the curtains open 3 s in.
			if (General.GameType != GameType.Main || GameType.Main == General.GameType && Settings.LevelNo == 0)
			{
				RunLevelEntryAnimation(0);
			}
			else
			{
				MyTitleText.Text = MyLevelLayer.Title;
				CreateAndAnimateLevelMap();
				
				// Distance that brings the map's MapPoint to the screen centre. Example: width
				// 480, map at x 480, MapPoint.X 300: 480 + 300 - 240 = 540, so a move by -540
				// leaves the map at x -60 and the point at -60 + 300 = 240. The map slides in over
				// 1 s, holds 3 s, slides back out and removes itself.
				var mapPosition = MyLevelMap.Position.X + MyLevelLayer.MapPoint.X - General.ScreenSize.Width / 2;		
				var moveBackAction = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(-mapPosition, 0)));
				var waitMapAction = new CCDelayTime(3.0f);
				var moveForwardAction = new CNEaseSineIn(new CCMoveBy(1.0f, new CCPoint(mapPosition, 0)));
				var removeMapAction = new CCRemoveSelf();
				MyLevelMap.RunAction(new CCSequence(moveBackAction, waitMapAction, moveForwardAction, removeMapAction));
				
				// Title timeline: 1 s wait, start jingle, 1 s fade in, 2 s hold, 1 s fade out,
				// hide, 5 s in all, matching the map's 1 + 3 + 1 s.
				var waitTextAction = new CCDelayTime(1.0f);
				var playLevelStartAction = new CNPlaySound("InGame_LevelStart", Settings.PlayMusic, -1);
				var showTextAction = new CCShow();
				var fadeInTextAction = new CCFadeTo(1.0f, 255);
				var waitShowAction = new CCDelayTime(2.0f);
				var fadeOutTextAction = new CCFadeTo(1.0f, 0);
				var hideTextAction = new CCHide();
				MyTitleText.RunAction(new CCSequence(waitTextAction, playLevelStartAction, showTextAction, fadeInTextAction, waitShowAction, fadeOutTextAction, hideTextAction));
				
				// The curtains start opening at 3 s, while the title is still showing.
				ScheduleOnce(RunLevelEntryAnimation, 3.0f);
			}
		}
		
		/// <summary>
		/// Attaches the players, puts both bars back in the closed position and eases each a
		/// quarter screen outward over 2.5 s, leaving the middle half of the screen open. Scrolling
		/// restarts from scroll point 0 at the same time. For non-main game types EntryCompleted
		/// follows 1 s later; for the main game type it is not scheduled here. The float parameter
		/// lets ScheduleOnce call this method.
		/// </summary>
		private void RunLevelEntryAnimation(float dt)
		{
			AI.AttachPlayersToLevel();
			
			MyTopBlackLayer.Opacity = 255;
			MyTopBlackLayer.Visible = true;
			MyTopBlackLayer.Position = new CCPoint(0, General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 2);
			
			MyBottomBlackLayer.Opacity = 255;
			MyBottomBlackLayer.Visible = true;
			MyBottomBlackLayer.Position = new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 2 : 0, 0); 

			var moveTopBlackAction = new CNEaseSineOut(new CCMoveBy(2.5f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Width / 4 : 0, 
			                                                                                               General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 4)));
			MyTopBlackLayer.RunAction(moveTopBlackAction);
			
			var moveBottomBlackAction = new CNEaseSineOut(new CCMoveBy(2.5f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 4: 0, 
			                                                                                                  General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : -General.ScreenSize.Height / 4)));
			MyBottomBlackLayer.RunAction(moveBottomBlackAction);
			
			MyLevelLayer.CurrentScrollPointIndex = 0;
			MyLevelLayer.CurrentScrollPointState = ScrollPointState.Scrolling;
			MyLevelLayer.ProceedWithScrollPoint();
			
			if (General.GameType != GameType.Main)
			{
				var delayAction = new CCDelayTime(1.0f);
				var entryCompleteAction = new CCCallFunc(EntryCompleted);
				MyLevelLayer.RunAction(new CCSequence(delayAction, entryCompleteAction));
			}
		}
		
		/// <summary>
		/// Finishes the opening. In the main game every player is unpaused, facing right and idle.
		/// Both bars move a further quarter screen out while fading to 64 and then hide; their
		/// Visible turning false is what ends the transition for the pause and Update checks. The
		/// main game also starts the level music and re-enables the virtual pad, and the ad-video
		/// flag is cleared.
		/// </summary>
		public void EntryCompleted()
		{			
			if (General.GameType == GameType.Main)
			{
				foreach (var player in AI.Players)
				{
					player.LastMoveRatio = new CCPoint(1, 0);
					player.IdlePlayer(ItemDirections.None);
					player.Paused = false;
				}
			}
			
			var moveTopBlackAction = new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Width / 4 : 0, 
			                                                        General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 4));
			var fadeTopBlackAction = new CCFadeTo(1.0f, 64);
			var hideTopBlackAction = new CCHide();
			MyTopBlackLayer.RunAction(new CCSequence(new CCSpawn(moveTopBlackAction, fadeTopBlackAction), hideTopBlackAction));
			
			var moveBottomBlackAction = new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 4 : 0, 
			                                                           General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : -General.ScreenSize.Height / 4));
			var fadeBottomBlackAction = new CCFadeTo(1.0f, 64);
			var hideBottomBlackAction = new CCHide();
			MyBottomBlackLayer.RunAction(new CCSequence(new CCSpawn(moveBottomBlackAction, fadeBottomBlackAction), hideBottomBlackAction));
			
			if (General.GameType == GameType.Main)
			{
				StartLevelMusic();
			}
			
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad && General.GameType == GameType.Main)
			{
				General.VirtualGamePad.GamePadEnabled = true;
			}
			
			General.AdVideoPlayed = false;
		}

		/// <summary>
		/// Level event, recorded for the mini-game bonus on the results screen.
		/// </summary>
		public void MiniGameStarted()
		{
			MyMiniGamePlayed = true;
		}
		
		/// <summary>
		/// Level event hook with nothing to do in this scene; OnMultiPlayerEvent raises it while
		/// catching up on scroll points.
		/// </summary>
		public void BeforeScrollPoint()
		{
	    }
	
		/// <summary>
		/// Three outcomes. In demo mode on the horizontal-bar layout, section 10 ends the demo with
		/// progress saved as level 1 section 1. On mobile past level 0 the results screen comes
		/// first; its Continue button calls back here while the results layer is still visible,
		/// which falls through to the third branch. That branch closes the curtains and hands over
		/// to LevelCompletedPhase2.
		/// </summary>
		public void LevelCompleted()
		{
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
			{
				General.VirtualGamePad.GamePadEnabled = false;
			}

			if (General.BlackBarDirection == BlackBarDirections.Horizontal && Settings.DemoMode && Settings.SectionNo == 10)
			{
				CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
				
				Settings.LevelNo = 1;
				Settings.SectionNo = 1;
				
				General.SaveGameProgress(false);
				
				DemoCompleted();
			}
			else if (General.IsMobileGame && Settings.LevelNo > 0 && !MyMobileResultsLayer.Visible)
			{
				ShowMobileResultsScreen();
			}
			else
			{
				// Each bar starts fully off screen at opacity 64, moves a quarter screen inward
				// while turning opaque, and after 1.5 s phase 2 continues. Horizontal example,
				// width 480: bars start at x -240 and 480, move 120 px in and stop at -120 and
				// 360, each covering a quarter of the screen.
				if (General.BlackBarDirection == BlackBarDirections.Horizontal)
				{
					MyTopBlackLayer.PositionX = -General.ScreenSize.Width / 2;
				}
				else
				{
					MyTopBlackLayer.PositionY = General.ScreenSize.Height;
				}
				
				MyTopBlackLayer.Visible = true;
				MyTopBlackLayer.Opacity = 64;
				
				if (General.BlackBarDirection == BlackBarDirections.Horizontal)
				{
					MyBottomBlackLayer.PositionX = General.ScreenSize.Width;
				}
				else
				{
					
					MyBottomBlackLayer.PositionY = -General.ScreenSize.Height / 2;
				}
				
				MyBottomBlackLayer.Opacity = 64;
				MyBottomBlackLayer.Visible = true;
				
				var moveTopBlackAction = new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 4 : 0, 
				                                                        General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : -General.ScreenSize.Height / 4));
				var fadeTopBlackAction = new CCFadeTo(1.0f, 255);
				MyTopBlackLayer.RunAction(new CCSpawn(moveTopBlackAction, fadeTopBlackAction));
				
				var moveBottomBlackAction = new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Width / 4 : 0, 
				                                                           General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 4));
				var fadeBottomBlackAction = new CCFadeTo(1.0f, 255);
				var delayAction = new CCDelayTime(1.5f);
				var phase2Action = new CCCallFunc(LevelCompletedPhase2);
				MyBottomBlackLayer.RunAction(new CCSequence(new CCSpawn(moveBottomBlackAction, fadeBottomBlackAction), delayAction, phase2Action));
			}
		}
	
		/// <summary>
		/// Eases each bar another quarter screen inward so they meet (at x 0 and half width in the
		/// horizontal case), covering the screen before MoveToNextLevelSection swaps the section
		/// behind them.
		/// </summary>
		private void LevelCompletedPhase2()
		{
			var moveTopBlackAction = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 4 : 0, 
			                                                                          General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : -General.ScreenSize.Height / 4)));
			MyTopBlackLayer.RunAction(moveTopBlackAction);
			
			var moveBottomBlackAction = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Width / 4 : 0, 
			                                                                             General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 4)));
			var phase2Action = new CCCallFunc(MoveToNextLevelSection);
			MyBottomBlackLayer.RunAction(new CCSequence(moveBottomBlackAction, phase2Action));
		}
		
		/// <summary>
		/// Advances to the next section behind closed curtains.
		/// </summary>
		private void MoveToNextLevelSection()
		{
			// An interstitial goes first after section 2, on odd sections or once the ad counter
			// (lowered by elapsed seconds in Update during play) is below -75; this method
			// returns, and InterstitialAdClosed calls it again.
			if (AdManager.Instance.HasInterstitial && Settings.SectionNo > 2 && (Settings.SectionNo % 2 == 1 || AdManager.Instance.Counter < -75.0f))
			{
				AdManager.Instance.ResetCounter(true);
				AdManager.Instance.ShowInterstitial();
				return;
			}
			
			// Whatever game type just ran, play resumes in the main game with scrolling unpaused.
			General.GameType = GameType.Main;
			MyLevelLayer.PauseScroll = false;

			Settings.StepToNextSection();
			
			MyDidChangeLevel = false;
			
			// General.Levels holds a section count per level; stepping past it completes the
			// level. The achievement is found by enum name, for example LevelCompleted2, and play
			// moves to section 1 of the next level. Example: a 10-section level stepping to
			// section 11 moves to the next level, section 1.
			if (General.Levels[Settings.LevelNo] < Settings.SectionNo)
			{
				CNOnlineManager.UnlockAchievement(General.OnlineItemIds[(OnlineItems)Enum.Parse(typeof(OnlineItems), "LevelCompleted" + Settings.LevelNo)]);
				
				Settings.LevelNo++;
				Settings.SectionNo = 1;
				
				MyDidChangeLevel = true;
			}

			// The high score is submitted on every section change, including the last one before
			// the end scene.
			MyLevelLayer.SubmitHighScore();
			
			if (Settings.LevelNo == General.Levels.Length)
			{				
				GoToEndScene();
			}
			else
			{
				// Off mobile, progress is saved every section; on mobile it is saved here only on
				// first reaching level 1, since the results screen saves with
				// SaveGameProgress(true).
				if (!General.IsMobileGame || (MyDidChangeLevel && Settings.LevelNo == 1))
				{
					General.SaveGameProgress(false);
				}
				
				if (General.IsMobileGame && Settings.LevelNo == 3 && Settings.SectionNo == 11)
				{
					Settings.SectionNo = 12;
				}

				MyLevelLayer.CleanLevel();
				MyLevelLayer.LoadLevel(Settings.LevelNo, Settings.SectionNo);
				
				if (!General.IsMobileGame)
				{
					ShowSaveProgressAnimation();
				}

				// Local play: a new level, and any mobile section, gets the full BeginLevelEntry
				// with difficulty update and map; a non-mobile section within the same level only
				// reopens the curtains. Online play repeats the ready handshake and timeout.
				if (Settings.IsLocalPlay())
				{
					if (MyDidChangeLevel || General.IsMobileGame)
					{
						BeginLevelEntry();
					}
					else
					{
						RunLevelEntryAnimation(0.0f);
					}
				}
				else
				{
					SendInGameReadySignal();
					
					if (!General.IsMobileGame)
					{
						ScheduleOnce(MultiplayerGameStartExpired, MultiPlayerTest.IsTesting ? 100.0f : 10.0f);
					}
				}
			}
		}
		
		/// <summary>
		/// Save icon: starts just off the right edge (x = width + icon width), slides 2 widths left
		/// to sit one width inside, holds 1 s, drops 2 heights out of view and removes itself.
		/// Meanwhile it spins a full turn, grows to 0.6 and shrinks back to 0.5.
		/// </summary>
		private void ShowSaveProgressAnimation()
		{
			var saveSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Save_Icon.png"));
			saveSprite.Scale = 0.5f;
			saveSprite.Position = new CCPoint(General.ScreenSize.Width + saveSprite.ContentSize.Width, saveSprite.ContentSize.Height);
			AddChild(saveSprite);
			
			var saveInAction = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(-saveSprite.ContentSize.Width * 2, 0)));
			var saveWaitAction = new CCDelayTime(1.0f);
			var saveOutAction = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(0, -saveSprite.ContentSize.Height * 2)));
			var saveRemoveAction = new CCRemoveSelf();
			var saveSequence = new CCSequence(saveInAction, saveWaitAction, saveOutAction, saveRemoveAction);
			saveSprite.RunAction(saveSequence);
			
			var spinAction = new CNEaseSineOut(new CCRotateBy(0.5f, -360));
			var growAction = new CCScaleTo(0.5f, 0.6f);
			var shrinkAction = new CCScaleTo(0.5f, 0.5f);
			var scaleSequence = new CCSequence(spinAction, growAction, shrinkAction);
	        saveSprite.RunAction(scaleSequence);
		}
		
		/// <summary>
		/// Builds every in-scene menu hidden; ShowMenu and the Animate methods bring them in later.
		/// Non-mobile panels are label menus navigated through CNMenuManager; mobile adds icon
		/// button menus plus the results, game-over and pad-editor layers, which stay null
		/// elsewhere.
		/// </summary>
		private void CreateMenuItems()
		{
			// Alpha 64 of 255 dims the frozen game behind the panels by about a quarter.
			MyPauseLayer = new CCLayerColor(new CCColor4B(0, 0, 0, 64), General.ScreenSize.Width, General.ScreenSize.Height);
			MyPauseLayer.Visible = false;
			AddChild(MyPauseLayer);
			
			MyPauseLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Pause], (General.IsMobileGame ? "MenuSelectedFont" : "MenuDeSelectedFont") + Translation.FileExtension);
			MyPauseLabel.Scale = General.IsMobileGame ? 0.75f : 0.5f;
			// Raised 120 px instead of 60 when the traditional virtual pad is on, leaving space
			// for the pad-customise button.
			MyPauseLabel.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2 + ((CNMenuManager.InputType == MenuInputTypes.VirtualGamePad && General.VirtualGamePad.TraditionalGamePad) ? 2 : 1) * 60);			
			MyPauseLayer.AddChild(MyPauseLabel);
			
			MyPauseMenuLayer = new CCLayer();
			MyPauseMenuLayer.Visible = false;
			MyPauseLayer.AddChild(MyPauseMenuLayer);
			
			MyExitGameMenuItem = new CCMenuItemLabel(new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.ExitGame], "MenuDeSelectedFont" + Translation.FileExtension), ExitGameClicked);
			MyBackMenuItem = new CCMenuItemLabel(new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Back], "MenuDeSelectedFont" + Translation.FileExtension), BackClicked);
			
			((CCLabelBMFont)MyExitGameMenuItem.Label).IsAntialiased = false;
			((CCLabelBMFont)MyBackMenuItem.Label).IsAntialiased = false;
			
			((CCLabelBMFont)MyExitGameMenuItem.Label).Scale = 0.5f;
			((CCLabelBMFont)MyBackMenuItem.Label).Scale = 0.5f;
			
			// Negative padding packs the two labels slightly closer than their height.
			MyPauseMenu = new CCMenu(MyExitGameMenuItem, MyBackMenuItem);
			MyPauseMenu.AlignItemsVerticallyWithPadding(-2);
			MyPauseMenu.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2 - 10);
			MyPauseMenuLayer.AddChild(MyPauseMenu);
			
			MyExitGameMenuLayer = new CCLayer();
			MyExitGameMenuLayer.Visible = false;
			MyPauseLayer.AddChild(MyExitGameMenuLayer);
			
			MyExitYesMenuItem = new CCMenuItemLabel(new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Yes], "MenuDeSelectedFont" + Translation.FileExtension), ExitYesClicked);
			MyExitNoMenuItem = new CCMenuItemLabel(new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.No], "MenuDeSelectedFont" + Translation.FileExtension), ExitNoClicked);
			
			((CCLabelBMFont)MyExitYesMenuItem.Label).IsAntialiased = false;
			((CCLabelBMFont)MyExitNoMenuItem.Label).IsAntialiased = false;
			
			((CCLabelBMFont)MyExitYesMenuItem.Label).Scale = 0.5f;
			((CCLabelBMFont)MyExitNoMenuItem.Label).Scale = 0.5f;
			
			MyExitGameMenu = new CCMenu(MyExitYesMenuItem, MyExitNoMenuItem);
			MyExitGameMenu.AlignItemsVerticallyWithPadding(-2);
			MyExitGameMenu.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2 - 10);
			MyExitGameMenuLayer.AddChild(MyExitGameMenu);
			
			MyExitConfirmationLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.ExitConfirmation], "MenuDeSelectedFont" + Translation.FileExtension);
			MyExitConfirmationLabel.Scale = 0.5f;
			MyExitConfirmationLabel.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2 + 30);
			MyExitGameMenuLayer.AddChild(MyExitConfirmationLabel);
			
			MyDisconnectedLayer = new CCLayer();
			MyDisconnectedLayer.Position = CCPoint.Zero;
			MyDisconnectedLayer.Visible = false;
			MyPauseLayer.AddChild(MyDisconnectedLayer);

			// Anchored at its left edge so it can be centred by hand from its scaled width;
			// ShowMenu repeats this after changing the text.
			MyDisconnectedLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.ContollerDisconnected], "MenuDeSelectedFont" + Translation.FileExtension, -1f, CCTextAlignment.Center);
			MyDisconnectedLabel.AnchorPoint = CCPoint.Zero;
			MyDisconnectedLabel.Scale = 0.5f;
			MyDisconnectedLabel.Position = new CCPoint((General.ScreenSize.Width - (MyDisconnectedLabel.ContentSize.Width * MyDisconnectedLabel.Scale)) / 2.0f, General.ScreenSize.Height / 2);
			MyDisconnectedLayer.AddChild(MyDisconnectedLabel);
			
			MyDisconnectedBackLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Ok], "MenuDeSelectedFont" + Translation.FileExtension);
			MyDisconnectedBackLabel.Scale = 0.5f;
			MyDisconnectedBackLabel.AnchorPoint = new CCPoint(0, 0);
			MyDisconnectedBackLabel.IsAntialiased = false;
			MyDisconnectedLayer.AddChild(MyDisconnectedBackLabel);
			
			// The OK prompt is a pad button or, for keyboard users, an ENTER key sprite; ShowMenu
			// decides which is visible.
			MyDisconnectedBackButton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.SelectButtonFrame));
			MyDisconnectedBackButton.AnchorPoint = new CCPoint(1, 0);
			MyDisconnectedBackButton.IsAntialiased = false;
			MyDisconnectedLayer.AddChild(MyDisconnectedBackButton);
			
			MyDisconnectedBackKey = General.CreateKeyboardSprite("ENTER", false, false, 0.5f);
			MyDisconnectedBackKey.AnchorPoint = new CCPoint(0, 0);
			MyDisconnectedBackKey.IsAntialiased = false;
			MyDisconnectedLayer.AddChild(MyDisconnectedBackKey);
			
			if (General.IsMobileGame)
			{
				MyMobilePauseMenuLayer = new CCLayer();
				MyMobilePauseMenuLayer.Visible = false;
				MyPauseLayer.AddChild(MyMobilePauseMenuLayer);
				
				// The customise label is split one word per line by replacing spaces with
				// newlines. Each item's selected image is the same sprite, set to opacity 192
				// below, so a press shows as a slight fade.
				MyMobilePauseCustomizeGamePadMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_GamePad.png")), 
				                                                             new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_GamePad.png")),
				                                                             Translation.Sentences[SentenceDefinitions.CustomizeGamePad].Replace(" ", "\n"), ItemDirections.UpRight, "InGameNameFont" + Translation.FileExtension, MobileGamePadClicked, General.SelectButtonFrame2);
				MyMobilePauseBackMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Continue.png")), 
				                                                 new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Continue.png")),
				                                                 General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Continue], false), ItemDirections.DownRight, "InGameNameFont" + Translation.FileExtension, MobileBackClicked, General.SelectButtonFrame);
				MyMobilePauseStoreMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Store.png")), 
				                                                  new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Store.png")),
				                                                  General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Store], false), ItemDirections.UpLeft, "InGameNameFont" + Translation.FileExtension, MobileStoreClicked, General.SelectButtonFrame3);
				MyMobilePauseExitGameMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back.png")), 
				                                                     new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back.png")),
				                                                     General.ToTitleCase(Translation.Sentences[SentenceDefinitions.ExitGame], false), ItemDirections.DownLeft, "InGameNameFont" + Translation.FileExtension, MobileExitGameClicked, General.BackButtonFrame);

				((CCSprite)MyMobilePauseCustomizeGamePadMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobilePauseBackMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobilePauseStoreMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobilePauseExitGameMenuItem.SelectedImage).Opacity = 192;
				
				MyMobilePauseMenu = new CCMenu(MyMobilePauseCustomizeGamePadMenuItem, MyMobilePauseBackMenuItem, MyMobilePauseStoreMenuItem, MyMobilePauseExitGameMenuItem);
				MyMobilePauseMenuLayer.AddChild(MyMobilePauseMenu);
				
				MyMobileResultsLayer = new CCLayer();
				MyMobileResultsLayer.Visible = false;
				AddChild(MyMobileResultsLayer);
				
				MyMobileResultsBackground = new CCLayerColor(new CCColor4B(0, 0, 0));
				MyMobileResultsLayer.AddChild(MyMobileResultsBackground);
				
				MyMobileResultsTextLayer = new CCLayer();
				MyMobileResultsLayer.AddChild(MyMobileResultsTextLayer);
				
				MyMobileResultsTorphyMedalLayer = new CCLayer();
				MyMobileResultsLayer.AddChild(MyMobileResultsTorphyMedalLayer);
				
				// The Cleared text is rendered into two textures, plain and glowing;
				// ShowMobileResultsScreen animates the glow copy over the plain one.
				MyMobileClearedTexture = General.CreateLatinLogoTexture(Translation.Sentences[SentenceDefinitions.Cleared], false);
				MyMobileClearedGlowTexture = General.CreateLatinLogoTexture(Translation.Sentences[SentenceDefinitions.Cleared], true);

				MyMobileClearedLogo = new CCSprite(MyMobileClearedTexture);
				MyMobileClearedLogo.IsAntialiased = false;
				MyMobileClearedLogo.AnchorPoint = new CCPoint(0.5f, 0.5f);
				MyMobileClearedLogo.Position = new CCPoint(General.ScreenSize.Width / 2, General.BlackBarDirection == BlackBarDirections.Horizontal ? 
				                                           General.ScreenSize.Height * 3 / 4 : General.ScreenSize.Height * 7 / 8);
				MyMobileResultsLayer.AddChild(MyMobileClearedLogo);
				
				MyMobileClearedGlowLogo = new CCSprite(MyMobileClearedGlowTexture);
				MyMobileClearedGlowLogo.IsAntialiased = false;
				MyMobileClearedGlowLogo.AnchorPoint = MyMobileClearedLogo.AnchorPoint;
				MyMobileClearedGlowLogo.Position = MyMobileClearedLogo.Position;
				MyMobileResultsLayer.AddChild(MyMobileClearedGlowLogo);
				
				MyMobileResultsContinueMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Continue_2.png")), 
				                                                       new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Continue_2.png")),
				                                                       Translation.Sentences[SentenceDefinitions.Continue], ItemDirections.DownRight, "InGameNameFont" + Translation.FileExtension, MobileContinueClicked, General.SelectButtonFrame);
				
				MyMobileResultsStoreMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Store_2.png")), 
				                                                    new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Store_2.png")),
				                                                    Translation.Sentences[SentenceDefinitions.Store], ItemDirections.UpLeft, "InGameNameFont" + Translation.FileExtension, MobileStoreClicked, General.SelectButtonFrame3);
				
				MyMobileResultsExitGameMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back_2.png")), 
				                                                       new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back_2.png")),
				                                                       Translation.Sentences[SentenceDefinitions.ExitGame].Replace(" ", "\n"), ItemDirections.DownLeft, "InGameNameFont" + Translation.FileExtension, MobileExitGameClicked, General.BackButtonFrame);
				
				((CCSprite)MyMobileResultsContinueMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobileResultsStoreMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobileResultsExitGameMenuItem.SelectedImage).Opacity = 192;
				
				// Demo mode offers Continue alone on the results screen.
				if (Settings.DemoMode)
				{
					MyMobileResultsMenu = new CCMenu(MyMobileResultsContinueMenuItem);
				}
				else
				{
					MyMobileResultsMenu = new CCMenu(MyMobileResultsContinueMenuItem, MyMobileResultsStoreMenuItem, MyMobileResultsExitGameMenuItem);
				}
				
				MyMobileResultsMenu.Position = CCPoint.Zero;
				MyMobileResultsLayer.AddChild(MyMobileResultsMenu);
				
				MyMobileGameOverLayer = new CCLayer();
				MyMobileGameOverLayer.Visible = false;
				AddChild(MyMobileGameOverLayer);
				
				MyMobileGameOverTryAgainMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Play_2.png")), 
				                                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Play_2.png")),
				                                                        Translation.Sentences[SentenceDefinitions.TryAgain], ItemDirections.DownRight, "InGameNameFont" + Translation.FileExtension, MobileTryAgainClicked, General.SelectButtonFrame);
				
				MyMobileGameOverExitGameMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back.png")), 
				                                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back.png")),
				                                                        Translation.Sentences[SentenceDefinitions.ExitGame], ItemDirections.DownLeft, "InGameNameFont" + Translation.FileExtension, MobileExitGameClicked, General.BackButtonFrame);
	            
				((CCSprite)MyMobileGameOverTryAgainMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobileGameOverExitGameMenuItem.SelectedImage).Opacity = 192;
				
				// Menus positioned at zero let each item's Position act as a screen position.
				MyMobileGameOverMenu = new CCMenu(MyMobileGameOverTryAgainMenuItem, MyMobileGameOverExitGameMenuItem);
				MyMobileGameOverMenu.Position = CCPoint.Zero;
				MyMobileGameOverLayer.AddChild(MyMobileGameOverMenu);
				
				MyMobileCustomizeGamePadLayer = new CCLayer();
				MyMobileCustomizeGamePadLayer.Visible = false;
				MyPauseLayer.AddChild(MyMobileCustomizeGamePadLayer);
				
				MyMobileCustomizeGamePadBackMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back_2.png")), 
				                                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Back_2.png")),
				                                                            Translation.Sentences[SentenceDefinitions.Back], ItemDirections.DownRight, "InGameNameFont" + Translation.FileExtension, MobileGamePadBackClicked, General.BackButtonFrame);
				
				// Yes and No items share one spot later; only the one matching the current
				// FixedStick value is shown.
				MyMobileCustomizeGamePadFixJoystickYesMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Yes.png")), 
				                                                                      new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Yes.png")),
				                                                                      Translation.Sentences[SentenceDefinitions.FixedJoystick].Replace(" ", "\n"), ItemDirections.DownRight, "InGameNameFont" + Translation.FileExtension, MobileGamePadFixJoystickYesClicked, General.SelectButtonFrame3);
				
				MyMobileCustomizeGamePadFixJoystickNoMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_No.png")), 
				                                                                     new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_No.png")),
				                                                                     Translation.Sentences[SentenceDefinitions.FixedJoystick].Replace(" ", "\n"), ItemDirections.DownRight, "InGameNameFont" + Translation.FileExtension, MobileGamePadFixJoystickNoClicked, General.SelectButtonFrame3);
				
				MyMobileCustomizeGamePadResetMenuItem = new CNMobileMenuItem(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Reset.png")), 
				                                                             new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Button_Reset.png")),
				                                                             Translation.Sentences[SentenceDefinitions.Reset], ItemDirections.DownLeft, "InGameNameFont" + Translation.FileExtension, MobileGamePadResetClicked, General.SelectButtonFrame);
	            
				((CCSprite)MyMobileCustomizeGamePadBackMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobileCustomizeGamePadFixJoystickYesMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobileCustomizeGamePadFixJoystickNoMenuItem.SelectedImage).Opacity = 192;
				((CCSprite)MyMobileCustomizeGamePadResetMenuItem.SelectedImage).Opacity = 192;
				
				MyMobileCustomizeGamePadMenu = new CCMenu(MyMobileCustomizeGamePadBackMenuItem, 
				                                          MyMobileCustomizeGamePadFixJoystickYesMenuItem, MyMobileCustomizeGamePadFixJoystickNoMenuItem, MyMobileCustomizeGamePadResetMenuItem);
				MyMobileCustomizeGamePadMenu.Position = CCPoint.Zero;
				MyMobileCustomizeGamePadLayer.AddChild(MyMobileCustomizeGamePadMenu);
				
				// The slider's minus and plus callbacks change the pad scale, which wraps between
				// 1 and 10.
				MyMobileCustomizeGamePadLayer.AddChild(General.CreateSettingsSliderItem(ref MyPauseGamePadScaleBackground, ref MyPauseGamePadScaleLabel, "Mobile_Icon_GamePadScale.png", MobileDecreaseGamePadScaleClicked, MobileIncreaseGamePadScaleClicked));
				
				// Lowered 3 px, plus 17 px more for languages that follow Portuguese in the
				// Languages enum.
				MyPauseGamePadScaleLabel.PositionY -= 3 + (Settings.Language > Languages.Portuguese ? 17 : 0);
				
				MyPauseGamePadScaleBackground.AnchorPoint = new CCPoint(0.5f, 0.5f);
				// Centred and pressed against the top edge; AnimateMobileGamePadCustomizationMenu
				// later moves it beside the Back button.
				MyPauseGamePadScaleBackground.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height - MyPauseGamePadScaleBackground.ContentSize.Height / 2);
			}
		}
		
		/// <summary>
		/// Non-mobile pause menu: swaps to the Yes/No exit confirmation.
		/// </summary>
		private void ExitGameClicked(CCMenuItem item)
		{
			ShowMenu(InGameMenuItems.ExitGameMenu);
		}
		
		/// <summary>
		/// Resumes play: hides the pause layer, unpauses players and every node under the level
		/// layer, and raises music from the paused 0.1 back to 0.5. CallBackClicked reuses it with
		/// a null item.
		/// </summary>
		private void BackClicked(CCMenuItem item)
		{
			MyPauseLayer.Visible = false;
			AI.PausePlayers(false, false);
			ChangePauseRecursiveAllChildren(MyLevelLayer, false);
			
			if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
			{
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
			}
		}
		
		/// <summary>
		/// Leaves to the menu: hides the virtual pad and its tutorial animation, clears menu
		/// navigation and starts the fade. Mobile exit and the disconnect handlers call it with a
		/// null or unrelated item, since the item is not read.
		/// </summary>
		private void ExitYesClicked(CCMenuItem item)
		{
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
			{
				General.VirtualGamePad.GamePadEnabled = false;
				General.VirtualGamePad.ActionItemsVisible = false;
				General.VirtualGamePad.StopActiveTutorialAnimation();
			}
			
			CNMenuManager.Clear();
			RunFadeToMenuAction();
		}
		
		/// <summary>
		/// From the confirmation back to the pause menu.
		/// </summary>
		private void ExitNoClicked(CCMenuItem item)
		{
			ShowMenu(InGameMenuItems.PauseMenu);
		}
		
		/// <summary>
		/// Pad input for the scene. While the disconnected panel is up, one pad answers it: the
		/// menu pad after a network drop, otherwise the pad that was lost. A on that pad, with the
		/// user signed in, closes the panel and either exits after a network drop or resumes; local
		/// play goes through ProcessPauseRequest and so reopens paused, while online play resumes
		/// straight away because ProcessPauseRequest refuses online play.
		/// </summary>
		protected override void OnGamePadButtonUpdate(CCGamePadButtonStatus backButton, CCGamePadButtonStatus startButton, CCGamePadButtonStatus systemButton, 
		                                              CCGamePadButtonStatus aButton, CCGamePadButtonStatus bButton, CCGamePadButtonStatus xButton, CCGamePadButtonStatus yButton, 
		                                              CCGamePadButtonStatus leftShoulder, CCGamePadButtonStatus rightShoulder, PlayerIndex player)
		{
			if (!GamePadEnabled)
			{
				return;
			}
			
			base.OnGamePadButtonUpdate(backButton, startButton, systemButton, aButton, bButton, xButton, yButton, leftShoulder, rightShoulder, player);
			
			if (MyDisconnectedLayer.Visible)
			{
				if ((MyDidNetworkDisconnect && player == CNMenuManager.GamePadIndex) || (!MyDidNetworkDisconnect && player == MyDisconnectedPlayerIndex))
				{
					if (aButton == CCGamePadButtonStatus.Pressed && !MyUserDisconnectShownBefore)
					{
						if (CNOnlineManager.GetUserSignInState() == UserSignInState.SignedIn)
						{
							MyDisconnectedLayer.Visible = false;
							MyPauseLayer.Visible = false;
							// Asks CNMenuManager to ignore the next button release.
							CNMenuManager.IgnoreNextButtonUp = true;
							
							if (MyDidNetworkDisconnect)
							{
								ExitYesClicked(MyExitYesMenuItem);
							}
							else
							{
								if (Settings.IsLocalPlay())
								{
									ProcessPauseRequest();
								}
								else
								{
									AI.PausePlayers(false, false);
									ChangePauseRecursiveAllChildren(MyLevelLayer, false);
									
									if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
									{
										CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
									}
									
									// When the network has already dropped, the flag is set so
									// further A presses are ignored until A is released.
									MyUserDisconnectShownBefore = CNMultiPlayer.State == ClientState.Disconnected;
								}
							}
						}

						// The click sound plays for any A press on that pad, signed in or not.
						if (Settings.PlaySound)
						{
							CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
						}
					}
					else if (aButton == CCGamePadButtonStatus.Released && MyUserDisconnectShownBefore)
					{
						MyUserDisconnectShownBefore = false;
					}
				}
			}
			else
			{
				// Start pauses, except on mobile when the virtual pad is the input.
				if (startButton == CCGamePadButtonStatus.Pressed && AI.Players.Count > 0)
				{
					if (!General.IsMobileGame || (General.IsMobileGame && CNMenuManager.InputType != MenuInputTypes.VirtualGamePad))
					{
						ProcessPauseRequest();
						return;
					}
				}
				
				// Once a mini game is over: A or X plays again (not after an online game) and B
				// returns to the menu.
				if (MyMiniGamePlayAgainButton != null)
				{
					if (!WasOnlineGame && (aButton == CCGamePadButtonStatus.Pressed || xButton == CCGamePadButtonStatus.Pressed))
					{
						RunFadeToPlayAgainAction();
					}
					else if (bButton == CCGamePadButtonStatus.Pressed)
					{
						RunFadeToMenuAction();
					}
				}
			}
		}
		
		/// <summary>
		/// Keyboard counterpart: Enter answers the disconnected panel with the same rules as the
		/// pad A button, Escape pauses, and once the level is over with the mini-game prompt up,
		/// Enter plays again (not after online) and Back leaves.
		/// </summary>
		public override void KeyPressed(Keys key)
		{
			base.KeyPressed(key);
			
			if (MyDisconnectedLayer.Visible)
			{
				if (key == Keys.Enter)
				{
					if (CNOnlineManager.GetUserSignInState() == UserSignInState.SignedIn)
					{
						MyDisconnectedLayer.Visible = false;
						MyPauseLayer.Visible = false;
						CNMenuManager.IgnoreNextButtonUp = true;
						
						if (MyDidNetworkDisconnect)
						{
							ExitYesClicked(MyExitYesMenuItem);
						}
						else
						{
							if (Settings.IsLocalPlay())
							{
								ProcessPauseRequest();
							}
							else
							{
								AI.PausePlayers(false, false);
								ChangePauseRecursiveAllChildren(MyLevelLayer, false);
								
								if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
								{
									CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
								}
							}
						}
					}

					if (Settings.PlaySound)
					{
						CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
					}
				}
			}
			else
			{
				if (key == Keys.Escape && AI.Players.Count > 0)
				{
					ProcessPauseRequest();
					return;
				}
				
				if (MyLevelLayer.IsGameOver() && MyMiniGamePlayAgainButton != null)
				{
					if (!WasOnlineGame && key == Keys.Enter)
					{
						RunFadeToPlayAgainAction();
					}
					else if (key == Keys.Back)
					{
						RunFadeToMenuAction();
					}
				}
			}
		}
		
		/// <summary>
		/// Opens the pause menu. One request is swallowed while General.AdVideoPlayed is set, and
		/// the flag is cleared.
		/// </summary>
		public void ProcessPauseRequest()
		{
			if (General.AdVideoPlayed)
			{
				General.AdVideoPlayed = false;
				return;
			}
			
			// Pausing is refused during curtain transitions, over the results or disconnect
			// panels, when already paused, in online play and after game over. Players and the
			// whole level node tree are frozen, local pad rumble stops when vibration is enabled,
			// and music drops to 0.1.
			if (!MyMobileResultsLayer.Visible && !MyTopBlackLayer.Visible && !MyPauseLayer.Visible && !MyDisconnectedLayer.Visible && Settings.IsLocalPlay() && !MyLevelLayer.IsGameOver())
			{
				AI.PausePlayers(true, false);
				
				foreach (var player in AI.Players)
				{
					if (player.PlayerManager == PlayerManagers.Local && Settings.VibrateGamePad)
					{
						player.StopVibration();
					}
				}
				
				if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
				{
					CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.1f;
				}
				
				ChangePauseRecursiveAllChildren(MyLevelLayer, true);
				
				ShowMenu(InGameMenuItems.PauseMenu);
				MyPauseLayer.Visible = true;
			}
		}
		
		/// <summary>
		/// Pauses or resumes a node's scheduler and actions, then all its descendants, depth first;
		/// pausing a node in cocos2d leaves its children's own actions running, hence the walk.
		/// </summary>
		private void ChangePauseRecursiveAllChildren(CCNode singleNode, bool pause)
		{
			if (pause)
			{
				singleNode.PauseSchedulerAndActions();
			}
			else
			{
				singleNode.ResumeSchedulerAndActions();
			}
			
			if (singleNode.ChildrenCount > 0)
			{
				for (var i = 0; i < singleNode.ChildrenCount; i++)
				{
					var child_node =  singleNode.Children[i];

					ChangePauseRecursiveAllChildren(child_node, pause);
				}
			}
		}
		
		/// <summary>
		/// Per-frame work in order: menu navigation while a panel is up, network polling and drop
		/// handling, lost pads and departed players, end of online games, game invitations, the ad
		/// counter, and the mobile waiting screen.
		/// </summary>
		public override void Update(float dt)
		{
			base.Update(dt);
			
			if (MyPauseLayer.Visible || (General.IsMobileGame && (MyMobileResultsLayer.Visible || MyMobileGameOverLayer.Visible)))
			{
				CNMenuManager.Update(dt);
			}
			
			if (!Settings.IsLocalPlay())
			{
				CNMultiPlayer.Update();
		
				// Runs once per drop: mobile is held off by MyDidNetworkDisconnect, non-mobile by
				// the disconnected panel being visible. Skipped while the results screen or
				// curtains are up; the frame ends here after raising the dialog.
				if (!MyMobileResultsLayer.Visible && !MyTopBlackLayer.Visible && CNMultiPlayer.State == ClientState.Disconnected && (
				    (General.IsMobileGame && !MyDidNetworkDisconnect) || (!General.IsMobileGame && !MyDisconnectedLayer.Visible)))
				{
					AI.PausePlayers(true, false);
					ChangePauseRecursiveAllChildren(MyLevelLayer, true);
					
					MyDidNetworkDisconnect = true;
					
					if (General.IsMobileGame)
					{
						ShowMobileNetworkDisconnectedDialog();
					}
					else
					{
						ShowMenu(InGameMenuItems.NetworkDisconnectMenu);
						MyPauseLayer.Visible = true;
					}

					if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
					{
						CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.1f;
					}
					
					return;
				}
			}

			// Skipped during curtain transitions, while a disconnect panel is up and in level
			// tests.
			if (!MyTopBlackLayer.Visible && !MyDisconnectedLayer.Visible && !LevelTest.IsTesting)
			{
				// Starts at the full player count, drops by one for each remote player that has
				// left the room, and is set to 0 when the local player dies in online campaign.
				var playersCount = AI.Players.Count;
				
				for (var i = 0; i < AI.Players.Count; i++)
				{
					var player = AI.Players[i];
					
					// Non-mobile: a local player on a physical pad (index below the keyboard
					// index) whose pad is gone raises the controller panel. Local play freezes
					// everything; online only that player is paused.
					if (!General.IsMobileGame && player.PlayerManager == PlayerManagers.Local && player.PlayerIndex < General.KeyboardPlayerIndex)
					{
						if (!General.IsGamePadConnected((PlayerIndex)player.PlayerIndex))
						{
							MyDisconnectedPlayerIndex = (PlayerIndex)player.PlayerIndex;
							
							if (Settings.IsLocalPlay())
							{
								AI.PausePlayers(true, false);
								ChangePauseRecursiveAllChildren(MyLevelLayer, true);
							}
							else
							{
								player.Paused = true;
							}
							
							if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
							{
								CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.1f;
							}
                            
							ShowMenu(InGameMenuItems.ControllerDisconnectMenu);
							MyPauseLayer.Visible = true;
							return;
						}
					}
					else if (player.PlayerManager == PlayerManagers.Remote && !CNMultiPlayer.Players.ContainsKey(player.GetPlayerId()) && !player.IsGameOverForPlayer())
					{
						player.EndGameForPlayer();
						playersCount--;
					}
				}

				// In online campaign a dead local player ends the game for everyone still playing
				// and lets the level run its game-over check.
				if (Settings.GameMode == GameModes.OnlineCampaign && AI.DeadPlayers.Count > 0)
				{
					foreach (var player in AI.DeadPlayers)
					{
						if (player.PlayerManager == PlayerManagers.Local)
						{
							foreach (var playerInner in AI.Players)
							{
								if (!playerInner.IsGameOverForPlayer())
								{
									playerInner.EndGameForPlayer();
								}
							}
							
							MyLevelLayer.CheckGameOver();
							playersCount = 0;
							
							break;
						}
					}
				}
				
				// An online campaign down to one or no players, or a finished online mini game,
				// falls back to the offline mode and disconnects; WasOnlineGame records this.
				if (!Settings.IsLocalPlay())
				{
					if ((Settings.GameMode == GameModes.OnlineCampaign && playersCount <= 1) || (Settings.GameMode == GameModes.OnlineMiniGame && MyLevelLayer.IsGameOver()))
					{
						WasOnlineGame = true;
						Settings.GameMode = Settings.GameMode == GameModes.OnlineCampaign ? GameModes.Campaign : GameModes.MiniGame;
						CNMultiPlayer.Disconnect();
					}
				}
			}
			
			// A pending game invitation ends every player still playing and forces the game-over
			// check.
			if (!MyTopBlackLayer.Visible && !MyDisconnectedLayer.Visible)
			{
				CNOnlineManager.CheckGameInvitation();
				
				if (CNOnlineManager.IsInvitedToGame && !MyLevelLayer.IsGameOver())
				{
					foreach (var player in AI.Players)
					{
						if (!player.IsGameOverForPlayer())
						{
							player.EndGameForPlayer();
						}
					}

					MyLevelLayer.CheckGameOver();
				}
			}
			
			// The interstitial counter runs only during active mobile play: not during
			// transitions, pause, disconnect panels or after game over.
			if (General.IsMobileGame && !MyTopBlackLayer.Visible && !MyPauseLayer.Visible && !MyDisconnectedLayer.Visible && !MyLevelLayer.IsGameOver())
			{
				AdManager.Instance.Counter -= dt;
			}
			
			// While the mobile waiting screen is up, any player no longer in the room is marked
			// ready, so the start does not wait on them. The screen is redrawn, the host rechecks
			// readiness, and a guest left alone pauses the director and shows the disconnect
			// dialog.
			if (General.IsMobileGame && !Settings.IsLocalPlay() && MyMobileMultiplayerWaitLayer.Visible)
			{
				var screenUpdateNeeded = false;
				
				foreach (var player in AI.Players)
				{
					if (CNMultiPlayer.Players.ContainsKey(player.MultiPlayerNo) == false && !player.IsMPReady)
					{
						player.IsMPReady = true;
						screenUpdateNeeded = true;
					}
				}
				
				if (screenUpdateNeeded)
				{
					UpdateMobileWaitingForPlayersScreen();
					
					if (CNMultiPlayer.IsHost)
					{
						CheckPlayersReadyOnHost();
					}
					else if (CNMultiPlayer.Players.Count <= 1)
					{
						MyMobileMultiplayerWaitLayer.Visible = false;
						CCDirector.SharedDirector.Pause();
						ShowMobileNetworkDisconnectedDialog();
					}
				}
			}
		}
		
		/// <summary>
		/// Shows a native message box on a background task, using the first line of the translated
		/// message as title and its last line as body (the same line when there is just one). After
		/// OK, work returns to the main thread to resume the director if paused and exit to the
		/// menu.
		/// </summary>
		private void ShowMobileNetworkDisconnectedDialog()
		{
			Task.Run(async () => 
		        {
		        	var lines = Translation.Sentences[SentenceDefinitions.InGameNetworkDisconnected].Split("\n".ToCharArray());
		        
			        await MessageBox.Show(General.ToTitleCase(lines[0], false), General.ToTitleCase(lines[lines.Length - 1], true), new List<string>
			        {
			            General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Ok], false)
			        });
			        
			        MainThread.BeginInvokeOnMainThread(() =>
			        {
			        	if (CCDirector.SharedDirector.IsPaused)
			        	{
			        		CCDirector.SharedDirector.Resume();
			        	}
			        	
			        	ExitYesClicked(MyExitYesMenuItem);
			        });
		        });
		}
		
		/// <summary>
		/// Hides every non-mobile panel and the pause label, clears menu navigation and turns off
		/// the virtual pad, then shows the requested panel.
		/// </summary>
		private void ShowMenu(InGameMenuItems menu)
		{
			MyPauseMenuLayer.Visible = false;
			MyExitGameMenuLayer.Visible = false;
			MyDisconnectedLayer.Visible = false;
			MyPauseLabel.Visible = false;
			CNMenuManager.Clear();

			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
			{
				General.VirtualGamePad.GamePadEnabled = false;
				General.VirtualGamePad.ActionItemsVisible = false;
			}
			
			switch (menu)
			{
				// Used by GameOverShown; shows the mobile game-over layer and slides its buttons
				// in.
				case InGameMenuItems.GameOverMenu:
					MyMobileGameOverLayer.Visible = true;
					MyMobileGameOverMenu.Position = CCPoint.Zero;
					AnimateMobileGameOverMenu(true);
					break;
				case InGameMenuItems.PauseMenu:
					MyPauseLabel.Visible = true;
					
					if (General.IsMobileGame)
					{
						MyMobilePauseMenuLayer.Visible = true;
						MyMobilePauseMenu.Position = CCPoint.Zero;
						
						if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad && General.VirtualGamePad.TraditionalGamePad)
						{
							// Shows the current pad scale, for example 3x.
							MyPauseGamePadScaleLabel.SetString(General.VirtualGamePad.GamePadScale + "x");
						}
						
						AnimateMobilePauseMenu(true);
					}
					else
					{
						// Non-mobile pause menu: the two items are registered with CNMenuManager
						// and linked to each other, with Back as both the default and the back
						// action. The preceding Clear starts the item set empty each time.
						MyPauseMenuLayer.Visible = true;
						CNMenuManager.MenuItems.Add(MyExitGameMenuItem, new CNMenuManagerMenuItem(MyExitGameMenuItem, null, null, null, MyBackMenuItem));
						CNMenuManager.MenuItems.Add(MyBackMenuItem, new CNMenuManagerMenuItem(MyBackMenuItem, null, null, MyExitGameMenuItem, null));
						
						CNMenuManager.CurrentItem = CNMenuManager.MenuItems[MyBackMenuItem];
						CNMenuManager.BackItem = CNMenuManager.MenuItems[MyBackMenuItem];
					}
					
					break;
				case InGameMenuItems.ExitGameMenu:
					MyPauseLabel.Visible = true;
					MyExitGameMenuLayer.Visible = true;
					// Same pattern for the confirmation, with No as both the default and the back
					// action.
					CNMenuManager.MenuItems.Add(MyExitYesMenuItem, new CNMenuManagerMenuItem(MyExitYesMenuItem, null, null, null, MyExitNoMenuItem));
					CNMenuManager.MenuItems.Add(MyExitNoMenuItem, new CNMenuManagerMenuItem(MyExitNoMenuItem, null, null, MyExitYesMenuItem, null));
					CNMenuManager.CurrentItem = CNMenuManager.MenuItems[MyExitNoMenuItem];
					CNMenuManager.BackItem = CNMenuManager.MenuItems[MyExitNoMenuItem];
					break;
				case InGameMenuItems.ControllerDisconnectMenu:
				case InGameMenuItems.PlayerDisconnectMenu:
				case InGameMenuItems.NetworkDisconnectMenu:
					MyDisconnectedLayer.Visible = true;
					
					// One label serves three messages. It is re-centred from its new scaled width,
					// and the OK prompt goes below it: text right of centre, button or key left of
					// centre, the key shifted further left by the float stored in its UserData.
					MyDisconnectedLabel.SetString(Translation.Sentences[
					                              	menu == InGameMenuItems.PlayerDisconnectMenu ? SentenceDefinitions.PlayerDisconnected :
					                              	menu == InGameMenuItems.ControllerDisconnectMenu ? SentenceDefinitions.ContollerDisconnected : SentenceDefinitions.NetworkDisconnected], true);
					MyDisconnectedLabel.Position = new CCPoint((General.ScreenSize.Width - (MyDisconnectedLabel.ContentSize.Width * MyDisconnectedLabel.Scale)) / 2.0f, General.ScreenSize.Height / 2);
					
					MyDisconnectedBackLabel.Position = new CCPoint(General.ScreenSize.Width / 2 + MyDisconnectedBackButton.ContentSize.Width / 8, MyDisconnectedLabel.PositionY - MyDisconnectedBackButton.ContentSize.Height * 2);
					MyDisconnectedBackButton.Position = new CCPoint(General.ScreenSize.Width / 2 - MyDisconnectedBackButton.ContentSize.Width / 8, MyDisconnectedLabel.PositionY - MyDisconnectedBackButton.ContentSize.Height * 3.25f);
					MyDisconnectedBackKey.Position = new CCPoint(General.ScreenSize.Width / 2 - MyDisconnectedBackButton.ContentSize.Width / 8 - (float)MyDisconnectedBackKey.UserData, MyDisconnectedLabel.PositionY - MyDisconnectedBackButton.ContentSize.Height * 3.25f);
					
					MyDisconnectedBackButton.Visible = CNMenuManager.InputType != MenuInputTypes.Keyboard;
					MyDisconnectedBackKey.Visible = CNMenuManager.InputType == MenuInputTypes.Keyboard;
					break;
			}
		}

		/// <summary>
		/// Input is cut first so nothing else starts during the 0.5 s fade to black, after which
		/// GoToMenuScene replaces the scene.
		/// </summary>
		private void RunFadeToMenuAction()
		{
			GamePadEnabled = false;
			KeyboardEnabled = false;
			
			var fader = new CCLayerColor(new CCColor4B(0, 0, 0));
			fader.Opacity = 0;
			AddChild(fader);
			
			var fadeInAction = new CCFadeTo(0.5f, 255);
			var backToMenuAction = new CCCallFunc(GoToMenuScene);
			fader.RunAction(new CCSequence(fadeInAction, backToMenuAction));
		}
		
		/// <summary>
		/// Tears down shared state before leaving: the AI player lists are static and are emptied,
		/// music and loaded sounds are released, and the network callback is detached so room
		/// events stop reaching this scene.
		/// </summary>
		private void GoToMenuScene()
		{
			AI.Players.Clear();
			AI.DeadPlayers.Clear();

			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
			} 
			
			if (Settings.PlaySound)
			{
				MyLevelLayer.ClearAllLoadedSounds();
			}
			
			CNMultiPlayer.Callback = null;
			CCDirector.SharedDirector.ReplaceScene(new MenuScene());
		}
		
		/// <summary>
		/// Same teardown as GoToMenuScene, leading to the end scene after the last level.
		/// </summary>
		private void GoToEndScene()
		{
			AI.Players.Clear();
			AI.DeadPlayers.Clear();

			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
			} 
			
			if (Settings.PlaySound)
			{
				MyLevelLayer.ClearAllLoadedSounds();
			}
			
			CNMultiPlayer.Callback = null;
			CCDirector.SharedDirector.ReplaceScene(new EndScene());
		}
		
		/// <summary>
		/// Fade used by the mobile game-over Try Again, ending in MobileCampaignPlayAgain.
		/// </summary>
		private void RunFadeToGameAction()
		{
			GamePadEnabled = false;
			KeyboardEnabled = false;
			
			var fader = new CCLayerColor(new CCColor4B(0, 0, 0));
			fader.Opacity = 0;
			AddChild(fader);
			
			var fadeInAction = new CCFadeTo(0.5f, 255);
			var playAgainAction = new CCCallFunc(MobileCampaignPlayAgain);
			fader.RunAction(new CCSequence(fadeInAction, playAgainAction));
		}
		
		/// <summary>
		/// Fade used by the mini-game Play Again prompt, ending in MiniGamePlayAgain.
		/// </summary>
		private void RunFadeToPlayAgainAction()
		{
			GamePadEnabled = false;
			KeyboardEnabled = false;
			
			var fader = new CCLayerColor(new CCColor4B(0, 0, 0));
			fader.Opacity = 0;
			AddChild(fader);

			var fadeInAction = new CCFadeTo(0.5f, 255);
			var playAgainAction = new CCCallFunc(MiniGamePlayAgain);
			fader.RunAction(new CCSequence(fadeInAction, playAgainAction));
		}
		
		/// <summary>
		/// Restarts with the same characters: each player in AI.DeadPlayers is written into
		/// General.SelectedCharacters by pad index, and the new GameScene's constructor rebuilds
		/// players from that map. Players not in DeadPlayers are not carried over. The old level
		/// layer is cleaned and removed before the new scene is created.
		/// </summary>
		private void MiniGamePlayAgain()
		{
			foreach (var player in AI.DeadPlayers)
			{
				General.SelectedCharacters.Add(player.PlayerIndex, player.Player);
			}
			
			AI.Players.Clear();
			AI.DeadPlayers.Clear();

			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
			}
			
			if (Settings.PlaySound)
			{
				MyLevelLayer.ClearAllLoadedSounds();
			}
			
			CNMultiPlayer.Callback = null;
			MyLevelLayer.CleanLevel();
			MyLevelLayer.RemoveFromParentAndCleanup(true);
			CCDirector.SharedDirector.ReplaceScene(new GameScene());
		}

		/// <summary>
		/// Like MiniGamePlayAgain but collects both living and dead players, skipping pad indices
		/// already recorded so each index is added once.
		/// </summary>
		private void MobileCampaignPlayAgain()
		{
			foreach (var player in AI.Players)
			{
				if (!General.SelectedCharacters.ContainsKey(player.PlayerIndex))
				{
					General.SelectedCharacters.Add(player.PlayerIndex, player.Player);
				}
			}
			
			foreach (var player in AI.DeadPlayers)
			{
				if (!General.SelectedCharacters.ContainsKey(player.PlayerIndex))
				{
					General.SelectedCharacters.Add(player.PlayerIndex, player.Player);
				}
			}
			
			AI.Players.Clear();
			AI.DeadPlayers.Clear();

			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
			}
			
			if (Settings.PlaySound)
			{
				MyLevelLayer.ClearAllLoadedSounds();
			}
			
			CNMultiPlayer.Callback = null;
			MyLevelLayer.CleanLevel();
			MyLevelLayer.RemoveFromParentAndCleanup(true);
			CCDirector.SharedDirector.ReplaceScene(new GameScene());
		}
		
		/// <summary>
		/// Builds a CCAnimate from frames named prefix_i.png. Both ends are inclusive and the order
		/// follows the arguments: 0, 3 gives frames 0 to 3 and 6, 0 gives 6 down to 0; equal ends
		/// give one frame. With RestoreOriginalFrame off the sprite keeps the last frame.
		/// </summary>
		protected CCAnimate CreateAnimation(string prefix, float delayPerUnit, int startIndex, int endIndex)
		{
			var animation = new CCAnimation();
			animation.RestoreOriginalFrame = false;
			animation.DelayPerUnit = delayPerUnit;
			
			if (startIndex < endIndex)
			{
				for (var i = startIndex; i <= endIndex; i++)
				{
					animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));
				}
			}
			else
			{
				for (var i = startIndex; i >= endIndex; i--)
				{
					animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));
				}
			}

			return new CCAnimate(animation);
	    }
		
		/// <summary>
		/// Timeout for the online ready handshake. A player not flagged ready gets its game-over
		/// text and the index steps back, so the loop reads the same slot again and moves on only
		/// once that slot holds a different player. The counter tallies players flagged ready; if
		/// it ends at exactly one, the session is dropped and the mode falls back offline. The
		/// entry then starts as StartPlayingData would have started it.
		/// </summary>
		private void MultiplayerGameStartExpired(float time)
		{
			var missingPlayers = 0;

			for (var i = 0; i < AI.Players.Count; i++)
			{
				var player = AI.Players[i];

				if (player.IsMPReady)
				{
					missingPlayers++;
				}
				else
				{
					player.ShowGameOverText();
					i--;
				}
			}
			
			if (missingPlayers == 1)
			{
				CNMultiPlayer.Disconnect();
				Settings.GameMode = Settings.GameMode == GameModes.OnlineCampaign ? GameModes.Campaign : GameModes.MiniGame;
			}
			
			if (MyDidChangeLevel)
			{
				BeginLevelEntry();
			}
			else
			{
				RunLevelEntryAnimation(0.0f);
			}
		}
		
		/// <summary>
		/// Rebuilds the waiting screen from scratch, leaving it empty once no remote player is
		/// still unready. Otherwise a blinking title is shown and, for each player still in the
		/// room, a name, portrait and Ready or blinking Waiting label are placed at the player's UI
		/// box. The local player is found in the room by CNMultiPlayer.PlayerNo and remote ones by
		/// MultiPlayerNo.
		/// </summary>
		private void UpdateMobileWaitingForPlayersScreen()
		{
			MyMobileMultiplayerWaitLayer.RemoveAllChildrenWithCleanup(true);
			var playerWaiting = 0;
			
			foreach (var player in AI.Players)
			{
				if (player.PlayerManager == PlayerManagers.Remote && !player.IsMPReady)
				{
					playerWaiting++;
				}
			}
			
			if (playerWaiting > 0)
			{
				var titleLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.WaitingAllPlayers], "InGameNameFont" + Translation.FileExtension);
				titleLabel.AnchorPoint = new CCPoint(0.5f, 0);
				titleLabel.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
				MyMobileMultiplayerWaitLayer.AddChild(titleLabel);
				titleLabel.RunAction(new CCRepeatForever(new CCBlink(1.0f, 1)));
				
				foreach (var player in AI.Players)
				{
					if (CNMultiPlayer.Players.ContainsKey(player.PlayerManager == PlayerManagers.Local ? CNMultiPlayer.PlayerNo : player.MultiPlayerNo))
					{
						var boundingBox = player.UIBoundingBox;
						var playerNameLabel = new CCLabelBMFont(CNMultiPlayer.Players[player.PlayerManager == PlayerManagers.Local ? CNMultiPlayer.PlayerNo : player.MultiPlayerNo].NickName, "InGameNameFont" + Translation.FileExtension);
						playerNameLabel.Scale = 0.5f;
						playerNameLabel.AnchorPoint = new CCPoint(0, 0);
						playerNameLabel.Position = new CCPoint(boundingBox.MinX, boundingBox.MaxY);
						playerNameLabel.IsAntialiased = false;
						MyMobileMultiplayerWaitLayer.AddChild(playerNameLabel);
						
						var playerPortraitSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(player.Player + "_Portrait_Neutral_0.png"));
						playerPortraitSprite.AnchorPoint = new CCPoint(0, 1);
						playerPortraitSprite.Position = new CCPoint(boundingBox.MinX, playerNameLabel.PositionY);
						playerPortraitSprite.IsAntialiased = false;
						MyMobileMultiplayerWaitLayer.AddChild(playerPortraitSprite);
						
						var playerReadyWaitingLabel = new CCLabelBMFont(player.IsMPReady ? Translation.Sentences[SentenceDefinitions.Ready] : Translation.Sentences[SentenceDefinitions.Waiting], "InGameNameFont" + Translation.FileExtension);
						playerReadyWaitingLabel.AnchorPoint = new CCPoint(0, 0.5f);
						playerReadyWaitingLabel.Position = new CCPoint(playerPortraitSprite.PositionX + playerPortraitSprite.ContentSize.Width + 2, playerPortraitSprite.PositionY - playerPortraitSprite.ContentSize.Height / 2);
						playerReadyWaitingLabel.IsAntialiased = false;
						MyMobileMultiplayerWaitLayer.AddChild(playerReadyWaitingLabel);
						
						if (!player.IsMPReady)
						{
							playerReadyWaitingLabel.RunAction(new CCRepeatForever(new CCBlink(1.0f, 1)));	
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Called on the host: once every player is ready it broadcasts StartPlayingData, and
		/// nothing is sent while anyone is still unready. For the main game the message carries the
		/// indices of scroll points flagged PlayerBurst and the ExtraEnemy flag, so guests copy the
		/// host's level setup; other game types send a placeholder.
		/// </summary>
		private void CheckPlayersReadyOnHost()
		{
			var allPlayersReady = true;
			
			foreach (var player in AI.Players)
			{
				if (!player.IsMPReady)
				{
					allPlayersReady = false;
					break;
				}
			}
			
			if (allPlayersReady)
			{
				var data = new Hashtable();
				
				if (General.GameType == GameType.Main)
				{
					var burstList = new List<byte>();
					
					for (byte i = 0; i < MyLevelLayer.ScrollPoints.Count; i++)
					{
						if (MyLevelLayer.ScrollPoints[i].PlayerBurst)
						{
							burstList.Add(i);
						}
					}
					
					data.Add(CNMultiPlayer.PlayerBurstsList, burstList.ToArray());
					data.Add(CNMultiPlayer.ExtraEnemy, MyLevelLayer.ExtraEnemy);
				}
				else
				{
					data.Add(CNMultiPlayer.MeaninglessData, 0);
				}

				CNMultiPlayer.SendData(true, data, CNMultiPlayer.StartPlayingData, true);
			}
		}
		
		/// <summary>
		/// Entry point for room events; the payload is read from CNMultiPlayer.LastEventData and
		/// the sender from LastEventPlayerNo rather than from e.
		/// </summary>
		public void OnMultiPlayerEvent(EventData e)
		{
			switch (e.Code)
			{
				case CNMultiPlayer.ReadyForLevelData:
					// Marks the sender ready. In campaign play a remote sender's stats from
					// SendInGameReadySignal are copied onto its sprite, so all clients start the
					// section with the same values.
					var player = AI.GetMultiPlayerPlayer(CNMultiPlayer.LastEventPlayerNo);
					
					if (player != null)
					{
						player.IsMPReady = true;
					}
					
					if (Settings.IsCampaignPlay() && player != null && player.PlayerManager == PlayerManagers.Remote)
					{
						player.SetPlayerCurrentScore((int)CNMultiPlayer.LastEventData[CNMultiPlayer.CurrentScore]);
						player.SetPlayerLifeCount((int)CNMultiPlayer.LastEventData[CNMultiPlayer.LifeCount]);
						player.Energy = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.Energy];
						player.UpdateEnergyBar();
						player.SetPlayerThrowItemCount((int)CNMultiPlayer.LastEventData[CNMultiPlayer.ThrowItemCount]);
						player.SetPlayerSpecialAttackLevel((int)CNMultiPlayer.LastEventData[CNMultiPlayer.SpecialAttackLevel]);
					}
					
					if (General.IsMobileGame && MyMobileMultiplayerWaitLayer.Visible)
					{
						UpdateMobileWaitingForPlayersScreen();
					}
					
					if (CNMultiPlayer.IsHost)
					{
						CheckPlayersReadyOnHost();
					}
					break;
				case CNMultiPlayer.StartPlayingData:
					// Ignored when this client is alone. Otherwise it hides the waiting screen,
					// applies the host's burst points (indices past this client's scroll point
					// list are skipped) and ExtraEnemy, runs the same entry choice as the timeout,
					// and cancels the pending timeout.
					if (AI.Players.Count > 1)
					{
						if (General.IsMobileGame)
						{
							MyMobileMultiplayerWaitLayer.RemoveAllChildrenWithCleanup(true);
							MyMobileMultiplayerWaitLayer.Visible = false;
						}
						
						if (General.GameType == GameType.Main)
						{
							foreach (var burstPoint in (byte[])CNMultiPlayer.LastEventData[CNMultiPlayer.PlayerBurstsList])
							{
								if (burstPoint < MyLevelLayer.ScrollPoints.Count)
								{
									MyLevelLayer.ScrollPoints[burstPoint].PlayerBurst = true;
								}
							}
							
							MyLevelLayer.ExtraEnemy = (bool)CNMultiPlayer.LastEventData[CNMultiPlayer.ExtraEnemy];
						}
						
						if (MyDidChangeLevel)
						{
							BeginLevelEntry();
						}
						else
						{
							RunLevelEntryAnimation(0.0f);
						}
						
						Unschedule(MultiplayerGameStartExpired);
					}
					break;
				// A collectible spawned on another client is recreated at the same position. A
				// magic-tool wait time in the payload selects the timed overload; otherwise the
				// locked-position flag is the mere presence of its key.
				case CNMultiPlayer.ScrollPointEventCreateItem:
					var currentX = (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointScrollPositionX];
					var currentY = (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointScrollPositionY];
					
					var type = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointItemType];
					var direction = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointItemDirection];
					
					if (CNMultiPlayer.LastEventData.ContainsKey(CNMultiPlayer.ScrollPointMagicToolWaitTime))
					{
						MyLevelLayer.CreateCollectibleItem(new CCPoint(currentX, currentY), type, direction, 
						                                   (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointWaitTime], 
						                                   (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointMagicToolWaitTime], false);
					}
					else
					{
						MyLevelLayer.CreateCollectibleItem(new CCPoint(currentX, currentY), type, direction, 
						                                   false, CNMultiPlayer.LastEventData.ContainsKey(CNMultiPlayer.ScrollPointLockedPosition));
					}
					break;
				// Catches this client up to a scroll point completed elsewhere. Out-of-range
				// indices are dropped; mini-game points, a scroll not yet started or paused, and
				// non-main game types are left alone.
				case CNMultiPlayer.ScrollPointEventCompleted:
					var isCompleted = (bool)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointCompleted];
					var scrollPositionX = (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointScrollPositionX];
					var scrollPositionY = (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointScrollPositionY];
					var itemIdCounter = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointItemIdCounter];

					var index = (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointIndex];

					if (index < 0 || index >= MyLevelLayer.ScrollPoints.Count)
					{
						break;
					}

					if (MyLevelLayer.ScrollPoints[index].Type != ScrollPointType.MiniGame &&
						MyLevelLayer.CurrentScrollPointIndex > -1 && MyLevelLayer.CurrentScrollPointState != ScrollPointState.Paused && General.GameType == GameType.Main)
					{
						// Jumps to each scroll point up to the sent index and proceeds from it.
						// Example: current 2, index 4: points 2, 3 and 4 are processed and the
						// loop stops at 4 without incrementing. A scroll pause stops it early.
						while (isCompleted && MyLevelLayer.CurrentScrollPointIndex <= index && !MyLevelLayer.PauseScroll)
						{
							MyLevelLayer.ScrollPosition = -MyLevelLayer.ScrollPoints[MyLevelLayer.CurrentScrollPointIndex].Position + General.GameAreaSize / 2;
							MyLevelLayer.CurrentScrollPointState = ScrollPointState.Scrolling;
							MyLevelLayer.RaiseLevelEvent(LevelEventsMethods.BeforeScrollPoint);
							
							MyLevelLayer.ProceedWithScrollPoint();
							
							if (MyLevelLayer.CurrentScrollPointIndex >= index)
							{
								break;
							}

							MyLevelLayer.CurrentScrollPointIndex++;
						}
						
						// If the sender has created more items than this client, its scroll
						// position is taken over, the current point's characters are spawned and
						// GoCounter is set to 7.5.
						if (MyLevelLayer.ItemIdCounter < itemIdCounter)
						{
							MyLevelLayer.ScrollPosition = new CCPoint(scrollPositionX, scrollPositionY);
							MyLevelLayer.CreateScrollPointCharacters(MyLevelLayer.ScrollPoints[MyLevelLayer.CurrentScrollPointIndex]);
							MyLevelLayer.GoCounter = 7.5f;
						}
					}
					break;
				case CNMultiPlayer.ItemEventMove:
					// Item moves are queued on the matching item for it to replay; unknown item
					// ids are dropped.
					var aiItem = AI.GetMultiPlayerItem((int)CNMultiPlayer.LastEventData[CNMultiPlayer.ItemIdCounter]);
					
					if (aiItem != null)
					{
						aiItem.MultiPlayerEventDatas.Add(new CNMultiplayerEventData((byte)CNMultiPlayer.LastEventData[CNMultiPlayer.ItemEventKey], CNMultiPlayer.LastEventData));
					}
					break;
				case CNMultiPlayer.MiniGameEventRandomKey:
					var aiMiniGame = AI.GetMiniGameAI();
					
					if (aiMiniGame != null)
					{
						aiMiniGame.ProcessMultiPlayerCommand();
					}
					break;
				case CNMultiPlayer.LevelEvent:
					MyLevelLayer.ProcessMultiPlayerCommand();
					break;
				default:
					// Remaining player-level codes are queued on the sending player's sprite;
					// higher codes are not handled.
					if (e.Code <= 190) //190 is max event code for player
					{
						var playerEvent = AI.GetMultiPlayerPlayer(CNMultiPlayer.LastEventPlayerNo);
						
						if (playerEvent != null)
						{
							playerEvent.MultiPlayerEventDatas.Add(new CNMultiplayerEventData(CNMultiPlayer.LastEventCode, CNMultiPlayer.LastEventData));
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// Left empty: network state is polled in Update instead.
		/// </summary>
		public void OnMultiPlayerOpResponse(OperationResponse e)
		{
		}
		
		/// <summary>
		/// Left empty: disconnects are detected by polling CNMultiPlayer.State in Update.
		/// </summary>
		public void OnMultiPlayerStateChange(ClientState oldState, ClientState newState)
		{
		}
		
		/// <summary>
		/// Ends the demo: pauses all players, shows the closing text (1 s in, 4 s hold, 2 s out)
		/// and closes the curtains the same way LevelCompleted does, then DemoCompletedPhase2
		/// finishes closing.
		/// </summary>
		public void DemoCompleted()
		{
			AI.PausePlayers(true, true);
			
			MyTitleText = new CCLabelBMFont(MyLevelLayer.Title, "InGameMainFont" + Translation.FileExtension);
			MyTitleText.Text = "To be Continued...";
			MyTitleText.Scale = General.BlackBarDirection == BlackBarDirections.Horizontal ? 1 : 0.5f;			
			MyTitleText.HorizontalAlignment = CCTextAlignment.Center;
			MyTitleText.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
			MyTitleText.Opacity = 0;
			MyTitleText.IsAntialiased = false;
			AddChild(MyTitleText);
			
			var fadeInAction = new CCFadeTo(1.0f, 255);
			var stayAction = new CCDelayTime(4.0f);
			var fadeOutAction = new CCFadeTo(2.0f, 0);
			var removeAction = new CCRemoveSelf();
			MyTitleText.RunAction(new CCSequence(fadeInAction, stayAction, fadeOutAction, removeAction));

			if (General.BlackBarDirection == BlackBarDirections.Horizontal)
			{
				MyTopBlackLayer.PositionX = -General.ScreenSize.Width / 2;
			}
			else
			{
				MyTopBlackLayer.PositionY = General.ScreenSize.Height;
			}
			
			MyTopBlackLayer.Visible = true;
			MyTopBlackLayer.Opacity = 64;
			
			if (General.BlackBarDirection == BlackBarDirections.Horizontal)
			{
				MyBottomBlackLayer.PositionX = General.ScreenSize.Width;
			}
			else
			{
				MyBottomBlackLayer.PositionY = -General.ScreenSize.Height / 2;
			}
			
			MyBottomBlackLayer.Opacity = 64;
			MyBottomBlackLayer.Visible = true;
			
			var moveTopBlackAction = new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 4 : 0, 
			                                                        General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : -General.ScreenSize.Height / 4));
			var fadeTopBlackAction = new CCFadeTo(1.0f, 255);
			MyTopBlackLayer.RunAction(new CCSpawn(moveTopBlackAction, fadeTopBlackAction));
			
			var moveBottomBlackAction = new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Width / 4 : 0, 
			                                                           General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 4));
			var fadeBottomBlackAction = new CCFadeTo(1.0f, 255);
			var delayAction = new CCDelayTime(1.5f);
			var phase2Action = new CCCallFunc(DemoCompletedPhase2);
			MyBottomBlackLayer.RunAction(new CCSequence(new CCSpawn(moveBottomBlackAction, fadeBottomBlackAction), delayAction, phase2Action));
			
			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("LevelComplete");
			}
		}
		
		/// <summary>
		/// Closes the curtains fully and returns to the menu 4 s later.
		/// </summary>
		private void DemoCompletedPhase2()
		{
			var moveTopBlackAction = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? General.ScreenSize.Width / 4 : 0, 
			                                                                          General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : -General.ScreenSize.Height / 4)));
			MyTopBlackLayer.RunAction(moveTopBlackAction);
			
			var moveBottomBlackAction = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Width / 4 : 0, 
			                                                                             General.BlackBarDirection == BlackBarDirections.Horizontal ? 0 : General.ScreenSize.Height / 4)));
			var delayAction = new CCDelayTime(4.0f);
			var removeAction = new CCCallFunc(GoToMenuScene);
			MyBottomBlackLayer.RunAction(new CCSequence(moveBottomBlackAction, delayAction, removeAction));
		}
		
		/// <summary>
		/// Adds Back and Play Again prompts to the level's UI layer, showing key sprites for
		/// keyboard players and pad buttons otherwise, and places the Back text after whichever is
		/// shown. Play Again is hidden after an online game. Assigning MyMiniGamePlayAgainButton
		/// enables the result handling in the input methods.
		/// </summary>
		public void MiniGameCompleted()
		{
			MyMiniGameBackButton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.BackButtonFrame));
			MyMiniGameBackButton.AnchorPoint = new CCPoint(0, 0);
			MyMiniGameBackButton.Position = new CCPoint(General.ScreenSize.Width * 0.05f, 12);
			MyMiniGameBackButton.IsAntialiased = false;
			MyLevelLayer.UILayer.AddChild(MyMiniGameBackButton, 10);
			
			MyMiniGameBackKey = General.CreateKeyboardSprite("BACK", false, false, 0.5f);
			MyMiniGameBackKey.AnchorPoint = new CCPoint(0, 0);
			MyMiniGameBackKey.Position = MyMiniGameBackButton.Position;
			MyMiniGameBackKey.IsAntialiased = false;
			MyLevelLayer.UILayer.AddChild(MyMiniGameBackKey, 10);
			
			MyMiniGameBackLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Back], "MenuDeSelectedFont" + Translation.FileExtension);
			MyMiniGameBackLabel.AnchorPoint = new CCPoint(0, 0);
			MyMiniGameBackLabel.Scale = 0.5f;
			MyMiniGameBackLabel.Position = new CCPoint(MyMiniGameBackButton.PositionX + MyMiniGameBackButton.ContentSize.Width, General.FontYDiff + 12);
			MyMiniGameBackLabel.IsAntialiased = false;
			MyLevelLayer.UILayer.AddChild(MyMiniGameBackLabel);
			
			MyMiniGamePlayAgainLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.PlayAgain], "MenuDeSelectedFont" + Translation.FileExtension);
			MyMiniGamePlayAgainLabel.AnchorPoint = new CCPoint(1, 0);
			MyMiniGamePlayAgainLabel.Scale = 0.5f;
			MyMiniGamePlayAgainLabel.Position = new CCPoint(General.ScreenSize.Width * 0.95f, General.FontYDiff + 12);
			MyMiniGamePlayAgainLabel.IsAntialiased = false;
			MyLevelLayer.UILayer.AddChild(MyMiniGamePlayAgainLabel);
			
			MyMiniGamePlayAgainButton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.SelectButtonFrame));
			MyMiniGamePlayAgainButton.AnchorPoint = new CCPoint(1, 0);
			// Play Again text is right-anchored at 95% of the width, and its button sits just left
			// of the text's scaled width; the ENTER key is shifted further left by its UserData
			// value.
			MyMiniGamePlayAgainButton.Position = new CCPoint(MyMiniGamePlayAgainLabel.PositionX - (MyMiniGamePlayAgainLabel.ContentSize.Width * MyMiniGamePlayAgainLabel.Scale), 12);
			MyMiniGamePlayAgainButton.IsAntialiased = false;
			MyLevelLayer.UILayer.AddChild(MyMiniGamePlayAgainButton);
			
			MyMiniGamePlayAgainKey = General.CreateKeyboardSprite("ENTER", false, false, 0.5f);
			MyMiniGamePlayAgainKey.AnchorPoint = new CCPoint(0, 0);
			MyMiniGamePlayAgainKey.Position = MyMiniGamePlayAgainButton.Position - new CCPoint((float)MyMiniGamePlayAgainKey.UserData, 0);
			MyMiniGamePlayAgainKey.IsAntialiased = false;
			MyLevelLayer.UILayer.AddChild(MyMiniGamePlayAgainKey);
			
			MyMiniGamePlayAgainKey.Visible = CNMenuManager.InputType == MenuInputTypes.Keyboard;
			MyMiniGameBackKey.Visible = CNMenuManager.InputType == MenuInputTypes.Keyboard;
			MyMiniGamePlayAgainButton.Visible = CNMenuManager.InputType != MenuInputTypes.Keyboard;
			MyMiniGameBackButton.Visible = CNMenuManager.InputType != MenuInputTypes.Keyboard;
			
			MyMiniGameBackLabel.Position = new CCPoint(CNMenuManager.InputType != MenuInputTypes.Keyboard ? 
			                                           MyMiniGameBackButton.PositionX + MyMiniGameBackButton.ContentSize.Width : MyMiniGameBackKey.PositionX + (float)MyMiniGameBackKey.UserData, General.FontYDiff + 12);
			
			if (WasOnlineGame)
			{
				MyMiniGamePlayAgainButton.Visible = false;
				MyMiniGamePlayAgainKey.Visible = false;
				MyMiniGamePlayAgainLabel.Visible = false;
			}
		}
		
		/// <summary>
		/// Level event for a shown game over: opens the mobile game-over menu.
		/// </summary>
		public void GameOverShown()
		{
			ShowMenu(InGameMenuItems.GameOverMenu);
		}

		/// <summary>
		/// Slides the game-over buttons in (entry true) or out. On entry Exit sits at 3/8 and Try
		/// Again at 5/8 of the width, a quarter up; Try Again becomes the confirm item and Exit the
		/// back item. The second button starts 0.1 s after the first.
		/// </summary>
		private void AnimateMobileGameOverMenu(bool entry)
		{
			CNMenuManager.Clear();
			
			if (entry)
			{
				MyMobileGameOverExitGameMenuItem.Position = new CCPoint(General.ScreenSize.Width * 3 / 8, General.ScreenSize.Height / 4);
				MyMobileGameOverTryAgainMenuItem.Position = new CCPoint(General.ScreenSize.Width * 5 / 8, General.ScreenSize.Height / 4);

				CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobileGameOverTryAgainMenuItem, null, null, null, null);
				CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobileGameOverExitGameMenuItem, null, null, null, null);
			}
			
			General.AnimateMobileMenuItem(MyMobileGameOverTryAgainMenuItem, ItemDirections.Right, entry, 0.0f, 0.5f);
			General.AnimateMobileMenuItem(MyMobileGameOverExitGameMenuItem, ItemDirections.Left, entry, 0.1f, 0.5f);
		}

		/// <summary>
		/// On entry Exit, Store and Continue sit at 1/4, 1/2 and 3/4 of the width a quarter up,
		/// registered as back, third and confirm items, and slide in 0.1 s apart. With the
		/// traditional virtual pad the customise button is added above Store, one button height
		/// plus SizeConstant / 4 higher.
		/// </summary>
		private void AnimateMobilePauseMenu(bool entry)
		{
			CNMenuManager.Clear();
			
			if (entry)
			{
				MyMobilePauseExitGameMenuItem.Position = new CCPoint(General.ScreenSize.Width / 4, General.ScreenSize.Height / 4);
				MyMobilePauseBackMenuItem.Position = new CCPoint(General.ScreenSize.Width * 3 / 4, General.ScreenSize.Height / 4);
				MyMobilePauseStoreMenuItem.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 4);
				
				CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobilePauseBackMenuItem, null, null, null, null);
				CNMenuManager.CurrentItemThree = new CNMenuManagerMenuItem(MyMobilePauseStoreMenuItem, null, null, null, null);
				CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobilePauseExitGameMenuItem, null, null, null, null);
			}
			
			General.AnimateMobileMenuItem(MyMobilePauseBackMenuItem, ItemDirections.Right, entry, 0.0f, 0.5f);
			General.AnimateMobileMenuItem(MyMobilePauseExitGameMenuItem, ItemDirections.Left, entry, 0.1f, 0.5f);
			General.AnimateMobileMenuItem(MyMobilePauseStoreMenuItem, ItemDirections.Down, entry, 0.2f, 0.5f);
			
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad && General.VirtualGamePad.TraditionalGamePad)
			{
				if (entry)
				{
					MyMobilePauseCustomizeGamePadMenuItem.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 4 + MyMobilePauseCustomizeGamePadMenuItem.ContentSize.Height + General.SizeConstant / 4);
					CNMenuManager.CurrentItemTwo = new CNMenuManagerMenuItem(MyMobilePauseCustomizeGamePadMenuItem, null, null, null, null);
				}
				
				General.AnimateMobileMenuItem(MyMobilePauseCustomizeGamePadMenuItem, ItemDirections.Up, entry, 0.3f, 0.5f);
			}
		}
		
		/// <summary>
		/// On entry the three buttons sit at 1/4, 1/2 and 3/4 of the width just below a quarter
		/// height; in demo mode Continue takes the middle slot and slides up instead of in from the
		/// right.
		/// </summary>
		private void AnimateMobileResultsMenu(bool entry)
		{
			CNMenuManager.Clear();
			
			if (entry)
			{
				MyMobileResultsExitGameMenuItem.Position = new CCPoint(General.ScreenSize.Width / 4, General.ScreenSize.Height / 4 - General.SizeConstant / 2);
				MyMobileResultsStoreMenuItem.Position = new CCPoint(General.ScreenSize.Width  / 2, General.ScreenSize.Height / 4 - General.SizeConstant / 2);
				MyMobileResultsContinueMenuItem.Position = new CCPoint(General.ScreenSize.Width * 3 / 4, General.ScreenSize.Height / 4 - General.SizeConstant / 2);
				
				CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobileResultsContinueMenuItem, null, null, null, null);
				CNMenuManager.CurrentItemThree = new CNMenuManagerMenuItem(MyMobileResultsStoreMenuItem, null, null, null, null);
				CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobileResultsExitGameMenuItem, null, null, null, null);
				
				if (Settings.DemoMode)
				{
					MyMobileResultsContinueMenuItem.Position = MyMobileResultsStoreMenuItem.Position;
				}
			}
			
			General.AnimateMobileMenuItem(MyMobileResultsContinueMenuItem, Settings.DemoMode ? ItemDirections.Up : ItemDirections.Right, entry, 0.0f, 0.5f);
			General.AnimateMobileMenuItem(MyMobileResultsExitGameMenuItem, ItemDirections.Left, entry, 0.1f, 0.5f);
			General.AnimateMobileMenuItem(MyMobileResultsStoreMenuItem, ItemDirections.Down, entry, 0.2f, 0.5f);
			
			// When CCRandom.Next(100) returns above 75, an arrow is added over the store button
			// that waits 2 s, appears, bounces 4 px four times over 2 s, plays its frames back and
			// hides, repeating.
			if (CCRandom.Next(100) > 75)
			{
				MyStoreArrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LocationArrow_0.png"));
				MyStoreArrowSprite.AnchorPoint = new CCPoint(0.5f, 0);			
				MyStoreArrowSprite.Visible = false;
				MyStoreArrowSprite.Position = new CCPoint(MyMobileResultsStoreMenuItem.ContentSize.Width / 2, MyMobileResultsStoreMenuItem.ContentSize.Height + 4);
				MyMobileResultsStoreMenuItem.AddChild(MyStoreArrowSprite, General.ZOrderStart);
				
				MyStoreArrowSprite.RunAction(new CCRepeatForever(new CCSequence(new CCDelayTime(2.0f), new CCShow(), General.CreateAnimation("LocationArrow", 0.075f, 0, 6), 
				                                                                new CCJumpBy(2.0f, CCPoint.Zero, 4, 4), General.CreateAnimation("LocationArrow", 0.075f, 6, 0), new CCHide())));
			} 
		}
		
		/// <summary>
		/// Pad editor layout along the slider's row: Back near the left edge, the slider right
		/// after it, the Yes/No pair at the right edge and Reset left of them. Reset is the confirm
		/// item and Yes the third item.
		/// </summary>
		private void AnimateMobileGamePadCustomizationMenu(bool entry)
		{
			CNMenuManager.Clear();
			
			if (entry)
			{
				MyMobileCustomizeGamePadBackMenuItem.Position = new CCPoint(General.SizeConstant / 2 + MyMobileCustomizeGamePadBackMenuItem.ContentSize.Width / 2, MyPauseGamePadScaleBackground.PositionY);
				MyMobileCustomizeGamePadFixJoystickYesMenuItem.Position = new CCPoint(General.ScreenSize.Width - MyMobileCustomizeGamePadFixJoystickYesMenuItem.ContentSize.Width / 2 - General.SizeConstant / 4, 
				                                                                      MyPauseGamePadScaleBackground.PositionY);
				MyMobileCustomizeGamePadFixJoystickNoMenuItem.Position = MyMobileCustomizeGamePadFixJoystickYesMenuItem.Position;
				MyMobileCustomizeGamePadResetMenuItem.Position = new CCPoint(MyMobileCustomizeGamePadFixJoystickYesMenuItem.PositionX - MyMobileCustomizeGamePadResetMenuItem.ContentSize.Width - General.SizeConstant / 4, 
				                                                             MyPauseGamePadScaleBackground.PositionY);
				MyMobileCustomizeGamePadFixJoystickYesMenuItem.Visible = General.VirtualGamePad.FixedStick;
				MyMobileCustomizeGamePadFixJoystickNoMenuItem.Visible = !General.VirtualGamePad.FixedStick;
				MyPauseGamePadScaleBackground.PositionX = MyPauseGamePadScaleBackground.ContentSize.Width / 2 + MyMobileCustomizeGamePadBackMenuItem.PositionX + 
				MyMobileCustomizeGamePadBackMenuItem.ContentSize.Width / 2 + General.SizeConstant / 4;
				
				CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobileCustomizeGamePadResetMenuItem, null, null, null, null);
				CNMenuManager.CurrentItemThree = new CNMenuManagerMenuItem(MyMobileCustomizeGamePadFixJoystickYesMenuItem, null, null, null, null);
				CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobileCustomizeGamePadBackMenuItem, null, null, null, null);
			}
			
			General.AnimateMobileMenuItem(MyMobileCustomizeGamePadBackMenuItem, ItemDirections.Left, entry, 0.0f, 0.5f);
			General.AnimateMobileMenuItem(MyMobileCustomizeGamePadResetMenuItem, ItemDirections.Right, entry, 0.1f, 0.5f);
			General.AnimateMobileMenuItem(MyMobileCustomizeGamePadFixJoystickYesMenuItem, ItemDirections.Right, entry, 0.2f, 0.5f);
			General.AnimateMobileMenuItem(MyMobileCustomizeGamePadFixJoystickNoMenuItem, ItemDirections.Right, entry, 0.2f, 0.5f);
		}
		
		/// <summary>
		/// Ignored while the shop is open or the button is still animating. The Yes/No box runs on
		/// a background task; Yes (button 0) schedules MobileExitGameYesClicked on the scene
		/// scheduler with no delay instead of calling it from the task.
		/// </summary>
		private void MobileExitGameClicked(CCMenuItem item)
		{
			if ((MyMobileShopActive) || (item.NumberOfRunningActions() > 0))
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			Task.Run(async () => 
		        {
			        var result = await MessageBox.Show(General.ToTitleCase(Translation.Sentences[SentenceDefinitions.ExitGame], false), General.ToTitleCase(Translation.Sentences[SentenceDefinitions.ExitConfirmation], true), new List<string>
			        {
			            General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Yes], false),
			            General.ToTitleCase(Translation.Sentences[SentenceDefinitions.No], false)
			        });
			        
			        if (result == 0)
			        {
			        	ScheduleOnce(MobileExitGameYesClicked , 0.0f);
			        }
		        });
		}
		
		/// <summary>
		/// Slides the pause buttons out and opens the pad editor 0.6 s later. The delay runs as an
		/// action on the pressed item, so the running-actions check also ignores repeat taps until
		/// then.
		/// </summary>
		private void MobileGamePadClicked(CCMenuItem item)
		{
			if (item.NumberOfRunningActions() > 0)
			{
				return;
			}
			
			AnimateMobilePauseMenu(false);
			var delayAction = new CCDelayTime(0.6f);
			var customizeAction = new CCCallFunc(ShowMobileGamePadCustomizationMenu);
			item.RunAction(new CCSequence(delayAction, customizeAction));
			MyPauseLabel.Visible = false;

			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
		}
		
		/// <summary>
		/// Swaps the pause buttons for the editor and puts the virtual pad into edit mode.
		/// </summary>
		private void ShowMobileGamePadCustomizationMenu()
		{
			MyMobilePauseMenu.Visible = false;
			MyMobileCustomizeGamePadLayer.Visible = true;
			MyMobileCustomizeGamePadMenu.Position = CCPoint.Zero;
			AnimateMobileGamePadCustomizationMenu(true);
			General.VirtualGamePad.EditMode = true;
		}

		/// <summary>
		/// Return path from the editor: reopens the pause menu through ShowMenu.
		/// </summary>
		private void ShowMobileGamePadPauseMenu()
		{
			MyMobileCustomizeGamePadLayer.Visible = false;
			MyMobilePauseMenu.Visible = true;
			ShowMenu(InGameMenuItems.PauseMenu);
			MyPauseLayer.Visible = true;
		}

		/// <summary>
		/// Leaves edit mode and reapplies the layout read back from the pad, then returns to the
		/// pause menu after 0.6 s.
		/// </summary>
		private void MobileGamePadBackClicked(CCMenuItem item)
		{
			if (item.NumberOfRunningActions() > 0)
			{
				return;
			}
			
			General.VirtualGamePad.EditMode = false;
			var data = General.VirtualGamePad.GetCustomizationData();
			General.VirtualGamePad.SetCustomizationData(data);
			
			AnimateMobileGamePadCustomizationMenu(false);
			var delayAction = new CCDelayTime(0.6f);
			var pauseAction = new CCCallFunc(ShowMobileGamePadPauseMenu);
			item.RunAction(new CCSequence(delayAction, pauseAction));
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
		}
		
		/// <summary>
		/// Empty customization data resets the layout, and InitTraditionalItems(false) rebuilds the
		/// pad controls.
		/// </summary>
		private void MobileGamePadResetClicked(CCMenuItem item)
		{
			General.VirtualGamePad.SetCustomizationData(string.Empty);
			General.VirtualGamePad.InitTraditionalItems(false);
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
		}
		
		/// <summary>
		/// Yes and No share one spot and the visible one shows the current setting (Yes while
		/// FixedStick is true); tapping flips both the setting and which item shows.
		/// </summary>
		private void MobileGamePadFixJoystickYesClicked(CCMenuItem item)
		{
			General.VirtualGamePad.FixedStick = false;
			MyMobileCustomizeGamePadFixJoystickYesMenuItem.Visible = false;
			MyMobileCustomizeGamePadFixJoystickNoMenuItem.Visible = true;
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
		}
		
		private void MobileGamePadFixJoystickNoClicked(CCMenuItem item)
		{
			General.VirtualGamePad.FixedStick = true;
			MyMobileCustomizeGamePadFixJoystickYesMenuItem.Visible = true;
			MyMobileCustomizeGamePadFixJoystickNoMenuItem.Visible = false;
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
		}
		
		/// <summary>
		/// Saves settings, slides the pause buttons out and resumes after 0.6 s through
		/// CallBackClicked.
		/// </summary>
		private void MobileBackClicked(CCMenuItem item)
		{
			if (item.NumberOfRunningActions() > 0)
			{
				return;
			}
			
			Settings.SaveSettings();
			AnimateMobilePauseMenu(false);
			var delayAction = new CCDelayTime(0.6f);
			var backAction = new CCCallFunc(CallBackClicked);
			item.RunAction(new CCSequence(delayAction, backAction));
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
		}
		
		/// <summary>
		/// Resumes through BackClicked, then turns the virtual pad back on, since ShowMenu turned
		/// it off.
		/// </summary>
		private void CallBackClicked()
		{
			BackClicked(null);
			
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
			{
				General.VirtualGamePad.GamePadEnabled = true;
				General.VirtualGamePad.ActionItemsVisible = true;
			}
		}

		/// <summary>
		/// Runs on the scene scheduler after the exit confirmation. Slides out whichever menu is up
		/// (pause, game over, otherwise results), then exits.
		/// </summary>
		private void MobileExitGameYesClicked(float time)
		{
			if (MyPauseLayer.Visible)
			{
				AnimateMobilePauseMenu(false);
			}
			else if (MyMobileGameOverLayer.Visible)
			{
				AnimateMobileGameOverMenu(false);
			}
			else
			{
				AnimateMobileResultsMenu(false);
			}
			
			ExitYesClicked(null);
			General.VirtualGamePad.StopActiveTutorialAnimation();
		}
		
		/// <summary>
		/// Order matters: LevelCompleted runs while the results layer is still visible, so it takes
		/// the curtain branch instead of reopening results. Afterwards the offer list, arrow and
		/// result texts are discarded and the banner is hidden.
		/// </summary>
		private void MobileContinueClicked(CCMenuItem item)
		{
			if (MyMobileShopActive || item.NumberOfRunningActions() > 0)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			CNMenuManager.Clear();
			LevelCompleted();
			
			MyMobileOfferItems.Clear();

			if (MyStoreArrowSprite != null)
			{
				MyStoreArrowSprite.RemoveFromParentAndCleanup(true);
				MyStoreArrowSprite = null;
			}
			
			MyMobileResultsLayer.Visible = false;
			MyMobileResultsTextLayer.RemoveAllChildrenWithCleanup(true);
			MyMobileResultsTorphyMedalLayer.RemoveAllChildrenWithCleanup(true);
			
			AdManager.Instance.SetBannerVisibility(false);
		}
		
		/// <summary>
		/// Slides the game-over buttons out and fades into a fresh GameScene with the same
		/// characters.
		/// </summary>
		private void MobileTryAgainClicked(CCMenuItem item)
		{
			if (MyMobileShopActive || item.NumberOfRunningActions() > 0)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			AnimateMobileGameOverMenu(false);
			
			RunFadeToGameAction();
		}
		
		/// <summary>
		/// Opens the shop for the first local player whose pad index is at most the virtual pad's;
		/// MyMobileShopActive blocks other buttons until DisableMobileShop. The virtual pad is
		/// disabled meanwhile.
		/// </summary>
		private void MobileStoreClicked(CCMenuItem item)
		{
			if (MyMobileShopActive || item.NumberOfRunningActions() > 0)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
			{
				General.VirtualGamePad.GamePadEnabled = false;
			}
			
			foreach (var playerSprite in AI.Players)
			{
				if (playerSprite.PlayerManager == PlayerManagers.Local && playerSprite.PlayerIndex <= General.VirtualGamePadPlayerIndex)
				{
					playerSprite.ShowShopUI();
					MyMobileShopActive = true;
					break;
				}
			}
			
			if (MyStoreArrowSprite != null)
			{
				MyStoreArrowSprite.RemoveFromParentAndCleanup(true);
				MyStoreArrowSprite = null;
			}
		}
		
		/// <summary>
		/// Steps the pad scale down, wrapping from 1 to 10; the pad is rebuilt and settings saved
		/// at once.
		/// </summary>
		private void MobileDecreaseGamePadScaleClicked(CCMenuItem item)
		{
			if (MyMobileShopActive)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			General.VirtualGamePad.GamePadScale--;
			
			if (General.VirtualGamePad.GamePadScale <= 0)
			{
				General.VirtualGamePad.GamePadScale = 10;
			}
			
			MyPauseGamePadScaleLabel.SetString(General.VirtualGamePad.GamePadScale + "x");
			General.VirtualGamePad.InitTraditionalItems(true);
			Settings.SaveSettings();
		}
		
		/// <summary>
		/// Steps the pad scale up, wrapping from 10 to 1.
		/// </summary>
		private void MobileIncreaseGamePadScaleClicked(CCMenuItem item)
		{
			if (MyMobileShopActive)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			General.VirtualGamePad.GamePadScale++;
			
			if (General.VirtualGamePad.GamePadScale > 10)
			{
				General.VirtualGamePad.GamePadScale = 1;
			}
			
			MyPauseGamePadScaleLabel.SetString(General.VirtualGamePad.GamePadScale + "x");
			General.VirtualGamePad.InitTraditionalItems(true);
			Settings.SaveSettings();
		}
		
		private void MobileOfferWallClicked(CCMenuItem item)
		{
			if (MyMobileShopActive)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}

			AdManager.Instance.ShowOfferwall(RewardedAdLocations.ResultsScreen);
		}
		
		/// <summary>
		/// Starts the rewarded video: the button stops pulsing, returns to scale 1 and is disabled
		/// so it cannot be used twice. The player to reward goes into General.AdPlayer and the
		/// director is paused while the ad plays.
		/// </summary>
		private void MobileVideoOfferClicked(CCMenuItem item)
		{
			if (MyMobileShopActive)
			{
				return;
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
			}
			
			item.StopAllActions();
			item.Scale = 1;
			item.Enabled = false;
			General.AdPlayer = GetMobileResultsPlayer();
			CCDirector.SharedDirector.Pause();
			
			AdManager.Instance.ShowVideo(RewardedAdLocations.ResultsScreen);
		}
		
		/// <summary>
		/// Resumes the director after the video. If rewarded, the offer is applied to the results
		/// player: power gems add the rounded-up skill gained times the offer value (3 gained with
		/// x2 adds 6), the other offers add the value to special attack level, throw items or
		/// lives.
		/// </summary>
		public void MobileRewardGameOverOffer(float time)
		{
			CCDirector.SharedDirector.Resume();
			
			if (General.IsRewarded)
			{
				var player = GetMobileResultsPlayer();
				
				switch (MyMobileOfferType)
				{
					case MobileOfferTypes.PowerGem:
						var addPowerGem = ((int)Math.Ceiling(player.MySkillScore - player.MyMobileStartSkillScore)) * MyMobileResultsOfferValue;
					
						Settings.ExtraPowerGems += addPowerGem;
						player.MySkillPurchaseCount += addPowerGem;
						
						AnimateEarnedPowerGemIncrease();
						break;
					case MobileOfferTypes.SpecialAttack:
						player.SetPlayerSpecialAttackLevel(player.GetPlayerSpecialAttackLevel() + MyMobileResultsOfferValue);
						break;
					case MobileOfferTypes.ThrowItem:
						player.SetPlayerThrowItemCount(player.GetPlayerThrowItemCount() + MyMobileResultsOfferValue);
						break;
					case MobileOfferTypes.ExtraLife:
						player.SetPlayerLifeCount(player.GetPlayerLifeCount() + MyMobileResultsOfferValue);
						break;
				}
				
				Settings.SaveSettings();
				AdManager.Instance.ResetCounter(false);
			}
			
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("MiniGameCheer");
			}
			
			// Indices 2 and up are the offer menu, value label and icon; the gem sprite and count
			// at 0 and 1 stay visible. They are hidden whether or not a reward was granted.
			for (var i = 2; i < MyMobileOfferItems.Count; i++)
			{
				MyMobileOfferItems[i].Visible = false;
			}
			
			General.AdPlayer = null;
			General.IsRewarded = false;
		}
		
		/// <summary>
		/// Offer-wall reward: every label in the offer list shows +reward with a quick zoom, and
		/// the ad state is reset. Without a reward nothing changes.
		/// </summary>
		public void MobileRewardOfferWall(float time)
		{
			if (General.IsRewarded)
			{
				if (Settings.PlaySound)
				{
					CCSimpleAudioEngine.SharedEngine.PlayEffect("MiniGameCheer");
				}
				
				for (var i = 0; i < MyMobileOfferItems.Count; i++)
				{
					if (MyMobileOfferItems[i] is CCLabelBMFont)
					{
						((CCLabelBMFont)MyMobileOfferItems[i]).SetString("+" + General.AdReward);
						
						var zoomInAction = new CCScaleTo(0, 1.75f);
						var zoomOutAction = new CCScaleTo(0.2f, 1.25f);
						MyMobileOfferItems[i].RunAction(new CCSequence(zoomInAction, zoomOutAction));
						
						Settings.SaveSettings();
					}
				}

				General.AdPlayer = null;
				General.AdReward = 0;
				General.IsRewarded = false;
			}
		}
		
		/// <summary>
		/// Called once the interstitial closes, to carry on from where MoveToNextLevelSection
		/// returned.
		/// </summary>
		public void InterstitialAdClosed(float time)
		{
			MoveToNextLevelSection();
		}
		
		/// <summary>
		/// Flies 2 to 4 sparkles from random spots within one SizeConstant of the gem icon into it.
		/// Delays count down with the loop, so the first sparkle made waits longest; it alone
		/// carries the label update, which therefore lands with the last sparkle. Example, 3
		/// sparkles with animation length d: waits 3d, 2d and d, and the icon zooms at 4d, 3d and
		/// 2d.
		/// </summary>
		private void AnimateEarnedPowerGemIncrease()
		{
			var fireCount = 2 + CCRandom.Next(3);
			var powerGemTextUpdated = false;
			var originalPosition = MyMobileOfferItems[0].Position;

			var fireActions = new List<CCFiniteTimeAction>();

			for (; fireCount > 0; fireCount--)
			{
				var sparkle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Sparkle_0.png"));
				sparkle.AnchorPoint = new CCPoint(0.5f, 0.5f);
				sparkle.Visible = false;
				sparkle.Position = new CCPoint(originalPosition.X - General.SizeConstant + CCRandom.Next((int)General.SizeConstant * 2), originalPosition.Y - General.SizeConstant + CCRandom.Next((int)General.SizeConstant * 2));
				MyMobileResultsTextLayer.AddChild(sparkle);

				fireActions.Clear();

				var sparkleAnimationAction = General.CreateAnimation("Sparkle", 0.025f, 0, 7);
				fireActions.Add(new CCDelayTime(sparkleAnimationAction.Duration * fireCount));
				fireActions.Add(new CCShow());
				fireActions.Add(new CCSpawn(sparkleAnimationAction, new CNEaseSineIn(new CCMoveTo(sparkleAnimationAction.Duration, originalPosition))));

				if (!powerGemTextUpdated)
				{
					fireActions.Add(new CCCallFunc(UpdatePowerGemCountLabel));
					powerGemTextUpdated = true;
				}

				fireActions.Add(new CCRemoveSelf());

				sparkle.RunAction(new CCSequence(fireActions.ToArray()));

				var effectDelayAction = new CCDelayTime(sparkleAnimationAction.Duration * (fireCount + 1));
				var zoomInAction = new CCScaleTo(0, 1.5f);
				var zoomOutAction = new CCScaleTo(0.2f, 1.0f);
				MyMobileOfferItems[0].RunAction(new CCSequence(effectDelayAction, zoomInAction, zoomOutAction));
			}
		}
		
		/// <summary>
		/// Multiplies the shown gem count by the offer value, so 3 becomes 6 with x2.
		/// </summary>
		private void UpdatePowerGemCountLabel()
		{
			((CCLabelBMFont)MyMobileOfferItems[1]).SetString((Convert.ToInt32(((CCLabelBMFont)MyMobileOfferItems[1]).Text) * MyMobileResultsOfferValue).ToString());
		}
		
		/// <summary>
		/// Builds and starts the mobile results screen. Online, all players are marked not ready
		/// for the next handshake. The rating, bonuses, total and gems earned go into
		/// MyMobileResultsData, progress is saved, and the timed sequence of logo, rows, medal and
		/// buttons begins.
		/// </summary>
		private void ShowMobileResultsScreen()
		{
			AdManager.Instance.SetBannerVisibility(true);

			Analytics.TrackEvent("Level Completed", new Dictionary<string, string> 
			{
				{ "LevelNo", Settings.LevelNo + "-" + Settings.SectionNo }
			});
			
			if (!Settings.IsLocalPlay())
			{
				foreach (var player in AI.Players)
				{
					player.IsMPReady = false;
				}
			}

			var playerSelected = GetMobileResultsPlayer();
			var playerSuccessRate = playerSelected.GetPlayerSuccessRate();
			
			MySuccessWord = SentenceDefinitions.Good;

			// Rating thresholds: exactly 1 is Perfect, from 0.75 Fantastic, from 0.5 Great, below
			// that Good.
			if (playerSuccessRate == 1.0f)
			{
				MySuccessWord = SentenceDefinitions.Perfect;
			}
			else if (playerSuccessRate >= 0.75f)
			{
				MySuccessWord = SentenceDefinitions.Fantastic;
			}
			else if (playerSuccessRate >= 0.50f)
			{
				MySuccessWord = SentenceDefinitions.Great;
			}
			else
			{
				MySuccessWord = SentenceDefinitions.Good;
			}
			
			MyMobileResultsData.Clear();
			//# is important for initial text split
			var hitBonus = MyMiniGamePlayed ? (int)(Settings.LevelNo * ((500 - (Settings.DifficultyRatio * 100)))) : playerSelected.GetPlayerHitBonus();
			var healthBonus = playerSelected.GetPlayerHealthBonus();
			MyMobileResultsData.Add(Translation.Sentences[MyMiniGamePlayed ? SentenceDefinitions.MiniGameBonus : SentenceDefinitions.HitBonus], hitBonus.ToString("000000"));
			MyMobileResultsData.Add(Translation.Sentences[SentenceDefinitions.HealthBonus], healthBonus.ToString("000000"));
			
			// The bonuses are added into the player's score before display; values show
			// zero-padded to six digits.
			var finalScore = playerSelected.GetPlayerCurrentScore() + hitBonus + healthBonus;
			playerSelected.SetPlayerCurrentScore(finalScore);
			MyMobileResultsData.Add(Translation.Sentences[SentenceDefinitions.TotalScore], finalScore.ToString("000000"));
			
			// Gems earned are the skill gained, rounded up and clamped at 0: 2.3 gives 3.
			var earnedPowerGem = (int)Math.Ceiling(playerSelected.MySkillScore - playerSelected.MyMobileStartSkillScore);

			if (earnedPowerGem < 0)
			{
				earnedPowerGem = 0;
			}
			
			MyMobileResultsData.Add(General.ToTitleCase(Translation.Sentences[SentenceDefinitions.EarnedPowerGem], false), earnedPowerGem.ToString());
			MyMiniGamePlayed = false;
			
			General.SaveGameProgress(true);

			MyMobileResultsLayer.Visible = true;
			// Buttons are parked a screen height below view until AnimateMobileResultsMenu places
			// them.
			MyMobileResultsContinueMenuItem.PositionY = -General.ScreenSize.Height;
			MyMobileResultsStoreMenuItem.PositionY = -General.ScreenSize.Height;
			MyMobileResultsExitGameMenuItem.PositionY = -General.ScreenSize.Height;
			MyMobileResultsTextLayer.Position = new CCPoint(0, General.BlackBarDirection == BlackBarDirections.Horizontal ? -General.ScreenSize.Height / 8 : -General.SizeConstant / 4);
			
			// The glow copy shrinks from 4x to 1x over 1 s and hides; meanwhile a fading ghost of
			// it is spawned every 0.125 s, 1 / 0.125 + 1 = 9 times. The plain logo appears after
			// that second, fades in, lays out the rows, waits 2 s and brings in the buttons.
			var glowEffectDuration = 1.0f;
			MyMobileResultsBackground.Opacity = 0;
			var backgroundFadeInAction = new CCFadeTo(0.25f, 128);
			MyMobileResultsBackground.RunAction(backgroundFadeInAction);
			
			MyMobileClearedGlowLogo.Scale = 4.0f;
			MyMobileClearedGlowLogo.Visible = true;
			var glowAction = new CNEaseSineIn(new CCScaleTo(glowEffectDuration, 1.0f));
			var glowHideAction = new CCHide();
			MyMobileClearedGlowLogo.RunAction(new CCSequence(glowAction, glowHideAction));
			
			var glowEffectDelay = new CCDelayTime(0.125f);
			var glowActionSpawn = new CCCallFunc(CreateGlowFadeEffect);
			var glowActionRepeat = new CCRepeat(new CCSequence(glowEffectDelay, glowActionSpawn), Convert.ToUInt32(glowEffectDuration / glowEffectDelay.Duration) + 1);
			MyMobileClearedGlowLogo.RunAction(glowActionRepeat);
			
			MyMobileClearedLogo.Opacity = 0;
			var delayAction = new CCDelayTime(glowEffectDuration);
			var showClearedAction = new CCShow();
			var textFadeInAction = new CCFadeTo(0.25f, 255);
			var resultsPart2Action = new CCCallFunc(ShowMobileResultsScreenPart2);
			var stayAction = new CCDelayTime(2.0f);
			var resultsButtonsAction = new CCCallFunc(ShowMobileResultsScreenButtons);
			MyMobileClearedLogo.RunAction(new CCSequence(delayAction, showClearedAction, textFadeInAction, resultsPart2Action, stayAction, resultsButtonsAction));

			if (Settings.PlayMusic)
			{
				if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
				{
					CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
				}
				
				CCSimpleAudioEngine.SharedEngine.PlayEffect("MiniGameComplete");
			}
		}
	
		/// <summary>
		/// Lays out the results rows one SizeConstant apart below the logo, each sliding in 0.25 s
		/// after the previous. A row whose label contains # is the power gem row: the # is
		/// stripped, a gem sprite is added beside it, and an ad offer may follow.
		/// </summary>
		private void ShowMobileResultsScreenPart2()
		{
			var textCount = 0;
			var textY = MyMobileClearedLogo.PositionY - MyMobileClearedLogo.ContentSize.Height * MyMobileClearedLogo.Scale - General.SizeConstant / 4;
			
			foreach (var mobileResultsData in MyMobileResultsData)
			{
				var metalСash = mobileResultsData.Key.Contains("#");
				
				var leftTextLabel = new CCLabelBMFont(metalСash ? mobileResultsData.Key.Replace("#", "").Trim() : mobileResultsData.Key, "InGameNameFont" + Translation.FileExtension);
				leftTextLabel.AnchorPoint = new CCPoint(1, 0);
				leftTextLabel.Position = new CCPoint(General.ScreenSize.Width / 2, textY);
				leftTextLabel.Visible = false;
				leftTextLabel.Opacity = 0;
				MyMobileResultsTextLayer.AddChild(leftTextLabel);
				
				var rightTextLabel = new CCLabelBMFont(mobileResultsData.Value, "InGameNameFont" + Translation.FileExtension);
				rightTextLabel.AnchorPoint = new CCPoint(0, 0);
				rightTextLabel.Position = new CCPoint(General.ScreenSize.Width / 2, textY - 2);
				rightTextLabel.Visible = false;
				rightTextLabel.Opacity = 0;
				rightTextLabel.Scale = 2.0f;
				MyMobileResultsTextLayer.AddChild(rightTextLabel);
				
				CCSprite medalСashSprite = null;
				
				if (metalСash)
				{
					medalСashSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Gems_2.png"));
					medalСashSprite.AnchorPoint = new CCPoint(1, 0.5f);
					medalСashSprite.Position = leftTextLabel.Position;
					medalСashSprite.Visible = false;
					medalСashSprite.Opacity = 0;
					MyMobileResultsTextLayer.AddChild(medalСashSprite);
					
					leftTextLabel.PositionX -= medalСashSprite.ContentSize.Width / 2;
					medalСashSprite.PositionY += 2;
				}
				
				var textDelayAction = new CCDelayTime(textCount * 0.25f);
				var textShowAction = new CCShow(); 
				var textMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
				var textFadeInAction = new CCFadeTo(textMoveInAction.Duration, 255);
				leftTextLabel.RunAction(new CCSequence(textDelayAction, textShowAction, new CCSpawn(textMoveInAction, textFadeInAction)));
				
				var wordDelayAction = new CCDelayTime(textCount * 0.25f);
				var wordShowAction = new CCShow(); 
				var wordMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(General.SizeConstant / 4, 0)));
				var wordFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
				rightTextLabel.RunAction(new CCSequence(wordDelayAction, wordShowAction, new CCSpawn(wordMoveInAction, wordFadeInAction)));
				
				if (metalСash)
				{
					var metalСashDelayAction = new CCDelayTime(textCount * 0.25f);
					var metalСashShowAction = new CCShow(); 
					var metalСashMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(General.SizeConstant / 4, 0)));
					var metalСashFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					medalСashSprite.RunAction(new CCSequence(metalСashDelayAction, metalСashShowAction, new CCSpawn(metalСashMoveInAction, metalСashFadeInAction)));
				}

				var player = GetMobileResultsPlayer();
				
				// A rewarded video is offered when one is available. A draw from
				// CCRandom.Next(100) decides: 70 and above gives a gem multiplier if at least one
				// gem was earned; otherwise 40 and above gives special attack while below level 4;
				// otherwise 5 and above gives throw items; anything else one extra life. A failed
				// condition falls to the next option.
				if (metalСash && AdManager.Instance.HasRewardedVideo)
				{
					var offerType = CCRandom.Next(100);

					if (offerType >= 70 && player.MySkillScore - player.MyMobileStartSkillScore >= 1.0f)
					{
						MyMobileOfferType = MobileOfferTypes.PowerGem;
						var offerValue = CCRandom.Next(100);

						// Multiplier: draws above 98 give x4, above 95 x3, otherwise x2.
						if (offerValue > 98)
						{
							MyMobileResultsOfferValue = 4;
						}
						else if (offerValue > 95)
						{
							MyMobileResultsOfferValue = 3;
						}
						else
						{
							MyMobileResultsOfferValue = 2;
						}
					}
					else if (offerType >= 40 && player.GetPlayerSpecialAttackLevel() < 4)
					{
						MyMobileOfferType = MobileOfferTypes.SpecialAttack;
						
						// Adds 2 only on a draw of 75 or more while the level is below 3, so the
						// offer cannot push it past 4.
						if (CCRandom.Next(100) >= 75 && player.GetPlayerSpecialAttackLevel() < 3)
						{
							MyMobileResultsOfferValue = 2;
						}
						else
						{
							MyMobileResultsOfferValue = 1;
						}
					}
					else if (offerType >= 5)
					{
						MyMobileOfferType = MobileOfferTypes.ThrowItem;
						
						if (CCRandom.Next(100) >= 75)
						{
							MyMobileResultsOfferValue = 40;
						}
						else
						{
							MyMobileResultsOfferValue = 20;
						}
					}
					else
					{
						MyMobileOfferType = MobileOfferTypes.ExtraLife;
						MyMobileResultsOfferValue = 1;
					}
					
					var offerVideoAd = new CCMenuItemSprite(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Watch_Ad_Green.png")), new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Watch_Ad_Green.png")), new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Watch_Ad_Grey.png")), MobileVideoOfferClicked);
					((CCSprite)offerVideoAd.SelectedImage).Opacity = 128;
					offerVideoAd.Visible = false;
					offerVideoAd.Opacity = 0;
					// Placed one button width past the end of the scaled value label, 8 px higher.
					offerVideoAd.Position = new CCPoint(rightTextLabel.PositionX + rightTextLabel.ContentSize.Width * rightTextLabel.Scale + offerVideoAd.NormalImage.ContentSize.Width, rightTextLabel.PositionY + 8);
					
					var offerVideoMenu = new CCMenu(offerVideoAd);
					offerVideoMenu.Position = CCPoint.Zero;
					MyMobileResultsTextLayer.AddChild(offerVideoMenu, 1000);
					
					var offerVideoMultiplierSign = string.Empty;
					
					if (MyMobileOfferType == MobileOfferTypes.PowerGem)
					{
						offerVideoMultiplierSign = "x";
					}
					else
					{
						offerVideoMultiplierSign = "+";
					}
					
					// x marks a multiplier (power gems), + an added amount.
					var offerVideoValueLabel = new CCLabelBMFont(offerVideoMultiplierSign + MyMobileResultsOfferValue, "InGameNameFont" + Translation.FileExtension);
					offerVideoValueLabel.AnchorPoint = new CCPoint(0, 0);
					offerVideoValueLabel.Position = new CCPoint(offerVideoAd.PositionX + offerVideoAd.ContentSize.Width / 2, rightTextLabel.PositionY);
					offerVideoValueLabel.Scale = 1.5f;
					offerVideoValueLabel.Visible = false;
					offerVideoValueLabel.Opacity = 0;
					MyMobileResultsTextLayer.AddChild(offerVideoValueLabel);

					var offerVideoIconSpriteFrameName = string.Empty;
					
					switch (MyMobileOfferType)
					{
						case MobileOfferTypes.PowerGem:
							offerVideoIconSpriteFrameName = "Mobile_Store_GemsIcon.png";
							break;
						case MobileOfferTypes.SpecialAttack:
							offerVideoIconSpriteFrameName = "shop_icon_potion.png";
							break;
						case MobileOfferTypes.ThrowItem:
							// The throw-item icon depends on the character: Kurumi and Daiki get
							// the shuriken, others the knife.
							var offerVideoPlayer = player.Player;
							
							if (offerVideoPlayer == PlayerTypes.Kurumi || offerVideoPlayer == PlayerTypes.Daiki)
							{
								offerVideoIconSpriteFrameName = "shop_icon_shuriken.png";
							}
							else
							{
								offerVideoIconSpriteFrameName = "shop_icon_knife.png";
							}
							
							break;
						case MobileOfferTypes.ExtraLife:
							offerVideoIconSpriteFrameName = "shop_icon_extralife.png";
							break;
					}
					
					var offerVideoIconSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(offerVideoIconSpriteFrameName));
					offerVideoIconSprite.AnchorPoint = new CCPoint(0, 0.5f);
					offerVideoIconSprite.Position = new CCPoint(offerVideoValueLabel.PositionX + offerVideoValueLabel.ContentSize.Width * offerVideoValueLabel.Scale, offerVideoAd.PositionY);
					offerVideoIconSprite.Visible = false;
					offerVideoIconSprite.Opacity = 0;
					MyMobileResultsTextLayer.AddChild(offerVideoIconSprite);
					
					// Offer nodes come in six steps (1.5 s) after their row; the ad button then
					// pulses every second.
					var offerVideoDelayAction = new CCDelayTime((textCount + 6) * 0.25f);
					var offerVideoShowAction = new CCShow(); 
					var offerVideoMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
					var offerVideoFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					offerVideoAd.RunAction(new CCSequence(offerVideoDelayAction, offerVideoShowAction, new CCSpawn(offerVideoMoveInAction, offerVideoFadeInAction)));
					
					var offerVideoPulseDelayAction = new CCDelayTime(offerVideoDelayAction.Duration);
					var offerVideoPulseEmptyDelayAction = new CCDelayTime(1.0f);
					var offerVideoPulseZoomInAction = new CNEaseSineIn(new CCScaleTo(0.125f, 1.25f));
					var offerVideoPulseZoomOutAction = new CNEaseSineOut(new CCScaleTo(0.125f, 1));
					offerVideoAd.RunAction(new CCSequence(offerVideoPulseDelayAction, new CCRepeatForever(new CCSequence(offerVideoPulseEmptyDelayAction, offerVideoPulseZoomInAction, offerVideoPulseZoomOutAction))));
					
					var offerVideoMultiplierDelayAction = new CCDelayTime((textCount + 6) * 0.25f);
					var offerVideoMultiplierShowAction = new CCShow(); 
					var offerVideoMultiplierMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
					var offerVideoMultiplierFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					offerVideoValueLabel.RunAction(new CCSequence(offerVideoMultiplierDelayAction, offerVideoMultiplierShowAction, new CCSpawn(offerVideoMultiplierMoveInAction, offerVideoMultiplierFadeInAction)));
					
					var offerVideoIconDelayAction = new CCDelayTime((textCount + 6) * 0.25f);
					var offerVideoIconShowAction = new CCShow(); 
					var offerVideoIconMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
					var offerVideoIconFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					offerVideoIconSprite.RunAction(new CCSequence(offerVideoIconDelayAction, offerVideoIconShowAction, new CCSpawn(offerVideoIconMoveInAction, offerVideoIconFadeInAction)));
					
					// Kept for the reward handlers, which rely on this order.
					MyMobileOfferItems.Add(medalСashSprite);
					MyMobileOfferItems.Add(rightTextLabel);
					MyMobileOfferItems.Add(offerVideoMenu);
					MyMobileOfferItems.Add(offerVideoValueLabel);
					MyMobileOfferItems.Add(offerVideoIconSprite);
				}
				else if (metalСash && AdManager.Instance.HasOfferwall && CCRandom.Next(100) > 50)
				{
					var offerWallOfferWall = new CCMenuItemSprite(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OfferWall_Green.png")), 
					                                              new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OfferWall_Green.png")), 
					                                              MobileOfferWallClicked);
					((CCSprite)offerWallOfferWall.SelectedImage).Opacity = 128;
					offerWallOfferWall.Visible = false;
					offerWallOfferWall.Opacity = 0;
					offerWallOfferWall.Position = new CCPoint(rightTextLabel.PositionX + rightTextLabel.ContentSize.Width * rightTextLabel.Scale + offerWallOfferWall.NormalImage.ContentSize.Width, rightTextLabel.PositionY + 8);
					
					var offerWallMenu = new CCMenu(offerWallOfferWall);
					offerWallMenu.Position = CCPoint.Zero;
					MyMobileResultsTextLayer.AddChild(offerWallMenu, 1000);
					
					var offerWallValueLabel = new CCLabelBMFont("Free", "InGameNameFont" + Translation.FileExtension);
					offerWallValueLabel.AnchorPoint = new CCPoint(0, 0);
					offerWallValueLabel.Position = new CCPoint(offerWallOfferWall.PositionX + offerWallOfferWall.ContentSize.Width / 2 + General.SizeConstant / 8, rightTextLabel.PositionY);
					offerWallValueLabel.Visible = false;
					offerWallValueLabel.Opacity = 0;
					MyMobileResultsTextLayer.AddChild(offerWallValueLabel);

					var offerWallIconSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_GemsIcon.png"));
					offerWallIconSprite.AnchorPoint = new CCPoint(0, 0.5f);
					offerWallIconSprite.Position = new CCPoint(offerWallValueLabel.PositionX + offerWallValueLabel.ContentSize.Width * offerWallValueLabel.Scale + General.SizeConstant / 8, offerWallOfferWall.PositionY);
					offerWallIconSprite.Visible = false;
					offerWallIconSprite.Opacity = 0;
					MyMobileResultsTextLayer.AddChild(offerWallIconSprite);
					
					var offerWallDelayAction = new CCDelayTime((textCount + 6) * 0.25f);
					var offerWallShowAction = new CCShow(); 
					var offerWallMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
					var offerWallFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					offerWallOfferWall.RunAction(new CCSequence(offerWallDelayAction, offerWallShowAction, new CCSpawn(offerWallMoveInAction, offerWallFadeInAction)));
					
					var offerVideoPulseDelayAction = new CCDelayTime(offerWallDelayAction.Duration);
					var offerVideoPulseEmptyDelayAction = new CCDelayTime(1.0f);
					var offerVideoPulseZoomInAction = new CNEaseSineIn(new CCScaleTo(0.125f, 1.25f));
					var offerVideoPulseZoomOutAction = new CNEaseSineOut(new CCScaleTo(0.125f, 1));
					offerWallOfferWall.RunAction(new CCSequence(offerVideoPulseDelayAction, new CCRepeatForever(new CCSequence(offerVideoPulseEmptyDelayAction, offerVideoPulseZoomInAction, offerVideoPulseZoomOutAction))));
					
					var offerWallMultiplierDelayAction = new CCDelayTime((textCount + 6) * 0.25f);
					var offerWallMultiplierShowAction = new CCShow(); 
					var offerWallMultiplierMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
					var offerWallMultiplierFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					offerWallValueLabel.RunAction(new CCSequence(offerWallMultiplierDelayAction, offerWallMultiplierShowAction, new CCSpawn(offerWallMultiplierMoveInAction, offerWallMultiplierFadeInAction)));
					
					var offerWallIconDelayAction = new CCDelayTime((textCount + 6) * 0.25f);
					var offerWallIconShowAction = new CCShow(); 
					var offerWallIconMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(-General.SizeConstant / 4, 0)));
					var offerWallIconFadeInAction = new CCFadeTo(wordMoveInAction.Duration, 255);
					offerWallIconSprite.RunAction(new CCSequence(offerWallIconDelayAction, offerWallIconShowAction, new CCSpawn(offerWallIconMoveInAction, offerWallIconFadeInAction)));
					
					MyMobileOfferItems.Add(offerWallValueLabel);
				}
				
				textCount++;
				textY -= General.SizeConstant;
			}
			
			// Medal by rating: Good bronze, Great silver, Fantastic and Perfect gold.
			var medalTorphy = string.Empty;
			
			switch (MySuccessWord)
			{
				case SentenceDefinitions.Good:
					medalTorphy = "Bronze";
					break;
				case SentenceDefinitions.Great:
					medalTorphy = "Silver";
					break;
				case SentenceDefinitions.Fantastic:
					medalTorphy = "Gold";
					break;
				case SentenceDefinitions.Perfect:
					medalTorphy = "Gold";
					break;
			}
			
			var resultLabelDesiredPosition = 0.0f;
			
			// After the rows, the text block slides right by 3/16 of the width, and the medal
			// appears on the left with a white, black, colour flash and starts sparkling.
			if (medalTorphy != string.Empty)
			{
				var textMoveDelayAction = new CCDelayTime((textCount + 2) * 0.25f);
				var textMoveAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(General.ScreenSize.Width * 3/ 16, 0)));
				MyMobileResultsTextLayer.RunAction(new CCSequence(textMoveDelayAction, textMoveAction));
				
				var medalSprite = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(medalTorphy + "Medal.png"), null, CCPoint.Zero);
				medalSprite.ShapeName = "Medal";
					
				medalSprite.Position = new CCPoint(General.ScreenSize.Width / 4 - (General.BlackBarDirection == BlackBarDirections.Horizontal ? General.SizeConstant / 2 : 0), 
				                                   General.ScreenSize.Height / 2 + General.SizeConstant / 4);
				medalSprite.Visible = false;
				MyMobileResultsTorphyMedalLayer.AddChild(medalSprite);

				var medalDelayAction = new CCDelayTime(textMoveDelayAction.Duration);
				var medalShowAction = new CCShow();
				var medalPlaySoundAction = new CNPlaySound("MagicalAppearance", Settings.PlaySound, -1);
				var medalAnimation = new CCAnimation { DelayPerUnit = 0.075f };
				medalAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Medal_WhiteOut.png"));
				medalAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Medal_BlackOut.png"));
				medalAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(medalTorphy + "Medal.png"));
				var medalAnimateAction = new CCAnimate(medalAnimation);
				var medalSparkleAction = new CCCallFuncN(ShowMedalTorphySparkle);
				medalSprite.RunAction(new CCSequence(medalDelayAction, medalShowAction, medalPlaySoundAction, medalAnimateAction, medalSparkleAction));
				
				// Perfect adds a trophy: half a second after the medal's flash the medal moves
				// left by half its width and the trophy flashes in beside it; the rating text uses
				// the same offset.
				if (MySuccessWord == SentenceDefinitions.Perfect)
				{
					resultLabelDesiredPosition = -medalSprite.ContentSize.Width / 2;
					
					var trophyDelayAction = new CCDelayTime(medalDelayAction.Duration + medalAnimateAction.Duration + 0.5f);
					var textMoveInAction = new CNEaseSineIn(new CCMoveBy(0.225f, new CCPoint(resultLabelDesiredPosition, 0)));
					medalSprite.RunAction(new CCSequence(trophyDelayAction, textMoveInAction));
					
					var trophySprite = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy.png"), null, CCPoint.Zero);	
					trophySprite.ShapeName = "Trophy";
					
					trophySprite.Position = new CCPoint(General.ScreenSize.Width * 3 / 8 - (General.BlackBarDirection == BlackBarDirections.Horizontal ? General.SizeConstant / 2 : 0), 
					                                   General.ScreenSize.Height / 2 + General.SizeConstant / 4);
					trophySprite.Visible = false;
					MyMobileResultsTorphyMedalLayer.AddChild(trophySprite);

					var trophyDelayAction2 = new CCDelayTime(trophyDelayAction.Duration);
					var trophyShowAction2 = new CCShow();
					var trophyPlaySoundAction2 = new CNPlaySound("MiniGameCheer", Settings.PlaySound, -1);
					var trophyAnimation2 = new CCAnimation { DelayPerUnit = 0.075f };
					trophyAnimation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy_WhiteOut.png"));
					trophyAnimation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy_BlackOut.png"));
					trophyAnimation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy.png"));
					var trophyAnimateAction2 = new CCAnimate(trophyAnimation2);
					var trophySparkleAction = new CCCallFuncN(ShowMedalTorphySparkle);
					trophySprite.RunAction(new CCSequence(trophyDelayAction2, trophyShowAction2, trophyPlaySoundAction2, trophyAnimateAction2, trophySparkleAction));
				}
			}
			
			// The rating word appears (rows + 5) * 0.25 s into the layout, 2.25 s for 4 rows, and
			// rises one SizeConstant under the medal.
			var resultTextLabel = new CCLabelBMFont(Translation.Sentences[MySuccessWord], "InGameMainFont" + Translation.FileExtension);
			resultTextLabel.AnchorPoint = new CCPoint(0.5f, 0.5f);
			resultTextLabel.Scale = 0.5f;
			resultTextLabel.Opacity = 0;
			resultTextLabel.Visible = false;
			resultTextLabel.Position = new CCPoint(General.ScreenSize.Width / 4 - (General.BlackBarDirection == BlackBarDirections.Horizontal ? General.SizeConstant / 2 : 0) + resultLabelDesiredPosition, 
			                                       General.ScreenSize.Height / 2 - General.SizeConstant / 4);
			MyMobileResultsTorphyMedalLayer.AddChild(resultTextLabel);

			var resultTextDelayAction = new CCDelayTime((textCount + 5) * 0.25f);
			var resultTextShowAction = new CCShow();
			var resultTextFadeInAction = new CCFadeTo(0.25f, 255);
			var resultTextMoveInAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(0, General.SizeConstant)));
			var resultTextFadeInMoveInAction = new CCSpawn(resultTextFadeInAction, resultTextMoveInAction);
			resultTextLabel.RunAction(new CCSequence(resultTextDelayAction, resultTextShowAction, resultTextFadeInMoveInAction));
		}
		
		/// <summary>
		/// Self-rescheduling sparkle loop on a medal or trophy. It picks a random point inside the
		/// sprite and tests it against the polygons cached under the sprite's ShapeName; on a hit
		/// it plays a sparkle there and waits 0.25 to 2.25 s, on a miss it tries again after 0.001
		/// s. It has no end condition of its own.
		/// </summary>
		private void ShowMedalTorphySparkle(CCNode sender)
		{
			var thrower = (CNThrowItem)sender;
			var randomTouchPoint = new CCPoint(CCRandom.Next((int)thrower.ContentSize.Width), CCRandom.Next((int)thrower.ContentSize.Height));
			var randomParts = false;

			foreach (var pointList in CNShapeCache.SharedShapeCache.ShapeFromKey(thrower.ShapeName))
			{
				if (thrower.Collision.IsPointInPolygon(randomTouchPoint, pointList.ToArray()))
				{
					randomParts = true;
					break;
				}
			}
		
			if (randomParts)
			{
				var sparkle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Sparkle_0.png"));
				sparkle.AnchorPoint = new CCPoint(0.5f, 0.5f);
				sparkle.Position = randomTouchPoint;
				thrower.AddChild(sparkle);
				
				var sparkleAnimationAction = General.CreateAnimation("Sparkle", 0.075f, 0, 7);
				var sparkleRemoveAction = new CCRemoveSelf();
				sparkle.RunAction(new CCSequence(sparkleAnimationAction, sparkleRemoveAction));
			}

			var delayAction = new CCDelayTime(randomParts ? 0.25f + ((float)CCRandom.NextDouble() * 2.0f) : 0.001f);
			var funcAction = new CCCallFuncN(ShowMedalTorphySparkle);
			thrower.RunAction(new CCSequence(delayAction, funcAction));
		}
		
		/// <summary>
		/// Called at the end of the logo sequence to bring in the results buttons.
		/// </summary>
		private void ShowMobileResultsScreenButtons()
		{
			AnimateMobileResultsMenu(true);
		}
		
		/// <summary>
		/// Leaves a copy of the glow logo at its current scale that fades over 0.25 s and removes
		/// itself; repeated calls during the shrink build a trail.
		/// </summary>
		private void CreateGlowFadeEffect()
		{
			var glowEffectSprite = new CCSprite(MyMobileClearedGlowLogo.Texture, MyMobileClearedGlowLogo.TextureRect);
			glowEffectSprite.Scale = MyMobileClearedGlowLogo.Scale;
			glowEffectSprite.Position = MyMobileClearedGlowLogo.Position;
			glowEffectSprite.IsAntialiased = false;
			MyMobileClearedGlowLogo.Parent.AddChild(glowEffectSprite);
			
			var fadeAction = new CCFadeTo(0.25f, 0);
			var removeAction = new CCRemoveSelf(true);
			glowEffectSprite.RunAction(new CCSequence(fadeAction, removeAction)); 
		}
		
		/// <summary>
		/// Clears the shop flag and restores the confirm, store and back items for the pause or
		/// results menu, whichever is showing.
		/// </summary>
		public void DisableMobileShop()
		{
			MyMobileShopActive = false;
			CNMenuManager.Clear();
			
			if (MyMobilePauseMenuLayer.Visible)
			{
				CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobilePauseBackMenuItem, null, null, null, null);
				CNMenuManager.CurrentItemThree = new CNMenuManagerMenuItem(MyMobilePauseStoreMenuItem, null, null, null, null);
				CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobilePauseExitGameMenuItem, null, null, null, null);
			}
			else if (MyMobileResultsLayer.Visible)
			{
				CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobileResultsContinueMenuItem, null, null, null, null);
				CNMenuManager.CurrentItemThree = new CNMenuManagerMenuItem(MyMobileResultsStoreMenuItem, null, null, null, null);
				CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobileResultsExitGameMenuItem, null, null, null, null);
			}
		}
		
		/// <summary>
		/// Returns the first local player whose pad index is at most the virtual pad's, or null if
		/// none; this player is the one rated, rewarded and shopped for.
		/// </summary>
		private CNPlayerSprite GetMobileResultsPlayer()
		{
			CNPlayerSprite playerSelected = null;
			
			foreach (var player in AI.Players)
			{
				if (player.PlayerManager == PlayerManagers.Local && player.PlayerIndex <= General.VirtualGamePadPlayerIndex)
				{
					playerSelected = player;
					break;
				}
			}
			
			return playerSelected;
		}

		/// <summary>
		/// A tap inside the UI box of an unpaused player waiting for revival, whose pad index is
		/// above the virtual pad's, asks that player for revival and consumes the touch; other
		/// touches go to the base handler.
		/// </summary>
		public override bool TouchBegan(CCTouch touch)
		{
			foreach (var player in AI.Players)
			{
				if (player.PlayerIndex > General.VirtualGamePadPlayerIndex && !player.Paused && player.IsWaitingRevival)
				{
					if (player.UIBoundingBox.ContainsPoint(ConvertToNodeSpace(touch.Location)))
					{
						player.AskForRevival(); 
						return true;
					}
				}
			}
	
			return base.TouchBegan(touch);
		}
	}
}
