using I2.Loc;

/// <summary>
/// Short names for the game's text lookups in the current language.
/// </summary>
public static class Loc
{
    public static string GetUIString(string key) => LocalizationManager.GetTranslation(key);

    public static string GetText(string key) => LocalizationManager.GetTranslation(key);
}
