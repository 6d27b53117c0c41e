using UnityEngine;

namespace Objects
{
    /// <summary>
    /// The item as a mystery item's prize: its kind of item, its tier and its description.
    /// </summary>
    public partial class UnlockableInfo
    {
        /// <summary>The kind of item ("gooseCosmetic", "gooseOutfit"...).</summary>
        public string itemType;

        /// <summary>The prize tier (0 bronze, 1 silver, 2 gold, 3 diamond).</summary>
        public int itemTier;

        public string description;

        public string name => displayName;

        public string itemId => id;

        /// <summary>The item's id, as the NPC messages name it.</summary>
        public string Uuid => id;

        /// <summary>The item's picture preset among its kind's pictures.</summary>
        public int Preset;

        /// <summary>The item's kind, by name.</summary>
        public string Type => type.ToString();

        /// <summary>The tier's picture (resource Sprites/UI/Tiers/ and the tier).</summary>
        public Sprite GetTierSprite() => Resources.Load<Sprite>("Sprites/UI/Tiers/" + itemTier);
    }
}
