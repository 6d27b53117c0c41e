using UnityEngine;

/// <summary>
/// Colours the UI gives roles.
/// </summary>
public static class UIConstants
{
    public static readonly Color RoleDarkYellowColor = ColorExtensions.FromRGB(204, 153, 0);
}
