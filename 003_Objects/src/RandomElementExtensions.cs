using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Picks a random element of a sequence.
/// </summary>
public static class RandomElementExtensions
{
    /// <summary>A random element; the default when the sequence is empty.</summary>
    public static T GetRandomElement<T>(this IEnumerable<T> source)
    {
        var list = source as IList<T> ?? source.ToList();
        return list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
    }
}
