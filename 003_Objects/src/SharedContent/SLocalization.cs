using Managers;

namespace SharedContent
{
    /// <summary>The shared texts in the player's language.</summary>
    public static class SLocalization
    {
        /// <summary>The key's text, or the key when it has none.</summary>
        public static string GetText(string key) => LocalizationManager.Ins.GetEntry(key, key);
    }
}
