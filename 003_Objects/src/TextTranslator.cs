using Managers;

/// <summary>The menu's texts in the player's language.</summary>
public static class TextTranslator
{
    public static string Translate(string key) => LocalizationManager.Ins.GetEntry(key, key);
}
