using System;
using System.Collections.Generic;
using Objects.PlayerRoles;
using UnityEngine;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>
    /// A table by role type whose missing entries are made from the role itself (its spotlight
    /// text, its colour), so every role has one.
    /// </summary>
    public class RoleTable<T> : Dictionary<RoleType, T>
    {
        private readonly Func<GGDRole, T> fromRole;

        public RoleTable(Func<GGDRole, T> fromRole) => this.fromRole = fromRole;

        public new T this[RoleType type]
        {
            get
            {
                if (!TryGetValue(type, out T value))
                    base[type] = value = fromRole(GGDRoleDictionary.availableTypeRoles[type]);
                return value;
            }
            set => base[type] = value;
        }
    }

    /// <summary>The lines and colours of the roles on the intro screen.</summary>
    public static class RoleWRendCollection
    {
        /// <summary>What each role says on the intro (its spotlight text unless set).</summary>
        public static readonly RoleTable<List<string>> RoleComplaints =
            new RoleTable<List<string>>(role => new List<string> { role != null ? role.SpotlightText : string.Empty });

        /// <summary>Each role's colour as "#RRGGBB" (its own colour unless set).</summary>
        public static readonly RoleTable<string> RoleRoleColor =
            new RoleTable<string>(role => "#" + ColorUtility.ToHtmlStringRGB(role != null ? role.Color : Color.white));
    }

    /// <summary>The roles by type: one instance of each, made on first use (on a hidden holder).</summary>
    public static class GGDRoleDictionary
    {
        public class RoleInstances
        {
            private readonly Dictionary<RoleType, GGDRole> roles = new Dictionary<RoleType, GGDRole>();
            private GameObject holder;

            /// <summary>The role of the type (null when no role is registered for it).</summary>
            public GGDRole this[RoleType type]
            {
                get
                {
                    if (roles.TryGetValue(type, out GGDRole role) && role != null)
                        return role;
                    if (!Managers.PlayerManagers.PlayerRolesManager.RoleMap.TryGetValue(type, out Type roleClass))
                        return null;
                    if (holder == null)
                    {
                        holder = new GameObject(nameof(GGDRoleDictionary));
                        holder.SetActive(false);
                        UnityEngine.Object.DontDestroyOnLoad(holder);
                    }
                    return roles[type] = (GGDRole)holder.AddComponent(roleClass);
                }
            }
        }

        public static readonly RoleInstances availableTypeRoles = new RoleInstances();
    }
}
