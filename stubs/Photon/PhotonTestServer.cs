// Test-side hooks of the Photon stand-ins (not part of PUN): a test's own calls act as the other clients.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;

/// <summary>
/// Everything here acts at once (callbacks run inside the call); the client's own requests are answered
/// a frame later by PhotonHandler.
/// </summary>
public static class PhotonTestServer
{
	public class RaisedEvent
	{
		public readonly byte Code;
		public readonly object Content;

		public RaisedEvent(byte code, object content)
		{
			Code = code;
			Content = content;
		}
	}

	internal static readonly List<RaisedEvent> raisedEvents = new List<RaisedEvent>();

	/// <summary>Every event the local client raised, in order (clear it when you like).</summary>
	public static List<RaisedEvent> RaisedEvents
	{
		get { return raisedEvents; }
	}

	/// <summary>Forgets all game-server and chat state without calling any callback (safe before or after Engine.Reset).</summary>
	public static void Reset()
	{
		PhotonHandler.Drop();
		PhotonNetwork.ResetState();
		raisedEvents.Clear();
		ChatClient.connectedClients.Clear();
	}

	/// <summary>A room other players made: open and visible, its properties listed in the lobby, the first player master.</summary>
	public static Room AddRoom(string name, int maxPlayers, Hashtable customProperties, params string[] playerNames)
	{
		string[] listed = customProperties == null ? new string[0] : customProperties.Keys.OfType<string>().ToArray();
		Room room = new Room(name, maxPlayers, true, true, customProperties, listed);
		foreach (string playerName in playerNames)
		{
			room.AddPlayer(new PhotonPlayer(0, playerName));
		}
		PhotonNetwork.rooms.Add(room);
		return room;
	}

	/// <summary>Another player joins the local client's room: OnPhotonPlayerConnected on every PunBehaviour.</summary>
	public static PhotonPlayer AddRemotePlayer(string nickName, Hashtable customProperties = null)
	{
		Room room = RequireRoom();
		PhotonPlayer newPlayer = room.AddPlayer(new PhotonPlayer(0, nickName));
		newPlayer.SetCustomProperties(customProperties);
		PhotonNetwork.Send(b => b.OnPhotonPlayerConnected(newPlayer));
		return newPlayer;
	}

	/// <summary>That player leaves the local client's room (the lowest ID left becomes master): OnPhotonPlayerDisconnected on every PunBehaviour.</summary>
	public static void RemoveRemotePlayer(PhotonPlayer otherPlayer)
	{
		RequireRoom().RemovePlayer(otherPlayer);
		PhotonNetwork.Send(b => b.OnPhotonPlayerDisconnected(otherPlayer));
	}

	/// <summary>An event another player of the room raised: PhotonNetwork.OnEventCall(eventCode, content, senderId).</summary>
	public static void DeliverEvent(int senderId, byte eventCode, object content)
	{
		if (PhotonNetwork.OnEventCall != null)
		{
			PhotonNetwork.OnEventCall(eventCode, content, senderId);
		}
	}

	/// <summary>
	/// The connection breaks: while connecting, OnFailedToConnectToPhoton(cause); once connected (the room is
	/// left), OnConnectionFail(cause). Either way the client ends disconnected.
	/// </summary>
	public static void FailConnection(DisconnectCause cause)
	{
		bool wasConnecting = PhotonNetwork.state == PhotonNetwork.ClientState.Connecting;
		bool wasConnected = PhotonNetwork.connected;
		PhotonNetwork.ClearPending();
		PhotonNetwork.DropLocalFromRoom();
		PhotonNetwork.state = PhotonNetwork.ClientState.Disconnected;
		if (wasConnecting)
		{
			PhotonNetwork.Send(b => b.OnFailedToConnectToPhoton(cause));
		}
		else if (wasConnected)
		{
			PhotonNetwork.Send(b => b.OnConnectionFail(cause));
		}
	}

	/// <summary>A chat message another user published: every client subscribed to the channel gets it on its next Service().</summary>
	public static void DeliverChatMessage(string channelName, string senderUserId, object message)
	{
		ChatClient.Publish(channelName, senderUserId, message);
	}

	static Room RequireRoom()
	{
		if (PhotonNetwork.room == null)
		{
			throw new InvalidOperationException("The local client is in no room.");
		}
		return PhotonNetwork.room;
	}
}
