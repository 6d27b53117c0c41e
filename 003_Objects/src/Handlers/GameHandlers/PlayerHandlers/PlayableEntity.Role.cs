using Handlers.GameHandlers;
using Objects.PlayerRoles;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity as the roles see it: its role, its record, its player control, and the bomb
    /// and mark the classic roles put on it.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private PlayerData dataRecord;
        private bool isBombed;

        /// <summary>The entity's record in the match.</summary>
        public PlayerData Data => data;

        public PlayerData data => dataRecord ??= new PlayerData(this);

        /// <summary>The record of the player that owns the entity.</summary>
        public PlayerData Owner => Data;

        /// <summary>The entity's player control (its network face), added the first time it is asked for.</summary>
        public PlayerControl Player => Utilities.ComponentExtensions.GetOrAddComponent<PlayerControl>(this);

        public string PlayerId => UserID;

        /// <summary>The user id of the entity's player.</summary>
        public string GetUserId() => UserID;

        /// <summary>The role the entity holds (it compares equal to its role type).</summary>
        public GGDRole Role => PlayerRole;

        public string Name => !string.IsNullOrEmpty(nickname) ? nickname : name;

        /// <summary>The collider others touch: the body's collider.</summary>
        public Collider2D myInteractable => bodyCollider != null ? bodyCollider : GetComponent<Collider2D>();

        /// <summary>Whether the entity carries a bomb.</summary>
        public bool bombed { get => isBombed; set => isBombed = value; }

        /// <summary>Whether the entity is moving.</summary>
        public bool IsMoving => IsRunning || (Rigidbody != null && Rigidbody.velocity.sqrMagnitude > 0.0001f);

        /// <summary>What carries the entity (an AI's transport task); null when it walks on its own.</summary>
        public object CurrentTransporter { get; set; }

        /// <summary>Where the entity sits in a vent: its "VentAnchor" child, else the entity itself.</summary>
        public Transform VentAnchor => transform.Find("VentAnchor") ?? transform;

        /// <summary>Whether the entity holds a role of type T; gives it.</summary>
        public bool TryGetRole<T>(out T role) where T : GGDRole
        {
            role = PlayerRole as T;
            return role != null;
        }

        /// <summary>Takes the mark off the entity.</summary>
        public void Unmark() => IsMarked = false;
    }
}
