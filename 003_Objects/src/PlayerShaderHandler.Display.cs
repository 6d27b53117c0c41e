using UnityEngine;

/// <summary>
/// The entity-facing side of the shader: which look it shows (normal, ghost, invisible, a role's
/// look), its opacity, and whether a morph keeps the player's hue.
/// </summary>
public partial class PlayerShaderHandler
{
    private const string CST_SHADER_PARAM_OPACITY = "_Opacity";
    private const string CST_SHADER_PARAM_BYPASS_HUE = "_BypassHue";
    private const string CST_SHADER_PARAM_GHOST = "_Ghost";

    private float opacity = 1f;
    private bool morphBypassHue;

    public EShaderState CurrentState => eShaderState;

    public float Opacity
    {
        get => opacity;
        set
        {
            opacity = value;
            materialInstance?.SetFloat(CST_SHADER_PARAM_OPACITY, value);
        }
    }

    /// <summary>
    /// While a morph is shown the morph keeps its own colours instead of the player's hue.
    /// </summary>
    public bool MorphBypassHue
    {
        get => morphBypassHue;
        set
        {
            morphBypassHue = value;
            materialInstance?.SetFloat(CST_SHADER_PARAM_BYPASS_HUE, value ? 1f : 0f);
        }
    }

    public void DisplayAs(EShaderState _state) => SetShaderState(_state);

    public void Normal(bool resetColor = true)
    {
        materialInstance?.SetFloat(CST_SHADER_PARAM_GHOST, 0f);
        Opacity = 1f;
        if (resetColor)
            SetShaderState(EShaderState.Normal);
    }

    public void Ghost()
    {
        materialInstance?.SetFloat(CST_SHADER_PARAM_GHOST, 1f);
    }

    public void Invisible()
    {
        Opacity = 0f;
        SetShaderState(EShaderState.Invis);
    }
}
