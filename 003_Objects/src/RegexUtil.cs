using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The text clean-up patterns of the chat filter and the helpers that run them: patterns written for
/// other regex engines are turned into ones this engine parses.
/// </summary>
public static class RegexUtil
{
    /// <summary>Web addresses and e-mail addresses.</summary>
    public const string URL_REGEX = @"(?:https?://|www\.)\S+|\b[\w.+-]+@[\w-]+(?:\.[\w-]+)+\b|\b[\w-]+(?:\.[\w-]+)*\.(?:com|net|org|io|gg|tv|co|me|ly|xyz)\b";

    /// <summary>Everything that is neither a letter nor a digit.</summary>
    public const string CLEAN_REGEX = @"[^\p{L}\p{Nd}]+";

    public const string STRIP_VARIANT_SELECTOR_REGEX = @"[\uFE00-\uFE0F]";
    public const string STRIP_CONTROL_REGEX = @"[\u0000-\u0008\u000B\u000C\u000E-\u001F\u007F]";
    public const string STRIP_WHITESPACE_REGEX = @"[\t\r\n\f\v\u00A0\u2000-\u200A\u2028\u2029\u202F\u205F]";
    public const string MULTIPLE_WHITESPACE_FREE_REGEX = @" {2,}";
    public const string STRIP_ZERO_WIDTH_REGEX = @"[\u200B-\u200D\u2060\uFEFF]";
    public const string STRIP_IDEOGRAPHIC_SPACE_REGEX = @"\u3000";
    public const string STRIP_CONTROL_CHARS_99_REGEX = @"[\u0080-\u009F]";
    /// <summary>An acute accent standing alone between two letters (used as a dash).</summary>
    public const string STRIP_SINGLE_ACUTE_NEXT_CHAR_REGEX = @"(\p{L})\u00B4(?=\p{L})";
    public const string STRIP_MALFORMED_CURLY_REGEX = @"[{}]";
    /// <summary>Text in curly quotes glued to the words around it: the quotes become plain and spaced.</summary>
    public const string STRIP_MALFORMED_CONTENT_REGEX = @"(\w)[\u201C\u201D]([^\u201C\u201D]+)[\u201C\u201D](\w)";
    public const string STRIP_AT_PREFIX_REGEX = @"@(\w)";
    public const string STRIP_BACKTICK_PREFIX_REGEX = @"`(\w)";
    public const string STRIP_DUPLICATED_REG_TM_REGEX = @"([\u00AE\u2122])\1+";
    public const string STRIP_DUPLICATED_QUOTE_REGEX = "(?<=\")\"+";

    /// <summary>
    /// A pattern in Python's syntax as this engine reads it: named groups (?P&lt;name&gt;...) and their
    /// back-references (?P=name) take the .NET forms.
    /// </summary>
    public static string PythonToJuceRegex(string pattern)
    {
        pattern = Regex.Replace(pattern, @"\(\?P<(\w+)>", "(?<$1>");
        return Regex.Replace(pattern, @"\(\?P=(\w+)\)", @"\k<$1>");
    }

    /// <summary>Replaces every match, with $n group references in the replacement as Java's replaceAll reads them.</summary>
    public static string ReplaceWithJava(string input, string pattern, string replacement) =>
        Regex.Replace(input, pattern, replacement);

    /// <summary>Whether the character is trimmed off the ends of a message: white space, control or zero width.</summary>
    public static bool IsStripChar(char c) =>
        char.IsWhiteSpace(c) || char.IsControl(c) || c is '\u200B' or '\u200C' or '\u200D' or '\u2060' or '\uFEFF' or '\u3000';
}
