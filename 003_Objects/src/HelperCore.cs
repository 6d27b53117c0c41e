using UnityEngine;

/// <summary>
/// Shared colour constants of the modular UI ("C_MOD_" prefix): the disabled look of a button and its white.
/// </summary>
public static class HelperCore
{
    public static readonly Color C_MOD_UI_WHITE = Color.white;
    public static readonly Color C_MOD_DISABLE = new Color(0.5f, 0.5f, 0.5f, 1f);
    /// <summary>The disabled grey, half faded.</summary>
    public static readonly Color C_MOD_DISABLE_FADE = new Color(0.5f, 0.5f, 0.5f, 0.5f);
}
