namespace Core.Localization
{
    /// <summary>
    /// The game's texts by sheet and key, through the localization manager.
    /// </summary>
    public static class BestHTTPLocalizationManager
    {
        /// <summary>The key's own name: the last part of its path, upper-cased when asked.</summary>
        public static string GetKeyNameFromLocalized(string localizedKey, bool upperCase)
        {
            string name = localizedKey.Substring(localizedKey.LastIndexOf('/') + 1);
            return upperCase ? name.ToUpperInvariant() : name;
        }

        /// <summary>The text of a key in a sheet (upper-cased when asked).</summary>
        public static string GetLocalized(string sheet, string key, bool upperCase)
        {
            string text = I2.Loc.LocalizationManager.GetTranslation(sheet + "/" + key);
            return upperCase ? text.ToUpperInvariant() : text;
        }
    }
}
