/*
 * Builds the scene in code in place of a scene file. Each top object is made through Root, which
 * leaves it inactive and adds it to roots. The object gets its scripts, and small helpers (Child,
 * Label, Picture, Sign, Fx and the others) create the children the scripts' public fields are
 * wired to. Unity does not wake components on inactive objects, so the closing loop lets every
 * script start with its fields already set, in the order the roots were made. Every placeholder
 * sprite shares one small texture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// The start of the game. Unity would load the scene; there is no scene file, so Awake creates
/// what the scene holds: each script on its object with the fields it reads wired, the children
/// and tags it looks up, the templates under an inactive object, and ResourcesManager's data with
/// blank placeholder sprites named after what they show.
/// </summary>
public class MainScene : MonoBehaviour
{
	/// <summary>
	/// The seat objects, in the order the GameManager fields take them: the local player first,
	/// then left, top and right.
	/// </summary>
	static readonly string[] seatNames = { "You", "Left", "Top", "Right" };

	//The scene's top objects, built inactive and activated in this order at the end of Awake
	private List<GameObject> roots = new List<GameObject> ();
	/// <summary>
	/// The one 4x4 texture behind every sprite Blank makes.
	/// </summary>
	private Texture2D blank;

	private void Awake ()
	{
		// Created before any Blank call, since each of those reads it.
		blank = new Texture2D (4, 4);

		//Sounds and background, found by tag
		Tagged<AudioSource> ("Music");
		Tagged<AudioSource> ("Sound");
		Tagged<AudioSource> ("CloseSound");
		Tagged<AudioSource> ("CoinSound");
		// The same SpriteRenderer is later given to both home and the table as backgroundRenderer.
		SpriteRenderer background = Tagged<SpriteRenderer> ("Background");

		//Templates: not in play, copied by the scripts
		GameObject templates = new GameObject ("Templates", typeof (RectTransform));
		// Templates is not made through Root, so the closing loop never activates it, and the
		// Player, UnoCard and other components under it never start there.
		templates.SetActive (false);
		GameObject playerPref = Child (templates, "Player");
		// The tag is set on the template so that each copy carries it.
		playerPref.tag = "Player";
		playerPref.AddComponent<Player> ();
		GameObject cardPref = Child (templates, "Card");
		cardPref.AddComponent<Image> ();
		cardPref.AddComponent<UnoCard> ();
		// A chat line template, handed below to OnlineController as textPref.
		GameObject textPref = Label (templates, "ChatLine").gameObject;
		GameObject shopItemPref = Child (templates, "ShopItem");
		Picture (shopItemPref, "Icon");
		Label (shopItemPref, "Value");
		Label (shopItemPref, "Cost");

		//Data
		ResourcesManager resources = Root ("ResourcesManager").AddComponent<ResourcesManager> ();
		// Each of these arrays holds a single pack, so index 0 is the only background, desk and
		// card deck.
		resources.backgrounds = new BackgroundPack[] { new BackgroundPack { background = Blank ("background") } };
		resources.desks = new DeskPack[] { new DeskPack { desk = Blank ("desk") } };
		resources.cardDecks = new CardDeck[] { new CardDeck {
			leftSide = Blank ("card_back"),
			redrightSideSprites = Cards ("red"),
			yellowrightSideSprites = Cards ("yellow"),
			greenrightSideSprites = Cards ("green"),
			bluerightSideSprites = Cards ("blue")
		} };
		// Four avatars and four default names, one for each seat.
		resources.defaultAvatars = new AvatarPack[4];
		for (int i = 0; i < resources.defaultAvatars.Length; i++)
		{
			resources.defaultAvatars [i] = new AvatarPack { icon = Blank ("avatar_" + i) };
		}
		resources.defaultNames = new string[] { "Player", "Lily", "Max", "Zoe" };
		resources.redCircle = Blank ("red_circle");
		resources.yellowCircle = Blank ("yellow_circle");
		resources.greenCircle = Blank ("green_circle");
		resources.blueCircle = Blank ("blue_circle");
		resources.playerPref = playerPref;
		resources.shopItems = new ShopItem[] {
			new ShopItem { icon = Blank ("coins_100"), value = 100, cost = "$0.99", id = "coins_100" },
			new ShopItem { icon = Blank ("coins_500"), value = 500, cost = "$3.99", id = "coins_500" },
			new ShopItem { icon = Blank ("coins_1200"), value = 1200, cost = "$7.99", id = "coins_1200" },
			new ShopItem { icon = Blank ("no_ads"), value = 0, cost = "$1.99", id = "remove_ads" }
		};
		// Five achievement sprites, named 1 to 5.
		resources.achievements = new Sprite[5];
		for (int i = 0; i < resources.achievements.Length; i++)
		{
			resources.achievements [i] = Blank ("achievement_" + (i + 1));
		}

		//Services
		Root ("Immortal").AddComponent<Immortal> ();
		Root ("Purchaser").AddComponent<Purchaser> ();
		// CardManager receives the inactive card template.
		Root ("CardManager").AddComponent<CardManager> ().cardPref = cardPref;

		//The screens come before the popups in the scene, but their scripts after, so a popup sees the
		//back key before the screen that opens one on it does; home's script comes first, as no popup
		//opens on its back key and a popup closing back to it shows it again after it saw the key
		GameObject home = Root ("HomeManager");
		home.AddComponent<Canvas> ();
		HomeManager homeManager = home.AddComponent<HomeManager> ();
		// Only the objects are made here, to fix their place in roots; their Canvas and script are
		// added after the popups below.
		GameObject online = Root ("OnlineController");
		GameObject game = Root ("GameManager");
		GameObject over = Root ("GameOverManager");

		//Popups
		GameObject board;
		Popup<HelpPopup> ("Help", out board);
		Label (board, "Rules", "Match the card on the table by colour or type, or play a wild card. Say UNO at one card left.");
		Popup<RatePopup> ("Rate this game", out board);
		Popup<QuitGamePopup> ("Quit this game?", out board);
		Popup<RefreshPopup> ("Still waiting for players", out board);

		SelectPlayerPopup selectPlayer = Popup<SelectPlayerPopup> ("Players", out board);
		// Check turns on the first toggle of each board, so two players and the first bet start
		// selected.
		selectPlayer.twoPlayerToggle = Check (board, "Two", "2 players");
		selectPlayer.threePlayerToggle = Check (board, "Three", "3 players");
		selectPlayer.fourPlayerToggle = Check (board, "Four", "4 players");

		BetPopup bet = Popup<BetPopup> ("Bet", out board);
		// A null label leaves the text empty, which the example host's Print skips.
		bet.firstToggle = Check (board, "First", null);
		bet.secondToggle = Check (board, "Second", null);
		bet.thirdToggle = Check (board, "Third", null);
		bet.fourthToggle = Check (board, "Fourth", null);

		ProfileManager profile = Popup<ProfileManager> ("Profile", out board);
		profile.avatarImage = Picture (board, "Avatar");
		profile.playernameText = Label (board, "Name");

		ShopPopup shop = Popup<ShopPopup> ("Shop", out board);
		shop.itemRoot = Child (board, "Items").transform;
		shop.itemTemplate = shopItemPref;
		// This effect hangs off the popup root, not the board, and starts inactive like every Fx.
		shop.completeFx = Fx (shop.gameObject, "CompleteFx", "Coins added");

		// A null title means no Title label is made here; Show fills the Title and Message labels
		// created just after.
		WaitingPopup waiting = Popup<WaitingPopup> (null, out board);
		waiting.messageText = Label (board, "Message");

		MessagePopup message = Popup<MessagePopup> (null, out board);
		message.titleText = Label (board, "Title");
		message.messageText = Label (board, "Message");

		PrivateRoomPopup privateRoom = Popup<PrivateRoomPopup> ("Private room", out board);
		privateRoom.codeInputField = TextField (board, "Code");

		InfoPrivateRoomPopup infoPrivateRoom = Popup<InfoPrivateRoomPopup> ("Room code", out board);
		infoPrivateRoom.codeText = Label (board, "Code");

		//Home
		homeManager.title = Picture (home, "Title").gameObject;
		homeManager.avatarImage = Picture (home, "Avatar");
		homeManager.playernameText = Label (home, "Name");
		homeManager.coinText = Label (home, "Coins");
		homeManager.soundOnButton = Sign (home, "SoundOn", "Sound on");
		homeManager.soundOffButton = Sign (home, "SoundOff", "Sound off");
		homeManager.musicOnButton = Sign (home, "MusicOn", "Music on");
		homeManager.musicOffButton = Sign (home, "MusicOff", "Music off");
		homeManager.backgroundRenderer = background;
		// Created inactive, with two pictures inside it.
		homeManager.coinFx = Child (home, "CoinFx", false);
		Picture (homeManager.coinFx, "Coin");
		Picture (homeManager.coinFx, "Sparkle");

		//World chat
		online.AddComponent<Canvas> ();
		OnlineController onlineController = online.AddComponent<OnlineController> ();
		onlineController.textPref = textPref;
		onlineController.worldChatButton = Sign (online, "WorldChatButton", "World chat");
		// The badge starts inactive, and the unread count lives inside it.
		onlineController.unreadMessagesText = Badge (onlineController.worldChatButton);
		onlineController.worldChatPanel = Child (online, "WorldChatPanel");
		// The world chat panel stays active but is placed off to the right by Chat; the input
		// field is written straight into the controller's field through out.
		onlineController.worldStateText = Chat (onlineController.worldChatPanel, out onlineController.worldInputFieldChat);

		//The table
		game.AddComponent<Canvas> ();
		GameManager gameManager = game.AddComponent<GameManager> ();
		gameManager.backgroundRenderer = background;
		gameManager.cardDeckTransform = Picture (game, "Deck").transform;
		gameManager.unodeckCover = Picture (game, "DeckCover").gameObject;
		gameManager.colorCircle = Picture (game, "ColorCircle");
		gameManager.cardRootTransform = Child (game, "Cards").transform;

		// One star sprite is shared by all twenty stars of the four seats.
		Sprite star = Blank ("star");
		Seat[] seats = new Seat[4];
		for (int i = 0; i < seats.Length; i++)
		{
			seats [i] = new Seat (game, seatNames [i], star);
		}
		// Each GameManager field takes the part of the seat at its index, in the order of
		// seatNames.
		gameManager.playerAvatar = seats [0].avatar; gameManager.leftplayerAvatar = seats [1].avatar; gameManager.topplayerAvatar = seats [2].avatar; gameManager.rightplayerAvatar = seats [3].avatar;
		gameManager.playerName = seats [0].name; gameManager.leftplayerName = seats [1].name; gameManager.topplayerName = seats [2].name; gameManager.rightplayerName = seats [3].name;
		gameManager.playerTimerImage = seats [0].timer; gameManager.leftplayerTimerImage = seats [1].timer; gameManager.topplayerTimerImage = seats [2].timer; gameManager.rightplayerTimerImage = seats [3].timer;
		gameManager.playerTurnFx = seats [0].turnFx; gameManager.leftplayerTurnFx = seats [1].turnFx; gameManager.topplayerTurnFx = seats [2].turnFx; gameManager.rightplayerTurnFx = seats [3].turnFx;
		gameManager.playerCardRoot = seats [0].cardRoot; gameManager.leftplayerCardRoot = seats [1].cardRoot; gameManager.topplayerCardRoot = seats [2].cardRoot; gameManager.rightplayerCardRoot = seats [3].cardRoot;
		gameManager.player2plusFx = seats [0].plus2Fx; gameManager.leftplayer2plusFx = seats [1].plus2Fx; gameManager.topplayer2plusFx = seats [2].plus2Fx; gameManager.rightplayer2plusFx = seats [3].plus2Fx;
		gameManager.player4plusFx = seats [0].plus4Fx; gameManager.leftplayer4plusFx = seats [1].plus4Fx; gameManager.topplayer4plusFx = seats [2].plus4Fx; gameManager.rightplayer4plusFx = seats [3].plus4Fx;
		gameManager.playerSkipFx = seats [0].skipFx; gameManager.leftplayerSkipFx = seats [1].skipFx; gameManager.topplayerSkipFx = seats [2].skipFx; gameManager.rightplayerSkipFx = seats [3].skipFx;
		gameManager.playerUnoFx = seats [0].unoFx; gameManager.leftplayerUnoFx = seats [1].unoFx; gameManager.topplayerUnoFx = seats [2].unoFx; gameManager.rightplayerUnoFx = seats [3].unoFx;
		gameManager.playerDeskImage = seats [0].desk; gameManager.leftplayerDeskImage = seats [1].desk; gameManager.topplayerDeskImage = seats [2].desk; gameManager.rightplayerDeskImage = seats [3].desk;
		gameManager.playerAchie = seats [0].achie; gameManager.leftplayerAchie = seats [1].achie; gameManager.topplayerAchie = seats [2].achie; gameManager.rightplayerAchie = seats [3].achie;
		gameManager.playerStars = seats [0].stars; gameManager.leftplayerStars = seats [1].stars; gameManager.topplayerStars = seats [2].stars; gameManager.rightplayerStars = seats [3].stars;

		// The arrows start hidden, to be shown by the game.
		gameManager.clockwiseArrow = Sign (game, "ClockwiseArrow", "Clockwise", false);
		gameManager.antiClockwiseArrow = Sign (game, "AntiClockwiseArrow", "Anticlockwise", false);
		gameManager.wildFx = Fx (game, "WildFx", "WILD");
		gameManager.draw2Fx = Fx (game, "Draw2Fx", "DRAW 2");
		gameManager.wildDraw4Fx = Fx (game, "WildDraw4Fx", "WILD DRAW 4");
		gameManager.shuffleAnimation = Fx (game, "ShuffleFx", "Shuffling");
		gameManager.needCardArrow = Sign (game, "NeedCardArrow", "Draw a card", false);
		gameManager.unoButton = Sign (game, "UnoButton", "UNO", false);
		gameManager.unoAlert = Sign (game, "UnoAlert", "Say UNO!", false);
		gameManager.wildColorBoard = Sign (game, "WildColorBoard", "Choose a colour", false);
		// Each colour choice is a Sign with a Card picture inside it; the wild image fields point
		// at that picture, not at the Sign.
		gameManager.wildRedImage = Picture (Sign (gameManager.wildColorBoard, "Red", "Red"), "Card");
		gameManager.wildYellowImage = Picture (Sign (gameManager.wildColorBoard, "Yellow", "Yellow"), "Card");
		gameManager.wildGreenImage = Picture (Sign (gameManager.wildColorBoard, "Green", "Green"), "Card");
		gameManager.wildBlueImage = Picture (Sign (gameManager.wildColorBoard, "Blue", "Blue"), "Card");
		gameManager.soundOnButton = Sign (game, "SoundOn", "Sound on");
		gameManager.soundOffButton = Sign (game, "SoundOff", "Sound off");
		gameManager.musicOnButton = Sign (game, "MusicOn", "Music on");
		gameManager.musicOffButton = Sign (game, "MusicOff", "Music off");
		gameManager.showchatButton = Sign (game, "ChatButton", "Chat");
		gameManager.unreadMessagesText = Badge (gameManager.showchatButton);
		gameManager.chatPanel = Child (game, "ChatPanel", false);
		// The room chat panel sits under the table and starts inactive, but its Text and input
		// field are wired to OnlineController.
		onlineController.StateText = Chat (gameManager.chatPanel, out onlineController.InputFieldChat);
		// One-sample mono clips at 44100 Hz, named after their use.
		gameManager.winSound = Clip ("win");
		gameManager.loseSound = Clip ("lose");
		gameManager.distributeSound = Clip ("distribute");
		gameManager.shuffleSound = Clip ("shuffle");
		gameManager.colorSound = Clip ("color");

		//Game over ranking
		over.AddComponent<Canvas> ();
		GameOverManager gameOver = over.AddComponent<GameOverManager> ();
		gameOver.winnerImage = Sign (over, "WinnerImage", "YOU WIN");
		gameOver.loseImage = Sign (over, "LoseImage", "YOU LOSE");
		// First place is built here directly; the other three places come from Rank.
		gameOver.firstwinner = Child (over, "FirstWinner");
		gameOver.firstWinnerAvatar = Picture (gameOver.firstwinner, "Avatar");
		gameOver.firstwinnerFx = Fx (gameOver.firstwinner, "Fx", null);
		gameOver.first = Child (over, "First");
		gameOver.firstAvatar = Picture (gameOver.first, "Avatar");
		gameOver.firstName = Label (gameOver.first, "Name");
		// Places 1 to 3 are shifted 120 down for each place: second at y -120, third at -240 and
		// fourth at -360.
		gameOver.second = Rank (over, "Second", 1, out gameOver.secondAvatar, out gameOver.secondName, out gameOver.secondFx);
		gameOver.third = Rank (over, "Third", 2, out gameOver.thirdAvatar, out gameOver.thirdName, out gameOver.thirdFx);
		gameOver.fourth = Rank (over, "Fourth", 3, out gameOver.fourthAvatar, out gameOver.fourthName, out gameOver.fourFx);

		//Alerts over everything
		GameObject alert = Root ("AlertManager");
		alert.AddComponent<Canvas> ();
		alert.AddComponent<AlertManager> ();
		Label (alert, "Text");

		// The order follows the creation order above: the tagged objects, the data, the services,
		// home, world chat, table, game over, the popups, then alerts.
		foreach (GameObject root in roots)
		{
			root.SetActive (true);
		}
	}

	//One seat of the table: the hand's card root under the hand, the avatar two levels under the frame
	private class Seat
	{
		public Image avatar, timer, desk, achie;
		public Text name;
		public GameObject turnFx, plus2Fx, plus4Fx, skipFx, unoFx;
		public Transform cardRoot, stars;

		public Seat (GameObject table, string seatName, Sprite star)
		{
			// The card root path is seat/Hand/Cards, and the avatar path is
			// seat/Frame/Mask/Avatar.
			GameObject seat = Child (table, seatName);
			cardRoot = Child (Child (seat, "Hand"), "Cards").transform;
			GameObject frame = Child (seat, "Frame");
			desk = Picture (frame, "Desk");
			avatar = Picture (Child (frame, "Mask"), "Avatar");
			name = Label (frame, "Name");
			timer = Picture (frame, "Timer");
			// Inactive until the game shows whose turn it is.
			turnFx = Child (frame, "TurnFx", false);
			achie = Picture (frame, "Achievement");
			GameObject starRow = Child (frame, "Stars");
			// Five "Star" pictures, all with the same sprite, under one row.
			for (int i = 0; i < 5; i++)
			{
				Picture (starRow, "Star", star);
			}
			stars = starRow.transform;
			// Each effect's text starts with the seat name, so a printed effect tells which seat
			// it belongs to.
			plus2Fx = Fx (seat, "2PlusFx", seatName + ": +2");
			plus4Fx = Fx (seat, "4PlusFx", seatName + ": +4");
			skipFx = Fx (seat, "SkipFx", seatName + ": SKIP");
			unoFx = Fx (seat, "UnoFx", seatName + ": UNO!");
		}
	}

	//A top object of the scene, inactive until the end of Awake
	private GameObject Root (string name, bool ui = true)
	{
		// With ui false the object keeps a plain Transform; only the tagged sound and background
		// objects use this.
		GameObject g = ui ? new GameObject (name, typeof (RectTransform)) : new GameObject (name);
		g.SetActive (false);
		roots.Add (g);
		return g;
	}

	//A top object the scripts find by its tag, which is also its name
	private T Tagged<T> (string tag) where T : Component
	{
		// The object's name and tag are the same string.
		GameObject g = Root (tag, false);
		g.tag = tag;
		return g.AddComponent<T> ();
	}

	//A popup as the popups look it up: first child the panel, its first child the board with the title
	private T Popup<T> (string title, out GameObject board) where T : Component
	{
		// The root is named after the script's type. The script is added last, after its Canvas
		// and its Panel/Board children exist.
		GameObject popup = Root (typeof (T).Name);
		popup.AddComponent<Canvas> ();
		board = Child (Child (popup, "Panel"), "Board");
		if (title != null)
		{
			Label (board, "Title", title);
		}
		return popup.AddComponent<T> ();
	}

	//A place of the ranking, moved by GameOverManager for fewer players
	private static GameObject Rank (GameObject parent, string name, int place, out Image avatar, out Text text, out GameObject fx)
	{
		GameObject rank = Child (parent, name);
		// Place 1 sits at y -120, and each further place another 120 below.
		rank.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -120 * place);
		avatar = Picture (rank, "Avatar");
		text = Label (rank, "Name");
		fx = Fx (rank, "Fx", null);
		return rank;
	}

	//A chat panel, closed (moved out to the right): its lines go under the Text of the content of a ScrollRect
	private static Text Chat (GameObject panel, out InputField input)
	{
		// An x of 600 puts the panel out to the right, which is how a closed chat looks. Its lines
		// are held by a Text under Scroll/Viewport.
		panel.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (600, 0);
		GameObject scroll = Child (panel, "Scroll");
		Text content = Label (Child (scroll, "Viewport"), "Content");
		// The ScrollRect's content is the Text's own RectTransform.
		scroll.AddComponent<ScrollRect> ().content = content.GetComponent<RectTransform> ();
		scroll.AddComponent<ScrollChildSizeFitter> ();
		input = TextField (panel, "Input");
		return content;
	}

	//The unread count, whose parent badge is shown and hidden and sized to it
	private static Text Badge (GameObject button)
	{
		GameObject badge = Child (button, "Badge", false);
		Text count = Label (badge, "Count");
		// The fitter goes on the badge itself, the Count's parent.
		badge.AddComponent<ChildSizeFitter> ();
		return count;
	}

	//A toggle of the board's group (the first one on), with its "Label"
	private static Toggle Check (GameObject board, string name, string label)
	{
		GameObject g = Child (board, name);
		Label (g, "Label", label);
		Toggle toggle = g.AddComponent<Toggle> ();
		// The first Check on a board creates the group and turns its toggle on; later toggles join
		// the group switched off.
		ToggleGroup group = board.GetComponent<ToggleGroup> ();
		if (group == null)
		{
			group = board.AddComponent<ToggleGroup> ();
			toggle.isOn = true;
		}
		toggle.group = group;
		return toggle;
	}

	private static InputField TextField (GameObject parent, string name)
	{
		InputField input = Child (parent, name).AddComponent<InputField> ();
		// The field shows its text through a Label child named Text.
		input.textComponent = Label (input.gameObject, "Text");
		return input;
	}

	//An effect: a Spine clip that AnimationEnable restarts each time it shows
	private static GameObject Fx (GameObject parent, string name, string text)
	{
		// Created inactive; the optional Text is added only when a string is given.
		GameObject g = Child (parent, name, false);
		if (text != null)
		{
			Label (g, "Text", text);
		}
		// The Spine graphic goes on a Skeleton child, and AnimationEnable on the effect object
		// itself.
		Child (g, "Skeleton").AddComponent<SkeletonGraphic> ();
		g.AddComponent<AnimationEnable> ();
		return g;
	}

	//A button state, arrow or board a person reads
	private static GameObject Sign (GameObject parent, string name, string text, bool active = true)
	{
		GameObject g = Child (parent, name, active);
		Label (g, "Text", text);
		return g;
	}

	private static GameObject Child (GameObject parent, string name, bool active = true)
	{
		GameObject g = new GameObject (name, typeof (RectTransform));
		// False for worldPositionStays keeps the new child's local position, rotation and scale as
		// created. An active child still stays hidden while its parent is inactive.
		g.transform.SetParent (parent.transform, false);
		g.SetActive (active);
		return g;
	}

	private static Text Label (GameObject parent, string name, string text = null)
	{
		Text t = Child (parent, name).AddComponent<Text> ();
		// A null text becomes empty, which the example host's Visible skips.
		t.text = text ?? string.Empty;
		return t;
	}

	private static Image Picture (GameObject parent, string name, Sprite sprite = null)
	{
		Image image = Child (parent, name).AddComponent<Image> ();
		image.sprite = sprite;
		return image;
	}

	private CardCollection Cards (string color)
	{
		// Sixteen sprites per colour, each named colour_kind, for example red_7 or blue_draw2.
		return new CardCollection {
			n0Sprite = Blank (color + "_0"), n1Sprite = Blank (color + "_1"), n2Sprite = Blank (color + "_2"),
			n3Sprite = Blank (color + "_3"), n4Sprite = Blank (color + "_4"), n5Sprite = Blank (color + "_5"),
			n6Sprite = Blank (color + "_6"), n7Sprite = Blank (color + "_7"), n8Sprite = Blank (color + "_8"),
			n9Sprite = Blank (color + "_9"), reverseSprite = Blank (color + "_reverse"), skipSprite = Blank (color + "_skip"),
			draw2Sprite = Blank (color + "_draw2"), wildSprite = Blank (color + "_wild"),
			wilddraw4Sprite = Blank (color + "_wilddraw4"), colorSprite = Blank (color + "_color")
		};
	}

	//A placeholder sprite named after what it shows
	private Sprite Blank (string name)
	{
		// The sprite covers the whole texture with a centred pivot; every call makes a new Sprite
		// over the same texture.
		Sprite sprite = Sprite.Create (blank, new Rect (0, 0, blank.width, blank.height), new Vector2 (0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	private static AudioClip Clip (string name)
	{
		return AudioClip.Create (name, 1, 1, 44100, false);
	}
}
