/*
 * A Unity component that stores a serialized scroll speed and engine animator, plus a material, a
 * Vector2 offset, a warp flag and warp timers.
 */
namespace Handlers.GameHandlers {
    public class ScrollingBackground : UnityEngine.MonoBehaviour {
        [UnityEngine.SerializeField]
        private float scrollSpeed;
        [UnityEngine.SerializeField]
        private UnityEngine.Animator engines;
        private UnityEngine.Material spaceField;
        private UnityEngine.Vector2 offset;
        private bool warp;
        private float currentWarpingTime;
        public int warpingTime;
    }
}
