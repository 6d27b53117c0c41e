using System;
using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>
/// The pictures the mystery item panel's prize cards draw: one lookup a kind of unlockable (by data id),
/// and the tier banners.
/// </summary>
public partial class MysteryItemPanelHandler
{
    /// <summary>The pictures of one kind of unlockable, by data id.</summary>
    [Serializable]
    public class PrizeSpriteLookup
    {
        public Utilities.SerializableDictionary<string, Sprite> sprites = new Utilities.SerializableDictionary<string, Sprite>();

        public Sprite Get(string dataId) => dataId != null && sprites.TryGetValue(dataId, out Sprite sprite) ? sprite : null;

        public Sprite GetGooseMaterialByDataId(string dataId) => Get(dataId);

        public Sprite GetUnlockableMaterialByDataId(string dataId) => Get(dataId);

        public Sprite GetFartMaterialByDataId(string dataId) => Get(dataId);

        public Sprite GetBannerSpriteById(int id) => Get(id.ToString());

        public Sprite GetCardSpriteById(int id) => Get(id.ToString());
    }

    [Header("Prize Cards")]
    public PrizeSpriteLookup gooseUnlockablePrefabHandler = new PrizeSpriteLookup();

    public PrizeSpriteLookup unlockablePrefabHandler = new PrizeSpriteLookup();

    public PrizeSpriteLookup fartUnlockablePrefabHandler = new PrizeSpriteLookup();

    public PrizeSpriteLookup bannersUnlockablePrefabHandler = new PrizeSpriteLookup();

    public PrizeSpriteLookup playerCardPrefabHandler = new PrizeSpriteLookup();

    [SerializeField]
    private Utilities.SerializableDictionary<EUnlockableTier, Sprite> tierBanners = new Utilities.SerializableDictionary<EUnlockableTier, Sprite>();

    public Sprite GetTierBannerByTier(EUnlockableTier tier) => tierBanners.TryGetValue(tier, out Sprite banner) ? banner : null;
}
