namespace Handlers.GameHandlers
{
    /// <summary>
    /// Localised texts for the draft and game screens, read through the game's text lookup.
    /// </summary>
    public static class LocalizationLanguageHandler
    {
        public static string GetLocalizedString(string key) => Localization.Get(key);

        /// <summary>The text of the key with {0}, {1}... replaced by the arguments.</summary>
        public static string GetLocalizedString(string key, string[] args) => string.Format(Localization.Get(key), args);
    }
}
