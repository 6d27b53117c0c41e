using System;
using System.Collections.Generic;
using UnityEngine;

namespace Objects.UI
{
    /// <summary>
    /// The store's wearables: one list of items a wearable kind (indexed by <see cref="Wearable.WearableType"/>),
    /// and the lists the valentine pack adds, kind by kind alike.
    /// </summary>
    public class StoreHandler : MonoBehaviour
    {
        /// <summary>The items of one wearable kind.</summary>
        [Serializable]
        public class StoreData
        {
            public List<UnlockableInfo> items = new List<UnlockableInfo>();
        }

        public StoreData[] storeData = new StoreData[0];
        public StoreData[] valentinePackListAdder = new StoreData[0];
    }

    /// <summary>A stand showing cosmetics (a closet tournament's): the unlockables it holds, by index.</summary>
    public class CosmeticStand : MonoBehaviour
    {
        public List<UnlockableInfo> unlockables = new List<UnlockableInfo>();
    }

    /// <summary>The kinds of wearable the store sells.</summary>
    public static class Wearable
    {
        public enum WearableType
        {
            Beak,
            Skin,
            Eyes
        }

        /// <summary>The wearable kind an unlockable type is worn as: head pieces on the beak, bodies as skins, eyes as eyes.</summary>
        public static WearableType GetPlayerType(this BaseUnlockablePrefabHandler.UnlockableType type)
        {
            switch (type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.Clothes:
                case BaseUnlockablePrefabHandler.UnlockableType.CLOTHES:
                case BaseUnlockablePrefabHandler.UnlockableType.Outfit:
                case BaseUnlockablePrefabHandler.UnlockableType.SKIN:
                case BaseUnlockablePrefabHandler.UnlockableType.BODIES:
                    return WearableType.Skin;
                case BaseUnlockablePrefabHandler.UnlockableType.Eyes:
                case BaseUnlockablePrefabHandler.UnlockableType.EYES:
                    return WearableType.Eyes;
                default:
                    return WearableType.Beak;
            }
        }
    }

    /// <summary>A beak's data: the side of the head it is worn on.</summary>
    [Serializable]
    public class BeakItem
    {
        public enum BeakSide
        {
            Top,
            Bottom
        }

        public BeakSide side;
    }

    /// <summary>A whole outfit.</summary>
    [Serializable]
    public class OutfitItem : UnlockableInfo
    {
    }

    /// <summary>A piece of clothing.</summary>
    [Serializable]
    public class ClothingItem : UnlockableInfo
    {
    }
}
