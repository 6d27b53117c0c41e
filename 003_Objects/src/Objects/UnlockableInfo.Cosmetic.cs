namespace Objects
{
    public partial class UnlockableInfo
    {
        /// <summary>The slot the cosmetic is worn in (its type).</summary>
        public global::BaseUnlockablePrefabHandler.UnlockableType cosmeticType => type;
    }
}
