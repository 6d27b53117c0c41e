using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// A role in play, as the other roles look at it: who holds it, what it is, whether it kills
    /// or won, and the last word its holder said.
    /// </summary>
    public class Role
    {
        public Role(GGDRole role) => GGDRole = role;

        public GGDRole GGDRole { get; }

        public PlayableEntity Owner => GGDRole != null ? GGDRole.Owner : null;

        public RoleType ActiveRole => GGDRole != null ? GGDRole.RoleType : RoleType.None;

        public bool IsKiller => GGDRole != null && GGDRole.IsKiller();

        public bool IsDead => Owner == null || Owner.IsDead;

        /// <summary>Whether no entity plays the role (it only stands in the role list).</summary>
        public bool IsNotSimulatedRole => Owner == null;

        /// <summary>The last thing the holder said in a meeting; null when it said nothing.</summary>
        public string LastWord { get; set; }

        public bool DidWin(RoleType winnerRole) => GGDRole != null && GGDRole.DidWin(winnerRole);

        public override string ToString() => ActiveRole.ToString();
    }
}

namespace Objects.PlayerRoles
{
    /// <summary>
    /// What the game manager tells of a player's role: its type, and whether it may vent or use
    /// the secret passageways.
    /// </summary>
    public class PlayerRoleInfo
    {
        private readonly GGDRole role;

        public PlayerRoleInfo(GGDRole role) => this.role = role;

        public RoleType Role => role != null ? role.RoleType : RoleType.None;

        public bool CanVent() => role != null && role.VentAllowed;

        public bool CanUseSecretPassageways() => role != null && role.SecretPassagewaysAllowed;
    }
}
