using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	public enum PlayerAlign
	{
		PLAYER,
		LEFT,
		TOP,
		RIGHT
	}

	//Pause of a computer player before it moves
	private const float THINKTIME = 1.5f;

	public PlayerAlign playerAlign;
	public string playerName;
	public Sprite playerAvatar;
	public int playerAchie = 1;
	public int playerStars;
	public int userID;

	[HideInInspector]
	public int nUno;

	private List<UnoCard> cards = new List<UnoCard>();

	private bool isMyTurn;

	private float thinkTimer;

	private void Update ()
	{
		GameManager gameManager = GameManager.Instance;

		if (!isMyTurn || !gameManager.gameReady || gameManager.gameOver || gameManager.nFirst7Cards != GameManager.STATE.PLAYING)
		{
			return;
		}

		if (this == gameManager.GetLocalPlayer ())
		{
			if (gameManager.wildColorBoard.activeInHierarchy)
			{
				return;
			}

			if (cards.Count == 1 && nUno != 2 && !gameManager.unoButton.activeSelf)
			{
				gameManager.ShowUnoButton ();
			}

			if (gameManager.nNeedCard == 0 && !CheckCards ())
			{
				gameManager.nNeedCard = 1;
			}
			else if (gameManager.nNeedCard == 2 && !CheckCards ())
			{
				Pass ();
			}
		}
		else if (GameManager.gameMode == GameManager.GAMEMODE.OFFLINE)
		{
			thinkTimer -= Time.deltaTime;
			if (thinkTimer <= 0)
			{
				thinkTimer = THINKTIME;
				Move ();
			}
		}
	}

	public void ClampCard (UnoCard card, bool first7Cards)
	{
		cards.Add (card);
		nUno = 0;

		if (first7Cards)
		{
			card.transform.position = GetCardRoot ().position;
		}
		else
		{
			RePositionCards ();
		}
	}

	public void RePositionCards ()
	{
		Vector3 center = GetCardRoot ().position;

		for (int i = 0; i < cards.Count; i++)
		{
			float offset = i - (cards.Count - 1) / 2f;

			if (playerAlign == PlayerAlign.PLAYER)
			{
				cards [i].transform.position = center + new Vector3 (offset * GameManager.CARDRANGE2, 0, 0);
			}
			else if (playerAlign == PlayerAlign.TOP)
			{
				cards [i].transform.position = center + new Vector3 (offset * GameManager.CARDRANGE, 0, 0);
			}
			else
			{
				cards [i].transform.position = center + new Vector3 (0, offset * GameManager.CARDRANGE, 0);
			}
		}
	}

	public List<UnoCard> GetCards ()
	{
		return cards;
	}

	//Has a card that fits
	public bool CheckCards ()
	{
		foreach (UnoCard card in cards)
		{
			if (Fits (card))
			{
				return true;
			}
		}
		return false;
	}

	public void MyTurn (bool myTurn)
	{
		isMyTurn = myTurn;

		if (myTurn)
		{
			GameManager.Instance.nNeedCard = 0;
			thinkTimer = THINKTIME;
		}
	}

	//Plays for this seat: called every frame once the turn time is up, and by a computer player after its pause
	public void Move ()
	{
		GameManager gameManager = GameManager.Instance;

		//A remote player moves on its own client
		if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE && this != gameManager.GetLocalPlayer ())
		{
			return;
		}

		if (gameManager.wildColorBoard.activeInHierarchy)
		{
			ChooseColor ();
			return;
		}

		UnoCard card = FindCard ();
		if (card != null)
		{
			PlayCard (card);

			if (gameManager.wildColorBoard.activeInHierarchy)
			{
				ChooseColor ();
			}
		}
		else if (gameManager.nNeedCard != 2)
		{
			gameManager.nNeedCard = 1;
			gameManager.NewCard ();
		}
		else
		{
			Pass ();
		}
	}

	public void Reset ()
	{
		isMyTurn = false;
	}

	//Plays a card of the local or a computer player
	public void PlayCard (UnoCard card)
	{
		GameManager gameManager = GameManager.Instance;
		bool isLocal = this == gameManager.GetLocalPlayer ();

		if (!cards.Contains (card) || !Fits (card))
		{
			return;
		}

		Discard (card);

		//WildChoose* sends the wild cards, unless the game ends with them
		if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE && (card.cardType < UnoCard.CardType.WILD || cards.Count == 0))
		{
			gameManager.MakeTurn (this, card);
		}

		if (cards.Count == 1)
		{
			if (isLocal)
			{
				gameManager.ShowUnoButton ();
			}
			else
			{
				gameManager.Uno (this);
			}
		}

		Effect (card, isLocal, null);
	}

	//Online: the card a remote player played (MOVE)
	public void OtherUseCard (int code, int color)
	{
		UnoCard card = cards.Find (c => c.cardCode == code);
		if (card == null)
		{
			return;
		}

		Discard (card);
		Effect (card, false, (UnoCard.CardColor)color);
	}

	//What the card on the table does next: a local card opens the colour board, a computer player's
	//wild takes its most held colour; a remote card (remoteColor) comes with its colour, and the cards
	//it makes the next seat draw come in messages of their own
	private void Effect (UnoCard card, bool isLocal, UnoCard.CardColor? remoteColor)
	{
		GameManager gameManager = GameManager.Instance;

		switch (card.cardType)
		{
		case UnoCard.CardType.SKIP:
			gameManager.SkipPlayer ();
			break;
		case UnoCard.CardType.REVERSE:
			gameManager.Reverse ();
			break;
		case UnoCard.CardType.DRAW2:
			if (remoteColor == null)
			{
				gameManager.Draw2 ();
			}
			else
			{
				gameManager.Draw2Other ();
			}
			break;
		case UnoCard.CardType.WILD:
			if (isLocal)
			{
				gameManager.Wild ();
			}
			else
			{
				gameManager.WildOther (remoteColor ?? MostColor ());
			}
			break;
		case UnoCard.CardType.WILDDRAW4:
			if (isLocal)
			{
				gameManager.WildDraw4 ();
			}
			else if (remoteColor == null)
			{
				gameManager.WildDraw4Other ((int)MostColor ());
			}
			else
			{
				gameManager.WildDraw4Other (remoteColor.Value);
			}
			break;
		default:
			gameManager.NextPlayer ();
			break;
		}
	}

	//The card goes from the hand to the table; an empty hand ends the game
	private void Discard (UnoCard card)
	{
		cards.Remove (card);
		CardManager.Instance.ShowCard (card);
		RePositionCards ();

		if (cards.Count == 0)
		{
			GameManager.Instance.gameOver = true;
		}
	}

	private bool Fits (UnoCard card)
	{
		GameManager gameManager = GameManager.Instance;

		return card.cardType == UnoCard.CardType.WILD || card.cardType == UnoCard.CardType.WILDDRAW4
			|| card.cardColor == gameManager.currentColor || card.cardType == gameManager.currentType;
	}

	//A fitting card, the wild ones last
	private UnoCard FindCard ()
	{
		UnoCard wildCard = null;

		foreach (UnoCard card in cards)
		{
			if (Fits (card))
			{
				if (card.cardType < UnoCard.CardType.WILD)
				{
					return card;
				}
				wildCard = card;
			}
		}
		return wildCard;
	}

	//The colour held most
	private UnoCard.CardColor MostColor ()
	{
		int[] counts = new int[4];

		foreach (UnoCard card in cards)
		{
			if (card.cardType < UnoCard.CardType.WILD)
			{
				counts [(int)card.cardColor]++;
			}
		}

		int best = 0;
		for (int i = 1; i < counts.Length; i++)
		{
			if (counts [i] > counts [best])
			{
				best = i;
			}
		}
		return (UnoCard.CardColor)best;
	}

	//The local player's colour board
	private void ChooseColor ()
	{
		GameManager gameManager = GameManager.Instance;

		switch (MostColor ())
		{
		case UnoCard.CardColor.RED:
			gameManager.WildChooseRed ();
			break;
		case UnoCard.CardColor.YELLOW:
			gameManager.WildChooseYellow ();
			break;
		case UnoCard.CardColor.GREEN:
			gameManager.WildChooseGreen ();
			break;
		default:
			gameManager.WildChooseBlue ();
			break;
		}
	}

	//No card fits after the draw
	private void Pass ()
	{
		if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
		{
			PhotonNetwork.RaiseEvent ((byte)OnlineController.PUNEventCode.NEXT, null, true, null);
		}

		GameManager.Instance.NextPlayer ();
	}

	private Transform GetCardRoot ()
	{
		GameManager gameManager = GameManager.Instance;

		if (playerAlign == PlayerAlign.LEFT)
		{
			return gameManager.leftplayerCardRoot;
		}
		else if (playerAlign == PlayerAlign.TOP)
		{
			return gameManager.topplayerCardRoot;
		}
		else if (playerAlign == PlayerAlign.RIGHT)
		{
			return gameManager.rightplayerCardRoot;
		}
		return gameManager.playerCardRoot;
	}
}
