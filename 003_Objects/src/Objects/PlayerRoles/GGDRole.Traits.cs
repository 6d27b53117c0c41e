namespace Objects.PlayerRoles
{
    /// <summary>
    /// What other roles ask of a role: its side, whether it kills, whether it hides what it is.
    /// A role compares equal to its role type.
    /// </summary>
    public abstract partial class GGDRole
    {
        /// <summary>The side the role plays for (a duck's role plays for the crew it hides in).</summary>
        public RoleType PrimaryRole { get; set; }

        /// <summary>Whether a killer has the holder as its target.</summary>
        public bool IsTargeted { get; set; }

        /// <summary>Whether the role does the crew's tasks for real.</summary>
        public bool IsTaskRole => !TasksAreFake;

        public bool IsCrewmate => !TasksAreFake && IsGoose();

        public bool IsKiller() => this is IKillerRole;

        public bool IsInnocent() => IsCrewmate;

        /// <summary>Whether others don't see what the role is.</summary>
        public bool IsSecret => !IsRoleNameShown();

        /// <summary>Whether the role may use the vents, and the secret passageways.</summary>
        public bool VentAllowed => CanVent;
        public bool SecretPassagewaysAllowed => CanUseSecretPassageways;

        /// <summary>The entity holding the role, and its user id.</summary>
        public Handlers.GameHandlers.PlayerHandlers.PlayableEntity role => Owner;
        public string player => PlayerId;

        /// <summary>Whether the role plays against the crew (it kills).</summary>
        public bool IsEvil => IsKiller();

        /// <summary>Whether the role poses as another; NonSecretActiveRole is the one it poses as.</summary>
        public virtual bool IsSecretRole => false;

        public virtual RoleType NonSecretActiveRole => RoleType;

        public static bool operator ==(GGDRole role, RoleType type) => role is not null && role.RoleType == type;
        public static bool operator !=(GGDRole role, RoleType type) => !(role == type);
        public static bool operator ==(RoleType type, GGDRole role) => role == type;
        public static bool operator !=(RoleType type, GGDRole role) => !(role == type);

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }
}
