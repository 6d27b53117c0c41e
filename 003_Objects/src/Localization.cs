using I2.Loc;

/// <summary>
/// The game's text lookup: a localised string by its key, in the current language.
/// </summary>
public class Localization
{
    public static Localization Instance { get; } = new Localization();

    public string GetLocalizedString(string key) => LocalizationManager.GetTranslation(key);
}
