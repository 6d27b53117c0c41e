using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.Events;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The classic role among the roles in play: its own, all of them, the one that won, the
    /// one that killed its holder, and the deaths it hears of.
    /// </summary>
    public abstract partial class ClassicRole
    {
        /// <summary>
        /// Raised for every death: whether the killer is known, the killer, the one killed.
        /// </summary>
        public static readonly UnityEvent<bool, PlayableEntity, PlayableEntity> OnPlayerDeathEvent = new UnityEvent<bool, PlayableEntity, PlayableEntity>();

        /// <summary>The role type that won the match; None while it runs.</summary>
        public static RoleType winningRole { get; set; } = RoleType.None;

        /// <summary>The role in play of this role.</summary>
        public Role Role => new Role(this);

        /// <summary>Every role in play, by its holder.</summary>
        public Dictionary<EntityReference, Role> ActiveRoles => PlayableEntity.PlayableEntities.Values
            .Where(e => e != null && e.PlayerRole != null)
            .ToDictionary(e => new EntityReference(e), e => new Role(e.PlayerRole));

        /// <summary>Whether the holder has spawned (and so the role plays).</summary>
        public bool IsSpawned => Owner != null && Owner.IsInitialized;

        /// <summary>The colour of the role on its buttons.</summary>
        public Color PlayerRoleColor => Color;

        /// <summary>The side the role plays for now.</summary>
        public FactionByRole FactionByRole { get; set; } = FactionByRole.Crew;

        /// <summary>The role of the player that killed the holder; null while the holder lives (or no player killed it).</summary>
        public GGDRole killerRole =>
            Owner != null && Owner.Data.KillerId != null && PlayableEntity.TryGetEntity(Owner.Data.KillerId, out PlayableEntity killer)
                ? killer.PlayerRole
                : null;

        public GGDRole KillerRole => killerRole;

        /// <summary>Turns the entity's dark vision on (the others look dark to it) or off.</summary>
        protected void UpdatePlayerDarkVision(PlayableEntity entity, bool on)
        {
            if (entity == null) return;
            if (on) entity.Vision.AddBehaviour(new BlindVision { Repeating = false });
            else entity.Vision.RemoveBehaviour(BlindVision.TYPE, false);
        }
    }
}
