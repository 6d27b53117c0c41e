using Objects;

namespace Assets.Scripts.Objects
{
    public partial class GachaPrize
    {
        /// <summary>
        /// The kind of item the prize is, which picks its card's layout: 1 and 4 a goose, 2 a fart, 3 a pet,
        /// 5 a pack, 6 a banner, 7 a player card, 8 a hat, 9 clothes and 10 eyes.
        /// </summary>
        public int cosmetics;

        /// <summary>The prize's rarity, which picks its card's frame.</summary>
        public EUnlockableTier rarity;

        /// <summary>How many the prize gives (a pack's count).</summary>
        public int value;

        /// <summary>The prize's item, once its data is loaded.</summary>
        public UnlockableInfo loadedItem;
    }
}
