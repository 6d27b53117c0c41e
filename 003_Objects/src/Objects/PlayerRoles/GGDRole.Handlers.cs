using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// The role as the HUD and the transition screens show it: its name, colour, pictures and its
    /// game role.
    /// </summary>
    public abstract partial class GGDRole
    {
        /// <summary>The pictures a role is shown with on the HUD.</summary>
        [Serializable]
        public class RoleDisplayInfo
        {
            public Sprite displayMug;
        }

        /// <summary>The team pictures shown to the voters.</summary>
        [Serializable]
        public class VoterMugshots
        {
            public Sprite architectIcon;
        }

        /// <summary>The role's place among the gallows mode's roles.</summary>
        public class GameRole
        {
            private readonly GGDRole role;

            public GameRole(GGDRole role) => this.role = role;

            /// <summary>The gallows role of the same name as the role's type (None when it has none).</summary>
            public Constants.GGDRole STORED_GAME_ROLE =>
                Enum.TryParse(role.RoleType.ToString(), out Constants.GGDRole gameRole) ? gameRole : Constants.GGDRole.None;
        }

        public RoleDisplayInfo displayInfo = new RoleDisplayInfo();

        public VoterMugshots voterMugshots = new VoterMugshots();

        /// <summary>The role's first picture on the end screen.</summary>
        public Sprite screenSprite1;

        public GameRole gameRole => new GameRole(this);

        public string roleName => Name;

        public Color roleColor => Color;

        /// <summary>The role's type as the transition screens name it: the plain goose and duck are the crewmate and the impostor.</summary>
        public RoleType roleType => RoleType switch { RoleType.Goose => RoleType.Crewmate, RoleType.Duck => RoleType.Impostor, RoleType type => type };

        /// <summary>Whether the role's holder is a ghost.</summary>
        public bool IsGhost => Owner != null && Owner.IsGhost;

        /// <summary>The role the holder had before this one (None when it had none).</summary>
        public RoleType PreviousRole = RoleType.None;

        /// <summary>Whether the role sees through a visor (the mutants').</summary>
        public bool HasVisor;

        /// <summary>
        /// Whether the role is bound to neither side (a neutral role): such a holder is kept off
        /// the pickups that only the classic mode allows.
        /// </summary>
        public bool IsUnbound => IsNeutral();

        /// <summary>Whether the holder is human (not an imposter).</summary>
        public bool IsHuman => Owner == null || !Owner.IsImpostor;
    }
}
