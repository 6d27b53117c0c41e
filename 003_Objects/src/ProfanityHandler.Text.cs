using System.Text;
using System.Text.RegularExpressions;

public partial class ProfanityHandler
{
    /// <summary>A blocked match is hidden behind as many asterisks as it has characters.</summary>
    private static string ReplaceMatch(Match match) => new string('*', match.Length);

    /// <summary>
    /// The letters that characters stand in for in a word ('$' for s, '@' for a), so disguised words
    /// still match; '-' becomes '_' so it can't form a range in a pattern.
    /// </summary>
    private static string ReplaceSpecialCharactersWithLetters(string text)
    {
        StringBuilder builder = new(text.Length);
        foreach (char c in text)
        {
            builder.Append(c switch
            {
                '$' => 's',
                '@' => 'a',
                '-' => '_',
                _ => c
            });
        }

        return builder.ToString();
    }
}
