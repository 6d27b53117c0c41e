using Managers;

/// <summary>
/// Shortcuts to the game's translated texts: a key's text in the current language, the key itself
/// when it has none.
/// </summary>
public static class LocaTerms
{
    public static string Localize(string key, EAppTextType textType) => LocalizationManager.Ins.GetEntry(key, key);

    public static string GooseBaseName() => LocalizationManager.Ins.GetEntry("Roles/Goose", "Goose");

    public static string DuckBaseName() => LocalizationManager.Ins.GetEntry("Roles/Duck", "Duck");

    public static string DodoBaseName() => LocalizationManager.Ins.GetEntry("Roles/Dodo", "Dodo");
}
