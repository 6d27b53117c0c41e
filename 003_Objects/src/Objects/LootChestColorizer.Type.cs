namespace Objects
{
    public partial class LootChestColorizer
    {
        /// <summary>The chest's type: the level of its prize, or -1 and -2 for the two streak chests.</summary>
        public int lootChestType;
    }
}
