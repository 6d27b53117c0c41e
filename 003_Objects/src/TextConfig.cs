using I2.Loc;

/// <summary>The game's texts by key, in the player's language.</summary>
public static class TextConfig
{
    /// <summary>The text of the key (its translation); the key itself when there is none.</summary>
    public static string GetDataString(string key)
    {
        string text = LocalizationManager.GetTranslation(key);
        return string.IsNullOrEmpty(text) ? key : text;
    }
}
