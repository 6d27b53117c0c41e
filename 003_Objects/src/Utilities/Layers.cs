using UnityEngine;

namespace Utilities
{
    /// <summary>The physics layer masks of the map and of what hats land on.</summary>
    public static class Layers
    {
        /// <summary>The map's solid geometry.</summary>
        public static int MASK_MAP => LayerMask.GetMask("Map");

        /// <summary>The map's visuals (what blocks the view).</summary>
        public static int MASK_MAP_VISUAL => LayerMask.GetMask("MapVisual");

        /// <summary>What a thrown hat can land on.</summary>
        public static int MASK_HAT_TARGET => LayerMask.GetMask("HatTarget");
    }
}
