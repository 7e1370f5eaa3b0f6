using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// An offline table arranged card by card through the game's own members. A card is named by its
/// cardCode (colour * 100 + type): 7 red 7, 301 blue 1, 10 red skip, 13 wild, 14 wild draw 4;
/// type 15 (FREE) on the table is a wild whose colour was chosen.
/// </summary>
static class Table
{
	public const string Filler = "309,309,309,309,309,309,309,309";

	public static GameManager Game => GameManager.Instance;
	public static Player Seat (int i) => Game.GetPlayer (i);
	public static int Count (int seat) => Seat (seat).GetCards ().Count;
	public static int TableCode => (int)Game.currentColor * 100 + (int)Game.currentType;
	public static bool Open (Component popup) => popup.transform.GetChild (0).gameObject.activeSelf;
	public static bool FaceUp (UnoCard card) => card.GetComponent<Image> ().sprite != card.leftSideSprite;

	public static int[] Codes (string list) =>
		list.Split (',', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse).ToArray ();

	/// <summary>A fresh launch and an offline game, dealt, at your first turn: four seats from home, two or three by ServerReady as numberPlayer says.</summary>
	public static void Start (int seats = 4, Action<string> prepare = null)
	{
		GameScene.Start (prepare);
		if (seats == 4)
		{
			HomeManager.Instance.PlayComputer2 ();
		}
		else
		{
			GameManager.numberPlayer = seats;
			Game.ServerReady ();
			HomeManager.Instance.Hide ();
		}
		UntilPlaying ();
	}

	public static void UntilPlaying () => Until (() => Game.nFirst7Cards == GameManager.STATE.PLAYING, 10);

	/// <summary>Frames until done, for at most that many seconds.</summary>
	public static void Until (Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done (); t += Engine.FrameTime)
		{
			Engine.Frame ();
		}
	}

	public static UnoCard Card (int code)
	{
		UnoCard card = UnityEngine.Object.Instantiate (CardManager.Instance.cardPref).GetComponent<UnoCard> ();
		card.cardColor = (UnoCard.CardColor)(code / 100);
		card.cardType = (UnoCard.CardType)(code % 100);
		card.leftSideSprite = ResourcesManager.Instance.GetCurrentCardDeck ().leftSide;
		card.transform.SetParent (Game.cardRootTransform, false);
		return card;
	}

	/// <summary>New cards everywhere: the deck (top first), the table (last one on top), each seat's hand. Returns the table's cards.</summary>
	public static List<UnoCard> Arrange (string deck, string table, params string[] hands)
	{
		CardManager.Instance.OtherNewDeck (Codes (deck));
		List<UnoCard> shown = new List<UnoCard> ();
		foreach (int code in Codes (table))
		{
			bool chosen = code % 100 == (int)UnoCard.CardType.FREE;
			shown.Add (Card (chosen ? code - 2 : code));
			CardManager.Instance.ShowCard (shown.Last ());
			if (chosen)
			{
				Game.SetCurrentColor ((UnoCard.CardColor)(code / 100));
				Game.SetCurrentType (UnoCard.CardType.FREE);
			}
		}
		for (int i = 0; i < hands.Length; i++)
		{
			Seat (i).GetCards ().Clear ();
			foreach (int code in Codes (hands [i]))
			{
				UnoCard card = Card (code);
				if (i == 0)
				{
					card.OpenCard ();
				}
				Seat (i).ClampCard (card, false);
			}
		}
		return shown;
	}

	/// <summary>Taps the local hand's card of that code, as the host's tap does.</summary>
	public static void Tap (int code) => Seat (0).GetCards ().First (c => c.cardCode == code).OnClick ();
}

public class RulesTests
{
	static GameManager Game => Table.Game;

