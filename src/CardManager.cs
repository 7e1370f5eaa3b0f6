/*
 * Keeps a card table in step between the local game and Photon peers using three lists: the
 * face-down draw pile, the cards handed to seats, and the cards played to the centre. Card objects
 * move between these lists rather than being copied. In the offline game, or on the online master
 * client, Update builds and shuffles a 108-card deck once the server is ready. A coroutine then
 * deals seven rounds and turns up the first number card, and each step is broadcast as a Photon
 * event carrying card codes. Other clients never build a deck on their own: OnEvent decodes the
 * int arrays, and the Other* methods find the matching cards by code and repeat the same moves.
 * This only works if every client's piles already hold the same cards in the same order as the
 * sender's. Later draws and reshuffles follow the same pattern: a local method raises an event and
 * a mirror method replays it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene component reached through Instance. The dealing client is the offline game or the online
/// master, and only it creates the real deck order; every other client rebuilds that order from the
/// events handled in OnEvent.
/// </summary>
public class CardManager : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated once per card by NewDeck and OtherNewDeck. It must carry an UnoCard
    /// component, because GetComponent&lt;UnoCard&gt;() is used straight away without a null check.
    /// </summary>
    public GameObject cardPref;

    /// <summary>
    /// Draw pile. DistributeFirst7Cards takes from the end and DistributeCards takes from index 0.
    /// The mirror methods search by code instead of by position, so they work only while every
    /// client holds the same cards.
    /// </summary>
    private List<UnoCard> cardDeck = new List<UnoCard>();
    /// <summary>
    /// Cards handed to seats. When a peer reports a play, OtherShowCard looks here for the code,
    /// and ShowCard removes the played card from this list.
    /// </summary>
    private List<UnoCard> clampedCards = new List<UnoCard>();
    /// <summary>
    /// Played cards in play order, with the last element on top. GetLastShowedCard reads the end,
    /// and both reshuffles recycle every entry except the last two.
    /// </summary>
    private List<UnoCard> showedCards = new List<UnoCard>();
    /// <summary>
    /// Delay in seconds between dealt cards. With four seats the opening deal waits four times per
    /// round: 7 × 4 × 0.05 = 1.4 s, plus the frame skipped at its start.
    /// </summary>
    private const float STEP = 0.05f;
    /// <summary>
    /// Largest array accepted from the network by OtherNewDeck and OtherShuffleCard. It equals what
    /// NewDeck builds: 4 colours × 27 cards = 108.
    /// </summary>
    private const int DECK_SIZE = 108;

    /// <summary>
    /// Set on every client by the first Update in which the server is ready, so the start check
    /// runs once per game instead of every frame. Clear sets it back to false so that a new deal
    /// can start.
    /// </summary>
    [HideInInspector]
    public bool bStart;

    /// <summary>
    /// Raised at the start of each dealing coroutine and lowered when its loop finishes, so other
    /// code can see that cards are still moving.
    /// </summary>
    [HideInInspector]
    public bool isDistribute;

    /// <summary>
    /// Makes the Photon event subscription in Update happen on the first frame only.
    /// </summary>
    private bool bFirstUpdate = true;

    private static CardManager instance;
    public static CardManager Instance
    {
        get {
            // Found lazily on first use. The ?? operator tests the plain C# reference, not Unity's
            // destroyed-object check, so OnDestroy has to null the field; otherwise a destroyed
            // component would keep being returned here.
            return instance ?? (instance = FindObjectOfType<CardManager>());
        }
    }

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Subscribes once; without the flag the handler would be added again every frame and each
        // event would be handled that many times. OnDestroy removes the subscription.
        if (bFirstUpdate)
        {
            PhotonNetwork.OnEventCall += OnEvent;
            bFirstUpdate = false;
        }

        // Waits until GameManager reports serverReady. After that, bStart turns this into a single
        // check per game.
        if (bStart == false && GameManager.Instance.serverReady)
        {
            // Only the offline game or the online master builds, shuffles and deals; other online
            // clients get the results through OnEvent. NewDeck runs before the coroutine starts,
            // so the reliable NEWDECK event is raised before any DISTRIBUTEFIRST7CARD event that
            // names its cards.
            if (GameManager.gameMode == GameManager.GAMEMODE.OFFLINE || (GameManager.gameMode == GameManager.GAMEMODE.ONLINE && PhotonNetwork.player.IsMasterClient))
            {
                NewDeck();
                StartCoroutine(DistributeFirst7Cards());
            }

            // Set on non-master clients too, so they wait for events instead of building a deck of
            // their own.
            bStart = true;
        }
    }

    /// <summary>
    /// Clears the static reference and the event handler together. If Update never ran, removing a
    /// handler that was never added is a no-op in C#.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        PhotonNetwork.OnEventCall -= OnEvent;
    }

    /// <summary>
    /// Deals up to number cards from the front of the draw pile to one seat, one card every STEP
    /// seconds. Online, each card is announced so peers move the same card. Example: number 3 with
    /// 2 cards left deals two cards, then stops on the check after the wait without any alert. With
    /// 0 cards left it alerts the local player and deals nothing. A number of 0 or less deals
    /// nothing.
    /// </summary>
    public IEnumerator DistributeCards(Player player, int number)
    {
        isDistribute = true;
        while (number > 0)
        {
            // The pile is empty before a card could be taken. Only a local seat is told; other
            // seats just stop receiving cards.
            if (cardDeck.Count == 0)
            {
                if (player.playerAlign == Player.PlayerAlign.PLAYER)
                {
                    AlertManager.Instance.Show("We are out of cards.", 1f);
                }

                break;
            }

            // Takes the front card, the opposite end from the opening deal.
            UnoCard card = cardDeck[0];
            // Moving the card to the end of its parent's children makes it draw on top of cards
            // already laid out.
            card.transform.SetAsLastSibling();
                
            // Only this client's own seat gets its cards opened, so remote and computer hands stay
            // face down here.
            if (player.playerAlign == Player.PlayerAlign.PLAYER)
            {
                card.OpenCard();
            }

            // Passes false, where both opening-deal paths pass true to ClampCard.
            player.ClampCard(card, false);

            // The card leaves the pile and is tracked as held, so OtherShowCard can find it by
            // code when it is played.
            cardDeck.RemoveAt(0);

            clampedCards.Add(card);

            number--;

            GameManager.Instance.PlayDistributeSound();

            // Only the client running this coroutine raises the event; OtherDistributeCard on each
            // peer replays it without raising another.
            if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
            {
                // Reliable event carrying [target userID, card code].
                PhotonNetwork.RaiseEvent((byte) OnlineController.PUNEventCode.DISTRIBUTECARD, new int[] { player.userID, card.cardCode }, true, null);
            }

            // The wait spaces out cards and sounds. Breaking on the check after it, rather than at
            // the loop top, ends the deal quietly when the last card has just been dealt.
            yield return new WaitForSeconds(STEP);

            if (cardDeck.Count == 0)
            {
                break;
            }
        }

        // Lowered whether the loop ended by count or by an empty pile.
        isDistribute = false;
    }

    /// <summary>
    /// Opening deal: seven rounds, each giving one card to the left, right, top and local seats in
    /// that order. Cards come from the end of the shuffled pile, and each seat's card is announced
    /// as DISTRIBUTEFIRST7CARD. After the last round ShowFirstCard turns up the centre card. With
    /// all four seats filled, 28 cards leave the pile and 80 of the 108 remain.
    /// </summary>
    IEnumerator DistributeFirst7Cards()
    {
        isDistribute = true;

        // Skips one frame before reading the seats from GameManager.
        yield return null;

        // Seats are read once. A null seat is skipped in every round, so a table with empty seats
        // deals only to the filled ones.
        Player player = GameManager.Instance.GetPlayer();
        Player leftplayer = GameManager.Instance.GetLeftPlayer();
        Player topplayer = GameManager.Instance.GetTopPlayer();
        Player rightplayer = GameManager.Instance.GetRightPlayer();

        // i only counts rounds. The four seat blocks differ only in their target, in whether a
        // wait comes first, and in the local seat's card being opened.
        for (int i = 0; i < 7; i++)
        {
            // The left seat has no wait or empty check of its own: it follows straight after the
            // initial frame or after the previous round's closing wait and check.
            if (leftplayer != null)
            {
                // Takes the last card. Peers scan for the code from the end too, so on a peer
                // whose pile order matches, the first match is this same card.
                UnoCard card = cardDeck[cardDeck.Count - 1];
                card.transform.SetAsLastSibling();
                // The true flag marks the opening deal; DistributeCards and OtherDistributeCard
                // pass false.
                leftplayer.ClampCard(card, true);

                // Removed by index after ClampCard, so the pile still holds the card while the
                // seat takes it.
                cardDeck.RemoveAt(cardDeck.Count - 1);
                clampedCards.Add(card);

                GameManager.Instance.PlayDistributeSound();

                if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
                {
                    PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.DISTRIBUTEFIRST7CARD, new int[] { leftplayer.userID, card.cardCode }, true, null);
                }
            }

            if (rightplayer != null)
            {
                // Each later seat waits STEP first, then stops the whole coroutine if the pile
                // emptied during the wait.
                yield return new WaitForSeconds(STEP);

                if (cardDeck.Count == 0)
                {
                    yield break;
                }

                UnoCard card = cardDeck[cardDeck.Count - 1];
                card.transform.SetAsLastSibling();
                rightplayer.ClampCard(card, true);

                cardDeck.RemoveAt(cardDeck.Count - 1);
                clampedCards.Add(card);

                GameManager.Instance.PlayDistributeSound();

                if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
                {
                    // Same payload layout as DISTRIBUTECARD, [userID, card code], but peers route
                    // it to OtherDistributeFirst7Card.
                    PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.DISTRIBUTEFIRST7CARD, new int[] { rightplayer.userID, card.cardCode }, true, null);
                }
            }

            if (topplayer != null)
            {
                // Top seat: same steps as the right seat.
                yield return new WaitForSeconds(STEP);

                if (cardDeck.Count == 0)
                {
                    yield break;
                }

                UnoCard card = cardDeck[cardDeck.Count - 1];
                card.transform.SetAsLastSibling();
                topplayer.ClampCard(card, true);

                cardDeck.RemoveAt(cardDeck.Count - 1);
                clampedCards.Add(card);

                GameManager.Instance.PlayDistributeSound();

                if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
                {
                    PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.DISTRIBUTEFIRST7CARD, new int[] { topplayer.userID, card.cardCode }, true, null);
                }
            }

            if (player != null)
            {
                yield return new WaitForSeconds(STEP);

                if (cardDeck.Count == 0)
                {
                    yield break;
                }

                UnoCard card = cardDeck[cardDeck.Count - 1];
                card.transform.SetAsLastSibling();
                // Only the local seat's card is opened; the other three stay as dealt.
                card.OpenCard();
                player.ClampCard(card, true);

                cardDeck.RemoveAt(cardDeck.Count - 1);
                clampedCards.Add(card);

                GameManager.Instance.PlayDistributeSound();

                if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
                {
                    PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.DISTRIBUTEFIRST7CARD, new int[] { player.userID, card.cardCode }, true, null);
                }
            }

            // Closing wait of each round. It also separates the local seat's card from the next
            // round's left-seat card, which has no wait of its own.
            yield return new WaitForSeconds(STEP);

            if (cardDeck.Count == 0)
            {
                yield break;
            }
        }

        // Reached only when all seven rounds finish; the yield break exits above leave this method
        // before it.
        ShowFirstCard();

        isDistribute = false;
    }

    /// <summary>
    /// Turns up the first centre card on the dealing client. It scans from the front of the pile
    /// for the first card whose type is not above NUM9, so action and wild cards are passed over
    /// and stay in the pile. This relies on NUM0–NUM9 having the lowest enum values, which
    /// OtherNewDeck's decoding (types 0–9 map to number sprites) also assumes. Example: front cards
    /// SKIP, WILD, NUM4 give index 2. The pile must hold at least one number card, or the index
    /// runs past the end of the list.
    /// </summary>
    void ShowFirstCard()
    {
        int index = 0;

        UnoCard card = cardDeck[index];
        while (card.cardType > UnoCard.CardType.NUM9)
        {
            index++;
            card = cardDeck[index];
        }

        // These same four card calls appear in ShowCard and both mirror methods, so a centre card
        // looks the same on every client.
        card.MovetoCenter();
        card.OpenCard();
        card.DisableCard();
        card.transform.SetAsLastSibling();
        // The card goes straight from the pile to showedCards and is never added to clampedCards.
        showedCards.Add(card);
        cardDeck.RemoveAt(index);

        GameManager.Instance.PlayDistributeSound();

        // Hands the card to GameManager, then reports the opening deal finished.
        // OtherShowFirstCard makes the same two calls in the same order on peers.
        GameManager.Instance.SetCurrentCard(card);

        GameManager.Instance.FinishFirst7Cards();

        if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
        {
            // Only the code is sent. Peers locate the card by code, so the skipped action cards
            // stay where they were in both piles.
            PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.SHOWFIRSTCARD, new int[] { card.cardCode }, true, null);
        }
    }

    /// <summary>
    /// Replays one DISTRIBUTECARD from a peer. It finds the seat by userID, then finds a pile card
    /// with the code, and repeats the moves of DistributeCards without raising an event. An unknown
    /// userID, or a code not in the pile, changes nothing. Most codes occur twice, and any copy
    /// renders the same, since OtherNewDeck decodes colour and type from the code alone.
    /// </summary>
    public void OtherDistributeCard(int userid, int code)
    {
        List<Player> players = GameManager.Instance.GetAllPlayers();

        foreach (Player player in players)
        {
            if (player.userID == userid)
            {
                // Scans from the end of the pile and takes the first match.
                for (int i = cardDeck.Count - 1 ; i >= 0; i--)
                {
                    if (cardDeck[i].cardCode == code)
                    {
                        UnoCard card = cardDeck[i];
                        card.transform.SetAsLastSibling();

                        // Opened only when the target is this client's own seat, so each client
                        // sees just its own hand face up.
                        if (player.playerAlign == Player.PlayerAlign.PLAYER)
                        {
                            card.OpenCard();
                        }

                        player.ClampCard(card, false);

                        // Removed by the index found, so the other copy of the same code, if any,
                        // stays in the pile.
                        cardDeck.RemoveAt(i);

                        clampedCards.Add(card);

                        GameManager.Instance.PlayDistributeSound();

                        // This break ends the card search; the outer break then stops after the
                        // first seat with a matching userID, whether or not a card was found.
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of one opening-deal step for DISTRIBUTEFIRST7CARD. It matches OtherDistributeCard
    /// except for the true flag given to ClampCard. The scan from the end mirrors
    /// DistributeFirst7Cards taking the last card.
    /// </summary>
    public void OtherDistributeFirst7Card(int userid, int code)
    {
        List<Player> players = GameManager.Instance.GetAllPlayers();

        foreach (Player player in players)
        {
            if (player.userID == userid)
            {
                for (int i = cardDeck.Count - 1; i >= 0; i--)
                {
                    if (cardDeck[i].cardCode == code)
                    {
                        UnoCard card = cardDeck[i];
                        card.transform.SetAsLastSibling();

                        if (player.playerAlign == Player.PlayerAlign.PLAYER)
                        {
                            card.OpenCard();
                        }

                        // Same flag as the sender's opening deal, so the hand is laid out the same
                        // way on every client.
                        player.ClampCard(card, true);

                        cardDeck.RemoveAt(i);

                        clampedCards.Add(card);

                        GameManager.Instance.PlayDistributeSound();

                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of ShowFirstCard for SHOWFIRSTCARD. The sender has already passed over non-number
    /// cards, so this removes the first pile card with the code, scanning from the front, and
    /// repeats the same centre moves and GameManager calls. If the code is absent nothing happens,
    /// and FinishFirst7Cards is not called on this client.
    /// </summary>
    public void OtherShowFirstCard(int code)
    {
        // index follows the foreach position because RemoveAt needs it.
        int index = 0;

        foreach (UnoCard card in cardDeck)
        {
            if (card.cardCode == code)
            {
                card.MovetoCenter();
                card.OpenCard();
                card.DisableCard();
                card.transform.SetAsLastSibling();
                showedCards.Add(card);
                // The list is changed inside foreach. This is allowed only because the break below
                // runs before the next MoveNext, which would otherwise throw
                // InvalidOperationException.
                cardDeck.RemoveAt(index);

                GameManager.Instance.PlayDistributeSound();

                GameManager.Instance.SetCurrentCard(card);

                GameManager.Instance.FinishFirst7Cards();

                break;
            }

            index++;
        }
    }

    /// <summary>
    /// Plays a held card to the centre using the same visual steps as the first card, then moves it
    /// from clampedCards to showedCards. No event is raised here; on peers, OtherShowCard applies a
    /// play when SHOWCARD arrives. If the card is not in clampedCards, Remove returns false and the
    /// card is still added to showedCards.
    /// </summary>
    public void ShowCard(UnoCard card)
    {
        card.MovetoCenter();
        card.OpenCard();
        card.DisableCard();
        card.transform.SetAsLastSibling();

        // The card becomes GameManager's current card before it joins showedCards, the same call
        // order OtherShowCard uses.
        GameManager.Instance.SetCurrentCard(card);

        GameManager.Instance.PlayDistributeSound();

        showedCards.Add(card);
        clampedCards.Remove(card);
    }

    /// <summary>
    /// Mirror of ShowCard for SHOWCARD. Only the code is sent, so it takes the first card in
    /// clampedCards with that code, whichever seat holds it. An absent code changes nothing.
    /// </summary>
    public void OtherShowCard(int code)
    {
        foreach (UnoCard card in clampedCards)
        {
            if (card.cardCode == code)
            {
                card.MovetoCenter();
                card.OpenCard();
                card.DisableCard();
                card.transform.SetAsLastSibling();

                GameManager.Instance.SetCurrentCard(card);
                GameManager.Instance.PlayDistributeSound();

                showedCards.Add(card);
                // Removal inside foreach. The break right after stops the enumerator from moving
                // on over the changed list.
                clampedCards.Remove(card);

                break;
            }
        }
    }

    /// <summary>
    /// Randomises the draw pile in place. With newDeck false it first returns every played card
    /// except the last two to the pile, plays the shuffle sound, and online sends the full new
    /// order as SHUFFLECARD. With newDeck true, as NewDeck calls it, nothing is recycled or sent,
    /// and each card's sibling index is set to its pile position.
    /// </summary>
    public void ShuffleCards(bool newDeck = false)
    {
        if (!newDeck)
        {
            // Recycles played cards but keeps the top two. With 5 played cards, indices 0–2 return
            // to the pile and RemoveRange(0, 3) leaves the last two. showedCards needs at least
            // two entries: with one, RemoveRange gets a count of −1 and throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < showedCards.Count - 2; i++)
            {
                cardDeck.Add(showedCards[i]);
                // Sent to the first sibling position so the recycled card renders beneath the
                // cards on the table, then restored through UnoCard.Reset.
                showedCards[i].transform.SetAsFirstSibling();
                showedCards[i].Reset();
            }

            showedCards.RemoveRange(0, showedCards.Count - 2);
        }

        // Shuffles a copy with the Shuffle array extension and writes it back slot by slot;
        // cardDeck stays the same list object with the same length.
        UnoCard[] cards = cardDeck.ToArray();
        cards.Shuffle<UnoCard>();

        // Sized to the whole pile, but filled and sent only when recycling online.
        int[] arrayCards = new int[cardDeck.Count];
        for (var i = 0; i < cardDeck.Count; i++)
        {
            cardDeck[i] = cards[i];
        
            if (newDeck == true)
            {
                // For a fresh deck, child order under the root is set to follow pile order.
                cards[i].transform.SetSiblingIndex(i);  
            }

            if (!newDeck && GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
            {
                arrayCards[i] = cards[i].cardCode;
            }
        }

        if (!newDeck)
        {
            GameManager.Instance.PlayShuffleSound();
        }

        // Sends every code in the new order. OtherShuffleCard on peers rebuilds the same order,
        // which needs their pile to hold the same cards, recycled ones included, for each code to
        // be found.
        if (!newDeck && GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
        {
            for (var i = 0; i < cardDeck.Count; i++)
            {
                arrayCards[i] = cardDeck[i].cardCode;
            }

            PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.SHUFFLECARD, arrayCards, true, null);
        }
    }

    /// <summary>
    /// Mirror of ShuffleCards(false) for SHUFFLECARD. It recycles played cards by the same
    /// keep-the-last-two rule, then orders the pile by the received codes: for each code it takes
    /// the first pile card with that code not yet used. Example: codes [105, 105, 312] over a pile
    /// with copies A and B of 105 and C of 312 give A, B, C. Codes not found are skipped, and pile
    /// cards whose code never appears are left out of the new list.
    /// </summary>
    public void OtherShuffleCard(int[] cards)
    {
        // A missing array, or one longer than a full deck, is refused before any card is touched.
        if (cards == null || cards.Length > DECK_SIZE)
        {
            return;
        }

        // Same recycling as ShuffleCards, and the same need for at least two played cards.
        for (int i = 0; i < showedCards.Count - 2; i++)
        {
            cardDeck.Add(showedCards[i]);
            showedCards[i].transform.SetAsFirstSibling();
            showedCards[i].Reset();
        }

        showedCards.RemoveRange(0, showedCards.Count - 2);


        // Built as a separate list so the lookup below can keep reading the old order. Contains
        // stops a repeated code from claiming the same card twice.
        List<UnoCard> newCardDeck = new List<UnoCard>();

        for (int i = 0; i < cards.Length; i++)
        {
            int cardCode = cards[i];

            // The scan is linear per code, so a full 108-card pile costs on the order of 108 × 108
            // comparisons, plus the Contains checks.
            foreach (UnoCard card in cardDeck)
            {
                if (card.cardCode == cardCode && !newCardDeck.Contains(card))
                {
                    newCardDeck.Add(card);
                    break;
                }
            }
        }

        cardDeck.Clear();
        // From here cardDeck refers to the rebuilt order; the old list object is no longer used.
        cardDeck = newCardDeck;

        GameManager.Instance.PlayShuffleSound();
    }

    /// <summary>
    /// Builds a fresh deck on the dealing client. It destroys every card object in all three lists,
    /// creates 108 cards in a fixed order, shuffles them with ShuffleCards(true), and online sends
    /// the shuffled codes as NEWDECK. Each colour gets 27 cards: one 0, two each of 1–9, two each
    /// of SKIP, REVERSE and DRAW2, and one each of WILD and WILDDRAW4. 4 × 27 = 108 = DECK_SIZE.
    /// </summary>
    public void NewDeck()
    {
        // Destroy removes each object only at the end of the frame, so the lists are emptied right
        // after, and nothing later in this call reads the old cards.
        foreach (var oldCard in cardDeck)
        {
            Destroy(oldCard.gameObject);
        }

        foreach (var oldCard in showedCards)
        {
            Destroy(oldCard.gameObject);
        }

        foreach (var oldCard in clampedCards)
        {
            Destroy(oldCard.gameObject);
        }

        cardDeck.Clear();
        showedCards.Clear();
        clampedCards.Clear();

        // The current card deck from ResourcesManager supplies the shared leftSide sprite and one
        // right-side sprite set for each colour.
        CardDeck currentCardDeck = ResourcesManager.Instance.GetCurrentCardDeck();

        // Every card below repeats the same steps: instantiate the prefab, set both sprites, set
        // type and colour, parent it under GameManager's card root, and append it to the pile.
        GameObject cardObj = Instantiate(cardPref);
        UnoCard card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n0Sprite;
        card.cardType = UnoCard.CardType.NUM0;
        card.cardColor = UnoCard.CardColor.RED;

        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of preserving its world pose.
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Zero appears once per colour; every number from 1 to 9 appears twice, in ascending
        // order.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);
        
        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Two SKIP, two REVERSE and two DRAW2 per colour.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // WILD and WILDDRAW4 appear once per colour and still carry that colour, so the deck holds
        // four of each, one tagged with each colour.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.wildSprite;
        card.cardType = UnoCard.CardType.WILD;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.redrightSideSprites.wilddraw4Sprite;
        card.cardType = UnoCard.CardType.WILDDRAW4;
        card.cardColor = UnoCard.CardColor.RED;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Yellow set: the same 27 cards in the same order, using the yellow sprite collection.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n0Sprite;
        card.cardType = UnoCard.CardType.NUM0;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.YELLOW;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Yellow action cards, paired as in red.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.wildSprite;
        card.cardType = UnoCard.CardType.WILD;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.yellowrightSideSprites.wilddraw4Sprite;
        card.cardType = UnoCard.CardType.WILDDRAW4;
        card.cardColor = UnoCard.CardColor.YELLOW;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Green set, again 27 cards built in the same order.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n0Sprite;
        card.cardType = UnoCard.CardType.NUM0;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.GREEN;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.GREEN;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.GREEN;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.GREEN;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.GREEN;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Green action cards, then its two wild cards.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);
        
        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);
        
        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.wildSprite;
        card.cardType = UnoCard.CardType.WILD;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.greenrightSideSprites.wilddraw4Sprite;
        card.cardType = UnoCard.CardType.WILDDRAW4;
        card.cardColor = UnoCard.CardColor.GREEN;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Blue set, the last of the four colours.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n0Sprite;
        card.cardType = UnoCard.CardType.NUM0;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n1Sprite;
        card.cardType = UnoCard.CardType.NUM1;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n2Sprite;
        card.cardType = UnoCard.CardType.NUM2;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n3Sprite;
        card.cardType = UnoCard.CardType.NUM3;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n4Sprite;
        card.cardType = UnoCard.CardType.NUM4;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n5Sprite;
        card.cardType = UnoCard.CardType.NUM5;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n6Sprite;
        card.cardType = UnoCard.CardType.NUM6;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n7Sprite;
        card.cardType = UnoCard.CardType.NUM7;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n8Sprite;
        card.cardType = UnoCard.CardType.NUM8;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.n9Sprite;
        card.cardType = UnoCard.CardType.NUM9;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.skipSprite;
        card.cardType = UnoCard.CardType.SKIP;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.reverseSprite;
        card.cardType = UnoCard.CardType.REVERSE;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.draw2Sprite;
        card.cardType = UnoCard.CardType.DRAW2;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.wildSprite;
        card.cardType = UnoCard.CardType.WILD;
        card.cardColor = UnoCard.CardColor.BLUE;
        
        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // The 108th card. The pile is still in build order until ShuffleCards(true) runs.
        cardObj = Instantiate(cardPref);
        card = cardObj.GetComponent<UnoCard>();
        card.leftSideSprite = currentCardDeck.leftSide;
        card.rightSideSprite = currentCardDeck.bluerightSideSprites.wilddraw4Sprite;
        card.cardType = UnoCard.CardType.WILDDRAW4;
        card.cardColor = UnoCard.CardColor.BLUE;

        card.transform.SetParent(GameManager.Instance.cardRootTransform, false);

        cardDeck.Add(card);

        // Shuffled before sending, so the NEWDECK array carries the exact order this client will
        // deal from.
        ShuffleCards(true);

        if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE)
        {
            // Codes are read after the shuffle; peers create their cards in this order and never
            // shuffle again.
            int[] arrayCards = new int[cardDeck.Count];

            for (var i = 0; i < cardDeck.Count; i++)
            {
                arrayCards[i] = cardDeck[i].cardCode;
            }

            // Reliable event raised before the opening deal's events, so peers create these cards
            // before any DISTRIBUTEFIRST7CARD asks for one by code.
            PhotonNetwork.RaiseEvent((byte)OnlineController.PUNEventCode.NEWDECK, arrayCards, true, null);
        }
    }

    /// <summary>
    /// Mirror of NewDeck for NEWDECK. It destroys every card object, then creates one card per
    /// received code in the received order, without shuffling, so the pile order matches the
    /// sender's. Each code is decoded as colour = code / 100 and type = code % 100. Example: 312
    /// gives colour 3, the blue sprite set, and type 12, the DRAW2 sprite. Codes outside the enum
    /// ranges are skipped, so the pile can come out shorter than the array.
    /// </summary>
    public void OtherNewDeck(int[] cards)
    {
        // A null or over-long array is refused before the current cards are destroyed, so the
        // table stays as it was.
        if (cards == null || cards.Length > DECK_SIZE)
        {
            return;
        }

        foreach (var card in cardDeck)
        {
            Destroy(card.gameObject);
        }

        foreach (var card in showedCards)
        {
            Destroy(card.gameObject);
        }

        foreach (var card in clampedCards)
        {
            Destroy(card.gameObject);
        }

        cardDeck.Clear();
        showedCards.Clear();
        clampedCards.Clear();

        CardDeck currentCardDeck = ResourcesManager.Instance.GetCurrentCardDeck();

        for (int i = 0; i < cards.Length ; i++)
        {
            int card = cards[i];
            // C# integer division truncates toward zero. −5 gives colour 0 and type −5, which the
            // range check rejects; 1500 gives colour 15, also rejected.
            int color = card / 100;
            int cardType = card % 100;

            // The upper bounds are the int values of the enums' last members, BLUE and WILDDRAW4.
            if (color < 0 || color > (int)UnoCard.CardColor.BLUE || cardType < 0 || cardType > (int)UnoCard.CardType.WILDDRAW4)
            {
                continue;
            }

            // Created only after the code passes the range check, so a rejected code leaves no
            // object behind.
            GameObject cardObj = Instantiate(cardPref);
            UnoCard unoCard = cardObj.GetComponent<UnoCard>();
            unoCard.leftSideSprite = currentCardDeck.leftSide;

            CardCollection cardCollection = null;

            // Colour numbers 0–3 pick the red, yellow, green and blue sprite sets, the same order
            // NewDeck builds them in.
            switch (color)
            {
                case 0: 
                    cardCollection = currentCardDeck.redrightSideSprites;
                    break;

                case 1:
                    cardCollection = currentCardDeck.yellowrightSideSprites;
                    break;

                case 2:
                    cardCollection = currentCardDeck.greenrightSideSprites;
                    break;

                case 3:
                    cardCollection = currentCardDeck.bluerightSideSprites;
                    break;

                default:
                    break;
            }

            Sprite sprite = null;
            // Types 0–9 map to the number sprites, and 10–14 to SKIP, REVERSE, DRAW2, WILD and
            // WILDDRAW4 in that order, matching the cast to UnoCard.CardType below.
            switch (cardType)
            {
                case 0:
                    sprite = cardCollection.n0Sprite;
                    break;

                case 1:
                    sprite = cardCollection.n1Sprite;
                    break;

                case 2:
                    sprite = cardCollection.n2Sprite;
                    break;

                case 3:
                    sprite = cardCollection.n3Sprite;
                    break;

                case 4:
                    sprite = cardCollection.n4Sprite;
                    break;

                case 5:
                    sprite = cardCollection.n5Sprite;
                    break;

                case 6:
                    sprite = cardCollection.n6Sprite;
                    break;

                case 7:
                    sprite = cardCollection.n7Sprite;
                    break;

                case 8:
                    sprite = cardCollection.n8Sprite;
                    break;

                case 9:
                    sprite = cardCollection.n9Sprite;
                    break;

                case 10:
                    sprite = cardCollection.skipSprite;
                    break;

                case 11:
                    sprite = cardCollection.reverseSprite;
                    break;

                case 12:
                    sprite = cardCollection.draw2Sprite;
                    break;

                case 13:
                    sprite = cardCollection.wildSprite;
                    break;

                case 14:
                    sprite = cardCollection.wilddraw4Sprite;
                    break;

                default:
                    break;
            }

            unoCard.rightSideSprite = sprite;

            // Type and colour come from casting the decoded numbers, so a peer's card matches the
            // dealing client's card only when both use the same enum values.
            unoCard.cardType = (UnoCard.CardType)cardType;
            unoCard.cardColor = (UnoCard.CardColor)color;

            // Reparenting appends the card as the last child, so render order follows the order of
            // the received codes.
            unoCard.transform.SetParent(GameManager.Instance.cardRootTransform, false);

            // Appended in code order; OtherDistributeFirst7Card then finds the sender's last card
            // at the end of this list.
            cardDeck.Add(unoCard);
        }
    }

    /// <summary>
    /// True once every card has left the draw pile. DistributeCards checks the same condition
    /// itself before and after each card.
    /// </summary>
    public bool IsEmpty()
    {
        return cardDeck.Count == 0;
    }

    /// <summary>
    /// Number of cards still in the draw pile, not counting held or played cards.
    /// </summary>
    public int GetCardCount()
    {
        return cardDeck.Count;
    }

    /// <summary>
    /// Top of the played pile. With nothing played yet the index is −1 and the list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public UnoCard GetLastShowedCard()
    {
        return showedCards[showedCards.Count - 1];
    }


    /// <summary>
    /// Tears the table down: destroys every card object in all three lists and empties them.
    /// </summary>
    public void Clear()
    {
        foreach (var card in cardDeck)
        {
            Destroy(card.gameObject);
        }

        foreach (var card in showedCards)
        {
            Destroy(card.gameObject);
        }

        foreach (var card in clampedCards)
        {
            Destroy(card.gameObject);
        }

        cardDeck.Clear();
        showedCards.Clear();
        clampedCards.Clear();

        // Resetting bStart re-arms the start check in Update, so the next frame with the server
        // ready deals a new game on the dealing client.
        Instance.bStart = false;
    }

    /// <summary>
    /// Photon event callback, subscribed in Update. Every payload read is cast to int[], using the
    /// layouts noted on each case; any other payload type would throw InvalidCastException. Event
    /// codes not listed are ignored. With null RaiseEventOptions, as this class sends them, PUN
    /// delivers each event to the other clients and not to the sender, so the dealing client never
    /// replays its own changes.
    /// </summary>
    private void OnEvent(byte eventcode, object content, int senderid)
    {
        switch ((OnlineController.PUNEventCode)eventcode)
        {
            // Payload is every card code in the dealing client's pile order.
            case (OnlineController.PUNEventCode.NEWDECK):
                {
                    int[] cards = (int[])content;

                    OtherNewDeck(cards);
                    break;
                }
            // Payload is [userID, card code] for one card of the opening deal.
            case (OnlineController.PUNEventCode.DISTRIBUTEFIRST7CARD):
                {
                    int[] data = (int[])content;

                    OtherDistributeFirst7Card(data[0], data[1]);

                    break;
                }
            // Payload is [card code] of the first centre card.
            case (OnlineController.PUNEventCode.SHOWFIRSTCARD):
                {
                    int[] data = (int[])content;

                    OtherShowFirstCard(data[0]);

                    break;
                }
            // Payload is [card code] of a played card, looked up among the held cards.
            case (OnlineController.PUNEventCode.SHOWCARD):
                {
                    int[] data = (int[])content;

                    OtherShowCard(data[0]);

                    break;
                }
            // Payload is [userID, count]. This client deals the cards itself through
            // DistributeCards, which then announces each card to the others with DISTRIBUTECARD.
            case (OnlineController.PUNEventCode.ASKFORCARD):
                {
                    int[] data = (int[])content;

                    List<Player> players = GameManager.Instance.GetAllPlayers();

                    foreach (Player player in players)
                    {
                        if (player.userID == data[0])
                        {
                            StartCoroutine(DistributeCards(player, data[1]));

                            break;
                        }
                    }    
                    break;
                }
            // Payload is [userID, card code] for one later draw.
            case (OnlineController.PUNEventCode.DISTRIBUTECARD):
                {
                    int[] data = (int[])content;

                    OtherDistributeCard(data[0], data[1]);

                    break;
                }
            // Payload is [userID, two values]; the two values go unchanged to that seat's
            // OtherUseCard.
            case (OnlineController.PUNEventCode.MOVE):
                {
                    int[] data = (int[])content;

                    List<Player> players = GameManager.Instance.GetAllPlayers();

                    foreach (Player player in players)
                    {
                        if (player.userID == data[0])
                        {
                            player.OtherUseCard(data[1], data[2]);

                            break;
                        }
                    }
                    break;
                }
            // No payload is read; GameManager moves the turn on.
            case (OnlineController.PUNEventCode.NEXT):
                {
                    GameManager.Instance.NextPlayer();

                    break;
                }
            // Payload is [userID]. The effect plays at that seat's alignment, and the loop stops
            // at the first matching seat.
            case (OnlineController.PUNEventCode.UNO):
                {
                    int[] data = (int[])content;

                    List<Player> players = GameManager.Instance.GetAllPlayers();

                    foreach (Player player in players)
                    {
                        if (player.userID == data[0])
                        {
                            StartCoroutine(GameManager.Instance.ShowUnoFx(player.playerAlign));

                            break;
                        }
                    }

                    break;
                }
            // Payload is every card code in the new pile order, replayed by OtherShuffleCard.
            case (OnlineController.PUNEventCode.SHUFFLECARD):
                {
                    int[] cards = (int[])content;

                    OtherShuffleCard(cards);

                    break;
                }
        }
    }
}
