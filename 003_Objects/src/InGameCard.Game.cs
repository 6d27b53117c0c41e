using UnityEngine;

/// <summary>
/// A card drawn on the table as the card game deals it: the card it shows, its picture, its admit button
/// and its place.
/// </summary>
public partial class InGameCard
{
    /// <summary>The card shown.</summary>
    public Card card;

    /// <summary>The card's picture.</summary>
    public SpriteRenderer image => parts;

    /// <summary>The button that lets the card in (hidden where a card is only shown).</summary>
    public GameObject admitButton;

    /// <summary>Moves the card by the offset from where it lies.</summary>
    public void Offset(Vector2 offset)
    {
        transform.localPosition += (Vector3)offset;
    }

    /// <summary>The card a drawn card shows.</summary>
    public static implicit operator Card(InGameCard inGameCard) => inGameCard != null ? inGameCard.card : null;
}
