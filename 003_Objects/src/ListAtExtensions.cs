using System.Collections.Generic;

/// <summary>Reading a list's element by its index.</summary>
public static class ListAtExtensions
{
    public static T At<T>(this IList<T> list, int index) => list[index];
}
