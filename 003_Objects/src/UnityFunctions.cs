using System.Text.RegularExpressions;

/// <summary>Text helpers for the lines the game writes.</summary>
public static class UnityFunctions
{
    private static readonly Regex ArticleBeforeVowel = new Regex(@"\b([Aa])(\s+)(?=[AEIOUaeiou])");

    /// <summary>The article "a" before a word that starts with a vowel becomes "an" ("a apple" gives "an apple").</summary>
    public static string ReplaceAhWithAn(string text) =>
        text == null ? null : ArticleBeforeVowel.Replace(text, "$1n$2");
}
