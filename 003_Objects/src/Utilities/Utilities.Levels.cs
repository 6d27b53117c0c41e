using UnityEngine;

namespace Utilities
{
    public static partial class Utilities
    {
        /// <summary>The miles of one flight pass level.</summary>
        public const int MILES_PER_LEVEL = 4000;

        /// <summary>The level the miles reach: miles over 4000, rounded up (9000 miles is level 3).</summary>
        public static int GetLevel(int miles) => Mathf.CeilToInt(miles / (float)MILES_PER_LEVEL);

        /// <summary>The asset at the path in the resources, of the kind named (its type); null when there is none.</summary>
        public static T LoadAsset<T>(string path, string kind) where T : Object => string.IsNullOrEmpty(path) ? null : Resources.Load<T>(path);
    }
}
