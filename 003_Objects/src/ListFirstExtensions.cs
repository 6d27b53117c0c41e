using System.Collections.Generic;

public static class ListFirstExtensions
{
    /// <summary>The list's first item; the type's default when the list is null or empty.</summary>
    public static T FirstFromList<T>(this List<T> list) => list != null && list.Count > 0 ? list[0] : default;
}
