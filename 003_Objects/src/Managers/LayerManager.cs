using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The physics layers bodies are put on: the bodies layer, and the layer raycasts skip
    /// (a body being handled).
    /// </summary>
    public static class LayerManager
    {
        public const int IGNORE_RAYCAST = 2;

        public static int LAYER_BODIES => LayerMask.NameToLayer("Bodies") is var layer && layer >= 0 ? layer : 0;

        public static int BodyMask => 1 << LAYER_BODIES;
    }
}
