namespace Objects
{
    /// <summary>The prize as the level track and the loot boxes show it.</summary>
    public partial class LootPrize
    {
        /// <summary>The rarity of the box (0 classic, 1 ruby, 2 emerald, 3 epic, 4 gold).</summary>
        public int Rarity;

        /// <summary>The level of the track the prize is on.</summary>
        public int Level;

        public string DisplayName => name;

        /// <summary>The id of the prize's asset (its prize id).</summary>
        public string AssetId => prizeId;
    }
}
