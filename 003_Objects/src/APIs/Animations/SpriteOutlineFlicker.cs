using UnityEngine;

namespace APIs.Animations
{
    /// <summary>
    /// A character's sprites' drawing layer: in front of the rooms (layer property on), or at a fixed order behind a door.
    /// </summary>
    public class SpriteOutlineFlicker : MonoBehaviour
    {
        public int frontOrder = 1000;

        private int lockedOrder;

        /// <summary>The order used while the layer property is off.</summary>
        public void SetLockedLayerOrder(int order) => lockedOrder = order;

        /// <summary>Puts the sprites in front (on) or at the locked order (off).</summary>
        public void ChangeLayerProperty(bool inFront)
        {
            foreach (var renderer in GetComponentsInChildren<SpriteRenderer>())
                renderer.sortingOrder = inFront ? frontOrder : lockedOrder;
        }
    }
}
