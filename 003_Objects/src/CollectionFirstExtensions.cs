using System.Collections.Generic;
using System.Linq;

public static class CollectionFirstExtensions
{
    /// <summary>The collection's first item; the type's default when the collection is null or empty.</summary>
    public static T FirstFromCollection<T>(this IEnumerable<T> collection) => collection != null ? collection.FirstOrDefault() : default;
}
