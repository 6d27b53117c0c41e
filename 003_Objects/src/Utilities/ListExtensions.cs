using System.Collections.Generic;

namespace Utilities
{
    /// <summary>Changes a list in place and hands it back, so calls can be chained or assigned.</summary>
    public static class ListExtensions
    {
        /// <summary>Adds the item at the end of the list.</summary>
        public static List<T> Append<T>(this List<T> list, T item)
        {
            list.Add(item);
            return list;
        }

        /// <summary>Puts the new item in the old one's place (nothing changes when the old one is not in the list).</summary>
        public static List<T> Replace<T>(this List<T> list, T oldItem, T newItem)
        {
            int index = list.IndexOf(oldItem);
            if (index >= 0)
                list[index] = newItem;
            return list;
        }
    }
}
