using System.Linq;
using Objects.PlayerRoles;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A player's game components: its movement (whether helium lifts it) and its interaction
    /// (the entity it aims at).
    /// </summary>
    public class PlayerGameComponent
    {
        public class Movement
        {
            public bool PlayerBeingHelieumed;
        }

        public class Interaction
        {
            /// <summary>How near (in map units) a player must stand to be the interaction's target.</summary>
            public const float Reach = 1.5f;

            private readonly PlayableEntity owner;

            public Interaction(PlayableEntity owner) => this.owner = owner;

            /// <summary>The nearest other living player in reach, as the player stands now; null when none is.</summary>
            public PlayableEntity Target => owner == null ? null : PlayableEntity.PlayableEntities.Values
                .Where(e => e != null && e != owner && e.IsAlive && Vector2.Distance(e.transform.position, owner.transform.position) <= Reach)
                .OrderBy(e => Vector2.Distance(e.transform.position, owner.transform.position))
                .FirstOrDefault();
        }

        /// <summary>The player's kill: its button, and whether a kill adds the kill cooldown.</summary>
        public class Kill
        {
            public UICooldownButton killButton;
            public bool CanAddKillCooldown = true;
        }

        public Kill PlayerKill { get; } = new Kill();

        public PlayerGameComponent(PlayableEntity owner = null) => PlayerInteraction = new Interaction(owner);

        public Movement PlayerMovement { get; } = new Movement();
        public Interaction PlayerInteraction { get; }
    }

    /// <summary>
    /// The entity in the classic mode's terms: its game components, where it stands in the line,
    /// its classic role type (a property of its Photon player), what it said last, and its role's icon.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>The lines players say after a kill, by classic role type (its value less one).</summary>
        public static readonly string[][] chatQuotes =
        {
            new[] { "That was easy.", "Who's next?" },
            new[] { "Nothing personal.", "Oops." }
        };

        private PlayerGameComponent playerGameComponent;

        public PlayerGameComponent PlayerGameComponent => playerGameComponent ??= new PlayerGameComponent(this);

        /// <summary>Where the entity stands in the line.</summary>
        public EPlayableEntityPosition playableEntityPosition;

        /// <summary>The last thing the entity said before it died.</summary>
        public string deathQuote = string.Empty;

        /// <summary>The entity's classic role type, from its Photon player's properties (else its role's type).</summary>
        public RoleType playerRoleTypeClassic
        {
            get
            {
                var props = Player.playerProps;
                if (props != null && props.CustomProperties[EPlayerProperty.PlayerRoleTypeClassic] is RoleType type) return type;
                return PlayerRole != null ? PlayerRole.RoleType : RoleType.None;
            }
        }

        /// <summary>The entity's role type as written (its literal property, else its classic role type's name).</summary>
        public string GetRoleTypeLiteral()
        {
            var props = Player.playerProps;
            return props != null && props.CustomProperties[EPlayerProperty.PlayerRoleTypeLiteral] is string literal ? literal : playerRoleTypeClassic.ToString();
        }

        /// <summary>The icon of the entity's role (from the role icons folder; none when missing).</summary>
        public Sprite RoleIcon => Resources.Load<Sprite>("RoleIcons/" + playerRoleTypeClassic);
    }
}
