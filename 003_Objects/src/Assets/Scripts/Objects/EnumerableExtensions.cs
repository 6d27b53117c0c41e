using System;
using System.Collections.Generic;

namespace Assets.Scripts.Objects
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first item that matches, if any: false (and the default value) when none does.
        /// </summary>
        public static bool TryGetFirst<T>(this IEnumerable<T> items, Func<T, bool> predicate, out T first)
        {
            foreach (T item in items)
            {
                if (predicate(item))
                {
                    first = item;
                    return true;
                }
            }

            first = default;
            return false;
        }
    }
}
