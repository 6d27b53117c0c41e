/// <summary>How a role's button is named: by the role, or by its team.</summary>
public enum RoleNameType
{
    Name,
    Team
}

/// <summary>A touch button: how it reacts to the finger.</summary>
public class TouchButton
{
    public enum EButtonBehavior
    {
        OneTap,
        Hold
    }
}
