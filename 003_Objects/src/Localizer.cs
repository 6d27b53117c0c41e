using System;

/// <summary>
/// The lobby's text lookups in the current language; parameters fill the text's {0}, {1}... places.
/// </summary>
public static partial class Localizer
{
    public static string GetText(string key) => Loc.GetText(key);

    public static string GetTranslationWithParameters(string key, params string[] parameters)
    {
        string text = GetText(key) ?? key;
        try
        {
            return string.Format(text, parameters);
        }
        catch (FormatException)
        {
            return text;
        }
    }
}
