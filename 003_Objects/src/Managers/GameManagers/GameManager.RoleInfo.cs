using System;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        [SerializeField] private RoleAbilityInfo[] gooseRoleAbilities = Array.Empty<RoleAbilityInfo>();
        [SerializeField] private RoleAbilityInfo[] assassinRoleAbilities = Array.Empty<RoleAbilityInfo>();

        /// <summary>The goose role's abilities as the role info panel lists them (entry 0 is the default one).</summary>
        public static RoleAbilityInfo[] gooseRoleInfo => instance != null ? instance.gooseRoleAbilities : Array.Empty<RoleAbilityInfo>();

        /// <summary>The assassin role's abilities as the role info panel lists them (entry 0 is the default one).</summary>
        public static RoleAbilityInfo[] assassinRoleInfo => instance != null ? instance.assassinRoleAbilities : Array.Empty<RoleAbilityInfo>();
    }
}
