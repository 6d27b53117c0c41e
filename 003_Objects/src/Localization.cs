using I2.Loc;

/// <summary>
/// The game's text lookup: a localised string by its key, in the current language.
/// </summary>
public partial class Localization
{
    public static Localization Instance { get; } = new Localization();

    public string GetLocalizedString(string key) => LocalizationManager.GetTranslation(key);

    /// <summary>The text of a key in the current language.</summary>
    public static string Get(string key) => LocalizationManager.GetTranslation(key);

    /// <summary>The text of a key in the current language; with useFallback, the fallback where the key has none.</summary>
    public static string GET(string key, bool useFallback, string fallback) =>
        useFallback ? Managers.LocalizationManager.Ins.GetEntry(key, fallback) : LocalizationManager.GetTranslation(key);
}
