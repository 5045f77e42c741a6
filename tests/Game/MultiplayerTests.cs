using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Cocos2D;
using ExitGames.Client.Photon;
using Photon.Realtime;
using SyteVik;
using Xamarin.Essentials;
using Xunit;

namespace Tests.Game
{
	// Online co-op, the invite and local bots: the game's own CNMultiPlayer, GameScene and
	// CNOnlineManager on the Photon stand-in, with a second client of the test's own in the same room.
	public class MultiplayerTests
	{
		// The test's second player: a Photon client of its own that keeps what it receives.
		class SecondClient
		{
			public readonly LoadBalancingClient Client = new LoadBalancingClient();
			public readonly List<EventData> Events = new List<EventData>();

			public SecondClient(string name, PlayerTypes player)
			{
				Client.NickName = name;
				Client.LocalPlayer.CustomProperties["PT"] = (int)player;
				Client.EventReceived += e => Events.Add(e);
				Client.ConnectUsingSettings(new AppSettings());
				Pump(() => Client.State == ClientState.ConnectedToMasterServer);
			}

			public EventData Received(byte code)
			{
				return Events.Find(e => e.Code == code);
			}

			public void Send(byte code, Hashtable data)
			{
				Client.OpRaiseEvent(code, data, new RaiseEventOptions(), SendOptions.SendReliable);
			}

			public void Pump(Func<bool> condition)
			{
				MultiplayerTests.Pump(this, condition);
			}
		}

		// Services both sides (the game's client through its own CNMultiPlayer.Update) until the condition holds.
		static void Pump(SecondClient second, Func<bool> condition)
		{
			for (int i = 0; i < 200 && !condition(); i++)
			{
				CNMultiPlayer.Update();
				if (second != null)
					second.Client.Service();
			}
			Assert.True(condition());
		}

		static void ConnectGame(string name)
		{
			if (CNMultiPlayer.State != ClientState.Disconnected && CNMultiPlayer.State != ClientState.PeerCreated)
				Disconnect(null);
			CNMultiPlayer.UserName = name;
			CNMultiPlayer.Connect();
			Pump(null, () => CNMultiPlayer.State == ClientState.ConnectedToMasterServer);
		}

		static void Disconnect(SecondClient second)
		{
			CNMultiPlayer.Callback = null;
			if (second != null)
				second.Client.Disconnect();
			CNMultiPlayer.Disconnect();
			Pump(second, () => CNMultiPlayer.State == ClientState.Disconnected);
		}

		// Steps the director frame by frame (the running GameScene services the game's client) and services the second client.
		static bool StepUntil(SecondClient second, Func<bool> condition, float maxSeconds)
		{
			return GameHarness.StepUntil(() =>
			{
				second.Client.Service();
				return condition();
			}, maxSeconds);
		}

		// Leaves the running scene as the game does (its players dropped), then starts a GameScene in the given mode at
		// level 1 and the given section, as the lost menu or lobby would once the characters or the room are chosen.
		static GameScene StartGameScene(GameModes mode, int sectionNo = 1)
		{
			CCDirector.SharedDirector.ReplaceScene(new CCScene());
			GameHarness.Step(0.01f);
			AI.Players.Clear();
			AI.DeadPlayers.Clear();
			General.GameType = GameType.Main;
			General.ResetGameProgress();
			Settings.GameMode = mode;
			Settings.IsNewGame = false;
			Settings.LevelNo = 1;
			Settings.SectionNo = sectionNo;
			GameScene scene = new GameScene();
			CCDirector.SharedDirector.ReplaceScene(scene);
			GameHarness.Step(0.01f);
			return scene;
		}

