/// <summary>
/// Text checks written on the text itself.
/// </summary>
public static class StringExtensions
{
    public static bool IsNullOrWhiteSpace(this string text) => string.IsNullOrWhiteSpace(text);

    public static bool IsNonNullAndNonWhiteSpace(this string text) => !string.IsNullOrWhiteSpace(text);
}
