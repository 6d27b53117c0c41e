using UnityEngine.UI;

public partial class UIRoleIconHandler
{
    /// <summary>The role the icon shows.</summary>
    public RoleType RoleType
    {
        get => Role;
        set => Role = value;
    }

    /// <summary>The role's picture.</summary>
    public Image Icon => roleImage;
}
