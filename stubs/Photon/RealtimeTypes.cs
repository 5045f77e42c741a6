// Stand-in for the small Photon.Realtime types the game uses (settings, parameters, options, codes, states, Player, Room).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
	public enum ClientState
	{
		PeerCreated,
		ConnectingToNameServer,
		ConnectedToNameServer,
		Authenticating,
		ConnectingToMasterServer,
		ConnectedToMasterServer,
		Joining,
		Joined,
		Leaving,
		Disconnecting,
		Disconnected
	}

	public enum ReceiverGroup : byte
	{
		Others,
		All,
		MasterClient
	}

	public enum EventCaching : byte
	{
		DoNotCache
	}

	public class OperationCode
	{
		public const byte JoinRandomRoom = 225;
		public const byte JoinRoom = 226;
		public const byte CreateRoom = 227;
	}

	public class ErrorCode
	{
		public const short Ok = 0;
		public const short GameDoesNotExist = 32758;
		public const short NoRandomMatchFound = 32760;
		public const short GameClosed = 32764;
		public const short GameFull = 32765;
		public const short GameIdAlreadyExists = 32766;
	}

	public class LoadBalancingPeer : PhotonPeer
	{
	}

	public class AppSettings
	{
		public string AppIdRealtime;
		public string AppVersion;
		public bool UseNameServer = true;
		public ConnectionProtocol Protocol;
	}

	public class TypedLobby
	{
	}

	public class OpJoinRandomRoomParams
	{
		public TypedLobby TypedLobby;
		public byte ExpectedMaxPlayers;
		public Hashtable ExpectedCustomRoomProperties;
	}

	public class RoomOptions
	{
		public byte MaxPlayers;
		public bool IsVisible = true;
		public bool IsOpen = true;
		public Hashtable CustomRoomProperties;
		public string[] CustomRoomPropertiesForLobby;
	}

	public class EnterRoomParams
	{
		public string RoomName;
		public RoomOptions RoomOptions;
	}

	public class RaiseEventOptions
	{
		public ReceiverGroup Receivers;
		public EventCaching CachingOption;
	}

	public class Player
	{
		public int ActorNumber { get; internal set; }
		public bool IsLocal { get; private set; }
		public string NickName { get; set; }
		// Shared by every client's copy of this player.
		public Hashtable CustomProperties { get; private set; }

		internal Player(int actorNumber, string nickName, bool isLocal, Hashtable customProperties)
		{
			ActorNumber = actorNumber;
			NickName = nickName;
			IsLocal = isLocal;
			CustomProperties = customProperties;
		}
	}

	// One client's view of a room on the stand-in server: its own Player objects, the room's shared settings.
	public class Room
	{
		internal readonly GameServer.ServerRoom Shared;

		public Dictionary<int, Player> Players { get; private set; }
		public string Name { get { return Shared.Name; } }
		public byte MaxPlayers { get { return Shared.MaxPlayers; } }
		public Hashtable CustomProperties { get { return Shared.CustomProperties; } }
		// The lowest actor number in the room, as it passes on when the master client leaves.
		public int MasterClientId { get { return Players.Count == 0 ? 0 : Players.Keys.Min(); } }

		public bool IsOpen
		{
			get { return Shared.IsOpen; }
			set { lock (GameServer.Lock) Shared.IsOpen = value; }
		}

		internal Room(GameServer.ServerRoom shared, Dictionary<int, Player> players)
		{
			Shared = shared;
			Players = players;
		}
	}
}
