using System;

/// <summary>Text and time helpers.</summary>
public static partial class Extensions
{
    /// <summary>Whether the text holds the part, whatever the letters' case.</summary>
    public static bool ContainsCaseInsensitive(this string text, string part) =>
        text != null && part != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

    /// <summary>The UTC date of a time in seconds since 1970.</summary>
    public static DateTime DateTimeFromUnix(this long unixTime) => DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime;
}
