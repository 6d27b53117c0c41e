using Assets.Scripts.Objects;

namespace Objects
{
    public partial class UnlockableInfo
    {
        /// <summary>The item's rarity.</summary>
        public EUnlockableTier rarity;

        /// <summary>Set on an XL cosmetic (a bigger picture and frame).</summary>
        public bool xlCosmetic;
    }
}
