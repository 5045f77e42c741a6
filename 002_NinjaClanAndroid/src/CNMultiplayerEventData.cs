/*
 * Pairs an event number with its own copy of a Photon Hashtable's entries, so later changes to the
 * passed table don't reach it; Dispose empties the copy.
 */
using ExitGames.Client.Photon;
using Microsoft.Xna.Framework;

namespace SyteVik
{
	public class CNMultiplayerEventData : System.IDisposable
	{
		public byte No { get; set; }
		public Hashtable Data { get; set; }

		public CNMultiplayerEventData(byte no, Hashtable data)
		{
			No = no;
			Data = new Hashtable();
			foreach(System.Collections.DictionaryEntry entry in data)
				Data.Add(entry.Key, entry.Value);
		}

		public void Dispose()
		{
			Data.Clear();
		}
	}
}
