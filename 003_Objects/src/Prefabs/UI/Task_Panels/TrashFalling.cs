using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A piece of trash that falls (its body feels gravity) only once it is let fall.</summary>
    public class TrashFalling : MonoBehaviour
    {
        /// <summary>Whether the trash falls; only falling trash counts in the chute.</summary>
        public bool isFalling;

        [SerializeField] private Rigidbody2D body;

        private void FixedUpdate()
        {
            if (body != null)
                body.gravityScale = isFalling ? 1f : 0f;
        }
    }
}
