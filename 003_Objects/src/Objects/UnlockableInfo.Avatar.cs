namespace Objects
{
    /// <summary>The cosmetic as an avatar wears it: its asset, class (slot), place in the class and rank.</summary>
    public partial class UnlockableInfo
    {
        public string unlockableAssetId;

        /// <summary>The rank (matchmaking rating) the cosmetic is shown at.</summary>
        public int mmr;

        public bool isOwned;

        public int unlockableIndex;

        /// <summary>The gender the cosmetic is for.</summary>
        public int unlockableGender;

        public string className;

        public UnlockableInfo()
        {
        }

        public UnlockableInfo(string unlockableAssetId, int mmr, bool isOwned, int unlockableIndex, int unlockableGender, string className)
        {
            this.unlockableAssetId = unlockableAssetId;
            this.mmr = mmr;
            this.isOwned = isOwned;
            this.unlockableIndex = unlockableIndex;
            this.unlockableGender = unlockableGender;
            this.className = className;
        }
    }
}
