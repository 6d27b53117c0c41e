using UnityEngine;

/// <summary>
/// A card as the card game's panels show it: its kind, name and picture.
/// </summary>
public partial class Card
{
	public string cardName;

	public Sprite sprite;

	/// <summary>The card's kind.</summary>
	public CardType cardType => (CardType)this.type;
}
