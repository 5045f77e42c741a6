// Stand-in for the Photon client library's ExitGames.Client.Photon types the game uses (Hashtable, EventData, OperationResponse, SendOptions, ConnectionProtocol, PhotonPeer).
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	// The multiplayer payload: a dictionary whose missing keys read as null and which enumerates as DictionaryEntry.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set
			{
				base[key] = value;
			}
		}

		public new IEnumerator<DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)this)
				yield return new DictionaryEntry(pair.Key, pair.Value);
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
	}

	public struct SendOptions
	{
		public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
		public static readonly SendOptions SendUnreliable = new SendOptions { Reliability = false };

		public bool Reliability;
	}

	public enum ConnectionProtocol : byte
	{
		Udp,
		Tcp
	}

	// Nothing travels over a network: operations reach the in-process server when they are called.
	public class PhotonPeer
	{
		public bool SendOutgoingCommands()
		{
			return false;
		}
	}
}
