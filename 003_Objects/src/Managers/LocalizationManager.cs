namespace Managers
{
    /// <summary>
    /// The game's text lookup by translation key: the key's entry in the current language, or the given
    /// fallback text when the key is empty or has no entry.
    /// </summary>
    public partial class LocalizationManager
    {
        public static LocalizationManager Ins { get; } = new LocalizationManager();

        public string GetEntry(string key, string fallback)
        {
            string entry = string.IsNullOrEmpty(key) ? null : I2.Loc.LocalizationManager.GetTranslation(key);
            return string.IsNullOrEmpty(entry) ? fallback : entry;
        }
    }
}
