/*
 * Runs one round of a card game on a single scene object, either offline against seats created
 * locally or online in a Photon room. Offline, ServerReady builds every seat. Online, OnJoinedRoom
 * and OnPhotonPlayerConnected add seats as members arrive and call ServerReady once the room is
 * full. Update then moves nFirst7Cards from DISTRIBUTING through REPOSITIONING to PLAYING and
 * counts down each turn. Card effects move currentPlayer through NextPlayer, SkipPlayer and
 * Reverse, which also ask CheckShuffle whether CardManager's deck must be reshuffled for the new
 * seat. Quit or QuitnShow tear the round down, and CalculateGameOver ranks the seats by cards left
 * once gameOver has been set for two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scene-wide game controller, reached through Instance. It receives Photon room callbacks because
/// it derives from PunBehaviour.
/// </summary>
public class GameManager : Photon.PunBehaviour
{
	/// <summary>
	/// OFFLINE plays against locally built seats. ONLINE turns on the room checks in Update, the
	/// readiness handshake, and the MakeTurn and UNO events.
	/// </summary>
	public enum GAMEMODE
	{
		OFFLINE,
		ONLINE
	}

	/// <summary>
	/// Phase held in nFirst7Cards. ServerPrepare and ServerReady reset it to IDLING and
	/// FinishFirst7Cards sets DISTRIBUTING. Update then steps it to REPOSITIONING and PLAYING, with
	/// a little over one second in each step.
	/// </summary>
	public enum STATE
	{
		IDLING,
		DISTRIBUTING,
		REPOSITIONING,
		PLAYING
	}

	//PlayerPrefs keys
	public static string PLAYERNAME = "PlayerName";
	/// <summary>
	/// Stored coin total. AddCoin changes it and derives GAMESTAR from the new value.
	/// </summary>
	public static string COIN = "Coin";
	public static string AVATAR = "Avatar";
	public static string FBAVATAR = "FBAvatar";

	public static string UNOSTYLE = "UnoStyle";
	public static string DESKSTYLE = "DeskStyle";
	public static string BACKGROUNDSTYLE = "BackgroundStyle";
	public static string CHATSTYLE = "ChatStyle";
	public static string EFFECTSTYLE = "EffectStyle";

	public static string PLAYERAVATARURL = "PlayerAvatarUrl";

	/// <summary>
	/// Stored profile ID that OnJoinedRoom puts into the AvatarUrl custom property when no built-in
	/// avatar is selected.
	/// </summary>
	public static string PLAYERFBID = "FBID";

	/// <summary>
	/// Count of online wins only. CalculateGameOver increments it and derives GAMEACHIE from it.
	/// </summary>
	public static string GAMEWON = "GameWon";
	/// <summary>
	/// GAMETIMETOTAL and GAMETIMEDAY hold seconds that Update adds every frame.
	/// </summary>
	public static string GAMETIMETOTAL = "GameTimeTotal";
	public static string GAMETIMEDAY = "GameTimeDay";
	/// <summary>
	/// Achievement level from 1 to 5. Seats use it as a 1-based index into
	/// ResourcesManager.achievements, hence the "- 1" wherever a badge sprite is chosen.
	/// </summary>
	public static string GAMEACHIE = "GameAchievement";
	/// <summary>
	/// Star count from 1 to 5, written by AddCoin and shown as lit star children on each seat.
	/// </summary>
	public static string GAMESTAR = "GameStar";
	public static string LASTDAY = "LastDay";

	/// <summary>
	/// Nonzero suppresses the banner request in Quit and the interstitial after CalculateGameOver.
	/// </summary>
	public static string ADSREMOVED = "AdsRemoved";

	public static string AVATARUNLOCK = "AvatarUnlock";
	public static string UNOUNLOCK = "UnoUnlock";
	public static string DESKUNLOCK = "DeskUnlock";
	public static string BACKGROUNDUNLOCK = "BackgroundUnlock";
	public static string CHATUNLOCK = "ChatUnlock";
	public static string EFFECTUNLOCK = "EffectUnlock";

	//TIME REMAINING
	public static float REMAINING = 10f;

	/// <summary>
	/// Spacing values for a 1920x1080 reference layout. Awake rescales them in place by the real
	/// screen size. For example, on a 1280x720 screen, 43 becomes (int)(43*720/1080) = 28 and 100
	/// becomes (int)(100*1280/1920) = 66.
	/// </summary>
	public static int CARDRANGE = 43;
	public static int CARDRANGE2 = 100;
	/// <summary>
	/// Seat count used by every layout branch. Online, OnJoinedRoom overwrites it with the room's
	/// MaxPlayers. Offline, ServerReady treats any value other than 2 or 3 as four seats.
	/// </summary>
	public static int numberPlayer = 4;

	/// <summary>
	/// Static, so it outlives a round. Quit and QuitnShow set it back to OFFLINE.
	/// </summary>
	public static GAMEMODE gameMode;

	public static bool isFriendRoom;
	/// <summary>
	/// Set to true in Awake when the AutoName pref is 1. Nothing in this class sets it back to
	/// false.
	/// </summary>
	public static bool isFakeName;
	public static bool isAdmin;

	/// <summary>
	/// Once true, Update skips all turn handling. After fTimer passes two seconds it runs
	/// CalculateGameOver, unless the game-over screen is already showing.
	/// </summary>
	[HideInInspector]
	public bool gameOver;

	/// <summary>
	/// Raised when the PLAYING phase starts and cleared by ServerReady and the quit paths.
	/// OnPhotonPlayerDisconnected checks it, together with serverReady, to decide between ending
	/// the round and just dropping a waiting seat.
	/// </summary>
	[HideInInspector]
	public bool gameReady;

	/// <summary>
	/// Gate for Update and OpenChat. It is true from ServerReady until Quit, QuitnShow or a
	/// mid-round disconnect clears it.
	/// </summary>
	[HideInInspector]
	public bool serverReady;

	[HideInInspector]
	public STATE nFirst7Cards;

	/// <summary>
	/// Draw-request state for the turn. NewCard acts only when it is 1 and moves it to 2, so one
	/// request draws one card. The need-card arrow shows while it is 1 on the local seat's turn.
	/// The quit paths reset it to 0.
	/// </summary>
	[HideInInspector]
	public int nNeedCard;

	/// <summary>
	/// currentColor and currentType are what the next card is matched against. SetCurrentCard
	/// copies them from a played card, and a wild pick sets the color with type FREE.
	/// </summary>
	[HideInInspector]
	public UnoCard.CardColor currentColor;

	[HideInInspector]
	public UnoCard.CardType currentType;

	/// <summary>
	/// Index into players of the seat whose turn it is. NextPlayer and SkipPlayer wrap it around in
	/// both directions.
	/// </summary>
	[HideInInspector]
	public int currentPlayer;

	/// <summary>
	/// Direction of play: true steps currentPlayer upward, false steps it downward. Reverse flips
	/// it and Quit restores true.
	/// </summary>
	[HideInInspector]
	public bool isClockWise = true;

	/// <summary>
	/// Set by WildDraw4 before the color board opens. It tells the WildChoose handlers to add the
	/// four-card penalty after the color is picked. Those handlers and Wild clear it.
	/// </summary>
	[HideInInspector]
	public bool isWildDraw4;

	/// <summary>
	/// Seats in turn order. Online, ServerReady sorts them by ascending userID, so every client
	/// holds the same order. Offline the order is local, left, top, right, trimmed to the seat
	/// count.
	/// </summary>
	private List<Player> players = new List<Player>();

	/// <summary>
	/// This device's seat. Online, only the master client gives it MyTurn(true) when play starts.
	/// </summary>
	private Player localPlayer;

	/// <summary>
	/// Shared stopwatch for the one-second phase steps and the two-second game-over delay. It is
	/// zeroed whenever a phase changes.
	/// </summary>
	private float fTimer;

	/// <summary>
	/// Seconds left in the current turn, counting down from REMAINING. At zero, Update hands the
	/// turn to the seat's Move.
	/// </summary>
	private float turnTimer = REMAINING;

	/// <summary>
	/// Table UI on this object. Its enabled flag is also what IsPlaying reports.
	/// </summary>
	private Canvas canvas;

	private bool debugOpenCard;

	/// <summary>
	/// unoButton and unoAlert are always shown and hidden as a pair by ShowUnoButton, HideUnoButton
	/// and UnoSpeak.
	/// </summary>
	public GameObject unoButton;
	public GameObject unoAlert;
	public GameObject showchatButton;
	public Text unreadMessagesText;

	public GameObject soundOnButton;
	public GameObject soundOffButton;

	public GameObject musicOnButton;
	public GameObject musicOffButton;

	public GameObject clockwiseArrow;
	public GameObject antiClockwiseArrow;
	public Image colorCircle;
	public GameObject wildFx;
	public GameObject draw2Fx;
	public GameObject wildDraw4Fx;
	/// <summary>
	/// Color picker for wild cards. Its choices arrive through the four WildChoose methods, and a
	/// turn timeout in Update closes it.
	/// </summary>
	public GameObject wildColorBoard;
	public GameObject needCardArrow;

	public SpriteRenderer backgroundRenderer;
	public Transform cardDeckTransform;
	public Transform cardRootTransform;
	public GameObject shuffleAnimation;
	public GameObject unodeckCover;

	public Image wildRedImage;
	public Image wildYellowImage;
	public Image wildGreenImage;
	public Image wildBlueImage;

	/// <summary>
	/// Each on-screen position (local, left, top, right) has its own avatar, name, timer ring, turn
	/// effect, hand root, effect badges, desk, achievement and stars. The code picks among them by
	/// Player.PlayerAlign.
	/// </summary>
	[Space]
	public Image playerAvatar;
	public Image leftplayerAvatar;
	public Image topplayerAvatar;
	public Image rightplayerAvatar;

	public Text playerName;
	public Text leftplayerName;
	public Text topplayerName;
	public Text rightplayerName;

	/// <summary>
	/// Radial timer rings. Update fills only the current seat's ring, with turnTimer / REMAINING.
	/// </summary>
	public Image playerTimerImage;
	public Image leftplayerTimerImage;
	public Image topplayerTimerImage;
	public Image rightplayerTimerImage;

	public GameObject playerTurnFx;
	public GameObject leftplayerTurnFx;
	public GameObject topplayerTurnFx;
	public GameObject rightplayerTurnFx;

	/// <summary>
	/// The parent of each root is that seat's hand area. It is switched on or off by the seat count
	/// in ServerPrepare, ServerReady and PlayerDisplay.
	/// </summary>
	public Transform playerCardRoot;
	public Transform leftplayerCardRoot;
	public Transform topplayerCardRoot;
	public Transform rightplayerCardRoot;

	public GameObject player2plusFx;
	public GameObject player4plusFx;
	public GameObject playerSkipFx;
	public GameObject playerUnoFx;
	public GameObject leftplayer2plusFx;
	public GameObject leftplayer4plusFx;
	public GameObject leftplayerSkipFx;
	public GameObject leftplayerUnoFx;
	public GameObject topplayer2plusFx;
	public GameObject topplayer4plusFx;
	public GameObject topplayerSkipFx;
	public GameObject topplayerUnoFx;
	public GameObject rightplayer2plusFx;
	public GameObject rightplayer4plusFx;
	public GameObject rightplayerSkipFx;
	public GameObject rightplayerUnoFx;

	public Image playerDeskImage;
	public Image leftplayerDeskImage;
	public Image topplayerDeskImage;
	public Image rightplayerDeskImage;

	public Image playerAchie;
	public Image leftplayerAchie;
	public Image topplayerAchie;
	public Image rightplayerAchie;

	/// <summary>
	/// Children are star icons. The first playerStars of them are shown and the rest hidden.
	/// </summary>
	public Transform playerStars;
	public Transform leftplayerStars;
	public Transform topplayerStars;
	public Transform rightplayerStars;


	/// <summary>
	/// Slides on its anchored x between 0 (open) and 600 (closed) in ShowChat and HideChat.
	/// </summary>
	[Space]
	public GameObject chatPanel;

	[Space]
	public AudioClip winSound;
	public AudioClip loseSound;
	public AudioClip distributeSound;
	public AudioClip shuffleSound;
	public AudioClip colorSound;

	private AudioSource musicSource;
	private AudioSource soundSource;
	/// <summary>
	/// True while ShowChat or HideChat is animating. OpenChat and CloseChat ignore calls while it
	/// is set, and ForceCloseChat waits for it to clear.
	/// </summary>
	private bool chatMoving;

	/// <summary>
	/// Rounds ended through Quit in this session. Every rateBy-th one can show the rate popup.
	/// </summary>
	private int gameCount;

	private static GameManager instance;
	/// <summary>
	/// Finds the scene's GameManager on first use and caches it. OnDestroy clears the cache, so a
	/// later call searches the scene again.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			return instance ?? (instance = FindObjectOfType<GameManager> ());
		}
	}

	private void Awake()
	{
		// Scales by height for the vertical spacing and by width for the horizontal spacing,
		// truncating toward zero.
		CARDRANGE = (int)(CARDRANGE * (float)Screen.height / 1080f);
		CARDRANGE2 = (int)(CARDRANGE2 * (float)Screen.width / 1920f);

		// Both flags are only ever turned on here, from integer prefs that default to 0.
		if(PlayerPrefs.GetInt ("AutoName", 0) == 1)
		{
			isFakeName = true;
		}

		if (PlayerPrefs.GetInt ("ADMIN", 0) == 1)
		{
			isAdmin = true;
		}
	}

	/// <summary>
	/// Applies the stored mute settings to the sound and music buttons and their AudioSources, sets
	/// the chosen background and desk art, and keeps the table hidden until ServerPrepare or
	/// ServerReady enables it.
	/// </summary>
	private void Start ()
	{
		// The audio sources are found on scene objects tagged Music and Sound. Start throws if
		// either tag has no object.
		musicSource = GameObject.FindGameObjectWithTag ("Music").GetComponent<AudioSource> ();
		soundSource = GameObject.FindGameObjectWithTag ("Sound").GetComponent<AudioSource> ();

		if (PlayerPrefs.GetInt ("MusicOn", 1) == 1)
		{
			musicOnButton.SetActive (true);
			musicOffButton.SetActive (false);
			musicSource.mute = false;
		}
		else
		{
			musicOnButton.SetActive (false);
			musicOffButton.SetActive (true);
			musicSource.mute = true;
		}

		if (PlayerPrefs.GetInt ("SoundOn", 1) == 1)
		{
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
			soundSource.mute = false;
		}
		else
		{
			soundOnButton.SetActive (false);
			soundOffButton.SetActive (true);
			soundSource.mute = true;
		}

		// Falls back to the object tagged Background when no renderer was assigned in the
		// inspector.
		if (backgroundRenderer == null)
		{
			backgroundRenderer = GameObject.FindGameObjectWithTag ("Background").GetComponent<SpriteRenderer> ();
		}

		// Desk art goes onto all four seats whatever the seat count. Hidden seats simply don't
		// show it.
		backgroundRenderer.sprite = ResourcesManager.Instance.GetCurrentBackground ();
		playerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
		leftplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
		topplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
		rightplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();

		canvas = GetComponent<Canvas> ();
		canvas.enabled = false;

		fTimer = 0f;
		turnTimer = REMAINING;
		gameOver = false;
	}

	/// <summary>
	/// Per-frame driver. It accumulates play time, handles the Android back key, then runs only
	/// when the round is set up: the game-over countdown, the start phases, or the turn clock and
	/// its seat highlighting.
	/// </summary>
	private void Update ()
	{
		// Adds the frame's seconds to both stored play-time counters on every frame the object is
		// active, whatever the phase.
		PlayerPrefs.SetFloat (GAMETIMETOTAL, PlayerPrefs.GetFloat (GAMETIMETOTAL, 0) + Time.deltaTime);
		PlayerPrefs.SetFloat (GAMETIMEDAY, PlayerPrefs.GetFloat (GAMETIMEDAY, 0) + Time.deltaTime);

		// On Android, the back key opens the quit popup while the table is showing, unless that
		// popup is already up.
		if (canvas.isActiveAndEnabled && Input.GetKeyUp (KeyCode.Escape) && Application.platform == RuntimePlatform.Android && !QuitGamePopup.Instance.IsShowing ())
		{
			QuitGamePopup.Instance.Show ();
		}

		// Online, nothing past this point runs outside a room. The play-time counters above still
		// advance.
		if (gameMode == GAMEMODE.ONLINE && !PhotonNetwork.inRoom)
		{
			return;
		}

		if (!serverReady)
		{
			return;
		}

		if (gameOver)
		{
			fTimer += Time.deltaTime;
			// Waits until fTimer passes 2 seconds. The IsShowing check stops CalculateGameOver
			// from running again on later frames once its screen is up.
			if (fTimer > 2 && !GameOverManager.Instance.IsShowing())
			{
				CalculateGameOver ();
			}
			return;
		}
		else if (CardManager.Instance.bStart)
		{
			// The start phases only run after CardManager sets bStart. After the first second,
			// every seat lays out its dealt hand.
			if (nFirst7Cards == STATE.DISTRIBUTING)
			{
				fTimer += Time.deltaTime;
				if (fTimer > 1)
				{
					nFirst7Cards = STATE.REPOSITIONING;
					fTimer = 0;

					foreach (Player player in players)
					{
						player.RePositionCards ();
					}
				}
			}
			else if (nFirst7Cards == STATE.REPOSITIONING)
			{
				// After another second, the game either waits for all clients (online) or starts
				// straight away (offline).
				fTimer += Time.deltaTime;
				if (fTimer > 1)
				{
					// Each client adds a gameReady custom property to itself once, then counts
					// room members that carry it. Play begins only when every member has it, so no
					// client starts its turn clock while others are still laying out cards. Until
					// then this check repeats every frame.
					if (gameMode == GAMEMODE.ONLINE)
					{
						ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.CustomProperties;
						if (!properties.ContainsKey ("gameReady"))
						{
							properties.Add ("gameReady", 1);
							PhotonNetwork.player.SetCustomProperties (properties);
						}

						int readyPlayers = 0;
						for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
						{
							properties = PhotonNetwork.playerList [i].CustomProperties;
							if (properties.ContainsKey ("gameReady"))
							{
								readyPlayers++;
							}
						}
						if (readyPlayers == PhotonNetwork.playerList.Length)
						{
							// Every client sets currentPlayer to 0, but the local seat's turn flag
							// is raised here only on the master client.
							if (PhotonNetwork.player.IsMasterClient)
								localPlayer.MyTurn (true);

							currentPlayer = 0;
							nFirst7Cards = STATE.PLAYING;
							fTimer = 0;
							turnTimer = REMAINING;
							gameReady = true;
						}
					}
					else
					{
						// Offline there is no handshake: the PLAYING phase starts as soon as the
						// wait ends.
						nFirst7Cards = STATE.PLAYING;
						fTimer = 0;
						turnTimer = REMAINING;
						gameReady = true;
					}
				}
			}
			else if (nFirst7Cards == STATE.PLAYING)
			{
				// turnTimer is refilled only by the turn-changing methods. This timeout branch
				// therefore calls Move again on each frame until one of them runs.
				if (turnTimer <= 0)
				{
					players [currentPlayer].Move ();

					// A colour choice that is still open when time runs out is closed.
					if (wildColorBoard.activeInHierarchy)
					{
						wildColorBoard.SetActive (false);
					}
				}
				else
				{
					// Only the current seat's ring shows the time left. For example, 4 of 10
					// seconds left gives a fillAmount of 0.4. The other three rings are zeroed and
					// their turn effects hidden.
					turnTimer -= Time.deltaTime;
					Player player = players [currentPlayer];
					if (player.playerAlign == Player.PlayerAlign.PLAYER)
					{
						playerTimerImage.fillAmount = turnTimer / REMAINING;
						playerTurnFx.SetActive (true);

						leftplayerTimerImage.fillAmount = 0;
						leftplayerTurnFx.SetActive (false);

						topplayerTimerImage.fillAmount = 0;
						topplayerTurnFx.SetActive (false);

						rightplayerTimerImage.fillAmount = 0;
						rightplayerTurnFx.SetActive (false);

						// The need-card arrow is refreshed only on the local seat's turn. It shows
						// while nNeedCard is 1.
						needCardArrow.SetActive (nNeedCard == 1);
					}
					else if (player.playerAlign == Player.PlayerAlign.LEFT)
					{
						leftplayerTimerImage.fillAmount = turnTimer / REMAINING;
						leftplayerTurnFx.SetActive (true);

						playerTimerImage.fillAmount = 0;
						playerTurnFx.SetActive (false);

						topplayerTimerImage.fillAmount = 0;
						topplayerTurnFx.SetActive (false);

						rightplayerTimerImage.fillAmount = 0;
						rightplayerTurnFx.SetActive (false);
					}
					else if (player.playerAlign == Player.PlayerAlign.TOP)
					{
						topplayerTimerImage.fillAmount = turnTimer / REMAINING;
						topplayerTurnFx.SetActive (true);

						leftplayerTimerImage.fillAmount = 0;
						leftplayerTurnFx.SetActive (false);

						playerTimerImage.fillAmount = 0;
						playerTurnFx.SetActive (false);

						rightplayerTimerImage.fillAmount = 0;
						rightplayerTurnFx.SetActive (false);
					}
					else if (player.playerAlign == Player.PlayerAlign.RIGHT)
					{
						rightplayerTimerImage.fillAmount = turnTimer / REMAINING;
						rightplayerTurnFx.SetActive (true);

						leftplayerTimerImage.fillAmount = 0;
						leftplayerTurnFx.SetActive (false);

						topplayerTimerImage.fillAmount = 0;
						topplayerTurnFx.SetActive (false);

						playerTimerImage.fillAmount = 0;
						playerTurnFx.SetActive (false);
					}
				}
			}
		}

		// Reached only when the setup gates pass and the game is not over. The deck cover follows
		// CardManager's isDistribute flag every frame.
		unodeckCover.SetActive (CardManager.Instance.isDistribute);
	}

	/// <summary>
	/// Drops the cached singleton so Instance does not keep returning a destroyed object.
	/// </summary>
	private void OnDestroy ()
	{
		instance = null;
	}

	/// <summary>
	/// Stops scaled time on pause and restores it to 1 on resume. Delta-time timers and
	/// WaitForSeconds coroutines here depend on this scale.
	/// </summary>
	private void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Confirms through the quit popup instead of leaving directly.
	/// </summary>
	public void GoHome ()
	{
		QuitGamePopup.Instance.Show ();
	}

	/// <summary>
	/// Sound and music toggles persist to prefs and keep the on/off button pair and the source's
	/// mute flag in step. Start, ServerPrepare and ServerReady read the same prefs again.
	/// </summary>
	public void SoundOn ()
	{
		PlayerPrefs.SetInt ("SoundOn", 1);
		soundOnButton.SetActive (true);
		soundOffButton.SetActive (false);
		soundSource.mute = false;
	}

	public void SoundOff ()
	{
		PlayerPrefs.SetInt ("SoundOn", 0);
		soundOnButton.SetActive (false);
		soundOffButton.SetActive (true);
		soundSource.mute = true;
	}

	public void MusicOn ()
	{
		PlayerPrefs.SetInt ("MusicOn", 1);
		musicOnButton.SetActive (true);
		musicOffButton.SetActive (false);
		musicSource.mute = false;
	}

	public void MusicOff ()
	{
		PlayerPrefs.SetInt ("MusicOn", 0);
		musicOnButton.SetActive (false);
		musicOffButton.SetActive (true);
		musicSource.mute = true;
	}

	/// <summary>
	/// Ignored before serverReady or during a slide. Starts the local slide-in and
	/// OnlineController's ForceCloseChat together.
	/// </summary>
	public void OpenChat ()
	{
		if (!serverReady)
		{
			return;
		}

		if (chatMoving)
		{
			return;
		}

		StartCoroutine (ShowChat ());
		StartCoroutine (OnlineController.Instance.ForceCloseChat ());
	}

	/// <summary>
	/// Ignored while a slide is already running, so two animations never fight over the panel
	/// position.
	/// </summary>
	public void CloseChat ()
	{
		if (chatMoving)
		{
			return;
		}

		StartCoroutine (HideChat ());
	}

	/// <summary>
	/// Draws one card for the current seat only when nNeedCard is 1. The value moves to 2 before
	/// the draw coroutine starts, so a second tap in the same turn is ignored.
	/// </summary>
	public void NewCard ()
	{
		if (nNeedCard != 1)
		{
			return;
		}

		nNeedCard = 2;
		StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 1));
	}

	/// <summary>
	/// Draws for the current seat with no nNeedCard check.
	/// </summary>
	public void DebugNewCard ()
	{
		StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 1));
	}

	/// <summary>
	/// Sets gameOver and shows the game-over screen as a win at rank 0, with the first four default
	/// avatars and placeholder names. ResourcesManager must hold at least four default avatars.
	/// </summary>
	public void DebugWin ()
	{
		gameOver = true;

		List<Sprite> sprites = new List<Sprite> ();
		List<string> charNames = new List<string> ();

		sprites.Add (ResourcesManager.Instance.defaultAvatars [0].icon);
		sprites.Add (ResourcesManager.Instance.defaultAvatars [1].icon);
		sprites.Add (ResourcesManager.Instance.defaultAvatars [2].icon);
		sprites.Add (ResourcesManager.Instance.defaultAvatars [3].icon);

		charNames.Add ("1");
		charNames.Add ("2");
		charNames.Add ("3");
		charNames.Add ("4");

		GameOverManager.Instance.Show (sprites, charNames, true, 0);

		canvas.enabled = false;
	}

	/// <summary>
	/// Same as DebugWin but shown as a loss with the local seat at rank 3.
	/// </summary>
	public void DebugLose ()
	{
		gameOver = true;

		List<Sprite> sprites = new List<Sprite> ();
		List<string> charNames = new List<string> ();

		sprites.Add (ResourcesManager.Instance.defaultAvatars [0].icon);
		sprites.Add (ResourcesManager.Instance.defaultAvatars [1].icon);
		sprites.Add (ResourcesManager.Instance.defaultAvatars [2].icon);
		sprites.Add (ResourcesManager.Instance.defaultAvatars [3].icon);

		charNames.Add ("1");
		charNames.Add ("2");
		charNames.Add ("3");
		charNames.Add ("4");

		GameOverManager.Instance.Show (sprites, charNames, false, 3);

		canvas.enabled = false;
	}

	/// <summary>
	/// Flips face-up display for every UnoCard that exists at the moment of the call. Cards created
	/// later keep their default until the next toggle.
	/// </summary>
	public void DebugOpenCards ()
	{
		debugOpenCard = !debugOpenCard;
		UnoCard[] cards = FindObjectsOfType<UnoCard> ();
		foreach (UnoCard card in cards)
		{
			card.DebugOpenCard (debugOpenCard);
		}
	}

	public void DebugShowCoinFx ()
	{
		StartCoroutine (HomeManager.Instance.ShowCoinFx ());
	}

	public void DebugShowRate ()
	{
		RatePopup.Instance.Show (
			delegate { HomeManager.Instance.Show (); }
		);
	}

	public void DebugFBAvatar ()
	{
		StartCoroutine (ProfileManager.Instance.StartGetImage ());
	}

	public void ShowUnoButton ()
	{
		unoButton.SetActive (true);
		unoAlert.SetActive (true);
	}

	public void HideUnoButton ()
	{
		unoButton.SetActive (false);
		unoAlert.SetActive (false);
	}

	public void ShowWildColorBoard ()
	{
		wildColorBoard.SetActive (true);
	}

	/// <summary>
	/// Handles a local color pick. Online, the move is broadcast first. The color is then applied
	/// with type FREE and the turn moves on. For a pending draw-four, the next seat draws four and
	/// is passed over. For example, clockwise with four seats from seat 0, seat 1 draws four and
	/// play goes to seat 2.
	/// </summary>
	public void WildChooseRed ()
	{
		if (gameMode == GAMEMODE.ONLINE)
		{
			// Sends the top card from CardManager together with the chosen color as its integer
			// value.
			MakeTurn (players [currentPlayer], CardManager.Instance.GetLastShowedCard (), (int)UnoCard.CardColor.RED);
		}

		wildColorBoard.SetActive (false);

		SetCurrentColor (UnoCard.CardColor.RED);
		SetCurrentType (UnoCard.CardType.FREE);
		NextPlayer ();

		if (isWildDraw4)
		{
			StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 4));
			StartCoroutine (Show4PlusFx (players [currentPlayer].playerAlign));
			NextPlayer ();

			isWildDraw4 = false;
            StartCoroutine(ShowWildDraw4Fx());
        }
        else
        {
			StartCoroutine (ShowWildFx ());
		}
	}

	/// <summary>
	/// Same sequence as WildChooseRed with yellow.
	/// </summary>
	public void WildChooseYellow ()
	{
		if (gameMode == GAMEMODE.ONLINE)
		{
			MakeTurn (players [currentPlayer], CardManager.Instance.GetLastShowedCard (), (int)UnoCard.CardColor.YELLOW);
		}

		wildColorBoard.SetActive (false);

		SetCurrentColor (UnoCard.CardColor.YELLOW);
		SetCurrentType (UnoCard.CardType.FREE);
		NextPlayer ();

		if (isWildDraw4)
		{
			StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 4));
			StartCoroutine (Show4PlusFx (players [currentPlayer].playerAlign));
			NextPlayer ();

			isWildDraw4 = false;
            StartCoroutine(ShowWildDraw4Fx());
        }
        else
        {
			StartCoroutine (ShowWildFx ());
		}
	}

	/// <summary>
	/// Same sequence as WildChooseRed with green.
	/// </summary>
	public void WildChooseGreen ()
	{
		if (gameMode == GAMEMODE.ONLINE)
		{
			MakeTurn (players [currentPlayer], CardManager.Instance.GetLastShowedCard (), (int)UnoCard.CardColor.GREEN);
		}

		wildColorBoard.SetActive (false);

		SetCurrentColor (UnoCard.CardColor.GREEN);
		SetCurrentType (UnoCard.CardType.FREE);
		NextPlayer ();

		if (isWildDraw4)
		{
			StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 4));
			StartCoroutine (Show4PlusFx (players [currentPlayer].playerAlign));
			NextPlayer ();

			isWildDraw4 = false;
            StartCoroutine(ShowWildDraw4Fx());
        }
        else
        {
			StartCoroutine (ShowWildFx ());
		}
	}

	/// <summary>
	/// Same sequence as WildChooseRed with blue.
	/// </summary>
	public void WildChooseBlue ()
	{
		if (gameMode == GAMEMODE.ONLINE)
		{
			MakeTurn (players [currentPlayer], CardManager.Instance.GetLastShowedCard (), (int)UnoCard.CardColor.BLUE);
		}

		wildColorBoard.SetActive (false);

		SetCurrentColor (UnoCard.CardColor.BLUE);
		SetCurrentType (UnoCard.CardType.FREE);
		NextPlayer ();

		if (isWildDraw4)
		{
			StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 4));
			StartCoroutine (Show4PlusFx (players [currentPlayer].playerAlign));
			NextPlayer ();

			isWildDraw4 = false;
            StartCoroutine(ShowWildDraw4Fx());
        }
        else
        {
			StartCoroutine (ShowWildFx ());
		}
	}

	/// <summary>
	/// Local UNO call. Hides the button, sets the current seat's nUno to 2 and plays the effect at
	/// the local position. Online, it also raises a reliable UNO event carrying that seat's userID.
	/// </summary>
	public void UnoSpeak ()
	{
		unoButton.SetActive (false);
		unoAlert.SetActive (false);

		players [currentPlayer].nUno = 2;
		StartCoroutine (ShowUnoFx (Player.PlayerAlign.PLAYER));

		if (gameMode == GAMEMODE.ONLINE)
		{
			PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.UNO, new int[] { players[currentPlayer].userID }, true, null);
		}
	}

	/// <summary>
	/// Applies an UNO call for any seat and plays the effect at that seat's position.
	/// </summary>
	public void Uno(Player player)
	{
		player.nUno = 2;
        StartCoroutine(ShowUnoFx(player.playerAlign));
    }

	//Normal
	public void NextPlayer ()
	{
		// Advances one seat in the current direction with wraparound. For example, going backward
		// from index 0 with four seats gives 3. Refills the clock, resets the outgoing seat, gives
		// the turn flag only to the new seat, hides the arrow and UNO button, then runs
		// CheckShuffle for the new seat.
		turnTimer = REMAINING;

		players [currentPlayer].Reset ();

		if (isClockWise)
		{
			currentPlayer++;
			if (currentPlayer >= players.Count)
			{
				currentPlayer = 0;
			}
		}
		else
		{
			currentPlayer--;
			if (currentPlayer < 0)
			{
				currentPlayer = players.Count - 1;
			}
		}

		for (int i = 0; i < players.Count; i++)
		{
			players[i].MyTurn (i == currentPlayer);
		}

		needCardArrow.SetActive (false);

		HideUnoButton ();

		CheckShuffle ();
	}

	//Skip
	public void SkipPlayer ()
	{
		// No effect once the round is over.
		if (gameOver)
		{
			return;
		}

		// Moves two seats. The first step lands on the skipped seat, which shows the pass effect,
		// and the second lands on the next player. For example, clockwise with three seats from
		// seat 2, seat 0 is skipped and seat 1 plays. The turn flag is then given to the final
		// seat only.
		turnTimer = REMAINING;

		players [currentPlayer].Reset ();

		if (isClockWise)
		{
			currentPlayer++;
			if (currentPlayer >= players.Count)
			{
				currentPlayer = 0;
			}

			StartCoroutine (ShowPassFx (players [currentPlayer].playerAlign));

			currentPlayer++;
			if (currentPlayer >= players.Count)
			{
				currentPlayer = 0;
			}
		}
		else
		{
			currentPlayer--;
			if (currentPlayer < 0)
			{
				currentPlayer = players.Count - 1;
			}

			StartCoroutine (ShowPassFx (players [currentPlayer].playerAlign));

			currentPlayer--;
			if (currentPlayer < 0)
			{
				currentPlayer = players.Count - 1;
			}
		}

		for (int i = 0; i < players.Count; i++)
		{
			players[i].MyTurn (i == currentPlayer);
		}

		needCardArrow.SetActive (false);

		HideUnoButton ();
		CheckShuffle ();
	}

	//Change Clockwise
	public void Reverse ()
	{
		if (gameOver)
		{
			return;
		}

		// The direction flips first, so the NextPlayer below moves the new way. With two seats the
		// turn stays with the seat that played: its flag is reset and given back to the same
		// index.
		isClockWise = !isClockWise;
		StartCoroutine (ShowArrowFx ());

		if (numberPlayer == 2)
		{
			turnTimer = REMAINING;

			players [currentPlayer].Reset ();

			for (int i = 0; i < players.Count; i++)
			{
				players[i].MyTurn (i == currentPlayer);
			}

			needCardArrow.SetActive (false);

			HideUnoButton ();
			CheckShuffle ();
		}
		else
		{	
			NextPlayer ();
		}
	}

	//Draw 2
	public void Draw2 ()
	{
		// The seat after the current one draws two and is passed over, so play lands two seats on.
		// The draw targets the index read right after the first NextPlayer.
		StartCoroutine (ShowDraw2Fx ());
		NextPlayer ();

		StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 2));
		StartCoroutine (Show2PlusFx (players [currentPlayer].playerAlign));
		NextPlayer ();
	}

	//Online Draw2
	public void Draw2Other ()
	{
		// Same turn movement and effects as Draw2, but no cards are distributed here.
		StartCoroutine (ShowDraw2Fx ());
		NextPlayer ();
		StartCoroutine (Show2PlusFx (players [currentPlayer].playerAlign));
		NextPlayer ();
	}

	//Wild
	public void Wild ()
	{
		// Opens the color board for a plain wild. The turn does not move until a WildChoose method
		// runs.
		if (gameOver)
		{
			return;
		}

		isWildDraw4 = false;
		ShowWildColorBoard ();
	}

	//Online Wild
	public void WildOther (UnoCard.CardColor color)
	{
		// Applies a color chosen on another client: wild effect, then the color with type FREE,
		// then one step.
		if (gameOver)
		{
			return;
		}

		StartCoroutine (ShowWildFx ());

		SetCurrentColor (color);
		SetCurrentType (UnoCard.CardType.FREE);

		NextPlayer ();
	}

	//Wild + Draw4
	public void WildDraw4 ()
	{
		if (gameOver)
		{
			NextPlayer ();

			StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 4));
			StartCoroutine(Show4PlusFx(players[currentPlayer].playerAlign));

			NextPlayer ();
			return;
		}

		// Remembers the draw-four so that the WildChoose handler adds the four-card penalty once a
		// color is picked.
		isWildDraw4 = true;
		ShowWildColorBoard ();
	}

	//Online Wild + Draw4
	public void WildDraw4Other (int color)
	{
		// The color arrives as an integer and is cast to CardColor. The next seat draws four here
		// and is passed over.
		StartCoroutine (ShowWildDraw4Fx());

		SetCurrentColor ((UnoCard.CardColor)color);
		SetCurrentType (UnoCard.CardType.FREE);
		NextPlayer ();

		StartCoroutine (CardManager.Instance.DistributeCards (players [currentPlayer], 4));
		StartCoroutine (Show4PlusFx (players [currentPlayer].playerAlign));
		NextPlayer ();
	}

	//Online Wild + Draw4
	public void WildDraw4Other (UnoCard.CardColor color)
	{
		// Same steps as the integer overload, except that no cards are distributed, only the
		// effects and two steps.
		StartCoroutine (ShowWildDraw4Fx());

		SetCurrentColor (color);
		SetCurrentType (UnoCard.CardType.FREE);
		NextPlayer ();

		StartCoroutine (Show4PlusFx (players [currentPlayer].playerAlign));
		NextPlayer ();
	}

	/// <summary>
	/// Lets CardManager reshuffle (with false as its argument) and plays the shuffle animation for
	/// half a second.
	/// </summary>
	public void ShuffleCard ()
	{
		CardManager.Instance.ShuffleCards (false);
		StartCoroutine (ShowShuffleFx ());
	}

	public void CheckShuffle ()
	{
		// Online, the check only runs on the client whose own seat is now current.
		if (gameMode == GAMEMODE.ONLINE && players[currentPlayer].playerAlign != Player.PlayerAlign.PLAYER)
		{
			return;
		}

		bool hasdraw4card = false;
		bool hasdraw2card = false;

		// Scans the current hand, stopping at the first WILDDRAW4 and noting any DRAW2 seen before
		// it.
		foreach (UnoCard card in players[currentPlayer].GetCards ())
		{
			if (card.cardType == UnoCard.CardType.WILDDRAW4)
			{
				hasdraw4card = true;
				break;
			}
			else if (card.cardType == UnoCard.CardType.DRAW2)
			{
				hasdraw2card = true;
			}
		}

		// Reshuffles when the deck can't cover a held draw-four (fewer than 4 cards), when fewer
		// than 2 remain and the seat holds a draw-two or its CheckCards is false, or when the deck
		// is empty. For example, 3 left with a draw-four reshuffles, but 3 left with only a
		// draw-two does not.
		int cardCount = CardManager.Instance.GetCardCount ();
		if (hasdraw4card && cardCount < 4)
		{
			ShuffleCard ();
		}
		else if (cardCount < 2 && (hasdraw2card || !players[currentPlayer].CheckCards ()))
		{
			ShuffleCard ();
		}
		else if (cardCount == 0)
		{
			ShuffleCard ();
		}
	}

	//Online
	public void MakeTurn (Player player, UnoCard card, int newColor = -1)
	{
		// Broadcasts a move as three ints: the seat's userID, the card's cardCode, and newColor,
		// which is -1 when no color was chosen. Sent as reliable with default options.
		PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.MOVE, new int[] { player.userID, card.cardCode, newColor }, true, null);
	}

	/// <summary>
	/// Polls at the fixed-update rate until any running slide ends, then starts HideChat, so two
	/// slides never drive the panel at once.
	/// </summary>
	public IEnumerator ForceCloseChat ()
	{
		while (chatMoving)
		{
			yield return new WaitForFixedUpdate ();
		}
		StartCoroutine (HideChat ());
	}

	/// <summary>
	/// Activates the panel, clears the unread badge, then eases x toward 0 with SmoothDamp (0.2 s
	/// smoothing). It stops within 1 unit and snaps to exactly 0, then zeroes OnlineController's
	/// unread count.
	/// </summary>
	private IEnumerator ShowChat ()
	{
		chatPanel.SetActive (true);
		chatMoving = true;
		showchatButton.SetActive (false);
		SetUnreadMessages (0);

		RectTransform rectTransform = chatPanel.GetComponent<RectTransform> ();
		float fVel = 0.0f;
		while (rectTransform.anchoredPosition.x > 1f)
		{
			float f = Mathf.SmoothDamp (rectTransform.anchoredPosition.x, 0, ref fVel, 0.2f);
			rectTransform.anchoredPosition = new Vector2 (f, rectTransform.anchoredPosition.y);
			yield return new WaitForFixedUpdate ();
		}
		rectTransform.anchoredPosition = new Vector2 (0, rectTransform.anchoredPosition.y);
		chatMoving = false;

		OnlineController.Instance.unreadMessages = 0;
	}

	/// <summary>
	/// Eases x toward 600 with a faster 0.1 s smoothing until it passes 599. Only then does it
	/// deactivate the panel and show the chat button again.
	/// </summary>
	private IEnumerator HideChat ()
	{
		float fVel = 0.0f;
		chatMoving = true;

		RectTransform rectTransform = chatPanel.GetComponent<RectTransform> ();
		while (rectTransform.anchoredPosition.x < 599f)
		{
			float f = Mathf.SmoothDamp (rectTransform.anchoredPosition.x, 600, ref fVel, 0.1f);
			rectTransform.anchoredPosition = new Vector2 (f, rectTransform.anchoredPosition.y);
			yield return new WaitForFixedUpdate ();
		}
		chatPanel.SetActive (false);
		chatMoving = false;
		showchatButton.SetActive (true);

		OnlineController.Instance.unreadMessages = 0;
	}

	/// <summary>
	/// Shows the arrow for the new direction for half a second, then hides both arrows.
	/// </summary>
	private IEnumerator ShowArrowFx ()
	{
		if (isClockWise)
		{
			clockwiseArrow.SetActive (true);
		}
		else
		{
			antiClockwiseArrow.SetActive (true);
		}

		yield return new WaitForSeconds (0.5f);
		clockwiseArrow.SetActive (false);
		antiClockwiseArrow.SetActive (false);
	}

	private IEnumerator ShowShuffleFx ()
	{
		shuffleAnimation.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		shuffleAnimation.SetActive (false);
	}

	/// <summary>
	/// Shows the central draw-two effect and the badge at the given seat for one second. The same
	/// alignment selects which badge to hide afterwards.
	/// </summary>
	private IEnumerator Show2PlusFx (Player.PlayerAlign align)
	{
		draw2Fx.SetActive (true);
		if (align == Player.PlayerAlign.PLAYER)
		{
			player2plusFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayer2plusFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayer2plusFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayer2plusFx.SetActive (true);
		}

		yield return new WaitForSeconds (1f);
		draw2Fx.SetActive (false);

		if (align == Player.PlayerAlign.PLAYER)
		{
			player2plusFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayer2plusFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayer2plusFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayer2plusFx.SetActive (false);
		}
	}

	/// <summary>
	/// Same pattern as Show2PlusFx, using the shared wild-draw-four effect and the seat's +4 badge.
	/// </summary>
	private IEnumerator Show4PlusFx (Player.PlayerAlign align)
	{
		wildDraw4Fx.SetActive (true);

		if (align == Player.PlayerAlign.PLAYER)
		{
			player4plusFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayer4plusFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayer4plusFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayer4plusFx.SetActive (true);
		}

		yield return new WaitForSeconds (1f);
		wildDraw4Fx.SetActive (false);

		if (align == Player.PlayerAlign.PLAYER)
		{
			player4plusFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayer4plusFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayer4plusFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayer4plusFx.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the skip badge on the passed-over seat for one second.
	/// </summary>
	private IEnumerator ShowPassFx (Player.PlayerAlign align)
	{
		if (align == Player.PlayerAlign.PLAYER)
		{
			playerSkipFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayerSkipFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayerSkipFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayerSkipFx.SetActive (true);
		}

		yield return new WaitForSeconds (1f);

		if (align == Player.PlayerAlign.PLAYER)
		{
			playerSkipFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayerSkipFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayerSkipFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayerSkipFx.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the UNO badge at the given seat for 0.6 seconds. It is public so callers outside this
	/// class can start it.
	/// </summary>
	public IEnumerator ShowUnoFx (Player.PlayerAlign align)
	{
		if (align == Player.PlayerAlign.PLAYER)
		{
			playerUnoFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayerUnoFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayerUnoFx.SetActive (true);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayerUnoFx.SetActive (true);
		}

		yield return new WaitForSeconds (0.6f);

		if (align == Player.PlayerAlign.PLAYER)
		{
			playerUnoFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.LEFT)
		{
			leftplayerUnoFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.TOP)
		{
			topplayerUnoFx.SetActive (false);
		}
		else if (align == Player.PlayerAlign.RIGHT)
		{
			rightplayerUnoFx.SetActive (false);
		}
	}

	/// <summary>
	/// Plays the color sound and shows the wild effect for one second. ShowWildDraw4Fx does the
	/// same with the draw-four effect.
	/// </summary>
	private IEnumerator ShowWildFx ()
	{
		soundSource.PlayOneShot (colorSound);
		wildFx.SetActive (true);
		yield return new WaitForSeconds (1f);
		wildFx.SetActive (false);
	}

	private IEnumerator ShowWildDraw4Fx ()
	{
		soundSource.PlayOneShot (colorSound);
		wildDraw4Fx.SetActive (true);
		yield return new WaitForSeconds (1f);
		wildDraw4Fx.SetActive (false);
	}

	private IEnumerator ShowDraw2Fx ()
	{
		draw2Fx.SetActive (true);
		yield return new WaitForSeconds (1f);
		draw2Fx.SetActive (false);
	}

	/// <summary>
	/// Flashes the deck cover for 0.3 seconds.
	/// </summary>
	private IEnumerator ShowUnoDeckCover ()
	{
		unodeckCover.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		unodeckCover.SetActive (false);
	}

	/// <summary>
	/// After 0.3 seconds, shows the color circle with the sprite for currentColor as it is then,
	/// not as it was when the coroutine started. A value outside the four colors leaves the
	/// previous sprite in place.
	/// </summary>
	private IEnumerator ShowCurrentColor ()
	{
		yield return new WaitForSeconds (0.3f);

		colorCircle.enabled = true;

		if (currentColor == UnoCard.CardColor.RED)
		{
			colorCircle.sprite = ResourcesManager.Instance.redCircle;
		}
		else if (currentColor == UnoCard.CardColor.YELLOW)
		{
			colorCircle.sprite = ResourcesManager.Instance.yellowCircle;
		}
		else if (currentColor == UnoCard.CardColor.GREEN)
		{
			colorCircle.sprite = ResourcesManager.Instance.greenCircle;
		}
		else if (currentColor == UnoCard.CardColor.BLUE)
		{
			colorCircle.sprite = ResourcesManager.Instance.blueCircle;
		}
	}

	/// <summary>
	/// Downloads an image and, when there is no error and a texture came back, builds a sprite from
	/// the whole texture with a bottom-left pivot. Stores it on the seat and shows it at the seat's
	/// position. The alignment is read after the download, so seats placed meanwhile show in their
	/// final spot.
	/// </summary>
	private IEnumerator StartGetOtherAvatar (Player player, string url)
	{
		WWW www = new WWW (url);
		yield return www;
		Texture2D texture = www.texture;
		if (string.IsNullOrEmpty (www.error) && texture)
		{
			player.playerAvatar = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0, 0));
			if (player.playerAlign == Player.PlayerAlign.LEFT)
			{
				leftplayerAvatar.sprite = player.playerAvatar;
			}
			else if (player.playerAlign == Player.PlayerAlign.RIGHT)
			{
				rightplayerAvatar.sprite = player.playerAvatar;
			}
			else if (player.playerAlign == Player.PlayerAlign.TOP)
			{
				topplayerAvatar.sprite = player.playerAvatar;
			}
		}
	}

	/// <summary>
	/// Shows the table before seats are known. Applies desk, deck and wild-board art, returns the
	/// phase to IDLING, shows hand areas for the seat count, hides all avatar panels and reapplies
	/// the mute prefs. PlayerDisplay and ServerReady reveal the avatars later.
	/// </summary>
	public void ServerPrepare ()
	{
		canvas.enabled = true;

		playerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
		leftplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
		topplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
		rightplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();

		unodeckCover.GetComponent<Image> ().sprite = ResourcesManager.Instance.GetCurrentCardDeck ().leftSide;
		wildRedImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().redrightSideSprites.colorSprite;
		wildYellowImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().yellowrightSideSprites.colorSprite;
		wildGreenImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().greenrightSideSprites.colorSprite;
		wildBlueImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().bluerightSideSprites.colorSprite;

		nFirst7Cards = STATE.IDLING;
        
        if (numberPlayer == 2)
        {
            playerCardRoot.parent.gameObject.SetActive(true);
            topplayerCardRoot.parent.gameObject.SetActive(true);
            leftplayerCardRoot.parent.gameObject.SetActive(false);
            rightplayerCardRoot.parent.gameObject.SetActive(false);
        }
        else if (numberPlayer == 3)
        {
            playerCardRoot.parent.gameObject.SetActive(true);
            topplayerCardRoot.parent.gameObject.SetActive(true);
            leftplayerCardRoot.parent.gameObject.SetActive(true);
            rightplayerCardRoot.parent.gameObject.SetActive(false);
        }
        else if (numberPlayer == 4)
        {
            playerCardRoot.parent.gameObject.SetActive(true);
            topplayerCardRoot.parent.gameObject.SetActive(true);
            leftplayerCardRoot.parent.gameObject.SetActive(true);
            rightplayerCardRoot.parent.gameObject.SetActive(true);
        }

        playerAvatar.transform.parent.parent.gameObject.SetActive(false);
		topplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
		leftplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
		rightplayerAvatar.transform.parent.parent.gameObject.SetActive(false);

		showchatButton.SetActive (true);

		if (PlayerPrefs.GetInt ("MusicOn", 1) == 1)
		{
			musicOnButton.SetActive (true);
			musicOffButton.SetActive (false);
			musicSource.mute = false;
		}
		else
		{
			musicOnButton.SetActive (false);
			musicOffButton.SetActive (true);
			musicSource.mute = true;
		}

		if (PlayerPrefs.GetInt ("SoundOn", 1) == 1)
		{
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
			soundSource.mute = false;
		}
		else
		{
			soundOnButton.SetActive (false);
			soundOffButton.SetActive (true);
			soundSource.mute = true;
		}
	}

	public void ServerReady ()
	{
		// Offline, creates every seat from playerPref. Online, the seats already exist from the
		// room callbacks, so it only places them on screen and sorts them. Both paths end by
		// resetting the round flags and setting serverReady, which lets Update run.
		if (gameMode == GAMEMODE.OFFLINE)
		{
			playerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
			leftplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
			topplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();
			rightplayerDeskImage.sprite = ResourcesManager.Instance.GetCurrentDesk();

			unodeckCover.GetComponent<Image> ().sprite = ResourcesManager.Instance.GetCurrentCardDeck ().leftSide;
			wildRedImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().redrightSideSprites.colorSprite;
			wildYellowImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().yellowrightSideSprites.colorSprite;
			wildGreenImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().greenrightSideSprites.colorSprite;
			wildBlueImage.sprite = ResourcesManager.Instance.GetCurrentCardDeck ().bluerightSideSprites.colorSprite;

			GameObject g = Instantiate (ResourcesManager.Instance.playerPref);
			Player player = g.GetComponent<Player> ();
			player.name = "Player";

			// With no stored name, falls back to "Guest-" plus OnlineController's unique ID.
			player.playerName = PlayerPrefs.GetString (PLAYERNAME, "Guest-" + OnlineController.GetUniqueID ());
			player.playerAvatar = ResourcesManager.Instance.GetCurrentAvatar ();
			player.MyTurn (true);

			currentPlayer = 0;

			players.Add (player);
			localPlayer = player;

			playerAvatar.sprite = player.playerAvatar;
			playerName.text = player.playerName;

			// playerAchie is 1-based, so level 1 selects the first achievement sprite.
			playerAchie.sprite = ResourcesManager.Instance.achievements[player.playerAchie - 1];
			// Lights the first playerStars star children. For example, 3 lights children 0 to 2
			// and hides the rest.
			for (int i = 0; i < playerStars.childCount; i++)
			{
				if (i < player.playerStars)
					playerStars.GetChild(i).gameObject.SetActive(true);
				else
					playerStars.GetChild(i).gameObject.SetActive(false);
			}

            if (numberPlayer == 2)
            {
                g = Instantiate(ResourcesManager.Instance.playerPref);
                player = g.GetComponent<Player>();

                player.playerAlign = Player.PlayerAlign.TOP;
                player.name = "TopPlayer";
                // Bot names and avatars are looked up by the numeric value of the seat's
                // alignment.
                player.playerName = ResourcesManager.Instance.defaultNames[(int)player.playerAlign];
                player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
                player.MyTurn(false);

                players.Add(player);

                topplayerAvatar.sprite = player.playerAvatar;
                topplayerName.text = player.playerName;

                playerCardRoot.parent.gameObject.SetActive(true);
                topplayerCardRoot.parent.gameObject.SetActive(true);
                leftplayerCardRoot.parent.gameObject.SetActive(false);
                rightplayerCardRoot.parent.gameObject.SetActive(false);

                playerAvatar.transform.parent.parent.gameObject.SetActive(true);
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
            }
            else if (numberPlayer == 3)
            {
                g = Instantiate(ResourcesManager.Instance.playerPref);
                player = g.GetComponent<Player>();

                player.playerAlign = Player.PlayerAlign.LEFT;
                player.name = "LeftPlayer";
                player.playerName = ResourcesManager.Instance.defaultNames[(int)player.playerAlign];
                player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
                player.MyTurn(false);

                players.Add(player);

                leftplayerAvatar.sprite = player.playerAvatar;
                leftplayerName.text = player.playerName;

                g = Instantiate(ResourcesManager.Instance.playerPref);
                player = g.GetComponent<Player>();

                player.playerAlign = Player.PlayerAlign.TOP;
                player.name = "TopPlayer";
                player.playerName = ResourcesManager.Instance.defaultNames[(int)player.playerAlign];
                player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
                player.MyTurn(false);

                players.Add(player);

                topplayerAvatar.sprite = player.playerAvatar;
                topplayerName.text = player.playerName;

                playerCardRoot.parent.gameObject.SetActive(true);
                topplayerCardRoot.parent.gameObject.SetActive(true);
                leftplayerCardRoot.parent.gameObject.SetActive(true);
                rightplayerCardRoot.parent.gameObject.SetActive(false);

                playerAvatar.transform.parent.parent.gameObject.SetActive(true);
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                // Any seat count other than 2 or 3 builds the full four-seat table.
                g = Instantiate(ResourcesManager.Instance.playerPref);
                player = g.GetComponent<Player>();

                player.playerAlign = Player.PlayerAlign.LEFT;
                player.name = "LeftPlayer";
                player.playerName = ResourcesManager.Instance.defaultNames[(int)player.playerAlign];
                player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
                player.MyTurn(false);

                players.Add(player);

                leftplayerAvatar.sprite = player.playerAvatar;
                leftplayerName.text = player.playerName;

                g = Instantiate(ResourcesManager.Instance.playerPref);
                player = g.GetComponent<Player>();

                player.playerAlign = Player.PlayerAlign.TOP;
                player.name = "TopPlayer";
                player.playerName = ResourcesManager.Instance.defaultNames[(int)player.playerAlign];
                player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
                player.MyTurn(false);

                players.Add(player);

                topplayerAvatar.sprite = player.playerAvatar;
                topplayerName.text = player.playerName;

                g = Instantiate(ResourcesManager.Instance.playerPref);
                player = g.GetComponent<Player>();

                player.playerAlign = Player.PlayerAlign.RIGHT;
                player.name = "RightPlayer";
                player.playerName = ResourcesManager.Instance.defaultNames[(int)player.playerAlign];
                player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
                player.MyTurn(false);

                players.Add(player);

                rightplayerAvatar.sprite = player.playerAvatar;
                rightplayerName.text = player.playerName;

                playerCardRoot.parent.gameObject.SetActive(true);
                topplayerCardRoot.parent.gameObject.SetActive(true);
                leftplayerCardRoot.parent.gameObject.SetActive(true);
                rightplayerCardRoot.parent.gameObject.SetActive(true);

                playerAvatar.transform.parent.parent.gameObject.SetActive(true);
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
            }

            // The chat button is hidden offline and shown online.
            showchatButton.SetActive(false);
		}
		else
		{
			WaitingPopup.Instance.Hide ();

            if (numberPlayer == 2)
            {
                playerCardRoot.parent.gameObject.SetActive(true);
                topplayerCardRoot.parent.gameObject.SetActive(true);
                leftplayerCardRoot.parent.gameObject.SetActive(false);
                rightplayerCardRoot.parent.gameObject.SetActive(false);

                playerAvatar.transform.parent.parent.gameObject.SetActive(true);
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(false);

                // With two seats, the only other member goes to TOP. Each player's turn index is
                // the number of players with a smaller userID. For example, IDs 7 and 3 give 3
                // index 0 and 7 index 1. This needs distinct IDs and exactly numberPlayer entries.
                Player[] seats = new Player[numberPlayer];
                foreach (Player player in players)
                {
                    if (player.userID != PhotonNetwork.player.ID)
                    {
                        player.playerAlign = Player.PlayerAlign.TOP;
                        player.name = "TopPlayer";

                        topplayerAvatar.sprite = player.playerAvatar;
                        topplayerName.text = player.playerName;
                        topplayerAchie.sprite = ResourcesManager.Instance.achievements[player.playerAchie - 1];
                        for (int i = 0; i < topplayerStars.childCount; i++)
                        {
                            if (i < player.playerStars)
                                topplayerStars.GetChild(i).gameObject.SetActive(true);
                            else
                                topplayerStars.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                    seats[players.Count (p => p.userID < player.userID)] = player;
                }

                // Writes the userID order back into players, replacing the join order.
                for (int i = 0; i < numberPlayer; i++)
                {
                    players[i] = seats[i];
                }
            }
            else if (numberPlayer == 3)
            {
                playerCardRoot.parent.gameObject.SetActive(true);
                topplayerCardRoot.parent.gameObject.SetActive(true);
                leftplayerCardRoot.parent.gameObject.SetActive(true);
                rightplayerCardRoot.parent.gameObject.SetActive(false);

                playerAvatar.transform.parent.parent.gameObject.SetActive(true);
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(false);

                // Finds the local seat's index in the current join order. It stays 0 if not found.
                int number = 0;
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].userID == PhotonNetwork.player.ID)
                    {
                        number = i;
                        break;
                    }
                }

                // Neighbors are the next indices around the circle in join order. For example,
                // local index 2 of 3 puts index 0 LEFT and index 1 TOP. The alignments are fixed
                // before the sort below, so screen positions hold while turn order becomes
                // ascending userID.
                int leftplayer = (number + 1) % 3;
                int topplayer = (number + 2) % 3;

                players[leftplayer].playerAlign = Player.PlayerAlign.LEFT;
                players[leftplayer].name = "LeftPlayer";
                leftplayerAvatar.sprite = players[leftplayer].playerAvatar;
                leftplayerName.text = players[leftplayer].playerName;

                leftplayerAchie.sprite = ResourcesManager.Instance.achievements[players[leftplayer].playerAchie - 1];
                for (int i = 0; i < leftplayerStars.childCount; i++)
                {
                    if (i < players[leftplayer].playerStars)
                        leftplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        leftplayerStars.GetChild(i).gameObject.SetActive(false);
                }

                players[topplayer].playerAlign = Player.PlayerAlign.TOP;
                players[topplayer].name = "TopPlayer";
                topplayerAvatar.sprite = players[topplayer].playerAvatar;
                topplayerName.text = players[topplayer].playerName;

                topplayerAchie.sprite = ResourcesManager.Instance.achievements[players[topplayer].playerAchie - 1];
                for (int i = 0; i < topplayerStars.childCount; i++)
                {
                    if (i < players[topplayer].playerStars)
                        topplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        topplayerStars.GetChild(i).gameObject.SetActive(false);
                }

                // Same userID ranking as the two-seat case, then copied back into players.
                Player[] seats = new Player[numberPlayer];
                foreach (Player player in players)
                {
                    seats[players.Count (p => p.userID < player.userID)] = player;
                }

                for (int i = 0; i < numberPlayer; i++)
                {
                    players[i] = seats[i];
                }
            }
            else
            {
                playerCardRoot.parent.gameObject.SetActive(true);
                topplayerCardRoot.parent.gameObject.SetActive(true);
                leftplayerCardRoot.parent.gameObject.SetActive(true);
                rightplayerCardRoot.parent.gameObject.SetActive(true);

                playerAvatar.transform.parent.parent.gameObject.SetActive(true);
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(true);
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(true);

                int number = 0;
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].userID == PhotonNetwork.player.ID)
                    {
                        number = i;
                        break;
                    }
                }

                // For example, local index 1 of 4 puts index 2 LEFT, 3 TOP and 0 RIGHT.
                int leftplayer = (number + 1) % 4;
                int topplayer = (number + 2) % 4;
                int rightplayer = (number + 3) % 4;

                players[leftplayer].playerAlign = Player.PlayerAlign.LEFT;
                players[leftplayer].name = "LeftPlayer";
                leftplayerAvatar.sprite = players[leftplayer].playerAvatar;
                leftplayerName.text = players[leftplayer].playerName;

                leftplayerAchie.sprite = ResourcesManager.Instance.achievements[players[leftplayer].playerAchie - 1];
                for (int i = 0; i < leftplayerStars.childCount; i++)
                {
                    if (i < players[leftplayer].playerStars)
                        leftplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        leftplayerStars.GetChild(i).gameObject.SetActive(false);
                }

                players[topplayer].playerAlign = Player.PlayerAlign.TOP;
                players[topplayer].name = "TopPlayer";
                topplayerAvatar.sprite = players[topplayer].playerAvatar;
                topplayerName.text = players[topplayer].playerName;

                topplayerAchie.sprite = ResourcesManager.Instance.achievements[players[topplayer].playerAchie - 1];
                for (int i = 0; i < topplayerStars.childCount; i++)
                {
                    if (i < players[topplayer].playerStars)
                        topplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        topplayerStars.GetChild(i).gameObject.SetActive(false);
                }

                players[rightplayer].playerAlign = Player.PlayerAlign.RIGHT;
                players[rightplayer].name = "RightPlayer";
                rightplayerAvatar.sprite = players[rightplayer].playerAvatar;
                rightplayerName.text = players[rightplayer].playerName;

                rightplayerAchie.sprite = ResourcesManager.Instance.achievements[players[rightplayer].playerAchie - 1];
                for (int i = 0; i < rightplayerStars.childCount; i++)
                {
                    if (i < players[rightplayer].playerStars)
                        rightplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        rightplayerStars.GetChild(i).gameObject.SetActive(false);
                }

                Player[] seats = new Player[numberPlayer];
                foreach (Player player in players)
                {
                    seats[players.Count (p => p.userID < player.userID)] = player;
                }

                for (int i = 0; i < numberPlayer; i++)
                {
                    players[i] = seats[i];
                }
            }

            showchatButton.SetActive (true);
		}

		// Resets the round flags after seating. Clearing bStart makes Update wait for CardManager
		// to start the deal.
		nFirst7Cards = STATE.IDLING;
		serverReady = true;
		canvas.enabled = true;
		fTimer = 0f;
		turnTimer = REMAINING;
		gameOver = false;
		gameReady = false;
		CardManager.Instance.bStart = false;

		if (PlayerPrefs.GetInt ("MusicOn", 1) == 1)
		{
			musicOnButton.SetActive (true);
			musicOffButton.SetActive (false);
			musicSource.mute = false;
		}
		else
		{
			musicOnButton.SetActive (false);
			musicOffButton.SetActive (true);
			musicSource.mute = true;
		}

		if (PlayerPrefs.GetInt ("SoundOn", 1) == 1)
		{
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
			soundSource.mute = false;
		}
		else
		{
			soundOnButton.SetActive (false);
			soundOffButton.SetActive (true);
			soundSource.mute = true;
		}
	}

	public void Quit ()
	{
		// Tears the round down and returns home. A banner is requested unless ads are removed.
		if (PlayerPrefs.GetInt (ADSREMOVED, 0) == 0)
		{
			Immortal.Instance.RequestBanner ();
		}

		// Online, leaves the room if still in it and closes the chat panel.
		if (gameMode == GAMEMODE.ONLINE)
		{
			if (PhotonNetwork.inRoom)
			{
				PhotonNetwork.LeaveRoom (true);
			}
			chatPanel.SetActive (false);
		}

		// Stops the effect, chat and avatar-download coroutines started here before the seats they
		// refer to are destroyed.
		StopAllCoroutines ();

		for (int i = 0; i < players.Count; i++)
		{
			Destroy (players [i].gameObject);
		}
		players.Clear ();

		// Clears the turn display and per-turn flags so the next round starts clean.
		playerTimerImage.fillAmount = 0;
		leftplayerTimerImage.fillAmount = 0;
		topplayerTimerImage.fillAmount = 0;
		rightplayerTimerImage.fillAmount = 0;
		playerTurnFx.SetActive (false);
		leftplayerTurnFx.SetActive (false);
		topplayerTurnFx.SetActive (false);
		rightplayerTurnFx.SetActive (false);
		needCardArrow.SetActive (false);
		nNeedCard = 0;
		wildColorBoard.SetActive (false);
		isWildDraw4 = false;
		HideUnoButton ();
		isClockWise = true;

		localPlayer = null;
		gameOver = false;
		CardManager.Instance.Clear ();
		serverReady = false;
		gameReady = false;
		canvas.enabled = false;

		gameMode = GAMEMODE.OFFLINE;
		// For example, with rateBy 3, the 3rd, 6th and 9th quit show the rate popup unless Rated
		// is set, and dismissing it opens home. Other quits open home directly.
		gameCount++;

		if (gameCount % ResourcesManager.Instance.rateBy == 0 && PlayerPrefs.GetInt ("Rated", 0) == 0)
		{
			RatePopup.Instance.Show (
				delegate { HomeManager.Instance.Show (); }
			);
		}
		else
		{
			HomeManager.Instance.Show ();
		}

		// Any object still tagged Player in the scene is destroyed as well.
		GameObject[] disconnectPlayer = GameObject.FindGameObjectsWithTag ("Player");
		foreach (GameObject g in disconnectPlayer)
		{
			Destroy (g);
		}

		WaitingPopup.Instance.Hide ();
	}

	/// <summary>
	/// Shares Quit's room exit, seat teardown and flag resets, but skips the banner, game count and
	/// rate check. It ends on the player-select popup in RANDOM mode.
	/// </summary>
	public void QuitnShow ()
	{
		if (gameMode == GAMEMODE.ONLINE)
		{
			if (PhotonNetwork.inRoom)
			{
				PhotonNetwork.LeaveRoom (true);
			}
			chatPanel.SetActive (false);
		}

		StopAllCoroutines ();

		for (int i = 0; i < players.Count; i++)
		{
			Destroy (players [i].gameObject);
		}
		players.Clear ();

		playerTimerImage.fillAmount = 0;
		leftplayerTimerImage.fillAmount = 0;
		topplayerTimerImage.fillAmount = 0;
		rightplayerTimerImage.fillAmount = 0;
		playerTurnFx.SetActive (false);
		leftplayerTurnFx.SetActive (false);
		topplayerTurnFx.SetActive (false);
		rightplayerTurnFx.SetActive (false);
		needCardArrow.SetActive (false);
		nNeedCard = 0;

		localPlayer = null;
		gameOver = false;
		CardManager.Instance.Clear ();
		serverReady = false;
		gameReady = false;
		canvas.enabled = false;

		gameMode = GAMEMODE.OFFLINE;

		GameObject[] disconnectPlayer = GameObject.FindGameObjectsWithTag ("Player");
		foreach (GameObject g in disconnectPlayer)
		{
			Destroy (g);
		}

		SelectPlayerPopup.Instance.Show (SelectPlayerPopup.CreateType.RANDOM);
		WaitingPopup.Instance.Hide ();
	}

	/// <summary>
	/// Ranks seats by fewest cards left, using repeated selection on a copy of players. Each pass
	/// finds the smallest hand (the earlier seat wins ties, since the test is strict) and appends
	/// its avatar and name. For example, hands of 0, 3 and 1 rank seats 0, 2, 1.
	/// </summary>
	private void CalculateGameOver ()
	{
		List<Player> copyplayers = new List<Player> (players);
		List<Sprite> sprites = new List<Sprite> ();
		List<string> charNames = new List<string> ();
		bool isWin = false;

		int cardnum = 0;
		int winnerIndex = -1;

		while (copyplayers.Count > 0)
		{
			int min = 100;
			for (int i = 0; i < copyplayers.Count; i++)
			{
				if (copyplayers [i].GetCards ().Count < min)
				{
					min = copyplayers [i].GetCards ().Count;
					cardnum = i;
				}
			}

			if (cardnum > -1)
			{
				// winnerIndex becomes the local seat's rank, and isWin is set only when that rank
				// is first.
				if (copyplayers [cardnum].playerAlign == Player.PlayerAlign.PLAYER)
				{
					winnerIndex = sprites.Count;
				}
				sprites.Add (copyplayers [cardnum].playerAvatar);
				charNames.Add (copyplayers [cardnum].playerName);

				if (sprites.Count == 1 && copyplayers [cardnum].playerAlign == Player.PlayerAlign.PLAYER)
				{
					isWin = true;
				}
				copyplayers.RemoveAt (cardnum);
			}
			else
			{
				break;
			}
		}

		if (isWin)
		{
			if (gameMode == GAMEMODE.ONLINE)
			{
				// Online wins raise the achievement level at 10, 100, 500 and 1000 wins. For
				// example, the 100th win stores level 3. Below 10 wins the stored level is left as
				// it is.
				int gamesWon = PlayerPrefs.GetInt (GAMEWON, 0) + 1;
				PlayerPrefs.SetInt (GAMEWON, gamesWon);
				if (gamesWon >= 1000)
				{
					PlayerPrefs.SetInt (GAMEACHIE, 5);
				}
				else if (gamesWon >= 500)
				{
					PlayerPrefs.SetInt (GAMEACHIE, 4);
				}
				else if (gamesWon >= 100)
				{
					PlayerPrefs.SetInt (GAMEACHIE, 3);
				}
				else if (gamesWon >= 10)
				{
					PlayerPrefs.SetInt (GAMEACHIE, 2);
				}
			}
			soundSource.PlayOneShot (winSound);
		}
		else
		{
			soundSource.PlayOneShot (loseSound);
		}

		// The interstitial is shown only when ads aren't removed and HomeManager's ad timer has
		// run down.
		if (PlayerPrefs.GetInt (ADSREMOVED, 0) == 0 && HomeManager.Instance.fAdsTimer <= 0)
		{
            Immortal.Instance.ShowUnityInterstitialAd(null);
        }

		GameOverManager.Instance.Show (sprites, charNames, isWin, winnerIndex);
		canvas.enabled = false;
	}

	public Vector3 GetCenterPosition ()
	{
		return colorCircle.transform.position;
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers see later reorders and removals.
	/// </summary>
	public List<Player> GetAllPlayers ()
	{
		return players;
	}

	public Player GetPlayer (int index)
	{
		// Out-of-range indices give null instead of throwing.
		if (index < 0 || index >= players.Count)
		{
			return null;
		}
		return players [index];
	}

	public Player GetLocalPlayer ()
	{
		return localPlayer;
	}

	/// <summary>
	/// GetPlayer and the Left, Top and Right getters each return the first seat with that
	/// alignment, or null if there is none.
	/// </summary>
	public Player GetPlayer ()
	{
		foreach (Player player in players)
		{
			if (player.playerAlign == Player.PlayerAlign.PLAYER)
			{
				return player;
			}
		}
		return null;
	}

	public Player GetLeftPlayer ()
	{
		foreach (Player player in players)
		{
			if (player.playerAlign == Player.PlayerAlign.LEFT)
			{
				return player;
			}
		}
		return null;
	}

	public Player GetTopPlayer ()
	{
		foreach (Player player in players)
		{
			if (player.playerAlign == Player.PlayerAlign.TOP)
			{
				return player;
			}
		}
		return null;
	}

	public Player GetRightPlayer ()
	{
		foreach (Player player in players)
		{
			if (player.playerAlign == Player.PlayerAlign.RIGHT)
			{
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the color now and updates the circle after ShowCurrentColor's 0.3 s delay.
	/// </summary>
	public void SetCurrentColor (UnoCard.CardColor color)
	{
		currentColor = color;
		StartCoroutine (ShowCurrentColor ());
	}

	public void SetCurrentType (UnoCard.CardType type)
	{
		currentType = type;
	}

	/// <summary>
	/// The circle is refreshed only for types declared before WILD in CardType. Wild colors arrive
	/// later through SetCurrentColor.
	/// </summary>
	public void SetCurrentCard (UnoCard card)
	{
		currentType = card.cardType;
		currentColor = card.cardColor;

		if (currentType < UnoCard.CardType.WILD)
		{
			StartCoroutine (ShowCurrentColor ());
		}
	}

	/// <summary>
	/// Starts the DISTRIBUTING phase, which Update then times.
	/// </summary>
	public void FinishFirst7Cards ()
	{
		nFirst7Cards = STATE.DISTRIBUTING;
	}

	public void PlayDistributeSound ()
	{
		soundSource.PlayOneShot (distributeSound);
	}

	public void PlayShuffleSound ()
	{
		soundSource.PlayOneShot (shuffleSound);
	}

	public bool IsChatPanelShowing ()
	{
		// Counts the panel as showing while x < 550. For example, at x = 580 partway through a
		// hide, it already reports closed.
		return chatPanel.GetComponent<RectTransform> ().anchoredPosition.x < 550f;
	}

	public void SetUnreadMessages (int number)
	{
		// Positive counts show the badge with the number. Zero or negative counts hide it and
		// clear the text.
		if (number > 0)
		{
			unreadMessagesText.text = number.ToString ();
			unreadMessagesText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			unreadMessagesText.text = string.Empty;
			unreadMessagesText.transform.parent.gameObject.SetActive (false);
		}
	}

	public bool IsPlaying ()
	{
		// True while the table canvas is enabled, that is between ServerPrepare or ServerReady and
		// the quit or game-over paths.
		return canvas.enabled;
	}

	private static bool TryParseInRange (object value, int min, int max, out int result)
	{
		// Parses the value's text and accepts min inclusive to max exclusive. For example, min 1
		// and max 6 accept 1 to 5. It is called with achievements.Count() + 1 so that every
		// 1-based level fits.
		return int.TryParse (value.ToString (), out result) && result >= min && result < max;
	}

	/// <summary>
	/// Adds to the stored coin total (a negative amount subtracts) and resets the star level from
	/// the new total: 10000 or more gives 5, 5000 gives 4, 2000 gives 3, 1000 gives 2, otherwise 1.
	/// For example, 4999 gives three stars. Then runs the callback if one was given.
	/// </summary>
	public void AddCoin (int coinAdd, System.Action callback)
	{
		int coins = PlayerPrefs.GetInt (COIN, 0);
		coins += coinAdd;

		PlayerPrefs.SetInt (COIN, coins);

		if (coins >= 10000)
		{
			PlayerPrefs.SetInt (GAMESTAR, 5);
		}
		else if (coins >= 5000)
		{
			PlayerPrefs.SetInt (GAMESTAR, 4);
		}
		else if (coins >= 2000)
		{
			PlayerPrefs.SetInt (GAMESTAR, 3);
		}
		else if (coins >= 1000)
		{
			PlayerPrefs.SetInt (GAMESTAR, 2);
		}
		else
		{
			PlayerPrefs.SetInt (GAMESTAR, 1);
		}

		if (callback != null)
		{
			callback ();
		}
	}

    private void PlayerDisplay()
    {
        // Draws the table while an online room is still filling. Hand areas follow the seat count,
        // and all avatars are hidden. The local avatar stays hidden until ServerReady.
        if (numberPlayer == 2)
        {
            playerCardRoot.parent.gameObject.SetActive(true);
            topplayerCardRoot.parent.gameObject.SetActive(true);
            leftplayerCardRoot.parent.gameObject.SetActive(false);
            rightplayerCardRoot.parent.gameObject.SetActive(false);
        }
        else if (numberPlayer == 3)
        {
            playerCardRoot.parent.gameObject.SetActive(true);
            topplayerCardRoot.parent.gameObject.SetActive(true);
            leftplayerCardRoot.parent.gameObject.SetActive(true);
            rightplayerCardRoot.parent.gameObject.SetActive(false);
        }
        else if (numberPlayer == 4)
        {
            playerCardRoot.parent.gameObject.SetActive(true);
            topplayerCardRoot.parent.gameObject.SetActive(true);
            leftplayerCardRoot.parent.gameObject.SetActive(true);
            rightplayerCardRoot.parent.gameObject.SetActive(true);
        }

        playerAvatar.transform.parent.parent.gameObject.SetActive(false);
        topplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
        leftplayerAvatar.transform.parent.parent.gameObject.SetActive(false);
        rightplayerAvatar.transform.parent.parent.gameObject.SetActive(false);

        if (numberPlayer == 3)
        {
            // Neighbors are counted from the local seat's join index. The < players.Count checks
            // skip positions nobody has taken yet.
            int number = 0;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].userID == PhotonNetwork.player.ID)
                {
                    number = i;
                    break;
                }
            }

            int leftplayer = (number + 1) % 3;
            int topplayer = (number + 2) % 3;

            if (leftplayer < players.Count)
            {
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(true);

                leftplayerAvatar.sprite = players[leftplayer].playerAvatar;
                leftplayerName.text = players[leftplayer].playerName;

                leftplayerAchie.sprite = ResourcesManager.Instance.achievements[players[leftplayer].playerAchie - 1];
                for (int i = 0; i < leftplayerStars.childCount; i++)
                {
                    if (i < players[leftplayer].playerStars)
                        leftplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        leftplayerStars.GetChild(i).gameObject.SetActive(false);
                }
            }

            if (topplayer < players.Count)
            {
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);

                topplayerAvatar.sprite = players[topplayer].playerAvatar;
                topplayerName.text = players[topplayer].playerName;

                topplayerAchie.sprite = ResourcesManager.Instance.achievements[players[topplayer].playerAchie - 1];
                for (int i = 0; i < topplayerStars.childCount; i++)
                {
                    if (i < players[topplayer].playerStars)
                        topplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        topplayerStars.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (numberPlayer == 4)
        {
            // For example, local index 0 of four seats with two joined fills only LEFT (index 1).
            // TOP at 2 and RIGHT at 3 stay hidden.
            int number = 0;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].userID == PhotonNetwork.player.ID)
                {
                    number = i;
                    break;
                }
            }

            int leftplayer = (number + 1) % 4;
            int topplayer = (number + 2) % 4;
            int rightplayer = (number + 3) % 4;

            if (leftplayer < players.Count)
            {
                leftplayerAvatar.transform.parent.parent.gameObject.SetActive(true);

                leftplayerAvatar.sprite = players[leftplayer].playerAvatar;
                leftplayerName.text = players[leftplayer].playerName;

                leftplayerAchie.sprite = ResourcesManager.Instance.achievements[players[leftplayer].playerAchie - 1];
                for (int i = 0; i < leftplayerStars.childCount; i++)
                {
                    if (i < players[leftplayer].playerStars)
                        leftplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        leftplayerStars.GetChild(i).gameObject.SetActive(false);
                }
            }

            if (topplayer < players.Count)
            {
                topplayerAvatar.transform.parent.parent.gameObject.SetActive(true);

                topplayerAvatar.sprite = players[topplayer].playerAvatar;
                topplayerName.text = players[topplayer].playerName;

                topplayerAchie.sprite = ResourcesManager.Instance.achievements[players[topplayer].playerAchie - 1];
                for (int i = 0; i < topplayerStars.childCount; i++)
                {
                    if (i < players[topplayer].playerStars)
                        topplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        topplayerStars.GetChild(i).gameObject.SetActive(false);
                }
            }

            if (rightplayer < players.Count)
            {
                rightplayerAvatar.transform.parent.parent.gameObject.SetActive(true);

                rightplayerAvatar.sprite = players[rightplayer].playerAvatar;
                rightplayerName.text = players[rightplayer].playerName;

                rightplayerAchie.sprite = ResourcesManager.Instance.achievements[players[rightplayer].playerAchie - 1];
                for (int i = 0; i < rightplayerStars.childCount; i++)
                {
                    if (i < players[rightplayer].playerStars)
                        rightplayerStars.GetChild(i).gameObject.SetActive(true);
                    else
                        rightplayerStars.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    #region PUN Callbacks

    /// <summary>
    /// When Photon reports leaving the room, destroys and forgets every seat. A Quit just before
    /// may already have emptied the list.
    /// </summary>
    public override void OnLeftRoom ()
	{
		Debug.Log ("OnLeftRoom()");
		foreach (Player player in players)
		{
			Destroy (player.gameObject);
		}
		players.Clear ();

		localPlayer = null;
	}

	public override void OnJoinedRoom ()
	{
        // The seat count comes from the room's MaxPlayers and is shared with OnlineController.
        OnlineController.Instance.currentMaxPlayer = numberPlayer = PhotonNetwork.room.MaxPlayers;

		GameObject g = Instantiate (ResourcesManager.Instance.playerPref);
		Player player = g.GetComponent<Player> ();
		player.name = "Player";

		player.playerName = PlayerPrefs.GetString (PLAYERNAME, "Guest-" + OnlineController.GetUniqueID ());
		player.playerAvatar = ResourcesManager.Instance.GetCurrentAvatar ();
		// Achievement and stars default to 1, so the 1-based badge index below stays at 0 or
		// above.
		player.playerAchie = PlayerPrefs.GetInt (GAMEACHIE, 1);
		player.playerStars = PlayerPrefs.GetInt (GAMESTAR, 1);
		player.MyTurn (false);
		player.userID = PhotonNetwork.player.ID;

		currentPlayer = 0;

		players.Add (player);
		localPlayer = player;

		playerAvatar.sprite = player.playerAvatar;
		playerName.text = player.playerName;

		playerAchie.sprite = ResourcesManager.Instance.achievements[player.playerAchie - 1];
		for (int i = 0; i < playerStars.childCount; i++)
		{
			if (i < player.playerStars)
				playerStars.GetChild(i).gameObject.SetActive(true);
			else
				playerStars.GetChild(i).gameObject.SetActive(false);
		}

		// Publishes Achievement, Stars and either AvatarIndex or AvatarUrl as string custom
		// properties, so other clients can build this seat. A negative currentAvatar means a
		// remote picture built from the stored profile ID is used instead.
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.CustomProperties;
		if (properties.ContainsKey ("Achievement"))
		{
			properties ["Achievement"] = PlayerPrefs.GetInt (GAMEACHIE, 1).ToString ();
		}
		else
		{
			properties.Add ("Achievement", PlayerPrefs.GetInt (GAMEACHIE, 1).ToString ());
		}

		if (properties.ContainsKey ("Stars"))
		{
			properties ["Stars"] = PlayerPrefs.GetInt (GAMESTAR, 1).ToString ();
		}
		else
		{
			properties.Add ("Stars", PlayerPrefs.GetInt (GAMESTAR, 1).ToString ());
		}

		if (ResourcesManager.Instance.currentAvatar >= 0)
		{
			if (!properties.ContainsKey ("AvatarIndex"))
			{
				properties.Add ("AvatarIndex", ResourcesManager.Instance.currentAvatar.ToString ());
			}
			else
			{
				properties ["AvatarIndex"] = ResourcesManager.Instance.currentAvatar.ToString ();
			}
		}
		else
		{
			if (!properties.ContainsKey ("AvatarUrl"))
			{
				properties.Add ("AvatarUrl", "https://graph.facebook.com/" + PlayerPrefs.GetString (PLAYERFBID, string.Empty) + "/picture");
			}
			else
			{
				properties ["AvatarUrl"] = "https://graph.facebook.com/" + PlayerPrefs.GetString (PLAYERFBID, string.Empty) + "/picture";
			}
		}

		PhotonNetwork.player.SetCustomProperties (properties);

		// Members already in the room get seats now. Later arrivals come through
		// OnPhotonPlayerConnected.
		if (PhotonNetwork.room.PlayerCount > 1)
		{
			for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
			{
				if (PhotonNetwork.playerList [i].ID != PhotonNetwork.player.ID)
				{
					g = Instantiate (ResourcesManager.Instance.playerPref);
					player = g.GetComponent<Player> ();

					player.playerName = PhotonNetwork.playerList [i].NickName;
					// Starts with a default avatar chosen by the prefab's alignment. An in-range
					// AvatarIndex replaces it at once, and an AvatarUrl download replaces it when
					// the download finishes.
					player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
					properties = PhotonNetwork.playerList [i].CustomProperties;
					if (properties.ContainsKey ("AvatarUrl"))
					{
						string avatar = properties ["AvatarUrl"].ToString ();
						StartCoroutine (StartGetOtherAvatar(player, avatar));
					}

					int parsed;
					// Remote values are range-checked before being used as indices: AvatarIndex
					// from 0 to count - 1, Achievement from 1 to count.
					if (properties.ContainsKey ("AvatarIndex") && TryParseInRange (properties ["AvatarIndex"], 0, ResourcesManager.Instance.defaultAvatars.Count (), out parsed))
					{
						player.playerAvatar = ResourcesManager.Instance.defaultAvatars [parsed].icon;
					}

					if (properties.ContainsKey ("Achievement") && TryParseInRange (properties ["Achievement"], 1, ResourcesManager.Instance.achievements.Count () + 1, out parsed))
					{
						player.playerAchie = parsed;
					}

					if (properties.ContainsKey ("Stars") && int.TryParse (properties ["Stars"].ToString (), out parsed))
					{
						player.playerStars = parsed;
					}

					player.userID = PhotonNetwork.playerList [i].ID;
					player.MyTurn (false);
					players.Add (player);
				}
			}
		}

		// A full room seats everyone at once. Otherwise the partial table is drawn and the game
		// waits.
		if (PhotonNetwork.room.PlayerCount == numberPlayer)
		{
			ServerReady ();
			WaitingPopup.Instance.Hide ();
		}
        else
        {
            PlayerDisplay();
        }
	}

	public override void OnPhotonPlayerConnected (PhotonPlayer newPlayer)
	{
		//A room whose game has started or ended takes no new seat
		if (gameOver || CardManager.Instance.bStart)
		{
			return;
		}

		// Rescans the whole member list and seats anyone without a matching userID. A missed or
		// repeated callback still ends with one seat per member.
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			bool seated = false;
			foreach (Player player in players)
			{
				if (PhotonNetwork.playerList [i].ID == player.userID)
				{
					seated = true;
					break;
				}
			}

			if (!seated)
			{
				GameObject g = Instantiate (ResourcesManager.Instance.playerPref);
				Player player = g.GetComponent<Player> ();

				player.playerName = PhotonNetwork.playerList [i].NickName;
				player.playerAvatar = ResourcesManager.Instance.defaultAvatars[(int)player.playerAlign].icon;
				player.userID = PhotonNetwork.playerList [i].ID;

				ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.playerList [i].CustomProperties;
				if (properties.ContainsKey ("AvatarUrl"))
				{
					string avatar = properties ["AvatarUrl"].ToString ();
					StartCoroutine (StartGetOtherAvatar (player, avatar));
				}

				int parsed;
				if (properties.ContainsKey ("AvatarIndex") && TryParseInRange (properties ["AvatarIndex"], 0, ResourcesManager.Instance.defaultAvatars.Count (), out parsed))
				{
					player.playerAvatar = ResourcesManager.Instance.defaultAvatars [parsed].icon;
				}

				if (properties.ContainsKey ("Achievement") && TryParseInRange (properties ["Achievement"], 1, ResourcesManager.Instance.achievements.Count () + 1, out parsed))
				{
					player.playerAchie = parsed;
				}

				if (properties.ContainsKey ("Stars") && int.TryParse (properties ["Stars"].ToString (), out parsed))
				{
					player.playerStars = parsed;
				}

				player.MyTurn (false);

				players.Add (player);
			}
		}

		// When this arrival fills the room, ServerReady runs and the waiting and private-room
		// popups close.
		if (PhotonNetwork.room.PlayerCount == numberPlayer)
		{
			ServerReady ();
			WaitingPopup.Instance.Hide ();
			InfoPrivateRoomPopup.Instance.Hide ();
		}
        else
        {
            PlayerDisplay();
        }
	}

	public override void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
	{
		if (gameOver)
		{
			return;
		}

		// During a round, a departure ends it for everyone left. Both flags drop at once so Update
		// stops. A popup announces a coin reward by seat count, which is paid after Quit when the
		// popup is dismissed.
		if (serverReady || gameReady)
		{
			gameReady = false;
			serverReady = false;

			// 2 is the amount used when numberPlayer is not between 2 and 4.
			int coin = 2;
            if (numberPlayer == 2)
            {
                coin = ResourcesManager.Instance.twoOutCoin;
            }
            else if (numberPlayer == 3)
            {
                coin = ResourcesManager.Instance.threeOutCoin;
            }
            else if (numberPlayer == 4)
            {
                coin = ResourcesManager.Instance.fourOutCoin;
            }

            MessagePopup.Instance.Show ("Players left!!", "Oops! other player has left the game.\nYou'll get <color=yellow>" + coin + "</color> coins.", 
				delegate {
					Quit ();
					
					// Recomputed inside the callback from numberPlayer, which Quit leaves
					// unchanged, so it matches the amount in the message.
					int getcoin = 2;
                    if (numberPlayer == 2)
                    {
                        getcoin = ResourcesManager.Instance.twoOutCoin;
                    }
                    else if (numberPlayer == 3)
                    {
                        getcoin = ResourcesManager.Instance.threeOutCoin;
                    }
                    else if (numberPlayer == 4)
                    {
                        getcoin = ResourcesManager.Instance.fourOutCoin;
                    }

                    AddCoin (getcoin,
						delegate {
							StartCoroutine (HomeManager.Instance.ShowCoinFx ());
						}
					);
				}
			);

		}
		else
		{
			// Before the round starts, the leaver's seat is destroyed and removed by userID, and
			// the waiting table is redrawn.
			for (int i = 0; i < players.Count; i++)
			{
				if (players[i].userID == otherPlayer.ID)
				{
					Destroy (players [i].gameObject);
					players.RemoveAt (i);
					break;
				}
			}

            PlayerDisplay();
        }
	}

	public override void OnConnectionFail (DisconnectCause cause)
	{
		// Interrupts only an unfinished online round. Dismissing the popup runs Quit.
		if(gameMode == GAMEMODE.ONLINE && !gameOver)
		{
			MessagePopup.Instance.Show ("Network Error!!", "Oops! Connection failed, please try again.", Quit);
		}
	}

	#endregion
}