		// The game hosts a room (its player a Ninja), the second client (a Reina) joins it.
		static SecondClient HostWithGuest()
		{
			GameHarness.Boot();
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 10);
			CNMultiPlayer.Callback = null;
			ConnectGame("Host");
			CNMultiPlayer.CreateRoom();
			Pump(null, () => CNMultiPlayer.State == ClientState.Joined);
			CNMultiPlayer.Players[CNMultiPlayer.PlayerNo].CustomProperties["PT"] = (int)PlayerTypes.Ninja;
			SecondClient second = new SecondClient("Guest", PlayerTypes.Reina);
			second.Client.OpJoinRoom(new EnterRoomParams { RoomName = CNMultiPlayer.RoomName });
			second.Pump(() => CNMultiPlayer.Players.Count == 2 && second.Client.State == ClientState.Joined);
			return second;
		}

		// The ready handshake with the game as host, up to the level entry's end (both players let go).
		static void HandshakeAsHost(SecondClient second, CNPlayerSprite local, CNPlayerSprite remote)
		{
			Assert.True(StepUntil(second, () => second.Received(CNMultiPlayer.ReadyForLevelData) != null, 2));
			second.Send(CNMultiPlayer.ReadyForLevelData, Table(CNMultiPlayer.CurrentScore, 0, CNMultiPlayer.LifeCount, 3, CNMultiPlayer.Energy, 200,
				CNMultiPlayer.ThrowItemCount, 20, CNMultiPlayer.SpecialAttackLevel, 0));
			Assert.True(StepUntil(second, () => !local.Paused && !remote.Paused, 10));
		}

		static void EndOnlineGame(SecondClient second)
		{
			Disconnect(second);
			BackToDemo();
		}

