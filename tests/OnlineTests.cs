/*
 * Runs the online jobs end to end: the tests act as the other clients through the test Photon
 * server and its chat, then check popups, seats, chat lines and stored prefs. A static helper
 * class reaches a room through the home popups, sets up a mastered game with ready remote players,
 * wins it, and reads chat lines, popup state and hand codes. A chat listener class acts as a
 * second world-chat user and keeps every message it receives.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 19–26: online play through the Photon stand-ins, the test acting as the other clients.</summary>
public class OnlineTests
{
	[Fact]
	public void RandomRoomFillsSeatsThenMasterDeals ()
	{
		GameScene.Start ();
		// With three seats, the waiting text shows and this client creates the room as master.
		Online.Play (3);
		Assert.Equal ("Waiting for other player...", WaitingPopup.Instance.messageText.text);
		Assert.True (PhotonNetwork.isMasterClient);

		PhotonPlayer bob = PhotonTestServer.AddRemotePlayer ("Bob");
		// One filled remote seat of two does not start the game; Carl fills the last one and sets
		// serverReady.
		Assert.False (GameManager.Instance.serverReady);
		Assert.Equal ("Bob", GameManager.Instance.leftplayerName.text);
		PhotonPlayer carl = PhotonTestServer.AddRemotePlayer ("Carl");
		Assert.True (GameManager.Instance.serverReady);
		GameScene.Run (2f);

		var raised = PhotonTestServer.RaisedEvents;
		Assert.Equal (108, ((int[])raised.Single (e => e.Code == 10).Content).Length);
		// Event 10 carries 108 codes, 11 is raised once per dealt card (3 players × 7 = 21) and 12
		// once.
		Assert.Equal (21, raised.Count (e => e.Code == 11));
		Assert.Single (raised, e => e.Code == 12);
		Assert.All (GameManager.Instance.GetAllPlayers (), p => Assert.Equal (7, p.GetCards ().Count));

		// Only after both remotes report ready does the game start, on this client's turn.
		Online.Ready (bob, carl);
		Assert.True (GameManager.Instance.gameReady);
		Assert.Same (Online.Me, GameManager.Instance.GetPlayer (GameManager.Instance.currentPlayer));
		Assert.False (Online.Shown (WaitingPopup.Instance));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void WaitingTooLongOffersRefreshThenRepick ()
	{
		GameScene.Start ();
		// With a one-second wait, refresh is up by 1.2 s; Refresh hides it and restarts the wait,
		// so it returns within another second.
		WaitingPopup.Instance.waitTime = 1f;
		Online.Play (2);
		GameScene.Run (1.2f);
		Assert.True (RefreshPopup.Instance.IsShowing ());

		RefreshPopup.Instance.Refresh ();
		GameScene.Run (0.6f);
		Assert.False (RefreshPopup.Instance.IsShowing ());
		GameScene.Run (1f);
		Assert.True (RefreshPopup.Instance.IsShowing ());

		// Repick leaves the room and goes back to choosing the player count.
		RefreshPopup.Instance.Repick ();
		GameScene.Run (0.5f);
		Assert.False (PhotonNetwork.inRoom);
		Assert.True (Online.Shown (SelectPlayerPopup.Instance));
		Assert.False (Online.Shown (WaitingPopup.Instance));
		Assert.False (GameManager.Instance.IsPlaying ());
	}

	[Fact]
	public void PrivateRoomShowsItsCodeAndSharesItToWorldChat ()
	{
		GameScene.Start ();
		ChatPeer peer = new ChatPeer ("Friend");
		Online.Play (2, friendRoom: true);

		Room room = PhotonNetwork.room;
		// A private room gets a six-digit, invisible name, which is shown as its code.
		Assert.Matches ("^[0-9]{6}$", room.Name);
		Assert.False (room.IsVisible);
		Assert.True (Online.Shown (InfoPrivateRoomPopup.Instance));
		Assert.Equal (room.Name, InfoPrivateRoomPopup.Instance.codeText.text);

		InfoPrivateRoomPopup.Instance.Share ();
		// The peer only receives once its Service runs.
		peer.Client.Service ();
		string shared = Assert.Single (peer.Got);
		Assert.StartsWith ("UnoWithFriends-T:", shared);
		// The message starts with the world channel name and a T: time part, and ends with N: this
		// player's name and C: the room code.
		Assert.EndsWith ("-N:" + PhotonNetwork.playerName + "-C:" + room.Name, shared);

		// The friend joining fills the room and closes the code popup.
		PhotonTestServer.AddRemotePlayer ("Friend");
		GameScene.Run (0.5f);
		Assert.True (GameManager.Instance.serverReady);
		Assert.False (Online.Shown (InfoPrivateRoomPopup.Instance));
	}

	[Fact]
	public void RoomChatShowsOwnRightAlignedOthersNamedAndUnreadWhileClosed ()
	{
		GameScene.Start ();
		Online.Play (2);
		PhotonTestServer.AddRemotePlayer ("Bob");
		GameManager.Instance.OpenChat ();
		GameScene.Run (1f);

		Online.Type (OnlineController.Instance.InputFieldChat, "hello");
		// Own lines are unnamed and right-aligned, and sending clears the input.
		Text own = Online.Lines (OnlineController.Instance.StateText).Single ();
		Assert.Equal ("hello", own.text);
		Assert.Equal (TextAnchor.UpperRight, own.alignment);
		Assert.Equal ("", OnlineController.Instance.InputFieldChat.text);

		// With the chat closed, Bob's message is named in yellow and counted as one unread, and
		// the counter's parent shows.
		GameManager.Instance.CloseChat ();
		GameScene.Run (1f);
		PhotonTestServer.DeliverChatMessage (PhotonNetwork.room.Name, "Bob", "hi there");
		GameScene.Run (0.1f);
		Assert.Equal ("<color=yellow>Bob</color>: hi there", Online.Lines (OnlineController.Instance.StateText).Last ().text);
		Assert.Equal ("1", GameManager.Instance.unreadMessagesText.text);
		Assert.True (GameManager.Instance.unreadMessagesText.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void WorldChatShowsAnnouncementsAndSkipsOwn ()
	{
		GameScene.Start ();
		OnlineController.Instance.OpenChat ();
		GameScene.Run (1f);

		// An announcement with C: reads as a created room with that code; ShareToWorld's own
		// message is skipped and typed own text shows right-aligned, so two lines remain.
		PhotonTestServer.DeliverChatMessage ("UnoWithFriends", "Guest-7F3A", "UnoWithFriends-T:12:00-N:Guest-7F3A-C:123456");
		OnlineController.Instance.ShareToWorld ("654321");
		Online.Type (OnlineController.Instance.worldInputFieldChat, "anyone?");

		Text[] lines = Online.Lines (OnlineController.Instance.worldStateText);
		Assert.Equal (2, lines.Length);
		Assert.Equal ("12:00UTC: Guest-7F3A just created a room with code: 123456.", lines [0].text);
		Assert.Equal ("anyone?", lines [1].text);
		Assert.Equal (TextAnchor.UpperRight, lines [1].alignment);
	}

	[Fact]
	public void SomeoneLeavingMidGamePaysConsolationOnOk ()
	{
		// From 10 coins, Bob leaving mid-game offers 2 coins, paid only on OK: the total becomes
		// 12, and the client leaves the room for home.
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 10)));
		Online.Play (2);
		PhotonPlayer bob = PhotonTestServer.AddRemotePlayer ("Bob");
		GameScene.Run (2f);

		PhotonTestServer.RemoveRemotePlayer (bob);
		Assert.True (Online.Shown (MessagePopup.Instance));
		Assert.Equal ("Players left!!", MessagePopup.Instance.titleText.text);
		Assert.Contains ("<color=yellow>2</color> coins", MessagePopup.Instance.messageText.text);

		MessagePopup.Instance.OK ();
		GameScene.Run (1f);
		Assert.Equal (12, PlayerPrefs.GetInt (GameManager.COIN));
		Assert.False (PhotonNetwork.inRoom);
		Assert.False (GameManager.Instance.IsPlaying ());
		Assert.True (HomeManager.Instance.title.activeSelf);
	}

	[Fact]
	public void OnlineWinPaysCoinsCountsTheWinAndSetsStars ()
	{
		// One two-player online win turns 995 coins and 9 wins into 1000 coins, 10 wins, 2 stars
		// and achievement 2.
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 995), (GameManager.GAMEWON, 9)));
		Online.MasterGame (2);
		Online.WinAndContinue ();

		Assert.Equal (1000, PlayerPrefs.GetInt (GameManager.COIN));
		Assert.Equal (2, PlayerPrefs.GetInt (GameManager.GAMESTAR));
		Assert.Equal (10, PlayerPrefs.GetInt (GameManager.GAMEWON));
		Assert.Equal (2, PlayerPrefs.GetInt (GameManager.GAMEACHIE));
		Assert.True (HomeManager.Instance.title.activeSelf);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void AutoNameGivesRandomNameAndJoinsOnlyFakeRooms ()
	{
		// AutoName gives a random non-Guest name with an avatar index and magenta colour; of two
		// open two-seat rooms, Play joins only the one with the fake property.
		GameScene.Start (GameScene.Prefs (("AutoName", 1)));
		PhotonTestServer.AddRoom ("plain", 2, null, "Carl");
		PhotonTestServer.AddRoom ("fake", 2, new Hashtable { { "fake", 1 } }, "Alice");

		Assert.DoesNotContain ("Guest-", PhotonNetwork.playerName);
		Assert.False (string.IsNullOrEmpty (PhotonNetwork.playerName));
		Assert.True (PhotonNetwork.player.CustomProperties.ContainsKey ("AvatarIndex"));
		Assert.Equal (Color.magenta, HomeManager.Instance.playernameText.color);

		Online.Play (2);
		Assert.Equal ("fake", PhotonNetwork.room.Name);
	}
}

/// <summary>Shared steps of the online tests.</summary>
static class Online
{
	public static Player Me
	{
		get { return GameManager.Instance.GetLocalPlayer (); }
	}

	/// <summary>Home → SelectPlayerPopup (random, or a private room) with that many players → Play; the room is joined.</summary>
	public static void Play (int players, bool friendRoom = false, bool run = true)
	{
		if (friendRoom)
		{
			// A private room goes through Create, which leads on to the player-count popup used
			// below.
			HomeManager.Instance.ShowPrivateRoomPopup ();
			PrivateRoomPopup.Instance.Create ();
		}
		else
		{
			HomeManager.Instance.ShowSelectPlayerPopup ();
		}
		SelectPlayerPopup popup = SelectPlayerPopup.Instance;
		(players == 2 ? popup.twoPlayerToggle : players == 3 ? popup.threePlayerToggle : popup.fourPlayerToggle).isOn = true;
		popup.Play ();
		// With run false the scene is not advanced, so the caller can change the server before the
		// next frames.
		if (run)
		{
			GameScene.Run (0.2f);
		}
	}

	/// <summary>This client creates the room and deals; the others join and are ready: the local player's turn.</summary>
	public static PhotonPlayer[] MasterGame (int players, bool friendRoom = false)
	{
		Play (players, friendRoom);
		// Remote players are named R1 upward, one for each seat beyond this client's; the 2 s run
		// lets the master deal before they report ready.
		PhotonPlayer[] others = Enumerable.Range (1, players - 1).Select (i => PhotonTestServer.AddRemotePlayer ("R" + i)).ToArray ();
		GameScene.Run (2f);
		Ready (others);
		return others;
	}

	/// <summary>The remote players say their table is ready; the deal settles.</summary>
	public static void Ready (params PhotonPlayer[] players)
	{
		foreach (PhotonPlayer p in players)
		{
			// Readiness is the gameReady property set to 1 on each remote player.
			p.SetCustomProperties (new Hashtable { { "gameReady", 1 } });
		}
		GameScene.Run (2.5f);
	}

	/// <summary>The local player, on its turn, keeps one card and plays it; the ranking shows; Continue.</summary>
	public static void WinAndContinue ()
	{
		List<UnoCard> hand = Me.GetCards ();
		// Cuts the list from GetCards down to its first card and sets the current colour to that
		// card's, so the play matches the table.
		hand.RemoveRange (1, hand.Count - 1);
		GameManager.Instance.currentColor = hand [0].cardColor;
		hand [0].OnClick ();
		// 2.5 s lets the game end and the ranking show before Continue.
		GameScene.Run (2.5f);
		Assert.True (GameOverManager.Instance.IsShowing ());
		GameOverManager.Instance.Continue ();
		GameScene.Run (1f);
	}

	/// <summary>Writes the text and ends the edit, as the host's "type"; the chat answers on the next frames.</summary>
	public static void Type (InputField field, string text)
	{
		field.text = text;
		// Setting text does not end the edit, so onEndEdit is invoked by hand.
		field.onEndEdit.Invoke (text);
		GameScene.Run (0.1f);
	}

	public static Text[] Lines (Text chat)
	{
		// Each child of the chat text is one line, read in sibling order.
		return Enumerable.Range (0, chat.transform.childCount).Select (i => chat.transform.GetChild (i).GetComponent<Text> ()).ToArray ();
	}

	public static bool Shown (MonoBehaviour popup)
	{
		// A popup counts as shown when its first child is active, not its own object.
		return popup.transform.GetChild (0).gameObject.activeSelf;
	}

	public static int[] Codes (Player player)
	{
		return player.GetCards ().Select (c => c.cardCode).ToArray ();
	}
}

/// <summary>Another chat user subscribed to world chat: keeps what reaches it.</summary>
class ChatPeer : IChatClientListener
{
	public readonly ChatClient Client;
	public readonly List<string> Got = new List<string> ();

	public ChatPeer (string userId)
	{
		Client = new ChatClient (this);
		Client.Connect ("", "1.0", new AuthenticationValues (userId));
		// Each Service call processes the pending work: once after connecting, once after
		// subscribing to the world channel.
		Client.Service ();
		Client.Subscribe (new[] { "UnoWithFriends" });
		Client.Service ();
	}

	public void OnGetMessages (string channelName, string[] senders, object[] messages)
	{
		// Keeps every message as text, from whichever channel it arrives on.
		Got.AddRange (messages.Select (m => m.ToString ()));
	}

	public void DebugReturn (DebugLevel level, string message) { }
	public void OnDisconnected () { }
	public void OnConnected () { }
	public void OnChatStateChange (ChatState state) { }
	public void OnPrivateMessage (string sender, object message, string channelName) { }
	public void OnSubscribed (string[] channels, bool[] results) { }
	public void OnUnsubscribed (string[] channels) { }
	public void OnStatusUpdate (string user, int status, bool gotMessage, object message) { }
}
