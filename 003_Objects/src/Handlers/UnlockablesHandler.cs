namespace Handlers
{
    /// <summary>
    /// The type keys of the unlockables, as the player's equipped skins are stored under them.
    /// </summary>
    public static partial class UnlockablesHandler
    {
        public const string CARD_KEY = "cards";
        public const string BANNER_KEY = "banners";
        public const string EMOJI_KEY = "emojis";
        public const string PET_KEY = "pets";
        public const string PETFART_KEY = "petfarts";
    }
}
