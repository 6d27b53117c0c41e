using System.Linq;

/// <summary>A mode's long name as its short code: its capitals (e.g. "ChainLightning" is "CL").</summary>
public static class Long2Short
{
    public static string ConvertGamemode(string longName) =>
        string.IsNullOrEmpty(longName) ? string.Empty : new string(longName.Where(char.IsUpper).ToArray());
}
