namespace Objects.AvatarCustomization
{
    /// <summary>A cosmetic an avatar can wear: its asset, its class (the slot it goes in) and its name.</summary>
    public class Unlockable
    {
        public string assetId;

        public string className;

        public string Name;

        /// <summary>Whether it is the blank asset (an empty slot).</summary>
        public bool IsBlank => string.IsNullOrEmpty(assetId) || assetId == "blank";
    }
}
