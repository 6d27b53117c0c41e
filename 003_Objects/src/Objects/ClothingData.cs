using System;
using System.Collections.Generic;

namespace Objects
{
    /// <summary>A set of clothing to wear: a hat, clothes and eyes, by unlockable id.</summary>
    [Serializable]
    public class ClothingData
    {
        public string hatId;
        public string clothesId;
        public string eyesId;
    }

    /// <summary>Who sees the crows in their crow clothing at night: everyone, or only the crows (the others see hex clothing).</summary>
    public enum ECrowClothingReplication : byte
    {
        Everyone,
        CrowsOnly
    }

    /// <summary>The clothing the players wore before the night, kept by their view id to be given back at day.</summary>
    public class BloodhavenParceledCosmetics
    {
        private readonly Dictionary<int, ClothingData> clothingByView = new Dictionary<int, ClothingData>();

        /// <summary>Keeps the view's day clothing (the first kept stays).</summary>
        public void Keep(int viewId, ClothingData clothing)
        {
            if (!clothingByView.ContainsKey(viewId))
                clothingByView[viewId] = clothing;
        }

        /// <summary>Takes back the view's day clothing, if kept.</summary>
        public bool TryTake(int viewId, out ClothingData clothing) => clothingByView.Remove(viewId, out clothing);
    }
}
