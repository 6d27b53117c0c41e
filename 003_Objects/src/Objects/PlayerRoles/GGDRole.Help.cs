using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// The side a role plays on, as the help and tutorial screens read it, and what they show of it.
    /// </summary>
    public abstract partial class GGDRole
    {
        /// <summary>The roles that play on their own side.</summary>
        public static readonly RoleType[] NeutralRoles = { RoleType.VIRUS, RoleType.MURDERER, RoleType.SERIAL_KILLER, RoleType.SCANDAL, RoleType.CHAOS };

        /// <summary>The role's icon.</summary>
        public Sprite icon;

        /// <summary>The abilities the role starts with, and those that fill its spare slots.</summary>
        public AbilityDef[] defaultAbilities = new AbilityDef[0];
        public AbilityDef[] defaultFillerAbilities = new AbilityDef[0];

        public bool IsNeutral() => System.Array.IndexOf(NeutralRoles, RoleType) >= 0;

        /// <summary>Ducks are the killers that are neither geese (a goose's role that kills) nor on a side of their own.</summary>
        public bool IsDuck() => IsKiller() && this is not Classic.Goose && !IsNeutral();

        public bool IsGoose() => !IsDuck() && !IsNeutral();

        public bool IsMurderer() => RoleType == RoleType.MURDERER || RoleType == RoleType.BILLIE;

        public bool IsVelnodex() => RoleType == RoleType.VELNODEX;
    }

    /// <summary>
    /// Role checks that also take a missing role.
    /// </summary>
    public static class GGDRoleChecks
    {
        /// <summary>True when there is no role, or it is no role at all (None).</summary>
        public static bool IsNullAndInvalid(this GGDRole role) => role is null || role.RoleType == RoleType.None;
    }
}
