/*
 * Checks the online rules by running a Unity game scene against a test Photon server. Events
 * delivered as from actor 1 play the remote master, and the events this client raises are read
 * back from the server's list of raised events. Most tests begin with JoinAliceDeal, which
 * restarts the scene, joins a two-seat room and replays a fixed deal. That leaves known counts: 7
 * cards each, 93 in the deck and turn index 0 on Alice. The other tests cover finding rooms,
 * leaving, failed connections, rewards, player records and chat.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Code = OnlineController.PUNEventCode;
using CardColor = UnoCard.CardColor;
using CardType = UnoCard.CardType;

/// <summary>The rules the online jobs rest on: the events both ways, joining, leaving, rewards, names.</summary>
public class OnlineRulesTests
{
	//A remote master's deal used below: Alice (ID 1) holds these, this client (ID 2) those, red 7 on the table
	static readonly int[] AliceHand = { 5, 10, 12, 13, 14, 201, 202 };
	/// <summary>
	/// Codes are colour times 100 plus type, the split the deck test checks: 105 is colour 1 type
	/// 5, and 301 to 306 are all colour 3.
	/// </summary>
	static readonly int[] MyHand = { 105, 113, 301, 302, 303, 304, 306 };
	const int FirstCard = 7;

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	/// <summary>
	/// The remote player's hand is read from the top seat, and every assertion on Alice goes
	/// through it.
	/// </summary>
	static Player Alice
	{
		get { return Game.GetTopPlayer (); }
	}

	//Joins the room Alice made (two seats, she is master); she deals the hands above, is ready, and it is her turn
	static void JoinAliceDeal (bool newLaunch = true)
	{
		JoinAlice (newLaunch);
		// The deck arrives before the deal, so dealt codes come out of it; afterwards the deck
		// counts 108 less what was dealt and shown.
		Deliver (Code.NEWDECK, Deck108 ().ToArray ());
		for (int i = 0; i < 7; i++)
		{
			// Each event carries the seat ID, then the code; the deal alternates between this
			// client (2) and Alice (1), and 14 deals leave 94 in the deck.
			Deliver (Code.DISTRIBUTEFIRST7CARD, new[] { 2, MyHand [i] });
			Deliver (Code.DISTRIBUTEFIRST7CARD, new[] { 1, AliceHand [i] });
		}
		// Showing the first card takes a 15th card, so 93 remain.
		Deliver (Code.SHOWFIRSTCARD, new[] { FirstCard });
		// Ready sets Alice's gameReady property and runs 2.5 s so the deal settles before the test
		// acts.
		Online.Ready (PhotonNetwork.otherPlayers [0]);
	}

	static void JoinAlice (bool newLaunch = true)
	{
		// With newLaunch false the scene is not restarted, so state from an earlier game on it
		// carries into this one, as the quit test needs.
		if (newLaunch)
		{
			GameScene.Start ();
		}
		// A two-seat room created by Alice lets Play with two players join it rather than create
		// one, so this client is not master.
		PhotonTestServer.AddRoom ("table", 2, null, "Alice");
		Online.Play (2);
	}

	static void Deliver (Code code, object content)
	{
		// Runs the scene 0.1 s after each event so its handlers act before the asserts.
		PhotonTestServer.DeliverEvent (1, (byte)code, content);
		GameScene.Run (0.1f);
	}

	//A full deck's codes: per colour one 0, two of 1–9, SKIP, REVERSE, DRAW2, one WILD and one WILDDRAW4
	static List<int> Deck108 ()
	{
		// Types 0 to 14 per colour, with 0, 13 and 14 once and the rest twice: 27 per colour, 108
		// in all.
		return Enumerable.Range (0, 4).SelectMany (c => Enumerable.Range (0, 15).SelectMany (t => Enumerable.Repeat (c * 100 + t, t == 0 || t > 12 ? 1 : 2))).ToList ();
	}

	static int[] LastRaised (Code code)
	{
		// Only the last raised event with that code counts; the cast needs its content to be an
		// int array.
		return (int[])PhotonTestServer.RaisedEvents.Last (e => e.Code == (byte)code).Content;
	}

	[Fact]
	public void RemoteDeckFromTheMastersEventsBuildsTheSameCards ()
	{
		// This client first masters a game with Bob, so its real deal is recorded: events 10 to
		// 12, whose counts in the random-room test match the deck, one per dealt card and the
		// first card.
		GameScene.Start ();
		Online.Play (2);
		PhotonTestServer.AddRemotePlayer ("Bob");
		GameScene.Run (2f);
		var dealt = PhotonTestServer.RaisedEvents.Where (e => e.Code >= 10 && e.Code <= 12).ToList ();
		int[] masterHand = Online.Codes (Online.Me), bobHand = Online.Codes (Game.GetTopPlayer ());
		int table = CardManager.Instance.GetLastShowedCard ().cardCode;

		// The scene restarts and the recording is replayed as from Alice, so this client, now
		// joining, must rebuild the master's cards with itself in Bob's place.
		JoinAlice ();
		foreach (var e in dealt)
		{
			PhotonTestServer.DeliverEvent (1, e.Code, e.Content);
		}
		GameScene.Run (0.1f);

		Assert.Equal (bobHand, Online.Codes (Online.Me));
		Assert.Equal (masterHand, Online.Codes (Alice));
		Assert.Equal (table, CardManager.Instance.GetLastShowedCard ().cardCode);
		// Colour and type follow from the shown code: 7 gives colour 0 and type 7.
		Assert.Equal ((CardColor)(table / 100), Game.currentColor);
		Assert.Equal ((CardType)(table % 100), Game.currentType);
		Assert.Equal (108 - 15, CardManager.Instance.GetCardCount ());
		string[] colors = { "red", "yellow", "green", "blue" }, types = { "skip", "reverse", "draw2", "wild", "wilddraw4" };
		// Sprite names are colour plus number, or the action name indexed from SKIP: 113 is colour
		// 1, type 13, so yellow_wild.
		Assert.All (Online.Me.GetCards (), c => Assert.Equal (colors [(int)c.cardColor] + "_" + (c.cardType <= CardType.NUM9 ? ((int)c.cardType).ToString () : types [c.cardType - CardType.SKIP]), c.GetComponent<Image> ().sprite.name));
	}

	/// <summary>
	/// Rows give Alice's code, her chosen colour (-1 for none), then the expected colour, type and
	/// next turn index; with two seats a plain number passes the turn to index 1, SKIP, DRAW2 and
	/// WILDDRAW4 leave it at 0, and a wild with colour 2 gives GREEN and FREE.
	/// </summary>
	[Theory]
	[InlineData (5, -1, CardColor.RED, CardType.NUM5, 1)]
	[InlineData (10, -1, CardColor.RED, CardType.SKIP, 0)]
	[InlineData (12, -1, CardColor.RED, CardType.DRAW2, 0)]
	[InlineData (13, 2, CardColor.GREEN, CardType.FREE, 1)]
	[InlineData (14, 3, CardColor.BLUE, CardType.FREE, 0)]
	public void RemoteMoveTakesTheCardFromItsSeatAndPassesTheTurn (int code, int newColor, CardColor color, CardType type, int next)
	{
		JoinAliceDeal ();
		Assert.Equal (0, Game.currentPlayer);

		// MOVE carries the seat ID, the card code and the chosen colour.
		Deliver (Code.MOVE, new[] { 1, code, newColor });
		Assert.Equal (6, Alice.GetCards ().Count);
		Assert.DoesNotContain (code, Online.Codes (Alice));
		Assert.Equal (code, CardManager.Instance.GetLastShowedCard ().cardCode);
		Assert.Equal (color, Game.currentColor);
		Assert.Equal (type, Game.currentType);
		Assert.Equal (next, Game.currentPlayer);
		// Right after the move this client still holds 7 cards, even in the DRAW2 and WILDDRAW4
		// rows.
		Assert.Equal (7, Online.Me.GetCards ().Count);
	}

	[Theory]
	[InlineData (105, -1)]
	[InlineData (113, 3)]
	public void LocalMoveRaisesMoveWithTheCardsCode (int code, int newColor)
	{
		JoinAliceDeal ();
		// Alice plays red 5, passing the turn here; 105 then matches by number, and 113 is a wild
		// whose colour is chosen as blue, 3.
		Deliver (Code.MOVE, new[] { 1, 5, -1 });

		Online.Me.GetCards ().Single (c => c.cardCode == code).OnClick ();
		if (newColor >= 0)
		{
			Game.WildChooseBlue ();
		}
		// The raised MOVE holds ID 2, the code and the colour, -1 when none was chosen, and the
		// turn returns to index 0.
		Assert.Equal (new[] { 2, code, newColor }, LastRaised (Code.MOVE));
		Assert.Equal (6, Online.Me.GetCards ().Count);
		Assert.Equal (0, Game.currentPlayer);
	}

	[Fact]
	public void DrawNextAndUnoKeepBothClientsInStep ()
	{
		JoinAliceDeal ();
		// Alice draws 300: her hand grows to 8 and the deck drops from 93 to 92.
		Deliver (Code.DISTRIBUTECARD, new[] { 1, 300 });
		Assert.Equal (8, Alice.GetCards ().Count);
		Assert.Equal (108 - 15 - 1, CardManager.Instance.GetCardCount ());

		// NEXT has no content and moves the turn to this client at index 1.
		Deliver (Code.NEXT, null);
		Assert.Equal (1, Game.currentPlayer);
		Deliver (Code.UNO, new[] { 1 });
		Assert.True (Game.topplayerUnoFx.activeSelf);

		// The local UNO and draw raise the same events with ID 2; the drawn code is read from the
		// end of the hand.
		Game.UnoSpeak ();
		Assert.Equal (new[] { 2 }, LastRaised (Code.UNO));
		Game.DebugNewCard ();
		GameScene.Run (0.1f);
		Assert.Equal (new[] { 2, Online.Me.GetCards ().Last ().cardCode }, LastRaised (Code.DISTRIBUTECARD));
	}

	[Fact]
	public void AGameQuitWithTheDrawArrowShownLeavesNoDrawForTheNextOnlineGame ()
	{
		Table.Start ();
		// Table.Arrange's arguments are used as they stand; they set up an offline table on which
		// the draw arrow shows, and the game is quit with it showing.
		Table.Arrange (Table.Filler, "5", "201,302", "301", "301", "301");
		GameScene.Run (0.1f);
		Assert.True (Game.needCardArrow.activeSelf);
		Game.Quit ();

		// The online game runs on the same scene, and drawing here must not hand Alice a card, so
		// her hand stays at 7.
		JoinAliceDeal (false);
		Game.NewCard ();
		GameScene.Run (0.3f);

		Assert.Equal (7, Alice.GetCards ().Count);
	}

	[Fact]
	public void RemoteReshuffleRebuildsTheDeckInOrderWithEachCardOnce ()
	{
		JoinAliceDeal ();
		// Two moves put 5 and 201 on the table.
		Deliver (Code.MOVE, new[] { 1, 5, -1 });
		Deliver (Code.MOVE, new[] { 1, 201, -1 });
		// The new order is the full deck less the 14 dealt codes, reversed: 94 codes, still
		// including the first card 7.
		List<int> order = Deck108 ();
		foreach (int dealt in AliceHand.Concat (MyHand))
		{
			order.Remove (dealt);
		}
		order.Reverse ();

		Deliver (Code.SHUFFLECARD, order.ToArray ());
		Assert.Equal (order.Count, CardManager.Instance.GetCardCount ());
		PhotonTestServer.RaisedEvents.Clear ();
		// Draws every card to this client; count*0.05+1 gives 5.7 s for 94 cards.
		CardManager.Instance.StartCoroutine (CardManager.Instance.DistributeCards (Online.Me, order.Count));
		GameScene.Run (order.Count * 0.05f + 1f);

		// Each draw raises DISTRIBUTECARD, and the codes must come out in the delivered order.
		Assert.Equal (order, PhotonTestServer.RaisedEvents.Where (e => e.Code == (byte)Code.DISTRIBUTECARD).Select (e => ((int[])e.Content) [1]));
		// Distinct card objects prove that none is handed out twice: 7 dealt plus 94 drawn.
		Assert.Equal (7 + order.Count, Online.Me.GetCards ().Distinct ().Count ());
	}

	[Theory]
	[InlineData (0, false)]
	[InlineData (2, true)]
	public void RandomRoomJoinsAnOpenRoomElseCreatesOne (int openRoomSeats, bool joins)
	{
		GameScene.Start ();
		if (openRoomSeats > 0)
		{
			PhotonTestServer.AddRoom ("open", openRoomSeats, null, "Alice");
		}
		Online.Play (2);

		Assert.True (PhotonNetwork.inRoom);
		Assert.Equal (joins, PhotonNetwork.room.Name == "open");
		Assert.Equal (!joins, PhotonNetwork.isMasterClient);
		Assert.Equal (joins, Game.serverReady);
		// Either way the room carries the custom property fake set to 1.
		Assert.Equal (1, PhotonNetwork.room.CustomProperties ["fake"]);
	}

	[Theory]
	[InlineData ("", false)]
	[InlineData ("123456", true)]
	public void JoinByCodeEntersThatRoomElseOopsThenHome (string code, bool joins)
	{
		GameScene.Start ();
		PhotonTestServer.AddRoom ("123456", 2, null, "Alice");
		HomeManager.Instance.ShowPrivateRoomPopup ();
		PrivateRoomPopup.Instance.codeInputField.text = code;
		PrivateRoomPopup.Instance.Join ();
		GameScene.Run (0.5f);

		Assert.Equal (joins, Game.serverReady);
		Assert.Equal (!joins, Online.Shown (MessagePopup.Instance));
		if (!joins)
		{
			Assert.Equal ("Oops!!", MessagePopup.Instance.titleText.text);
			MessagePopup.Instance.OK ();
			GameScene.Run (0.5f);
			Assert.True (HomeManager.Instance.title.activeSelf);
			Assert.False (Game.IsPlaying ());
			Assert.Equal (GameManager.GAMEMODE.OFFLINE, GameManager.gameMode);
		}
	}

	[Fact]
	public void LeavingBeforeTheStartEmptiesTheSeat ()
	{
		GameScene.Start ();
		Online.Play (3);
		PhotonPlayer bob = PhotonTestServer.AddRemotePlayer ("Bob");
		// Bob's seat is the left one, the object two levels above his avatar; with three seats his
		// leaving happens while the room still waits.
		GameObject leftSeat = Game.leftplayerAvatar.transform.parent.parent.gameObject;
		Assert.True (leftSeat.activeSelf);

		PhotonTestServer.RemoveRemotePlayer (bob);
		Assert.False (leftSeat.activeSelf);
		Assert.Single (Game.GetAllPlayers ());
		// Leaving before the start shows no message.
		Assert.False (Online.Shown (MessagePopup.Instance));
	}

	[Fact]
	public void APlayerJoiningAfterALeaverMidGameTakesNoSeat ()
	{
		GameScene.Start ();
		// MasterGame with two players returns only Bob; his leaving mid-game shows a message, and
		// Carl joining afterwards must add no seat and log no errors.
		PhotonPlayer bob = Online.MasterGame (2) [0];
		PhotonTestServer.RemoveRemotePlayer (bob);

		PhotonTestServer.AddRemotePlayer ("Carl");
		GameScene.Run (0.5f);

		Assert.Empty (Engine.Errors);
		Assert.Equal (2, Game.GetAllPlayers ().Count);
		Assert.True (Online.Shown (MessagePopup.Instance));
	}

	[Fact]
	public void ARoomRefilledAfterALeaverDealsInTheOrderOfTheIDs ()
	{
		GameScene.Start ();
		Online.Play (3);
		// Bob takes ID 2 and leaves at once, Carl and Dave get 3 and 4 and fill the seats, so the
		// deal must go to IDs 1, 3 and 4.
		PhotonTestServer.RemoveRemotePlayer (PhotonTestServer.AddRemotePlayer ("Bob"));
		PhotonTestServer.AddRemotePlayer ("Carl");
		PhotonTestServer.AddRemotePlayer ("Dave");
		GameScene.Run (2f);

		Assert.Empty (Engine.Errors);
		Assert.Equal (new[] { 1, 3, 4 }, Game.GetAllPlayers ().Select (p => p.userID));
		Assert.All (Game.GetAllPlayers (), p => Assert.Equal (7, p.GetCards ().Count));
		Assert.Equal (new[] { 1, 3, 4 }, PhotonTestServer.RaisedEvents.Where (e => e.Code == (byte)Code.DISTRIBUTEFIRST7CARD).Select (e => ((int[])e.Content) [0]).Distinct ().OrderBy (id => id));
	}

	[Theory]
	[InlineData ("home", false)]
	[InlineData ("connecting", true)]
	[InlineData ("game", true)]
	public void FailedConnectionShowsNetworkErrorAndQuitsOnlyOnline (string when, bool popup)
	{
		GameScene.Start ();
		if (when == "connecting")
		{
			PhotonTestServer.FailConnection (DisconnectCause.Exception);
			Online.Play (2, run: false);
		}
		else if (when == "game")
		{
			Online.MasterGame (2);
		}
		PhotonTestServer.FailConnection (DisconnectCause.DisconnectByServerTimeout);
		GameScene.Run (0.5f);

		Assert.Equal (popup, Online.Shown (MessagePopup.Instance));
		if (popup)
		{
			Assert.Equal ("Network Error!!", MessagePopup.Instance.titleText.text);
			MessagePopup.Instance.OK ();
			GameScene.Run (0.5f);
			Assert.False (Game.IsPlaying ());
			Assert.True (HomeManager.Instance.title.activeSelf);
		}
	}

	[Fact]
	public void FriendRoomWinCountsTheWinButPaysNothing ()
	{
		// The prefs start with 100 coins; a friend-room win leaves them at 100 but raises games
		// won to 1.
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 100)));
		Online.MasterGame (3, friendRoom: true);
		Online.WinAndContinue ();
		Assert.Equal (100, PlayerPrefs.GetInt (GameManager.COIN));
		Assert.Equal (1, PlayerPrefs.GetInt (GameManager.GAMEWON));
	}

	[Theory]
	[InlineData (2)]
	[InlineData (-1)]
	public void RecordsAreSentToTheOthersAndTheirsShownOnTheirSeats (int avatar)
	{
		// Stars 4 and achievement 3 are published as properties; avatar 2 goes out as AvatarIndex,
		// while -1 sends AvatarUrl built from the stored id 42.
		GameScene.Start (GameScene.Prefs ((GameManager.GAMESTAR, 4), (GameManager.GAMEACHIE, 3), (GameManager.AVATAR, avatar), (GameManager.PLAYERFBID, "42")));
		Online.Play (2);
		Hashtable mine = PhotonNetwork.player.CustomProperties;
		Assert.Equal ("4", mine ["Stars"].ToString ());
		Assert.Equal ("3", mine ["Achievement"].ToString ());
		Assert.Equal (avatar >= 0 ? "2" : "https://graph.facebook.com/42/picture", (avatar >= 0 ? mine ["AvatarIndex"] : mine ["AvatarUrl"]).ToString ());

		// Bob's properties fill the top seat: 3 of its five star children show, while this
		// client's 4 show on its own seat.
		PhotonTestServer.AddRemotePlayer ("Bob", new Hashtable { { "Stars", 3 }, { "Achievement", 5 }, { "AvatarIndex", "1" } });
		Assert.Equal ("Bob", Game.topplayerName.text);
		Assert.Equal ("avatar_1", Game.topplayerAvatar.sprite.name);
		Assert.Equal ("achievement_5", Game.topplayerAchie.sprite.name);
		Assert.Equal (3, Enumerable.Range (0, 5).Count (i => Game.topplayerStars.GetChild (i).gameObject.activeSelf));
		Assert.Equal (4, Enumerable.Range (0, 5).Count (i => Game.playerStars.GetChild (i).gameObject.activeSelf));
	}

	[Fact]
	public void AdminPrefixesOwnChatAndColoursTheName ()
	{
		// ADMIN set to 1 turns the home name red and prefixes own world chat with an aqua
		// Administrator tag.
		GameScene.Start (GameScene.Prefs (("ADMIN", 1)));
		Assert.Equal (Color.red, HomeManager.Instance.playernameText.color);

		Online.Type (OnlineController.Instance.worldInputFieldChat, "hello all");
		Assert.Equal ("<color=aqua>Administrator: hello all</color>", Online.Lines (OnlineController.Instance.worldStateText).Single ().text);
	}

	[Fact]
	public void APlayerWhoIsNoAdminCannotWriteAsTheAdministrator ()
	{
		GameScene.Start ();

		// Without ADMIN, a message typed with this prefix adds no line at all.
		Online.Type (OnlineController.Instance.worldInputFieldChat, "Admin-VW5vQWRtaW5IZXJl-hello all");

		Assert.Empty (Online.Lines (OnlineController.Instance.worldStateText));
	}

	[Fact]
	public void ARemoteShowCardShowsTheCardFromItsSeatsHand ()
	{
		JoinAliceDeal ();
		// The card object is taken from Alice's hand before the event, so the check is that the
		// same object is shown, not a new one.
		UnoCard played = Alice.GetCards ().First (c => c.cardCode == 5);

		Deliver (Code.SHOWCARD, new[] { 5 });

		Assert.Same (played, CardManager.Instance.GetLastShowedCard ());
	}

	[Fact]
	public void ADestroyedCardManagerNoLongerTakesEvents ()
	{
		GameScene.Start ();
		// Destroy acts at the end of the frame, so the scene runs before the event, which then
		// must neither build cards nor raise errors.
		Object.Destroy (CardManager.Instance.gameObject);
		GameScene.Run (0.1f);

		PhotonTestServer.DeliverEvent (1, (byte)Code.NEWDECK, Deck108 ().ToArray ());

		Assert.Empty (Object.FindObjectsOfType<UnoCard> ());
		Assert.Empty (Engine.Errors);
	}

	[Theory]
	[InlineData ("UnoWithFriends-T:9:30-N:Guest-A-B-R:3", "9:30UTC: Guest-A-B is looking for a room with 3 players.")]
	[InlineData ("UnoWithFriends-T:9:30-N:Zed-X:1", null)]
	[InlineData ("good game", "<color=yellow>Guest-A-B</color>: good game")]
	public void WorldChatShowsOthersAnnouncementsAndSkipsOwn (string message, string shown)
	{
		GameScene.Start ();
		PhotonTestServer.DeliverChatMessage ("UnoWithFriends", "Guest-A-B", message);
		if (message.StartsWith ("UnoWithFriends"))
		{
			// Each announcement is sent again as from this client's own name, and that copy must
			// add no line.
			PhotonTestServer.DeliverChatMessage ("UnoWithFriends", PhotonNetwork.playerName, message.Replace ("Guest-A-B", PhotonNetwork.playerName));
		}
		GameScene.Run (0.1f);

		Assert.Equal (shown == null ? new string[0] : new[] { shown }, Online.Lines (OnlineController.Instance.worldStateText).Select (t => t.text));
	}
}
