using System;
using System.Collections.Generic;
using UnityEngine;

namespace Objects
{
    /// <summary>The picture of a cosmetic at one tier.</summary>
    [Serializable]
    public class UnlockableUpgradeSprite
    {
        public string tier;

        public Sprite sprite;
    }

    public partial class UnlockableInfo
    {
        /// <summary>The cosmetic's pictures, one a tier; the one of its tier is shown.</summary>
        public List<UnlockableUpgradeSprite> upgradeSprites = new List<UnlockableUpgradeSprite>();
    }
}
