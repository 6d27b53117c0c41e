using System.Collections;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        private EntityMovement movement;
        private EntityHealth healthBehaviour;
        private EntityPlayable playable;
        private EntityCoroutine morphCoroutine;

        /// <summary>How the entity moves.</summary>
        public EntityMovement Movement => movement ??= new EntityMovement(this);

        /// <summary>The entity's health and protections.</summary>
        public EntityHealth HealthBehaviour => healthBehaviour ??= new EntityHealth(this);

        /// <summary>What the entity plays and who drives it.</summary>
        public EntityPlayable Playable => playable ??= new EntityPlayable(this);

        /// <summary>The entity's number in the sandbox: its place among all playable entities.</summary>
        public int UniqueId => Managers.Sandbox.AllPlayableEntities.IndexOf(this);

        /// <summary>Where the entity was placed on the map's grid (its return point).</summary>
        public Transform LocationOnGrid { get; set; }

        /// <summary>Whether this machine holds the entity's state (its network view is ours, or there is none).</summary>
        public bool IsServer => PhotonView == null || PhotonView.IsMine;

        /// <summary>The entity's morph into its chosen form, at the place given (arguments: the position).</summary>
        public EntityCoroutine MorphCoroutine => morphCoroutine ??= new EntityCoroutine(this, Morph);

        private IEnumerator Morph(object[] arguments)
        {
            yield return null;
            if (arguments.Length > 0 && arguments[0] is Vector3 place)
                Movement.Teleport(transform.position, place);
        }
    }
}
