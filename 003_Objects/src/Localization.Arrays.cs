using System;

public partial class Localization
{
    /// <summary>The key's text in the current language as its lines; none when the key has no text.</summary>
    public static string[] GetArray(string key)
    {
        string text = Get(key);
        return string.IsNullOrEmpty(text) ? Array.Empty<string>() : text.Split('\n');
    }
}
