using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Emptiness checks that also take null: for strings, lists and any other sequence.
/// </summary>
public static class EnumerableNullExtensions
{
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> sequence) => sequence == null || !sequence.Any();

    /// <summary>The sequence, or an empty one when it is null.</summary>
    public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> sequence) => sequence ?? Enumerable.Empty<T>();
}