	[Fact]
	public void EachDealHoldsOneZeroTwoOfEachOtherColouredCardFourOfEachWildAndANumberFirstOnTheTable ()
	{
		Table.Start ();

		UnoCard[] cards = UnityEngine.Object.FindObjectsOfType<UnoCard> ();
		Assert.Equal (108, cards.Length);
		for (int color = 0; color < 4; color++)
		{
			for (int type = 0; type <= (int)UnoCard.CardType.WILDDRAW4; type++)
			{
				int expected = type == 0 || type >= (int)UnoCard.CardType.WILD ? 1 : 2;
				Assert.Equal (expected, cards.Count (c => c.cardCode == color * 100 + type));
			}
		}
		Assert.True (CardManager.Instance.GetLastShowedCard ().cardType <= UnoCard.CardType.NUM9);
	}

	[Theory]
	[InlineData ("5", 305, true)]     // same type
	[InlineData ("5", 313, true)]     // wild
	[InlineData ("215", 200, true)]   // same colour: after a wild, the chosen one
	[InlineData ("215", 0, false)]    // ... and no other
	public void ACardFitsByColourOrTypeOrAsAWildAndAfterAWildByTheChosenColour (string table, int card, bool fits)
	{
		Table.Start ();
		Table.Arrange (Table.Filler, table, card + ",109", "301", "301", "301");

		Table.Tap (card);

		Assert.Equal (fits ? 1 : 2, Table.Count (0));
		Assert.Equal (fits, CardManager.Instance.GetLastShowedCard ().cardCode == card);
		if (!fits)
		{
			Assert.Equal (0, Game.currentPlayer);
		}
	}

