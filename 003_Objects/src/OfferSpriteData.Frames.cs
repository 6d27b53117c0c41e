using UnityEngine;

public partial class OfferSpriteData
{
    [Header("Card frames by rarity")]
    public Sprite[] basicPieceFrames;
    public Sprite[] bannerFrames;
    public Sprite[] playercardFrames;

    [Header("Generic item pictures")]
    public Sprite packSprites;
    public Sprite fart;
    public Sprite pet;
    public Sprite banner;
    public Sprite playerCard;
    public Sprite hat;
    public Sprite clothes;
    public Sprite eyes;
}

public partial class OfferSpriteData
{
    /// <summary>The name of the unlockable's picture among the cosmetic pictures (its id); null when there is none.</summary>
    public string GetUnlockableSprite(Objects.UnlockableInfo unlockable) =>
        unlockable != null && unlockable.id != null && cosmeticSprites != null && cosmeticSprites.ContainsKey(unlockable.id) ? unlockable.id : null;
}
