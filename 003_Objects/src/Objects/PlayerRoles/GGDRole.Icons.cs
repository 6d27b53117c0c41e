using Managers;
using UnityEngine;

namespace Objects.PlayerRoles
{
    public abstract partial class GGDRole
    {
        /// <summary>
        /// The icon shown in a role's frame for the given role type, from the role icon lookup.
        /// </summary>
        public Sprite GetFrameIcon(RoleType type) => MainManager.Instance.GetRoleIconSprite(type);
    }
}
