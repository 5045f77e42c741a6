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
	// Online co-op (J30), the invite (J31) and local bots (J32): the game's own CNMultiPlayer, GameScene and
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

		static Hashtable Table(params object[] pairs)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i < pairs.Length; i += 2)
				table.Add(pairs[i], pairs[i + 1]);
			return table;
		}

		[Fact]
		public void MultiplayerCodeTable_ValuesSentUnderTheSendersNamesAreReadUnderTheReceiversNames()
		{
			GameHarness.Boot();
			CNMultiPlayer.Callback = null;
			ConnectGame("Host");
			CNMultiPlayer.CreateRoom();
			Pump(null, () => CNMultiPlayer.State == ClientState.Joined);
			SecondClient second = new SecondClient("Guest", PlayerTypes.Reina);
			second.Client.OpJoinRoom(new EnterRoomParams { RoomName = CNMultiPlayer.RoomName });
			second.Pump(() => second.Client.State == ClientState.Joined);

			// CNLevel.SendScrollPointUpdateData (MPConstants, CNMultiPlayerOpCodes) → GameScene's scroll point handler (CNMultiPlayer).
			second.Send(CNMultiPlayerOpCodes.ScrollPoint, Table(MPConstants.MPCommand, true, MPConstants.ScrollPositionX, 12.5f, MPConstants.ScrollPositionY, -3f,
				MPConstants.ItemIdCounter, 7, MPConstants.ItemNo, 2));
			second.Pump(() => CNMultiPlayer.LastEventCode == CNMultiPlayerOpCodes.ScrollPoint);
			Assert.Equal(CNMultiPlayer.ScrollPointEventCompleted, CNMultiPlayer.LastEventCode);
			Assert.Equal(second.Client.LocalPlayer.ActorNumber, CNMultiPlayer.LastEventPlayerNo);
			Assert.True((bool)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointCompleted]);
			Assert.Equal(12.5f, (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointScrollPositionX]);
			Assert.Equal(-3f, (float)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointScrollPositionY]);
			Assert.Equal(7, (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointItemIdCounter]);
			Assert.Equal(2, (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ScrollPointIndex]);

			// An enemy's event (CNEnemySpriteBase.SendMultiPlayerData) and a barrel's (CNBarrelSprite) → GameScene's item handler.
			second.Send(CNEnemySpriteBase.MultiPlayerDataCode.MultiPlayerCode, Table(CNEnemySpriteBase.MultiPlayerDataCode.ItemId, 41,
				CNEnemySpriteBase.MultiPlayerDataCode.CreationType, CNEnemySpriteBase.MultiPlayerDataCode.Walk));
			second.Pump(() => CNMultiPlayer.LastEventCode == CNMultiPlayer.ItemEventMove);
			Assert.Equal(CNMultiPlayer.ItemEventMove, CNMultiPlayer.LastEventCode);
			Assert.Equal(41, (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ItemIdCounter]);
			Assert.Equal(CNEnemySpriteBase.MultiPlayerDataCode.Walk, (byte)CNMultiPlayer.LastEventData[CNMultiPlayer.ItemEventKey]);
			second.Send(MultiPlayerOperationTypes.ItemEventMessage, Table(MultiPlayerParameterKeys.ItemID, 42, MultiPlayerParameterKeys.EventCode, MultiPlayerMessageTypes.ItemAttack));
			second.Pump(() => (int)CNMultiPlayer.LastEventData[CNMultiPlayer.ItemIdCounter] == 42);
			Assert.Equal(CNMultiPlayer.ItemEventMove, CNMultiPlayer.LastEventCode);
			Assert.Equal(MultiPlayerMessageTypes.ItemAttack, (byte)CNMultiPlayer.LastEventData[CNMultiPlayer.ItemEventKey]);

			// The game's level data and its player actions as the second client reads them (sender: GameScene and
			// Common/CNPlayerSprite's MultiPlayerEvents; receiver: CN_GameCode/CNPlayerSprite's NetworkMessages and ByteKeys).
			CNMultiPlayer.SendData(true, Table(CNMultiPlayer.CurrentScore, 300, CNMultiPlayer.LifeCount, 2), CNMultiPlayer.ReadyForLevelData);
			CNMultiPlayer.SendData(false, Table(CNMultiPlayerData.MessageNo, (byte)1, CNMultiPlayerData.AttackType, (int)AttackType.Heavy, CNMultiPlayerData.AttackNo, 2),
				MultiPlayerEvents.AttackPlayer);
			CNMultiPlayer.SendData(false, Table(CNMultiPlayerData.MessageNo, (byte)2), MultiPlayerEvents.JumpPlayer);
			second.Pump(() => second.Events.Count >= 3);
			Hashtable ready = (Hashtable)second.Received(CNMultiPlayerData.InGameReadySignal).Parameters[245];
			Assert.Equal(300, (int)ready[CNMultiPlayerData.CurrentScore]);
			Assert.Equal(2, (int)ready[CNMultiPlayerData.CurrentLife]);
			Hashtable attack = (Hashtable)second.Received(NetworkMessages.MultiPlayerAttackPlayer).Parameters[245];
			Assert.Equal((byte)1, (byte)attack[ByteKeys.No]);
			Assert.Equal(AttackType.Heavy, (AttackType)(int)attack[ByteKeys.AttackType]);
			Assert.Equal(2, (int)attack[ByteKeys.NextAttack]);
			Assert.NotNull(second.Received(NetworkMessages.MultiPlayerJumpPlayer));
			Assert.Equal(NetworkMessages.MultiPlayerBlockPlayer, MultiPlayerEvents.BlockPlayer);
			Assert.Equal(NetworkMessages.MultiPlayerChargeAttack, MultiPlayerEvents.StartChargeAttackCharge);
			Assert.Equal(NetworkMessages.MultiPlayerStopChargeAttack, MultiPlayerEvents.ChargeAttackPlayer);
			Assert.Equal(NetworkMessages.MultiPlayerMovingAttackPlayer, MultiPlayerEvents.ThrowItem);
			Disconnect(second);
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
			SpinWait.SpinUntil(() => { lock (Share.Requests) return Share.Requests.Count > 0; }, 5000);
			// The dialog's thread keeps the connection serviced until the game comes back; end it as an ad's close does.
			for (int i = 0; i < 5; i++)
			{
				CNOnlineManager.UpdateMultiplayerFlag = false;
				Thread.Sleep(50);
			}

			ShareTextRequest request;
			lock (Share.Requests)
				request = Share.Requests[0];
			const string prefix = "http://www.game-invites.example/joingame/";
			Assert.StartsWith(prefix, request.Uri);
			string data = General.XORDecrypt(Encoding.ASCII.GetString(Convert.FromBase64String(request.Uri.Substring(prefix.Length))), General.PlatformCode);
			Assert.Equal(room + "$" + (int)GameType.Main + "$" + (int)Settings.CampaignType + "$0$1", data);

			// The room is private: a random join finds nothing; the friend joins it by the name in the link.
			SecondClient friend = new SecondClient("Friend", PlayerTypes.Daiki);
			short randomJoin = -1;
			friend.Client.OpResponseReceived += response => randomJoin = response.ReturnCode;
			friend.Client.OpJoinRandomRoom(new OpJoinRandomRoomParams());
			friend.Pump(() => randomJoin != -1);
			Assert.Equal(ErrorCode.NoRandomMatchFound, randomJoin);
			friend.Client.OpJoinRoom(new EnterRoomParams { RoomName = data.Split('$')[0] });
			friend.Pump(() => CNMultiPlayer.Players.Count == 2);
			Assert.Equal("Friend", CNMultiPlayer.Players[friend.Client.LocalPlayer.ActorNumber].NickName);
			Assert.True(CNMultiPlayer.IsHost);
			Disconnect(friend);
		}
	}
}
