// Stand-in for PUN (Photon Unity Networking): one local client against a game server held in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public enum DisconnectCause
{
	Exception,
	DisconnectByServerTimeout
}

public class TypedLobby
{
}

public class RaiseEventOptions
{
}

public class ServerSettings
{
	public string ChatAppID = string.Empty;
}

public class RoomOptions
{
	public byte MaxPlayers;
	public int PlayerTtl;
	public bool IsVisible = true;
	public bool IsOpen = true;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public string UserId { get; internal set; }
	public Hashtable CustomProperties { get; private set; }

	internal PhotonPlayer(int id, string nickName)
	{
		ID = id;
		NickName = nickName;
		CustomProperties = new Hashtable();
	}

	public bool IsMasterClient
	{
		get { return PhotonNetwork.room != null && PhotonNetwork.room.MasterClientId == ID; }
	}

	/// <summary>Merges the given properties into CustomProperties (a null value removes the key).</summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		// expectedValues and webForward are ignored here, so every call merges at once. PUN sends
		// expectedValues to the server, which applies the change only if those values still match.
		PhotonNetwork.Merge(CustomProperties, propertiesToSet);
	}
}

public class Room
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int nextActorNumber = 1;

	public string Name { get; private set; }
	public int MaxPlayers { get; set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	public Hashtable CustomProperties { get; private set; }
	public string[] PropertiesListedInLobby { get; set; }
	public int MasterClientId { get; internal set; }

	public int PlayerCount
	{
		get { return players.Count; }
	}

	internal Room(string name, int maxPlayers, bool isOpen, bool isVisible, Hashtable customProperties, string[] propertiesListedInLobby)
	{
		Name = name;
		MaxPlayers = maxPlayers;
		IsOpen = isOpen;
		IsVisible = isVisible;
		CustomProperties = new Hashtable();
		PhotonNetwork.Merge(CustomProperties, customProperties);
		PropertiesListedInLobby = propertiesListedInLobby ?? new string[0];
	}

	/// <summary>Merges the given properties into CustomProperties (a null value removes the key).</summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		// As for players, expectedValues and webForward are ignored here.
		PhotonNetwork.Merge(CustomProperties, propertiesToSet);
	}

	internal PhotonPlayer AddPlayer(PhotonPlayer player)
	{
		player.ID = nextActorNumber++;
		players.Add(player);
		if (players.Count == 1)
		{
			MasterClientId = player.ID;
		}
		return player;
	}

	internal void RemovePlayer(PhotonPlayer player)
	{
		players.Remove(player);
		if (players.Count > 0 && MasterClientId == player.ID)
		{
			MasterClientId = players.Min(p => p.ID);
		}
	}
}

