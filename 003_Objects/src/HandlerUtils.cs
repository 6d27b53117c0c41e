using System.Text.RegularExpressions;

/// <summary>Texts the handlers put in place of what they strip, and the chat filter's word guard.</summary>
public static class HandlerUtils
{
    public const string SPACE = " ";
    public const string ZERO_SPACE = "";

    /// <summary>
    /// Takes the harmless words out of the text (each put into the pattern template at %s), so they
    /// can't join the letters around them into a blocked word.
    /// </summary>
    public static string PreventSelfCensoring(string template, string text, params string[] words)
    {
        foreach (string word in words)
            text = Regex.Replace(text, template.Replace("%s", Regex.Escape(word)), string.Empty, RegexOptions.IgnoreCase);

        return text;
    }
}
