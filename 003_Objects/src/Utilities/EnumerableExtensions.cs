using System;
using System.Collections.Generic;

namespace Utilities
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on every item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> _items, Action<T> _action)
        {
            foreach (T _item in _items)
                _action(_item);
        }

        /// <summary>The index after this one among count, back to 0 after the last.</summary>
        public static int Next(this int _index, int _count) => (_index + 1) % _count;
    }
}