/// <summary>
/// Requests (connect, join, create, leave) are answered by the server one frame later: PhotonHandler's
/// Update runs them and calls the PunBehaviour callbacks, as PUN does from its own PhotonMono object.
/// </summary>
public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	/// <summary>Called for each event another player of the room raised (see PhotonTestServer.DeliverEvent).</summary>
	public static EventCallback OnEventCall;

	public static ServerSettings PhotonServerSettings = new ServerSettings();

	public static bool autoJoinLobby { get; set; }
	public static bool automaticallySyncScene { get; set; }
	public static bool CrcCheckEnabled { get; set; }

	internal enum ClientState { Disconnected, Connecting, OnMaster, Joining, Joined, Leaving, BackToMaster }

	internal static ClientState state;
	internal static PhotonPlayer localPlayer;
	internal static Room currentRoom;
	internal static readonly List<Room> rooms = new List<Room>();
	static readonly List<Action> pending = new List<Action>();
	static int generation;

	static PhotonNetwork()
	{
		ResetState();
	}

	internal static void ResetState()
	{
		autoJoinLobby = true;
		automaticallySyncScene = false;
		CrcCheckEnabled = false;
		OnEventCall = null;
		PhotonServerSettings = new ServerSettings();
		state = ClientState.Disconnected;
		localPlayer = new PhotonPlayer(-1, string.Empty);
		currentRoom = null;
		rooms.Clear();
		ClearPending();
	}

	public static bool connected
	{
		get { return state != ClientState.Disconnected && state != ClientState.Connecting; }
	}

	public static bool connectedAndReady
	{
		get { return state == ClientState.OnMaster || state == ClientState.Joined; }
	}

	public static bool inRoom
	{
		get { return state == ClientState.Joined; }
	}

	public static Room room
	{
		get { return currentRoom; }
	}

	public static PhotonPlayer player
	{
		get { return localPlayer; }
	}

	public static string playerName
	{
		get { return localPlayer.NickName; }
		set { localPlayer.NickName = value; }
	}

	public static bool isMasterClient
	{
		get { return localPlayer.IsMasterClient; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return currentRoom == null ? new[] { localPlayer } : currentRoom.players.OrderBy(p => p.ID).ToArray(); }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return playerList.Where(p => p != localPlayer).ToArray(); }
	}

	/// <summary>
	/// gameVersion and the server settings are ignored: no network is used, and the master server
	/// is reached on the next PhotonHandler Update. PUN instead connects to the Photon servers and
	/// can fail to connect.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != ClientState.Disconnected)
		{
			Debug.LogWarning("Already connected.");
			return false;
		}
		state = ClientState.Connecting;
		if (string.IsNullOrEmpty(localPlayer.UserId))
		{
			localPlayer.UserId = Guid.NewGuid().ToString();
		}
		Schedule(ReachMaster);
		return true;
	}

	static void ReachMaster()
	{
		state = ClientState.OnMaster;
		if (autoJoinLobby)
		{
			Send(b => b.OnJoinedLobby());
		}
		else
		{
			Send(b => b.OnConnectedToMaster());
		}
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (state != ClientState.OnMaster)
		{
			Debug.LogError("Not ready to join a room.");
			return false;
		}
		state = ClientState.Joining;
		Schedule(delegate
		{
			Room found = rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible
				&& (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers)
				&& (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
				&& MatchesLobbyProperties(r, expectedCustomRoomProperties));
			if (found == null)
			{
				state = ClientState.OnMaster;
				Send(b => b.OnPhotonRandomJoinFailed());
			}
			else
			{
				Enter(found, false);
			}
		});
		return true;
	}

	static bool MatchesLobbyProperties(Room r, Hashtable expected)
	{
		if (expected == null)
		{
			return true;
		}
		foreach (KeyValuePair<object, object> entry in expected)
		{
			if (!r.PropertiesListedInLobby.Contains(entry.Key as string) || !Equals(r.CustomProperties[entry.Key], entry.Value))
			{
				return false;
			}
		}
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (state != ClientState.OnMaster)
		{
			Debug.LogError("Not ready to join a room.");
			return false;
		}
		state = ClientState.Joining;
		Schedule(delegate
		{
			Room found = rooms.FirstOrDefault(r => r.Name == roomName);
			if (found == null || !found.IsOpen || (found.MaxPlayers > 0 && found.PlayerCount >= found.MaxPlayers))
			{
				state = ClientState.OnMaster;
				// PUN passes an error code and message here; this stub passes null.
				Send(b => b.OnPhotonJoinRoomFailed(null));
			}
			else
			{
				Enter(found, false);
			}
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (state != ClientState.OnMaster)
		{
			Debug.LogError("Not ready to create a room.");
			return false;
		}
		state = ClientState.Joining;
		RoomOptions options = roomOptions ?? new RoomOptions();
		Schedule(delegate
		{
			string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
			if (rooms.Any(r => r.Name == name))
			{
				state = ClientState.OnMaster;
				// This is null again where PUN passes the error code and message.
				Send(b => b.OnPhotonCreateRoomFailed(null));
				return;
			}
			// PlayerTtl is not used, and LeaveRoom ignores becomeInactive, so a player who leaves
			// is removed at once rather than kept as inactive.
			Room created = new Room(name, options.MaxPlayers, options.IsOpen, options.IsVisible, options.CustomRoomProperties, options.CustomRoomPropertiesForLobby);
			rooms.Add(created);
			Enter(created, true);
		});
		return true;
	}

	static void Enter(Room r, bool created)
	{
		r.AddPlayer(localPlayer);
		currentRoom = r;
		state = ClientState.Joined;
		if (created)
		{
			Send(b => b.OnCreatedRoom());
		}
		Send(b => b.OnJoinedRoom());
	}

	/// <summary>Leaves the room; OnLeftRoom follows, then (back on the master server) OnJoinedLobby / OnConnectedToMaster.</summary>
	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (state != ClientState.Joined)
		{
			Debug.LogWarning("Not in a room to leave.");
			return false;
		}
		state = ClientState.Leaving;
		Schedule(delegate
		{
			DropLocalFromRoom();
			state = ClientState.BackToMaster;
			Send(b => b.OnLeftRoom());
			Schedule(ReachMaster);
		});
		return true;
	}

	internal static void DropLocalFromRoom()
	{
		if (currentRoom != null)
		{
			currentRoom.RemovePlayer(localPlayer);
			if (currentRoom.PlayerCount == 0)
			{
				rooms.Remove(currentRoom);
			}
		}
		currentRoom = null;
		localPlayer.ID = -1;
	}

	/// <summary>Sends the event to the room's other players: the stand-in keeps it (PhotonTestServer.RaisedEvents).</summary>
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom)
		{
			Debug.LogWarning("Not in a room: event not sent.");
			return false;
		}
		// sendReliable and options are ignored. Array content is cloned, so later writes to the
		// caller's array slots do not alter the recorded event.
		object sent = eventContent is Array ? ((Array)eventContent).Clone() : eventContent;
		PhotonTestServer.raisedEvents.Add(new PhotonTestServer.RaisedEvent(eventCode, sent));
		return true;
	}

	internal static void Merge(Hashtable target, Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		foreach (KeyValuePair<object, object> entry in propertiesToSet.ToList())
		{
			if (!(entry.Key is string))
			{
				continue;
			}
			if (entry.Value == null)
			{
				target.Remove(entry.Key);
			}
			else
			{
				target[entry.Key] = entry.Value;
			}
		}
	}

	/// <summary>Calls a callback on every active PunBehaviour.</summary>
	internal static void Send(Action<Photon.PunBehaviour> callback)
	{
		foreach (Photon.PunBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
		{
			callback(behaviour);
		}
	}

	internal static void Schedule(Action operation)
	{
		PhotonHandler.Ensure();
		pending.Add(operation);
	}

	internal static void ClearPending()
	{
		pending.Clear();
		generation++;
	}

	/// <summary>Runs the answers due this frame (those asked for before it); answers asked for meanwhile wait a frame.</summary>
	internal static void RunPending()
	{
		Action[] due = pending.ToArray();
		pending.Clear();
		int current = generation;
		foreach (Action operation in due)
		{
			if (generation != current)
			{
				return;
			}
			operation();
		}
	}
}

/// <summary>PUN's PhotonMono object: its Update dispatches the server's answers.</summary>
public class PhotonHandler : MonoBehaviour
{
	static PhotonHandler current;

	/// <summary>The stand-in has no background send thread; nothing to stop.</summary>
	public static void StopFallbackSendAckThread()
	{
	}

	internal static void Ensure()
	{
		if (current == null)
		{
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			current = go.AddComponent<PhotonHandler>();
		}
	}

	internal static void Drop()
	{
		if (current != null)
		{
			Destroy(current.gameObject);
		}
		current = null;
	}

	void Update()
	{
		if (current == this)
		{
			PhotonNetwork.RunPending();
		}
	}
}
