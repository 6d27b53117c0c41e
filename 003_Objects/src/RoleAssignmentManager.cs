using UnityEngine;

/// <summary>The roles as the draft shows them: each role's picture.</summary>
public class RoleAssignmentManager
{
    public static RoleAssignmentManager Instance { get; } = new RoleAssignmentManager();

    /// <summary>The role's picture.</summary>
    public Sprite GetRoleSprite(RoleType role) => role.GetIconSprite();
}
