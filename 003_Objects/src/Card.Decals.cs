/// <summary>
/// A card as the mid-game card shows it: its decal (a blank or wild card, or the art of a decal),
/// its goose, its tint roll and whether it is a colour card.
/// </summary>
public partial class Card
{
    /// <summary>The decals a card may carry; after Blank and Wild, the art decals by number.</summary>
    public enum Decals
    {
        Blank,
        Wild,
        Decal1,
        Decal2,
        Decal3,
        Decal4,
        Decal5,
        Decal6
    }

    /// <summary>The card's decal.</summary>
    public Decals card;

    /// <summary>The tint roll of a blank or wild card; -1 rolls at random.</summary>
    public int random = -1;

    /// <summary>The number of the goose art the card shows.</summary>
    public int goose;

    /// <summary>Whether the card is a colour card (a white border).</summary>
    public bool isColor;
}
