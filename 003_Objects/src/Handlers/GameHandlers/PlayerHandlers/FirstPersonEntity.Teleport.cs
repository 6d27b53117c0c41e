using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The entity's movement as the teleporters read it: where it stands, how fast it goes and which way its sprite faces.</summary>
    public partial class FirstPersonEntity
    {
        /// <summary>Below this speed the entity stands still: its sprite faces no way.</summary>
        private const float StillSpeed = 0.01f;

        /// <summary>Where the entity stands on the map.</summary>
        public new Vector2 Position => transform.position;

        /// <summary>How fast the entity moves now (its body's speed).</summary>
        public float Speed => Rigidbody != null ? Rigidbody.velocity.magnitude : 0f;

        /// <summary>The way the entity's sprite faces while it moves; Off while it stands still.</summary>
        public ESpriteDirection GetSpriteDirection =>
            Speed < StillSpeed ? ESpriteDirection.Off : FacingRight ? ESpriteDirection.Right : ESpriteDirection.Left;
    }
}
