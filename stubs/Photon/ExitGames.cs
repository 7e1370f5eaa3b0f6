// Stand-in for the Photon client library types (ExitGames.Client.Photon) the scripts use.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a Dictionary whose indexer answers null for a missing key.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}
	}

	public enum ConnectionProtocol
	{
		Udp = 0
	}

	public enum DebugLevel : byte
	{
		ERROR = 1
	}
}
