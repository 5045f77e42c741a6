// Stand-in for Photon.Realtime.LoadBalancingClient: a client of the in-process GameServer (no network); its answers, events and state changes are queued and delivered by Service().
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
	public class LoadBalancingClient
	{
		private readonly Queue<Action> MyInbox = new Queue<Action>();
		private bool MyConnected;
		private GameServer.ServerRoom MyServerRoom;
		private int MyActorNumber = -1;

		public event Action<EventData> EventReceived;
		public event Action<OperationResponse> OpResponseReceived;
		public event Action<ClientState, ClientState> StateChanged;

		public LoadBalancingPeer LoadBalancingPeer { get; private set; }
		public ClientState State { get; private set; }
		public AppSettings AppSettings { get; private set; }
		public Room CurrentRoom { get; private set; }
		public Player LocalPlayer { get; private set; }

		public string NickName
		{
			get { return LocalPlayer.NickName; }
			set { LocalPlayer.NickName = value; }
		}

		public LoadBalancingClient()
		{
			LoadBalancingPeer = new LoadBalancingPeer();
			State = ClientState.PeerCreated;
			LocalPlayer = new Player(-1, null, true, new Hashtable());
		}

		public bool ConnectUsingSettings(AppSettings appSettings)
		{
			lock (GameServer.Lock)
			{
				if (MyConnected)
					return false;
				MyConnected = true;
				AppSettings = appSettings;
				PostStates(ClientState.ConnectingToNameServer, ClientState.ConnectedToNameServer, ClientState.Authenticating, ClientState.ConnectingToMasterServer, ClientState.ConnectedToMasterServer);
				return true;
			}
		}

		public void Disconnect()
		{
			lock (GameServer.Lock)
			{
				if (!MyConnected)
					return;
				LeaveServerRoom();
				MyConnected = false;
				PostStates(ClientState.Disconnecting);
				Post(() => CurrentRoom = null);
				PostStates(ClientState.Disconnected);
			}
		}

		// Delivers what has arrived so far; what the callbacks cause arrives on the next call.
		public void Service()
		{
			int count;
			lock (GameServer.Lock)
				count = MyInbox.Count;
			for (int i = 0; i < count; i++)
			{
				Action next;
				lock (GameServer.Lock)
					next = MyInbox.Dequeue();
				next();
			}
		}

		public bool OpJoinRandomRoom(OpJoinRandomRoomParams opJoinRandomRoomParams)
		{
			return EnterRoom(() => GameServer.JoinRandomRoom(this, opJoinRandomRoomParams ?? new OpJoinRandomRoomParams()));
		}

		public bool OpJoinRoom(EnterRoomParams enterRoomParams)
		{
			return EnterRoom(() => GameServer.JoinRoom(this, enterRoomParams));
		}

		public bool OpCreateRoom(EnterRoomParams enterRoomParams)
		{
			return EnterRoom(() => GameServer.CreateRoom(this, enterRoomParams ?? new EnterRoomParams()));
		}

		public bool OpLeaveRoom(bool becomeInactive)
		{
			lock (GameServer.Lock)
			{
				if (MyServerRoom == null)
					return false;
				LeaveServerRoom();
				PostStates(ClientState.Leaving);
				Post(() => CurrentRoom = null);
				PostStates(ClientState.ConnectingToMasterServer, ClientState.ConnectedToMasterServer);
				return true;
			}
		}

		public bool OpRaiseEvent(byte eventCode, object customEventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
		{
			lock (GameServer.Lock)
			{
				if (MyServerRoom == null || CurrentRoom == null)
					return false;
				GameServer.RaiseEvent(this, MyServerRoom, MyActorNumber, eventCode, customEventContent, raiseEventOptions);
				return true;
			}
		}

		// Rooms are entered from the master server, as in Photon.
		private bool EnterRoom(Action request)
		{
			lock (GameServer.Lock)
			{
				if (!MyConnected || MyServerRoom != null || State != ClientState.ConnectedToMasterServer)
					return false;
				request();
				return true;
			}
		}

		private void LeaveServerRoom()
		{
			if (MyServerRoom == null)
				return;
			GameServer.Leave(this, MyServerRoom, MyActorNumber);
			MyServerRoom = null;
			MyActorNumber = -1;
		}

		// Called by the server, which holds the lock.
		private void Post(Action action)
		{
			MyInbox.Enqueue(action);
		}

		private void PostStates(params ClientState[] states)
		{
			foreach (ClientState state in states)
			{
				Post(() =>
				{
					ClientState oldState = State;
					State = state;
					if (StateChanged != null)
						StateChanged(oldState, state);
				});
			}
		}

		internal void PostResponse(byte operationCode, short returnCode)
		{
			Post(() =>
			{
				if (OpResponseReceived != null)
					OpResponseReceived(new OperationResponse { OperationCode = operationCode, ReturnCode = returnCode });
			});
		}

		internal void PostEntered(Room room, int actorNumber, byte operationCode)
		{
			MyServerRoom = room.Shared;
			MyActorNumber = actorNumber;
			PostStates(ClientState.Joining);
			Post(() =>
			{
				LocalPlayer.ActorNumber = actorNumber;
				room.Players.Add(actorNumber, LocalPlayer);
				CurrentRoom = room;
			});
			PostStates(ClientState.Joined);
			PostResponse(operationCode, ErrorCode.Ok);
		}

		internal void PostJoinOf(int actorNumber, Player player)
		{
			Player copy = new Player(actorNumber, player.NickName, false, player.CustomProperties);
			Post(() =>
			{
				if (CurrentRoom != null)
					CurrentRoom.Players[actorNumber] = copy;
			});
			PostEvent(GameServer.JoinEvent, actorNumber, null);
		}

		internal void PostEvent(byte code, int senderActorNumber, object content)
		{
			EventData eventData = new EventData { Code = code };
			eventData.Parameters[GameServer.ActorParameter] = senderActorNumber;
			if (content != null)
				eventData.Parameters[GameServer.DataParameter] = content;
			Post(() =>
			{
				if (code == GameServer.LeaveEvent && CurrentRoom != null)
					CurrentRoom.Players.Remove(senderActorNumber);
				if (EventReceived != null)
					EventReceived(eventData);
			});
		}
	}
}
