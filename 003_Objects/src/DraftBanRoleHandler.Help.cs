using UnityEngine;

/// <summary>The banned role's square on the help panel: its role and the picture of it.</summary>
public partial class DraftBanRoleHandler
{
    public RoleType type;
    /// <summary>The square's picture of the role.</summary>
    public GameObject copy;

    public void SetupDraftBanRole(RoleType roleType)
    {
        type = roleType;
        name = roleType + " ban";
    }
}
