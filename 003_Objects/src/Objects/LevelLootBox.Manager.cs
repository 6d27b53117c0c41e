namespace Objects
{
    public partial class LevelLootBox
    {
        /// <summary>The grid the box is in.</summary>
        public LootBoxManager LootBoxManager => GetComponentInParent<LootBoxManager>();
    }
}
