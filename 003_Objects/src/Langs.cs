/// <summary>
/// The game's texts by key, in the current language.
/// </summary>
public static class Langs
{
    /// <summary>The key's text, or the key itself when it has none.</summary>
    public static string GetLang(string key) => Managers.LocalizationManager.Ins.GetEntry(key, key);
}
