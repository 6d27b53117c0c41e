using System.Linq;

/// <summary>Lookups shared by the game's scripts.</summary>
public static class CommonFunctions
{
    /// <summary>The ASCII code of each ASCII character, by the character (ascii['3'] is 51).</summary>
    public static readonly int[] ascii = Enumerable.Range(0, 128).ToArray();
}
