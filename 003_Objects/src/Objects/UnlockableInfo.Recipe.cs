using System;

namespace Objects
{
    /// <summary>
    /// An unlockable as an achievement reward shows it: its kind, the shop recipe that makes it and whether
    /// the player can get it yet.
    /// </summary>
    public partial class UnlockableInfo
    {
        public enum UnlockableType
        {
            PROFILE_CARD,
            PROFILE_BANNER,
            PROFILE_BORDER,
            GOOSE_CHARACTER,
            GOOSE_COSMETIC
        }

        /// <summary>What the shop asks to make an unlockable: the currency paid and the level needed.</summary>
        [Serializable]
        public class ShopRecipe
        {
            public string m_currencyType;

            public int m_recipeLevel;
        }

        public UnlockableType m_unlockableType;

        public ShopRecipe m_shopRecipe = new ShopRecipe();

        public bool m_isRecipeObtainable;

        /// <summary>A goose reward's design, by its index in the tab's goose designer.</summary>
        public int m_gooseCosmeticIndex;
    }
}
