using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The player's body: a top-down map, so no gravity pulls it.</summary>
        public static void Apply(Rigidbody2D playerBody)
        {
            playerBody.gravityScale = 0f;
        }
    }
}
