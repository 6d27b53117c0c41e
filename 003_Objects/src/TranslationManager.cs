using Managers;

/// <summary>
/// The texts of the player's language by their translation keys.
/// </summary>
public partial class TranslationManager
{
    /// <summary>The key's text in the player's language (the translation manager's once it has its language), or the key when it has none.</summary>
    public static string GetTranslation(string key) => Velnodex.Translation.TranslationManager.Instance != null && Velnodex.Translation.TranslationManager.Instance.Ready
        ? Velnodex.Translation.TranslationManager.Instance.GetTranslation(key, LocalizationManager.Ins.GetEntry(key, key))
        : LocalizationManager.Ins.GetEntry(key, key);
}