		// Leaves for the menu as the game does (players dropped, no progress kept), which starts the demo again.
		static void BackToDemo()
		{
			CCDirector.SharedDirector.Resume();
			CCDirector.SharedDirector.ReplaceScene(new CCScene());
			GameHarness.Step(0.01f);
			AI.Players.Clear();
			AI.DeadPlayers.Clear();
			General.SelectedCharacters.Clear();
			General.ResetGameProgress();
			Settings.GameMode = GameModes.LocalCampaign;
			CNMultiPlayer.Callback = null;
			CCDirector.SharedDirector.ReplaceScene(new MenuScene());
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 2);
		}

		// A local game (no room) with the characters a character selection would give: key 0 the touch player, above it bots.
		static GameScene StartLocalGame(int sectionNo, params PlayerTypes[] players)
		{
			GameHarness.Boot();
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 10);
			General.SelectedCharacters.Clear();
			for (int i = 0; i < players.Length; i++)
				General.SelectedCharacters.Add(General.VirtualGamePadPlayerIndex + i, players[i]);
			// The bots' and enemies' random choices repeat from run to run.
			CCRandom.Seed(sectionNo);
			return StartGameScene(GameModes.LocalCampaign, sectionNo);
		}

		static CNEnemySpriteBase FindEnemy()
		{
			foreach (AIBase member in AI.Members)
			{
				foreach (CNItemSpriteBase item in member.Members)
				{
					if (item is CNEnemySpriteBase)
						return (CNEnemySpriteBase)item;
				}
			}
			return null;
		}

		static Hashtable Table(params object[] pairs)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i < pairs.Length; i += 2)
				table.Add(pairs[i], pairs[i + 1]);
			return table;
		}

		[Fact]
		public void MultiplayerHandshake_ReadyAndLevelDataPassBetweenTheGameAndASecondClient()
		{
			SecondClient second = HostWithGuest();
			try
			{
				GameScene scene = StartGameScene(GameModes.OnlineCampaign);
				Assert.Equal(2, AI.Players.Count);
				CNPlayerSprite local = AI.GetMultiPlayerPlayer(CNMultiPlayer.PlayerNo);
				CNPlayerSprite remote = AI.GetMultiPlayerPlayer(second.Client.LocalPlayer.ActorNumber);
				Assert.Equal(PlayerManagers.Local, local.PlayerManager);
				Assert.Equal(PlayerManagers.Remote, remote.PlayerManager);
				Assert.Equal(PlayerTypes.Reina, remote.Player);

				// The game says it is ready, with its player's data; it waits for the guest.
				Assert.True(StepUntil(second, () => second.Received(CNMultiPlayer.ReadyForLevelData) != null && local.IsMPReady, 2));
				Hashtable ready = (Hashtable)second.Received(CNMultiPlayer.ReadyForLevelData).Parameters[245];
				Assert.Equal(local.GetPlayerLifeCount(), (int)ready[CNMultiPlayer.LifeCount]);
				Assert.Equal(local.Energy, (int)ready[CNMultiPlayer.Energy]);
				Assert.True(local.IsMPReady);
				Assert.False(remote.IsMPReady);
				Assert.Null(second.Received(CNMultiPlayer.StartPlayingData));

				// The guest's ready signal carries its player's data; the host then starts the level for both.
				second.Send(CNMultiPlayer.ReadyForLevelData, Table(CNMultiPlayer.CurrentScore, 1234, CNMultiPlayer.LifeCount, 5, CNMultiPlayer.Energy, 150,
					CNMultiPlayer.ThrowItemCount, 33, CNMultiPlayer.SpecialAttackLevel, 2));
				Assert.True(StepUntil(second, () => second.Received(CNMultiPlayer.StartPlayingData) != null && remote.IsMPReady, 2));
				Assert.True(remote.IsMPReady);
				Assert.Equal(1234, remote.GetPlayerCurrentScore());
				Assert.Equal(5, remote.GetPlayerLifeCount());
				Assert.Equal(150, remote.Energy);
				Hashtable start = (Hashtable)second.Received(CNMultiPlayer.StartPlayingData).Parameters[245];
				Assert.IsType<byte[]>(start[CNMultiPlayer.PlayerBurstsList]);
				Assert.IsType<bool>(start[CNMultiPlayer.ExtraEnemy]);

				// The level entry runs and the players are let go.
				Assert.True(StepUntil(second, () => !local.Paused, 10));
			}
			finally
			{
				EndOnlineGame(second);
			}
		}

		[Fact]
		public void MultiplayerPlayerActions_TheGameAndTheSecondClientSeeEachOthersMovesAndAttacks()
		{
			SecondClient second = HostWithGuest();
			try
			{
				StartGameScene(GameModes.OnlineCampaign);
				CNPlayerSprite local = AI.GetMultiPlayerPlayer(CNMultiPlayer.PlayerNo);
				CNPlayerSprite remote = AI.GetMultiPlayerPlayer(second.Client.LocalPlayer.ActorNumber);
				HandshakeAsHost(second, local, remote);

				// The guest walks right: the game moves its copy of the guest's player.
				CCPoint start = remote.RealPosition;
				second.Send(NetworkMessages.MultiPlayerPlayerMove, Table(ByteKeys.No, (byte)1, ByteKeys.DirectionX, 1f, ByteKeys.DirectionY, 0f,
					ByteKeys.PositionX, start.X, ByteKeys.PositionY, start.Y, ByteKeys.Action, (int)PlayerActions.Walk));
				Assert.True(StepUntil(second, () => remote.RealPosition.X > start.X + 8, 2));
				second.Send(NetworkMessages.MultiPlayerPlayerMove, Table(ByteKeys.No, (byte)2, ByteKeys.DirectionX, 0f, ByteKeys.DirectionY, 0f,
					ByteKeys.PositionX, remote.RealPosition.X, ByteKeys.PositionY, remote.RealPosition.Y, ByteKeys.Action, (int)PlayerActions.Idle));
				Assert.True(StepUntil(second, () => remote.MoveRatio == CCPoint.Zero, 2));

				// The guest attacks: the game's copy attacks.
				second.Send(NetworkMessages.MultiPlayerAttackPlayer, Table(ByteKeys.No, (byte)3, ByteKeys.EnemyId, -1, ByteKeys.AttackType, (int)AttackType.Light,
					ByteKeys.NextAttack, 1, ByteKeys.Direction, (int)ItemDirections.Right, ByteKeys.MoveRatioX, 1f, ByteKeys.MoveRatioY, 0f,
					ByteKeys.PositionX, remote.RealPosition.X, ByteKeys.PositionY, remote.RealPosition.Y, ByteKeys.Action, (int)PlayerActions.Idle));
				Assert.True(StepUntil(second, () => remote.CurrentPlayerAction == PlayerActions.Attack, 2));

				// The game's player jumps and attacks: the guest receives both, from the game's actor.
				CCGamePadButtonStatus up = CCGamePadButtonStatus.Released, down = CCGamePadButtonStatus.Pressed;
				GameHarness.StepUntil(() => local.CurrentPlayerAction == PlayerActions.Idle || local.CurrentPlayerAction == PlayerActions.Walk, 2);
				local.ProcessGamePadButtonUpdate(up, up, up, up, up, down, up, up, up);
				Assert.Equal(PlayerActions.Attack, local.CurrentPlayerAction);
				Assert.True(StepUntil(second, () => second.Received(NetworkMessages.MultiPlayerAttackPlayer) != null, 2));
				EventData attack = second.Received(NetworkMessages.MultiPlayerAttackPlayer);
				Assert.Equal(CNMultiPlayer.PlayerNo, (int)attack.Parameters[254]);
				Assert.Equal(AttackType.Light, (AttackType)(int)((Hashtable)attack.Parameters[245])[ByteKeys.AttackType]);
				GameHarness.StepUntil(() => local.CurrentPlayerAction == PlayerActions.Idle, 3);
				local.ProcessGamePadButtonUpdate(up, up, up, up, up, up, up, up, up);
				local.ProcessGamePadButtonUpdate(up, up, up, down, up, up, up, up, up);
				Assert.Equal(PlayerActions.Jump, local.CurrentPlayerAction);
				Assert.True(StepUntil(second, () => second.Received(NetworkMessages.MultiPlayerJumpPlayer) != null, 2));
			}
			finally
			{
				EndOnlineGame(second);
			}
		}

		[Fact]
		public void MultiplayerAsGuest_TheGameFollowsTheHostsStartScrollPointsAndEnemiesAndShowsTheDisconnectDialog()
		{
			GameHarness.Boot();
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 10);
			CNMultiPlayer.Callback = null;
			General.GameType = GameType.Main;
			Settings.LastLevelNo = 1;
			Settings.LastSectionNo = 2;

			// The second client hosts a campaign room for level 1-2 (in 1-1 the soldiers stand still); the game finds it with a random join.
			SecondClient host = new SecondClient("Host", PlayerTypes.Tarou);
			host.Client.OpCreateRoom(new EnterRoomParams { RoomOptions = new RoomOptions { MaxPlayers = CNMultiPlayer.MaxPlayers, CustomRoomProperties = Table(
				"GT", (int)GameType.Main, "CT", (int)Settings.CampaignType, "LN", 1, "SN", 2) } });
			host.Pump(() => host.Client.State == ClientState.Joined);
			ConnectGame("Guest");
			CNMultiPlayer.JoinRandomRoom();
			host.Pump(() => CNMultiPlayer.State == ClientState.Joined && host.Client.CurrentRoom.Players.Count == 2);
			Assert.Equal(host.Client.CurrentRoom.Name, CNMultiPlayer.RoomName);
			Assert.False(CNMultiPlayer.IsHost);
			CNMultiPlayer.Players[CNMultiPlayer.PlayerNo].CustomProperties["PT"] = (int)PlayerTypes.Ninja;
			GameHarness.AnswerDialogs(null);
			try
			{
				StartGameScene(GameModes.OnlineCampaign, 2);
				CNPlayerSprite local = AI.GetMultiPlayerPlayer(CNMultiPlayer.PlayerNo);
				CNPlayerSprite remote = AI.GetMultiPlayerPlayer(host.Client.LocalPlayer.ActorNumber);
				Assert.Equal(PlayerTypes.Tarou, remote.Player);
				CNLevel level = local.LevelLayer;

				// The handshake from the host's side: the guest's ready signal, then the host's level data starts the level.
				Assert.True(StepUntil(host, () => host.Received(CNMultiPlayer.ReadyForLevelData) != null, 2));
				host.Send(CNMultiPlayer.ReadyForLevelData, Table(CNMultiPlayer.CurrentScore, 10, CNMultiPlayer.LifeCount, 3, CNMultiPlayer.Energy, 200,
					CNMultiPlayer.ThrowItemCount, 20, CNMultiPlayer.SpecialAttackLevel, 1));
				GameHarness.Step(0.5f);
				Assert.True(local.Paused);
				host.Send(CNMultiPlayer.StartPlayingData, Table(CNMultiPlayer.PlayerBurstsList, new byte[] { 1 }, CNMultiPlayer.ExtraEnemy, false));
				Assert.True(StepUntil(host, () => !local.Paused, 10));
				Assert.True(level.ScrollPoints[1].PlayerBurst);
				Assert.True(level.CurrentScrollPointIndex > -1);

				// The section's soldier, made by the game at the first scroll point: the host turns it, the game's copy turns too.
				CNEnemySpriteBase enemy = null;
				Assert.True(StepUntil(host, () => (enemy = FindEnemy()) != null && !enemy.Paused, 5));
				ItemDirections turned = enemy.Direction == ItemDirections.Left ? ItemDirections.Right : ItemDirections.Left;
				host.Send(CNMultiPlayer.ItemEventMove, Table(CNMultiPlayer.ItemIdCounter, enemy.ItemId, CNMultiPlayer.ItemEventKey, CNEnemySpriteBase.MultiPlayerDataCode.DirectionChanged,
					CNEnemySpriteBase.MultiPlayerDataCode.MessageNo, (byte)1, CNEnemySpriteBase.MultiPlayerDataCode.PosX, enemy.RealPosition.X, CNEnemySpriteBase.MultiPlayerDataCode.PosY, enemy.RealPosition.Y,
					CNEnemySpriteBase.MultiPlayerDataCode.TargetPlayerNo, CNMultiPlayer.PlayerNo, CNItemSpriteBase.MultiPlayerDataCode.Direction, (int)turned));
				Assert.True(StepUntil(host, () => enemy.Direction == turned, 2));

				// The host has cleared that scroll point and scrolled on to the next: the game follows.
				int next = level.CurrentScrollPointIndex + 1;
				host.Send(CNMultiPlayer.ScrollPointEventCompleted, Table(CNMultiPlayer.ScrollPointCompleted, true, CNMultiPlayer.ScrollPointScrollPositionX, level.ScrollPosition.X,
					CNMultiPlayer.ScrollPointScrollPositionY, level.ScrollPosition.Y, CNMultiPlayer.ScrollPointItemIdCounter, level.ItemIdCounter, CNMultiPlayer.ScrollPointIndex, next));
				Assert.True(StepUntil(host, () => level.CurrentScrollPointIndex == next, 2));

				// The connection drops: the game pauses and shows its disconnect dialog; OK goes back to the menu.
				string dialog = null;
				GameHarness.AnswerDialogs((title, text, buttons) => { dialog = title; return 0; });
				CNMultiPlayer.Disconnect();
				Assert.True(StepUntil(host, () => dialog != null, 2));
				Assert.Equal(General.ToTitleCase(Translation.Sentences[SentenceDefinitions.InGameNetworkDisconnected].Split('\n')[0], false), dialog);
				Thread.Sleep(200);
				// The mode is still online: the lost lobby takes the player offline before the demo menu starts a game.
				Settings.GameMode = GameModes.LocalCampaign;
				Assert.True(StepUntil(host, () => CCDirector.SharedDirector.RunningScene is MenuScene, 3));
			}
			finally
			{
				GameHarness.AnswerDialogs(null);
				EndOnlineGame(host);
			}
		}

		[Fact]
		public void MultiplayerLocalBots_PlayerAIDrivesTheBotsThroughASection()
		{
			StartLocalGame(2, PlayerTypes.Ninja, PlayerTypes.Reina, PlayerTypes.Daiki);
			try
			{
				Assert.Equal(3, AI.Players.Count);
				Assert.Contains(AI.Members, member => member is PlayerAI);
				CNPlayerSprite human = AI.Players.Find(player => player.PlayerIndex == General.VirtualGamePadPlayerIndex);
				List<CNPlayerSprite> bots = AI.Players.FindAll(player => player.PlayerIndex > General.VirtualGamePadPlayerIndex);
				Assert.Equal(2, bots.Count);
				Assert.All(AI.Players, player => Assert.Equal(PlayerManagers.Local, player.PlayerManager));

				// The section's soldier: the bots go for it and beat it while the touch player stands still.
				CNEnemySpriteBase enemy = null;
				Assert.True(GameHarness.StepUntil(() => (enemy = FindEnemy()) != null && !human.Paused, 10));
				CCPoint[] start = bots.ConvertAll(bot => bot.RealPosition).ToArray();
				Assert.True(GameHarness.StepUntil(() => bots[0].RealPosition != start[0] && bots[1].RealPosition != start[1], 5));
				Assert.True(GameHarness.StepUntil(() => AI.GetEnemyCount(true) == 0, 30));
				Assert.True(bots.Exists(bot => bot.GetPlayerCurrentScore() > 0));

				// The last scroll point leads all players out: the section is cleared and the next one saved.
				Assert.True(GameHarness.StepUntil(() => Settings.LastSectionNo == 3, 30));
				Assert.Equal(1, Settings.LastLevelNo);
			}
			finally
			{
				BackToDemo();
			}
		}

		[Fact]
		public void MultiplayerLocalBots_ABotWalksAroundAWallToAStillEnemy()
		{
			StartLocalGame(2, PlayerTypes.Ninja, PlayerTypes.Reina);
			try
			{
				CNPlayerSprite human = AI.Players.Find(player => player.PlayerIndex == General.VirtualGamePadPlayerIndex);
				CNPlayerSprite bot = AI.Players.Find(player => player.PlayerIndex > General.VirtualGamePadPlayerIndex);
				CNEnemySpriteBase enemy = null;
				Assert.True(GameHarness.StepUntil(() => (enemy = FindEnemy()) != null && !human.Paused && !bot.Paused, 10));

				// A wall rises across the bot's straight way to the soldier, who stands still.
				enemy.MoveSpeed = 0;
				CCPoint middle = bot.RealPosition + (enemy.RealPosition - bot.RealPosition) / 2f;
				Collision wall = new Collision();
				SyteVik.PathFinding.Polygon shape = new SyteVik.PathFinding.Polygon();
				foreach (CCPoint corner in new[] { new CCPoint(-4, -General.SizeConstant), new CCPoint(4, -General.SizeConstant), new CCPoint(4, General.SizeConstant), new CCPoint(-4, General.SizeConstant) })
				{
					wall.Points.Add(middle + corner);
					shape.addPoint(middle.X + corner.X, middle.Y + corner.Y);
				}
				wall.UpdateCollisionData();
				bot.LevelLayer.Polygons[PolygonTypes.Border].Add(wall);
				AI.PathFinding.polygons.Add(shape);
				AI.PathFinding.createGraph();

				// The bot follows its path round the wall and hits the soldier.
				int energy = enemy.Energy;
				Assert.True(GameHarness.StepUntil(() => enemy.Energy < energy, 15), "bot at " + bot.RealPosition + ", soldier at " + enemy.RealPosition);
			}
			finally
			{
				BackToDemo();
			}
		}

		[Fact]
		public void MultiplayerLocalBots_ATappedBotSoulIsRevivedByAVideo()
		{
			GameScene scene = StartLocalGame(3, PlayerTypes.Ninja, PlayerTypes.Tarou);
			CNPlayerSprite bot = AI.Players.Find(player => player.PlayerIndex > General.VirtualGamePadPlayerIndex);
			Assert.True(GameHarness.StepUntil(() => !bot.Paused && bot.CurrentPlayerAction == PlayerActions.Idle, 10));
			Settings.RemoveAds = false;
			Assert.True(AdManager.Instance.HasRewardedVideo);

			// The bot, on its last life with less energy than a hit takes, fights the section's samurai: its hit ends the
			// bot, whose soul waits for a tap on its portrait.
			bot.SetPlayerLifeCount(0);
			bot.Energy = 5;
			Assert.True(GameHarness.StepUntil(() => bot.IsWaitingRevival, 30), "alive with " + bot.Energy);

			// A tap on the bot's portrait offers a video; watching it brings the bot back.
			string dialog = null;
			GameHarness.AnswerDialogs((title, text, buttons) => { dialog = title; return 0; });
			try
			{
				CCRect portrait = bot.UIBoundingBox;
				Assert.True(scene.TouchBegan(new CCTouch(1, scene.ConvertToWorldSpace(portrait.Center))));
				Assert.True(SpinWait.SpinUntil(() => dialog != null && !CCDirector.SharedDirector.IsPaused, 5000));
				Assert.Equal(Translation.Sentences[SentenceDefinitions.VideoAdWait], dialog);
				Thread.Sleep(100);
				Assert.True(GameHarness.StepUntil(() => !bot.IsWaitingRevival && bot.CurrentPlayerAction != PlayerActions.Death, 5));
				Assert.False(bot.IsGameOverForPlayer());
			}
			finally
			{
				GameHarness.AnswerDialogs(null);
				BackToDemo();
			}
		}

		[Fact]
		public void MultiplayerInvite_TheSharedLinkKeepsItsFormAndLeadsAFriendIntoTheHostsRoom()
		{
			GameHarness.Boot();
			CNMultiPlayer.Callback = null;
			General.GameType = GameType.Main;
			Settings.IsNewGame = true;
			ConnectGame("Host");
			CNMultiPlayer.CreateRoom(false);
			Pump(null, () => CNMultiPlayer.State == ClientState.Joined);
			string room = CNMultiPlayer.RoomName;

			lock (Share.Requests)
				Share.Requests.Clear();
			CNOnlineManager.ShowInviteFriendsDialog();
			ShareTextRequest request = null;
			SpinWait.SpinUntil(() => { lock (Share.Requests) return (request = Share.Requests.Count > 0 ? Share.Requests[0] : null) != null; }, 5000);
			SecondClient friend = null;
			try
			{
				const string prefix = "http://www.game-invites.example/joingame/";
				Assert.NotNull(request);
				Assert.StartsWith(prefix, request.Uri);
				string data = General.XORDecrypt(Encoding.ASCII.GetString(Convert.FromBase64String(request.Uri.Substring(prefix.Length))), General.PlatformCode);
				Assert.Equal(room + "$" + (int)GameType.Main + "$" + (int)Settings.CampaignType + "$0$1", data);

				// The room is private: a random join finds nothing; the friend joins it by the name in the link.
				friend = new SecondClient("Friend", PlayerTypes.Daiki);
				short randomJoin = -1;
				friend.Client.OpResponseReceived += response => randomJoin = response.ReturnCode;
				friend.Client.OpJoinRandomRoom(new OpJoinRandomRoomParams());
				friend.Pump(() => randomJoin != -1);
				Assert.Equal(ErrorCode.NoRandomMatchFound, randomJoin);
				friend.Client.OpJoinRoom(new EnterRoomParams { RoomName = data.Split('$')[0] });
				friend.Pump(() => CNMultiPlayer.Players.Count == 2);
				Assert.Equal("Friend", CNMultiPlayer.Players[friend.Client.LocalPlayer.ActorNumber].NickName);
				Assert.True(CNMultiPlayer.IsHost);
			}
			finally
			{
				// The dialog's thread keeps the connection serviced until the game comes back; end it as an ad's close does.
				for (int i = 0; i < 5; i++)
				{
					CNOnlineManager.UpdateMultiplayerFlag = false;
					Thread.Sleep(50);
				}
				Disconnect(friend);
			}
		}
	}
}
