// Stand-in for the Photon game server: an in-process, static keeper of rooms and players that creates, joins and joins at random, and passes events between the clients in a room.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
	internal static class GameServer
	{
		internal const byte JoinEvent = 255, LeaveEvent = 254;
		internal const byte ActorParameter = 254, DataParameter = 245;

		internal static readonly object Lock = new object();
		private static readonly Dictionary<string, ServerRoom> MyRooms = new Dictionary<string, ServerRoom>();

		internal class ServerRoom
		{
			public string Name;
			public byte MaxPlayers;
			public bool IsOpen, IsVisible;
			public Hashtable CustomProperties;
			public int LastActorNumber;
			public readonly SortedDictionary<int, LoadBalancingClient> Members = new SortedDictionary<int, LoadBalancingClient>();

			public bool IsFull { get { return MaxPlayers > 0 && Members.Count >= MaxPlayers; } }
		}

		// All callers hold Lock.
		internal static void CreateRoom(LoadBalancingClient client, EnterRoomParams param)
		{
			string name = param.RoomName ?? Guid.NewGuid().ToString();
			if (MyRooms.ContainsKey(name))
			{
				client.PostResponse(OperationCode.CreateRoom, ErrorCode.GameIdAlreadyExists);
				return;
			}
			RoomOptions options = param.RoomOptions ?? new RoomOptions();
			ServerRoom room = new ServerRoom { Name = name, MaxPlayers = options.MaxPlayers, IsOpen = options.IsOpen, IsVisible = options.IsVisible, CustomProperties = new Hashtable() };
			if (options.CustomRoomProperties != null)
			{
				foreach (System.Collections.DictionaryEntry entry in options.CustomRoomProperties)
					room.CustomProperties[entry.Key] = entry.Value;
			}
			MyRooms.Add(name, room);
			Enter(client, room, OperationCode.CreateRoom);
		}

		internal static void JoinRoom(LoadBalancingClient client, EnterRoomParams param)
		{
			ServerRoom room;
			if (param.RoomName == null || !MyRooms.TryGetValue(param.RoomName, out room))
				client.PostResponse(OperationCode.JoinRoom, ErrorCode.GameDoesNotExist);
			else if (!room.IsOpen)
				client.PostResponse(OperationCode.JoinRoom, ErrorCode.GameClosed);
			else if (room.IsFull)
				client.PostResponse(OperationCode.JoinRoom, ErrorCode.GameFull);
			else
				Enter(client, room, OperationCode.JoinRoom);
		}

		internal static void JoinRandomRoom(LoadBalancingClient client, OpJoinRandomRoomParams param)
		{
			ServerRoom room = MyRooms.Values.FirstOrDefault(r => r.IsOpen && r.IsVisible && !r.IsFull
				&& (param.ExpectedMaxPlayers == 0 || param.ExpectedMaxPlayers == r.MaxPlayers)
				&& Matches(r.CustomProperties, param.ExpectedCustomRoomProperties));
			if (room == null)
				client.PostResponse(OperationCode.JoinRandomRoom, ErrorCode.NoRandomMatchFound);
			else
				Enter(client, room, OperationCode.JoinRandomRoom);
		}

		private static bool Matches(Hashtable properties, Hashtable expected)
		{
			if (expected == null)
				return true;
			foreach (System.Collections.DictionaryEntry entry in expected)
			{
				if (!properties.ContainsKey(entry.Key) || !Equals(properties[entry.Key], entry.Value))
					return false;
			}
			return true;
		}

		private static void Enter(LoadBalancingClient client, ServerRoom room, byte operationCode)
		{
			int actor = ++room.LastActorNumber;
			Dictionary<int, Player> players = new Dictionary<int, Player>();
			foreach (KeyValuePair<int, LoadBalancingClient> member in room.Members)
			{
				players.Add(member.Key, new Player(member.Key, member.Value.LocalPlayer.NickName, false, member.Value.LocalPlayer.CustomProperties));
				member.Value.PostJoinOf(actor, client.LocalPlayer);
			}
			room.Members.Add(actor, client);
			client.PostEntered(new Room(room, players), actor, operationCode);
		}

		internal static void Leave(LoadBalancingClient client, ServerRoom room, int actor)
		{
			room.Members.Remove(actor);
			if (room.Members.Count == 0)
				MyRooms.Remove(room.Name);
			foreach (LoadBalancingClient member in room.Members.Values)
				member.PostEvent(LeaveEvent, actor, null);
		}

		internal static void RaiseEvent(LoadBalancingClient sender, ServerRoom room, int actor, byte code, object content, RaiseEventOptions options)
		{
			ReceiverGroup receivers = options == null ? ReceiverGroup.Others : options.Receivers;
			foreach (KeyValuePair<int, LoadBalancingClient> member in room.Members)
			{
				if ((receivers == ReceiverGroup.Others && member.Key == actor) || (receivers == ReceiverGroup.MasterClient && member.Key != room.Members.Keys.First()))
					continue;
				member.Value.PostEvent(code, actor, Copy(content));
			}
		}

		// Each receiver gets its own copy, as if the content had been sent over the wire.
		private static object Copy(object content)
		{
			Hashtable table = content as Hashtable;
			if (table != null)
			{
				Hashtable copy = new Hashtable();
				foreach (System.Collections.DictionaryEntry entry in table)
					copy.Add(entry.Key, Copy(entry.Value));
				return copy;
			}
			Array array = content as Array;
			return array != null ? array.Clone() : content;
		}
	}
}
