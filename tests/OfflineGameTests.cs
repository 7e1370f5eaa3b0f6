/*
 * Plays offline games against the computer. Tests either launch through GameScene and press a play
 * button, or use Table.Start to reach a running game. Table.Arrange then sets the cards by code,
 * read in these tests as the deck, the table pile and one hand per seat. Table.Tap plays a card
 * from the local hand, while Table.Until runs game time until a condition holds or a limit passes.
 * Asserts read GameManager state, CardManager counts and the shown popups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OfflineGameTests
{
	static GameManager Game => Table.Game;
	static bool HomeShown () => HomeManager.Instance.GetComponent<Canvas> ().enabled;

	[Fact]
	public void PlayComputerDealsFourSeatsSevenCardsAndANumberCard ()
	{
		GameScene.Start ();

		HomeManager.Instance.PlayComputer ();
		Table.UntilPlaying ();

		List<Player> seats = Game.GetAllPlayers ();
		// Seats are dealt clockwise from the local player, and the computer seats take
		// defaultNames from index 1 on.
		Assert.Equal (new[] { Player.PlayerAlign.PLAYER, Player.PlayerAlign.LEFT, Player.PlayerAlign.TOP, Player.PlayerAlign.RIGHT }, seats.Select (p => p.playerAlign));
		Assert.Equal (ResourcesManager.Instance.defaultNames.Skip (1), seats.Skip (1).Select (p => p.playerName));
		Assert.All (seats, p => Assert.Equal (7, p.GetCards ().Count));
		// A 108 card deck, less 4 seats of 7 cards and the one card turned up, leaves 79.
		Assert.Equal (108 - 4 * 7 - 1, CardManager.Instance.GetCardCount ());
		UnoCard first = CardManager.Instance.GetLastShowedCard ();
		Assert.True (first.cardType <= UnoCard.CardType.NUM9);
		Assert.Equal (first.cardCode, Table.TableCode);
		Assert.Same (seats [0], Game.GetLocalPlayer ());
		Assert.Equal (0, Game.currentPlayer);
		Assert.True (Game.IsPlaying ());
		Assert.False (HomeShown ());
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void TappingAFittingCardPlaysItAndPassesTheTurnAnUnfittingOneStays ()
	{
		Table.Start ();
		Table.Arrange (Table.Filler, "5", "301,7,202", "201", "201", "201");

		// Code 301 does not fit table code 5, so the hand keeps its 3 cards and the turn stays on
		// seat 0; code 7 then fits and passes the turn to seat 1.
		Table.Tap (301);
		Assert.Equal (3, Table.Count (0));
		Assert.Equal (0, Game.currentPlayer);

		Table.Tap (7);
		Assert.Equal (2, Table.Count (0));
		Assert.Equal (7, CardManager.Instance.GetLastShowedCard ().cardCode);
		Assert.Equal (7, Table.TableCode);
		Assert.Equal (1, Game.currentPlayer);
	}

	[Fact]
	public void WithNoFittingCardTheArrowShowsAndAnUnplayableDrawPassesTheTurn ()
	{
		Table.Start ();
		// No card in the hand fits 5, so one card is wanted; the draw takes 307 from the top of
		// the deck, which does not fit either, so the turn passes with 3 cards in hand.
		Table.Arrange ("307," + Table.Filler, "5", "201,302", "201", "201", "201");
		GameScene.Run (0.1f);
		Assert.Equal (1, Game.nNeedCard);
		Assert.True (Game.needCardArrow.activeSelf);

		Game.NewCard ();
		GameScene.Run (0.2f);

		Assert.Equal (3, Table.Count (0));
		Assert.Equal (1, Game.currentPlayer);
		Assert.False (Game.needCardArrow.activeSelf);
	}

	[Fact]
	public void ComputerSaysUnoItselfAndYourUnoButtonShowsAtOneCardOnYourTurn ()
	{
		Table.Start ();
		Table.Arrange (Table.Filler, "5", "8,7", "9,301", "201,202,203", "201,202,203");
		Table.Tap (8);

		// Seat 1 is left with one card after its own move and must call uno by itself.
		Table.Until (() => Table.Count (1) == 1, 3);
		Assert.Equal (2, Table.Seat (1).nUno);
		Assert.True (Game.leftplayerUnoFx.activeSelf);

		// The local UnoSpeak is only checked once the button appears on seat 0's turn.
		Table.Until (() => Game.unoButton.activeSelf, 10);
		Assert.Equal (0, Game.currentPlayer);
		Game.UnoSpeak ();
		GameScene.Run (0.1f);

		Assert.False (Game.unoButton.activeSelf);
		Assert.True (Game.playerUnoFx.activeSelf);
		Assert.Equal (2, Table.Seat (0).nUno);
	}

	[Fact]
	public void WhenTheTenSecondsRunOutMovePlaysForYou ()
	{
		Table.Start ();
		Table.Arrange (Table.Filler, "5", "201,7", "201", "201", "201");

		// Just before the time runs out the turn is still seat 0's; half a second later Move has
		// played 7, the only card that fits, leaving 1 card.
		GameScene.Run (GameManager.REMAINING - 0.3f);
		Assert.Equal (0, Game.currentPlayer);
		GameScene.Run (0.5f);

		Assert.Equal (1, Game.currentPlayer);
		Assert.Equal (7, Table.TableCode);
		Assert.Equal (1, Table.Count (0));
	}

	[Fact]
	public void AGameLeftAlonePlaysToItsEnd ()
	{
		Table.Start ();
		List<Player> seats = Game.GetAllPlayers ().ToList ();

		// Up to 3000 seconds of game time is allowed for a full game played by the computer seats.
		Table.Until (() => GameOverManager.Instance.IsShowing (), 3000);

		Assert.True (GameOverManager.Instance.IsShowing ());
		Assert.Contains (seats, p => p.GetCards ().Count == 0);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void ShuffleCardPutsTheTableCardsButTheLastTwoBackIntoTheDeck ()
	{
		Table.Start ();
		List<UnoCard> table = Table.Arrange (Table.Filler, "1,2,3,5", "201", "201", "201", "201");

		// Of the four table cards, the first two go back face down and the last two stay face up,
		// so the count is 8 + 2; a second shuffle, with only those two left on the table, leaves
		// it unchanged.
		Game.ShuffleCard ();

		Assert.Equal (8 + 2, CardManager.Instance.GetCardCount ());
		Assert.Equal (new[] { false, false, true, true }, table.Select (Table.FaceUp));
		Assert.Same (table [3], CardManager.Instance.GetLastShowedCard ());
		Game.ShuffleCard ();
		Assert.Equal (8 + 2, CardManager.Instance.GetCardCount ());
	}

	[Fact]
	public void AnEmptyHandEndsTheGameRankingShowsAfterTwoSecondsAndContinueGoesHome ()
	{
		Table.Start ();
		Table.Arrange (Table.Filler, "5", "7", "201,202,203", "201", "201,202");
		GameOverManager over = GameOverManager.Instance;

		// Playing the last card sets gameOver at once, but the ranking only shows between 1.8 and
		// 2.2 seconds later.
		Table.Tap (7);
		Assert.True (Game.gameOver);
		GameScene.Run (1.8f);
		Assert.False (over.IsShowing ());
		GameScene.Run (0.4f);

		Assert.True (over.IsShowing () && over.winnerImage.activeSelf);
		// The order follows the cards left: seat 2 with one card is second, seat 3 with two is
		// third and seat 1 with three is fourth.
		Assert.Equal (new[] { "Max", "Zoe", "Lily" }, new[] { over.secondName.text, over.thirdName.text, over.fourthName.text });
		over.Continue ();

		Assert.False (over.IsShowing ());
		Assert.False (Game.IsPlaying ());
		Assert.Null (Game.GetLocalPlayer ());
		Assert.True (HomeShown ());
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void BetPopupTakesTheStakeStartsTheGameAndAWinPaysDouble ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 100)));
		BetPopup bet = BetPopup.Instance;
		HomeManager.Instance.Hide ();
		bet.Show ();
		Assert.Equal (new[] { "0", "10", "15", "20" }, new[] { bet.firstToggle, bet.secondToggle, bet.thirdToggle, bet.fourthToggle }.Select (t => t.transform.Find ("Label").GetComponent<UnityEngine.UI.Text> ().text));
		bet.Hide ();
		GameScene.Run (1);
		Assert.False (Table.Open (bet));
		Assert.True (HomeShown ());

		bet.Show ();
		// The third toggle's label is 15, so Play takes 15 of the 100 coins and leaves 85; the win
		// then pays 2 × 15, giving 115.
		bet.thirdToggle.isOn = true;
		bet.Play ();
		Assert.Equal (85, PlayerPrefs.GetInt (GameManager.COIN, 0));
		Assert.False (Table.Open (bet) || HomeShown ());
		Table.UntilPlaying ();
		Assert.True (Game.IsPlaying ());

		Table.Arrange (Table.Filler, "5", "7", "201", "201", "201");
		Table.Tap (7);
		Table.Until (() => GameOverManager.Instance.IsShowing (), 3);
		GameOverManager.Instance.Continue ();
		GameScene.Run (6);

		Assert.Equal (115, PlayerPrefs.GetInt (GameManager.COIN, 0));
		Assert.Equal ("115", HomeManager.Instance.coinText.text);
		Assert.True (HomeShown ());
	}

	[Fact]
	public void GoHomeOrBackAsksToQuitResumeClosesQuitGoesHome ()
	{
		Table.Start (2);
		QuitGamePopup popup = QuitGamePopup.Instance;
		Table.Arrange (Table.Filler, "5", "11,14,7", "201");
		Table.Tap (11);
		Table.Tap (14);
		// Taps 11 and 14 leave a reversed direction, the wild colour board, the draw-four flag and
		// the uno button, all of which a new game must clear.
		Assert.True (Game.wildColorBoard.activeSelf && Game.isWildDraw4 && !Game.isClockWise && Game.unoButton.activeSelf);

		Game.GoHome ();
		Assert.True (popup.IsShowing ());
		popup.Resume ();
		GameScene.Run (1);
		Assert.False (popup.IsShowing ());
		Assert.True (Game.IsPlaying ());

		// Escape during play opens the same quit popup as GoHome.
		Engine.PressKey (KeyCode.Escape);
		GameScene.Run (0.1f);
		Assert.True (popup.IsShowing ());
		popup.Quit ();
		GameScene.Run (1);

		Assert.False (popup.IsShowing ());
		Assert.False (Game.IsPlaying ());
		Assert.Null (Game.GetLocalPlayer ());
		Assert.True (HomeShown ());

		HomeManager.Instance.PlayComputer2 ();
		Table.UntilPlaying ();
		Assert.True (Game.isClockWise);
		Assert.False (Game.wildColorBoard.activeSelf || Game.isWildDraw4 || Game.unoButton.activeSelf);
		// Playing 7 passes the turn to seat 1, which shows the direction is clockwise again.
		Table.Arrange (Table.Filler, "5", "7,8", "201", "201", "201");
		Table.Tap (7);
		Assert.Equal (1, Game.currentPlayer);
	}

	[Fact]
	public void DebugButtonsDrawOpenCardsEndTheGameShowCoinsAndRate ()
	{
		Table.Start ();
		GameOverManager over = GameOverManager.Instance;

		// This draws one card on top of the 7 that were dealt, and computer cards stay face down
		// until DebugOpenCards.
		Game.DebugNewCard ();
		Assert.Equal (8, Table.Count (0));
		Assert.DoesNotContain (Table.Seat (1).GetCards (), Table.FaceUp);
		Game.DebugOpenCards ();
		Assert.All (Table.Seat (1).GetCards (), c => Assert.True (Table.FaceUp (c)));

		Game.DebugShowCoinFx ();
		Game.DebugShowRate ();
		GameScene.Run (0.1f);
		Assert.True (HomeManager.Instance.coinFx.activeSelf);
		Assert.True (Table.Open (RatePopup.Instance));

		// DebugLose ends play and shows the lose image; after Continue, DebugWin shows the winner
		// image.
		Game.DebugLose ();
		Assert.True (over.IsShowing () && over.loseImage.activeSelf);
		Assert.False (Game.IsPlaying ());
		over.Continue ();
		Game.DebugWin ();
		Assert.True (over.IsShowing () && over.winnerImage.activeSelf);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void PauseStopsGameTimeAndResumeRestartsIt ()
	{
		Table.Start ();

		Engine.ApplicationPause (true);
		Assert.Equal (0f, Time.timeScale);
		// With timeScale at 0, twice the turn time passes in frames without the turn moving.
		GameScene.Run (GameManager.REMAINING * 2);
		Assert.Equal (0, Game.currentPlayer);

		Engine.ApplicationPause (false);
		Assert.Equal (1f, Time.timeScale);
		// After resuming, the turn must leave seat 0 within one full turn time plus a second.
		Table.Until (() => Game.currentPlayer != 0, GameManager.REMAINING + 1);
		Assert.NotEqual (0, Game.currentPlayer);
	}
}
