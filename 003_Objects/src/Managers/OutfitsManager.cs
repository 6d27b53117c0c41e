using System;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The outfits and pets the game knows, the wardrobe handlers that hold the worn hat, clothes
    /// and fart, and lookups from an unlockable id to its sprite, body animator and linked type.
    /// </summary>
    public static class OutfitsManager
    {
        public const string DefaultID = "default";

        public static List<OutfitObject> outfitList = new List<OutfitObject>();
        public static List<PetObject> petList = new List<PetObject>();
        public static int currentPetIndex;
        public static WardrobeHandler wardrobeHandler = new WardrobeHandler();

        /// <summary>
        /// Id of the outfit worn when none is chosen, and the body controllers it uses.
        /// </summary>
        public static string emptyOutfit = CosmeticsData.CST_EMPTY_CLOTHES;
        public static Dictionary<bool, RuntimeAnimatorController> emptyAnimatorDict = new Dictionary<bool, RuntimeAnimatorController>();

        /// <summary>
        /// Cosmetic animations still running; cleared when their entity dies.
        /// </summary>
        public static List<Coroutine> g_AnimationCoroutines = new List<Coroutine>();

        public static OutfitObject GetOutfit(string id) => id == null ? null : outfitList.Find(x => x.id == id);

        /// <summary>
        /// Hands the preloaded asset of the id to the callback; an id with no preloaded asset (its art
        /// missing) gets a blank one, which holds no sprite.
        /// </summary>
        public static void GetAssetSpriteCallback(string id, Action<AssetBundlesHandler.Asset> callback)
        {
            if (id == null)
                return;
            AssetBundlesHandler.Asset asset = default;
            AssetBundlesHandler.PreloadedAssets?.TryGetValue(id, out asset);
            callback?.Invoke(asset);
        }

        public static BaseUnlockablePrefabHandler.UnlockableType GetLinkedUnlockable(string id)
        {
            return GetOutfit(id)?.linkedType ?? BaseUnlockablePrefabHandler.UnlockableType.None;
        }

        /// <summary>
        /// The body animator of an outfit id (linked: the outfit's own animator).
        /// </summary>
        public static Animator GetBodySprite(this string id, bool linked)
        {
            var outfit = GetOutfit(id);
            return outfit == null ? null : linked ? outfit.linkedBodyAnimator : outfit.bodyAnimator;
        }

        public static OutfitObject GetBodyController(this string id, bool linked)
        {
            return GetOutfit(id) ?? new OutfitObject { id = id };
        }
    }

    [Serializable]
    public class OutfitObject
    {
        public string id;
        public BaseUnlockablePrefabHandler.UnlockableType linkedType;
        public Animator bodyAnimator;
        public Animator linkedBodyAnimator;
        public RuntimeAnimatorController animatorController;

        public RuntimeAnimatorController AnimatorController => animatorController;
    }

    [Serializable]
    public class PetObject
    {
        public string id;
        public string petPath;
        public Shop.EShopCurrencyType currencyType;
        public float exceedingUIRadiusDefault = 1f;
    }

    public enum HatAnchorType
    {
        None,
        Head,
        Float
    }

    /// <summary>
    /// The handlers of what the local player wears.
    /// </summary>
    public class WardrobeHandler
    {
        public HatsHandler HatsHandler = new HatsHandler();
        public ClothesPrefabHandler ClothesSealHandler = new ClothesPrefabHandler();
        public ClothesPrefabHandler ClothesMercHandler = new ClothesMercPrefabHandler();
        public FartHandlerController FartHandlerController = new FartHandlerController();
    }

    public class HatsHandler
    {
        public HatAnchorType anchorType = HatAnchorType.None;
        public bool affectsShadows;
        public bool wearableInVent = true;

        public HatAnchorType GetHatAnchorType() => anchorType;
        public bool DoesHatAffectShadows() => affectsShadows;
        public bool CanHatBeWornInVent() => wearableInVent;
    }

    public class ClothesPrefabHandler
    {
        public Sprite EyeSprite;
    }

    /// <summary>
    /// The merc clothes draw their own eyes over the blink sprite.
    /// </summary>
    public class ClothesMercPrefabHandler : ClothesPrefabHandler
    {
    }

    public class FartHandlerController
    {
        public AudioClip defaultFartSound;
        public Color defaultFartParticleColor = Color.white;

        public AudioClip GetDefaultFartSound() => defaultFartSound;
        public Color GetDefaultFartParticleColor() => defaultFartParticleColor;
    }
}
