/*
 * Holds serialized lookups from cosmetic id, unlockable tier and currency type to sprites, banners
 * and currency sprite entries. Each getter returns the matching entry or null when the key is
 * absent, so a caller such as the pack card must cope with a missing image.
 */
using Assets.Scripts.Objects;
using UnityEngine;
using Utilities;

public partial class OfferSpriteData : RaldeTra
{
    [Header("Sprites")]
    public SerializableDictionary<string, Sprite> cosmeticSprites;
    public SerializableDictionary<string, Sprite> cosmeticOutlineSprites;
    public SerializableDictionary<EUnlockableTier, UnlockableBannerTier> cosmeticBanners;
    public SerializableDictionary<string, OfferCurencySprite> currencySprites;

    public Sprite GetCosmeticSprite(string id)
    {
        // The key is checked before indexing, so an unknown id yields null instead of throwing.
        return cosmeticSprites.dictionary.ContainsKey(id) ? cosmeticSprites.dictionary[id] : null;
    }
    
    public Sprite GetCosmeticOutlineSprite(string id)
    {
        return cosmeticOutlineSprites.dictionary.ContainsKey(id) ? cosmeticOutlineSprites.dictionary[id] : null;
    }

    public UnlockableBannerTier GetTierSprite(EUnlockableTier tier)
    {
        return cosmeticBanners.dictionary.ContainsKey(tier) ? cosmeticBanners.dictionary[tier] : null;
    }

    public OfferCurencySprite GetCurrencySprite(string currencyType)
    {
        return currencySprites.dictionary.ContainsKey(currencyType) ? currencySprites.dictionary[currencyType] : null;
    }
}
