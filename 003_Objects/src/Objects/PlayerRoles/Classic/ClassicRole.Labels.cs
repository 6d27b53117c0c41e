using Utilities;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The keys of the classic roles' texts (their English texts are the defaults), and the
    /// difficulty of each faction.
    /// </summary>
    public abstract partial class ClassicRole
    {
        /// <summary>The subcategory of the role texts.</summary>
        public const string SUBCATEGORY = "Roles";

        /// <summary>The difficulty of the goose side's special roles, and of the duck side's.</summary>
        public const int FACTION_1_DIFFICULTY = 1;
        public const int FACTION_2_DIFFICULTY = 2;

        public const string KillNoTargetLocaleLabel = "KILL_NO_TARGET";
        public const string GooseTooBusyLocaleLabel = "GOOSE_TOO_BUSY";

        static ClassicRole()
        {
            Locale.SetDefault(KillNoTargetLocaleLabel, "There is nobody to kill here.");
            Locale.SetDefault(GooseTooBusyLocaleLabel, "You are too busy to do that now.");
        }

        /// <summary>The key of the role's name (its text is the role type's name).</summary>
        public string RoleNameLabel
        {
            get
            {
                var key = "ROLE_" + RoleType + "_NAME";
                Locale.SetDefault(key, RoleType.LocalizedRoleName());
                return key;
            }
        }

        /// <summary>The key of the role's spotlight line (its text is the role type's description).</summary>
        public string RoleSpotlightTextLabel
        {
            get
            {
                var key = "ROLE_" + RoleType + "_SPOTLIGHT";
                Locale.SetDefault(key, RoleType.LocalizedRoleDescription());
                return key;
            }
        }
    }
}
