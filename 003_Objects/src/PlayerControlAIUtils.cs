using UnityEngine;

/// <summary>
/// Helpers for the bots that play as players.
/// </summary>
public static class PlayerControlAIUtils
{
    /// <summary>
    /// The name and colour a bot's role is shown with: the role's own name, in white (what the morph
    /// data falls back to for a role it has no entry for).
    /// </summary>
    public static void RoleNameAndColor(RoleType role, out string roleName, out Color roleColor)
    {
        roleName = role.ToString();
        roleColor = Color.white;
    }
}
