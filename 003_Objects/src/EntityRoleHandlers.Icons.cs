using Managers;
using UnityEngine;

public partial class EntityRoleHandlers
{
    /// <summary>The role's icon, from the game's role icon lookup.</summary>
    public Sprite GetRoleIcon(RoleType role) => MainManager.Instance.GetRoleIconSprite(role);
}
