/*
 * Builds the card faces for one set of cards as two parallel lists. Each call appends a card type
 * and its sprite at the same index, so a caller can pair them by position.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CardCollection
{
    public Sprite n0Sprite, n1Sprite, n2Sprite, n3Sprite, n4Sprite, n5Sprite, n6Sprite, n7Sprite, 
        n8Sprite, n9Sprite, reverseSprite, skipSprite, draw2Sprite, wildSprite, wilddraw4Sprite, colorSprite;

    public CardCollection() { }

    /// <summary>
    /// Appends rather than replaces: existing items stay, and index pairing holds only if both
    /// lists arrive with equal counts. A null argument is replaced through ref by a new empty list.
    /// </summary>
    public void GetCollection(ref List<UnoCard.CardType> types, ref List<Sprite> sprites)
    {
        if (types == null) { types = new List<UnoCard.CardType>(); }
        if (sprites == null) { sprites = new List<Sprite>(); }
        // Adds 27 pairs in total: one zero, then two rounds of 1–9, skip, reverse and draw two (12
        // each), then wild and wild draw four.
        types.Add(UnoCard.CardType.NUM0); sprites.Add(n0Sprite);
        types.Add(UnoCard.CardType.NUM1); sprites.Add(n1Sprite);
        types.Add(UnoCard.CardType.NUM2); sprites.Add(n2Sprite);
        types.Add(UnoCard.CardType.NUM3); sprites.Add(n3Sprite);
        types.Add(UnoCard.CardType.NUM4); sprites.Add(n4Sprite);
        types.Add(UnoCard.CardType.NUM5); sprites.Add(n5Sprite);
        types.Add(UnoCard.CardType.NUM6); sprites.Add(n6Sprite);
        types.Add(UnoCard.CardType.NUM7); sprites.Add(n7Sprite);
        types.Add(UnoCard.CardType.NUM8); sprites.Add(n8Sprite);
        types.Add(UnoCard.CardType.NUM9); sprites.Add(n9Sprite);
        types.Add(UnoCard.CardType.SKIP); sprites.Add(skipSprite);
        types.Add(UnoCard.CardType.REVERSE); sprites.Add(reverseSprite);
        types.Add(UnoCard.CardType.DRAW2); sprites.Add(draw2Sprite);
        // The second round starts here and leaves out zero, so zero appears once per call.
        types.Add(UnoCard.CardType.NUM1); sprites.Add(n1Sprite);
        types.Add(UnoCard.CardType.NUM2); sprites.Add(n2Sprite);
        types.Add(UnoCard.CardType.NUM3); sprites.Add(n3Sprite);
        types.Add(UnoCard.CardType.NUM4); sprites.Add(n4Sprite);
        types.Add(UnoCard.CardType.NUM5); sprites.Add(n5Sprite);
        types.Add(UnoCard.CardType.NUM6); sprites.Add(n6Sprite);
        types.Add(UnoCard.CardType.NUM7); sprites.Add(n7Sprite);
        types.Add(UnoCard.CardType.NUM8); sprites.Add(n8Sprite);
        types.Add(UnoCard.CardType.NUM9); sprites.Add(n9Sprite);
        types.Add(UnoCard.CardType.SKIP); sprites.Add(skipSprite);
        types.Add(UnoCard.CardType.REVERSE); sprites.Add(reverseSprite);
        types.Add(UnoCard.CardType.DRAW2); sprites.Add(draw2Sprite);
        // Each wild type is added only once per call and closes the list.
        types.Add(UnoCard.CardType.WILD); sprites.Add(wildSprite);
        types.Add(UnoCard.CardType.WILDDRAW4); sprites.Add(wilddraw4Sprite);
    }
}
