using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>What the entity is doing.</summary>
        public readonly EntityState entityState = new EntityState();

        /// <summary>The box the entity is hit in: its body's collider.</summary>
        public Collider2D entityHitBox => myInteractable;

        /// <summary>Where the entity stands.</summary>
        public Vector3 GetPosition() => transform.position;
    }
}
