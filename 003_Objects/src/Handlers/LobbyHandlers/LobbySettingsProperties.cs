using System;
using System.Collections.Generic;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The lobby's role setup: whether each role can be assigned to a player.
    /// </summary>
    [Serializable]
    public class LobbySettingsProperties
    {
        public Dictionary<RoleType, bool> assignableRoles = new Dictionary<RoleType, bool>();

        public void SetAssignableRole(RoleType role, bool assignable) => assignableRoles[role] = assignable;

        /// <summary>Whether the role can be assigned (a role never set can).</summary>
        public bool IsAssignableRole(RoleType role) => !assignableRoles.TryGetValue(role, out bool assignable) || assignable;
    }
}
