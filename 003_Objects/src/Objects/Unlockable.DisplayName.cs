namespace Objects
{
    public partial class Unlockable
    {
        /// <summary>The name shown to the player: translated, or as it is.</summary>
        public string GetDisplayName(bool localized) => localized ? Localization.Get(name) : name;
    }
}
