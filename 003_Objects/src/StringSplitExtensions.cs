public static class StringSplitExtensions
{
    /// <summary>
    /// Splits the text at the first separator: the part before it and the part after it (the whole
    /// text and an empty rest when there is no separator).
    /// </summary>
    public static void SplitHyphenation(this string text, char separator, out string head, out string rest)
    {
        int at = text.IndexOf(separator);
        head = at < 0 ? text : text.Substring(0, at);
        rest = at < 0 ? string.Empty : text.Substring(at + 1);
    }
}
