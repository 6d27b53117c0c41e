namespace Objects
{
    public partial class UnlockableInfo
    {
        /// <summary>The cosmetic's id in the game's resources (its preview sprite's name).</summary>
        public string gameUnlockableId;

        /// <summary>Whether the cosmetic is animated (not a single picture).</summary>
        public bool isAnimation;

        /// <summary>The cosmetic's unique id (its id).</summary>
        public string UID => id;
    }
}
