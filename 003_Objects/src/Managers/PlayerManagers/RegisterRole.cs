using System;

namespace Managers.PlayerManagers
{
    /// <summary>
    /// Names the role type a role class plays; PlayerRolesManager maps role types to classes by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterRole : Attribute
    {
        internal readonly RoleType Type;

        public RegisterRole(RoleType type)
        {
            Type = type;
        }
    }
}
