/*
 * A Unity component that holds a base sorting order and offset beside a SortingGroup, with public
 * setters that overwrite each value.
 */
namespace Handlers.GameHandlers {
    public class SortingLayerHandler : UnityEngine.MonoBehaviour {
        [UnityEngine.SerializeField]
        private int baseSortingOrder;
        [UnityEngine.SerializeField]
        private int offset;
        [UnityEngine.SerializeField]
        private bool runOnce;
        private float timer;
        private float timerDelay;
        private UnityEngine.Rendering.SortingGroup sortLayer;
        public bool isPlayer;
        private Handlers.GameHandlers.PlayerHandlers.PlayableEntity player;

        /// <summary>
        /// Only stores the value; nothing here pushes it to the SortingGroup.
        /// </summary>
        public void SetBaseSortingOrder(int sortingOrder) {
            baseSortingOrder = sortingOrder;
        }

        /// <summary>
        /// Any int, including a negative one, is stored unchanged.
        /// </summary>
        public void SetOffset(int newOffset) {
            offset = newOffset;
        }
    }
}