	[Theory]
	[InlineData (4, true, 10, 2, -1)]
	[InlineData (4, true, 11, 3, -1)]
	[InlineData (4, true, 12, 2, 1)]
	[InlineData (4, true, 13, 1, -1)]
	[InlineData (4, true, 14, 2, 1)]
	[InlineData (4, false, 7, 3, -1)]    // anticlockwise: once
	[InlineData (4, false, 10, 2, -1)]   // ... and twice
	[InlineData (2, true, 11, 0, -1)]    // two seats: REVERSE keeps the turn
	public void EachCardPassesTheTurnByItsEffectBothWaysAndAReverseKeepsItForTwoSeats (int seats, bool clockwise, int card, int next, int drawer)
	{
		Table.Start (seats);
		Table.Arrange (Table.Filler, "5", new[] { card + ",201,202" }.Concat (Enumerable.Repeat ("301,302,303", seats - 1)).ToArray ());
		Game.isClockWise = clockwise;

		Table.Tap (card);
		if (card >= (int)UnoCard.CardType.WILD)
		{
			Assert.True (Game.wildColorBoard.activeSelf);
			Game.WildChooseBlue ();
		}
		GameScene.Run (0.5f);

		Assert.Equal (next, Game.currentPlayer);
		Assert.Equal (clockwise != (card == (int)UnoCard.CardType.REVERSE), Game.isClockWise);
		Assert.Equal (card >= (int)UnoCard.CardType.WILD ? 315 : card, Table.TableCode);
		Assert.False (Game.wildColorBoard.activeSelf);
		Assert.Equal (2, Table.Count (0));
		for (int i = 1; i < seats; i++)
		{
			Assert.Equal (i != drawer ? 3 : card == (int)UnoCard.CardType.DRAW2 ? 5 : 7, Table.Count (i));
		}
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void DrawingTheDecksLastCardEndsTheDrawAndHidesTheDeckCover ()
	{
		Table.Start ();
		Table.Arrange ("201", "5", "301,302", "301", "301", "301");
		GameScene.Run (0.1f);

		Game.NewCard ();
		GameScene.Run (0.3f);

		Assert.Equal (0, CardManager.Instance.GetCardCount ());
		Assert.False (CardManager.Instance.isDistribute);
		Assert.False (Game.unodeckCover.activeSelf);
	}

	[Fact]
	public void NewCardDrawsOneOnlyOnceAndADrawnCardThatFitsStaysYoursToPlay ()
	{
		const int drawn = 8;   // red 8 on red 5
		Table.Start ();
		Table.Arrange (drawn + "," + Table.Filler, "5", "201,302", "301", "301", "301");
		GameScene.Run (0.1f);
		Assert.Equal (1, Game.nNeedCard);
		Assert.True (Game.needCardArrow.activeSelf);

		Game.NewCard ();
		Game.NewCard ();
		Assert.Equal (3, Table.Count (0));
		Assert.Equal (drawn, Table.Seat (0).GetCards ().Last ().cardCode);
		GameScene.Run (0.3f);

		Assert.Equal (0, Game.currentPlayer);
		Assert.Equal (3, Table.Count (0));
		Table.Tap (drawn);
		Assert.Equal (drawn, CardManager.Instance.GetLastShowedCard ().cardCode);
	}

	[Theory]
	[InlineData ("13,3,301,302", 309, 3, 2, "2,3,3,3")]       // a fitting card before the wild
	[InlineData ("13,301,302,204", 309, 315, 2, "2,3,3,3")]   // the wild: the colour held most
	[InlineData ("14,201,203,301", 309, 215, 3, "2,3,7,3")]   // wild draw 4: the next draws four, skipped
	[InlineData ("301,302", 209, 7, 2, "2,3,3,3")]            // stuck: draws one, it does not fit, passes
	[InlineData ("301,302", 9, 9, 2, "2,2,3,3")]              // stuck: draws one that fits and plays it
	public void AComputerSeatPlaysAFittingCardPicksItsMostHeldColourForAWildOrDrawsAfterItsPause (string hand, int deckTop, int table, int next, string counts)
	{
		Table.Start ();
		Table.Arrange (deckTop + "," + Table.Filler, "5", "7,201,202", hand, "301,302,303", "301,302,303");
		Table.Tap (7);
		GameScene.Run (1.2f);
		Assert.Equal (1, Game.currentPlayer);

		Table.Until (() => Game.currentPlayer != 1, 5);
		GameScene.Run (0.3f);

		Assert.Equal (next, Game.currentPlayer);
		Assert.Equal (table, Table.TableCode);
		Assert.Equal (Table.Codes (counts), Enumerable.Range (0, 4).Select (Table.Count));
		Assert.False (Game.wildColorBoard.activeSelf);
	}

	[Theory]
	[InlineData (false)]   // a wild played, the colour held most chosen
	[InlineData (true)]    // the colour board left open after a tap
	public void ATimedOutTurnChoosesTheColourForYourWildAndLeavesNoColourBoardOpen (bool tapped)
	{
		Table.Start ();
		Table.Arrange (Table.Filler, "5", "13,201,202", "301,302", "301,302", "301,302");
		if (tapped)
		{
			Table.Tap (13);
			Assert.True (Game.wildColorBoard.activeSelf);
		}

		Table.Until (() => Game.currentPlayer != 0, GameManager.REMAINING + 1);

		Assert.Equal (1, Game.currentPlayer);
		Assert.Equal (215, Table.TableCode);
		Assert.Equal (2, Table.Count (0));
		Assert.False (Game.wildColorBoard.activeSelf);
	}

	[Theory]
	[InlineData (4, 2, "2,1,0,3", "2,1,0,3")]
	[InlineData (4, 1, "2,0,2,1", "1,3,0,2")]   // equal counts: the earlier seat first
	[InlineData (3, 1, "4,0,2", "1,2,0")]
	[InlineData (2, 1, "5,0", "1,0")]
	public void GameOverRanksTheSeatsByCardsLeftWhenAComputerSeatWins (int seats, int winner, string left, string order)
	{
		Table.Start (seats);
		int[] n = Table.Codes (left);
		string[] hands = Enumerable.Range (0, seats).Select (i => i == winner ? "7" : string.Join (",", Enumerable.Repeat ("201", n [i]))).ToArray ();
		int lead = winner == 1 ? 8 : 10;   // your card that hands the turn to the winner
		hands [0] = lead + "," + hands [0];
		Table.Arrange (Table.Filler, "5", hands);
		string[] names = Enumerable.Range (0, seats).Select (i => Table.Seat (i).playerName).ToArray ();
		GameOverManager over = GameOverManager.Instance;

		Table.Tap (lead);
		Table.Until (() => over.IsShowing (), 6);
		GameScene.Run (0.3f);

		int[] ranked = Table.Codes (order);
		Assert.True (over.IsShowing () && over.loseImage.activeSelf && over.first.activeSelf);
		Assert.False (over.winnerImage.activeSelf || over.firstwinner.activeSelf);
		Text[] slots = { over.firstName, over.secondName, over.thirdName, over.fourthName };
		for (int r = 0; r < seats; r++)
		{
			Assert.Equal (names [ranked [r]], slots [r].text);
		}
		Assert.Equal (seats > 2, over.third.activeSelf);
		Assert.Equal (seats > 3, over.fourth.activeSelf);
		GameObject[] fx = { over.firstwinnerFx, over.secondFx, over.thirdFx, over.fourFx };
		for (int r = 0; r < fx.Length; r++)
		{
			Assert.Equal (r == Array.IndexOf (ranked, 0), fx [r].activeSelf);
		}
	}

	[Theory]
	[InlineData (0, true, 100)]    // no stake: nothing taken, nothing paid
	[InlineData (3, false, 80)]    // lost: the stake stays taken
	public void ContinuePaysNothingForALostBetOrAZeroStake (int toggle, bool win, int coins)
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 100)));
		BetPopup bet = BetPopup.Instance;
		bet.Show ();
		new[] { bet.firstToggle, bet.secondToggle, bet.thirdToggle, bet.fourthToggle } [toggle].isOn = true;
		bet.Play ();
		Assert.Equal (100 - new[] { 0, 10, 15, 20 } [toggle], PlayerPrefs.GetInt (GameManager.COIN, 0));
		Table.UntilPlaying ();

		Table.Arrange (Table.Filler, "5", win ? "7" : "8,201", win ? "301" : "7", "301", "301");
		Table.Tap (win ? 7 : 8);
		Table.Until (() => GameOverManager.Instance.IsShowing (), 6);
		GameOverManager.Instance.Continue ();

		Assert.Equal (coins, PlayerPrefs.GetInt (GameManager.COIN, 0));
	}

	[Theory]
	[InlineData (3, 8)]
	[InlineData (4, 10)]
	public void AnOnlineWinPaysByPlayerCount (int players, int coins)
	{
		GameScene.Start ();
		GameManager.gameMode = GameManager.GAMEMODE.ONLINE;
		GameManager.numberPlayer = players;

		Game.DebugWin ();
		GameOverManager.Instance.Continue ();

		Assert.Equal (coins, PlayerPrefs.GetInt (GameManager.COIN, 0));
	}

	[Theory]
	[InlineData ("309,309,309", "14,201", true)]        // a wild draw 4 held, fewer than four left
	[InlineData ("309,309,309,309", "14,201", false)]
	[InlineData ("309", "12,301", true)]                // a draw 2 held, fewer than two left
	[InlineData ("309", "201,301", true)]               // fewer than two left, nothing fits
	[InlineData ("309", "8,301", false)]
	[InlineData ("309,309", "201,301", false)]
	public void CheckShuffleReshufflesWhenTheNextSeatMayNeedMoreCardsThanTheDeckHolds (string deck, string nextHand, bool shuffles)
	{
		Table.Start ();
		Table.Arrange (deck, "1,2,5", "7,201,202", nextHand, "301", "301");

		Table.Tap (7);

		Assert.Equal (Table.Codes (deck).Length + (shuffles ? 2 : 0), CardManager.Instance.GetCardCount ());
		Assert.Equal (shuffles, Game.shuffleAnimation.activeSelf);
	}
}
