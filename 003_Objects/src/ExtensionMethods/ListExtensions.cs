using System.Collections.Generic;
using UnityEngine;

namespace ExtensionMethods
{
    /// <summary>Picks from lists.</summary>
    public static class ListExtensions
    {
        /// <summary>A value of the list at random (the default value for an empty list).</summary>
        public static T RandomValue<T>(this IList<T> list) => list == null || list.Count == 0 ? default : list[Random.Range(0, list.Count)];
    }
}
