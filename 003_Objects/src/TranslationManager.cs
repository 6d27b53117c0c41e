using Managers;

/// <summary>
/// The texts of the player's language by their translation keys.
/// </summary>
public partial class TranslationManager
{
    /// <summary>The key's text in the player's language, or the key when it has none.</summary>
    public static string GetTranslation(string key) => LocalizationManager.Ins.GetEntry(key, key);
}
