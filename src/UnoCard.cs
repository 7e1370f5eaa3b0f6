/*
 * A table card that shows its face sprite while opened or debug-opened and its back otherwise, and
 * turns a tap into the local player's PlayCard. OpenCard, Reset and DebugOpenCard each set a flag
 * and then redraw through ShowSide. DisableCard only blocks taps and leaves the sprite as it is.
 * Reset puts the card back on the deck, face down and tappable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnoCard : MonoBehaviour
{
	public enum CardType
	{
		NUM0,
		NUM1,
		NUM2,
		NUM3,
		NUM4,
		NUM5,
		NUM6,
		NUM7,
		NUM8,
		NUM9,
		SKIP,
		REVERSE,
		DRAW2,
		WILD,
		WILDDRAW4,
		FREE
	}

	public enum CardColor
	{
		RED,
		YELLOW,
		GREEN,
		BLUE
	}

	public CardType cardType;
	public CardColor cardColor;

	//back
	public Sprite leftSideSprite;
	//face
	public Sprite rightSideSprite;

	private bool isOpen;
	private bool isDebugOpen;
	private bool isDisabled;

	public int cardCode
	{
		get
		{
			// The code is color times 100 plus type, so BLUE (3) with DRAW2 (12) gives 312.
			return (int)cardColor * 100 + (int)cardType;
		}
	}

	private void Start ()
	{
		ShowSide ();
	}

	public void OpenCard ()
	{
		isOpen = true;
		ShowSide ();
	}

	public void DisableCard ()
	{
		isDisabled = true;
	}

	public void MovetoCenter ()
	{
		transform.position = GameManager.Instance.GetCenterPosition ();
	}

	//Back into the deck, face down
	public void Reset ()
	{
		// isDebugOpen is left as it is, so a debug-opened card still shows its face after Reset.
		isOpen = false;
		isDisabled = false;
		transform.position = GameManager.Instance.cardDeckTransform.position;
		ShowSide ();
	}

	public void DebugOpenCard (bool open)
	{
		isDebugOpen = open;
		ShowSide ();
	}

	//Tap: plays the card for the local player on that player's turn
	public void OnClick ()
	{
		GameManager gameManager = GameManager.Instance;
		Player player = gameManager.GetLocalPlayer ();

		if (isDisabled || player == null || !gameManager.gameReady || gameManager.gameOver || gameManager.nFirst7Cards != GameManager.STATE.PLAYING)
		{
			return;
		}

		if (gameManager.wildColorBoard.activeInHierarchy || gameManager.GetPlayer (gameManager.currentPlayer) != player)
		{
			return;
		}

		player.PlayCard (this);
	}

	private void ShowSide ()
	{
		GetComponent<Image> ().sprite = (isOpen || isDebugOpen) ? rightSideSprite : leftSideSprite;
	}
}
