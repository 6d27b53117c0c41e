using System.Collections.Generic;

public static class ListEmptyExtensions
{
    /// <summary>Whether the list holds nothing.</summary>
    public static bool IsEmpty<T>(this List<T> list) => list.Count == 0;
}
