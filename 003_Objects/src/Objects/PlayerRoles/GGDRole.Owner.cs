using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// The entity that holds the role, under the names the roles call it by.
    /// </summary>
    public abstract partial class GGDRole
    {
        private PlayableEntity owner;

        /// <summary>
        /// The entity the role was given to; by default the entity on the role's object.
        /// </summary>
        public PlayableEntity Owner
        {
            get => owner != null ? owner : owner = GetComponentInParent<PlayableEntity>();
            set => owner = value;
        }

        public PlayableEntity OwnerEntity => Owner;
        public PlayableEntity playableEntity => Owner;
        public PlayableEntity Player => Owner;

        /// <summary>The holder's player control (its network face).</summary>
        public PlayerControl PlayerControl => Owner != null ? Owner.Player : null;

        public PhotonView photonView => Owner != null ? Owner.PhotonView : null;

        /// <summary>The holder's user id.</summary>
        public string PlayerId => Owner != null ? Owner.UserID : null;

        /// <summary>Whether the holder is this client's player.</summary>
        public bool IsLocalPlayer => Owner != null && Owner.IsLocal;
        public bool isLocalPlayer => IsLocalPlayer;
        public bool PlayerIsLocal => IsLocalPlayer;

        /// <summary>This client's player, whoever holds the role.</summary>
        public PlayableEntity localPlayer => PlayableEntity.Instance;

        public bool IsDead => Owner != null && Owner.IsDead;

        /// <summary>The role is given to the player: it becomes the player's role, and hears the game's events.</summary>
        public GGDRole Initialize(PlayableEntity player)
        {
            Owner = player;
            if (player != null)
            {
                player.PlayerRole = this;
                player.IsPlayerRoleSet = true;
                HookGameEvents();
            }

            return this;
        }
        public bool IsAlive => !IsDead;
    }
}
