using System.Collections.Generic;
using System.Linq;

namespace Utilities
{
    /// <summary>
    /// Small helpers: a shared random generator, a random pick from a list, and a string test
    /// against several values.
    /// </summary>
    public static class Extensions
    {
        public static readonly System.Random RandomNumberGenerator = new System.Random();

        /// <summary>A random element of the list, or the default when it is empty.</summary>
        public static T RandomFromList<T>(IList<T> list) =>
            list == null || list.Count == 0 ? default : list[RandomNumberGenerator.Next(list.Count)];

        public static bool EqualsAny(this string value, params string[] candidates) => candidates.Contains(value);
    }
}
