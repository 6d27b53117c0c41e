/*
 * Gives each player object its own copy of a highlight material and drives that copy's shader
 * properties. Awake clones the template and hands the clone to every listed renderer, so setting a
 * property affects only this object's sprites. Enabling and disabling both reset to no highlight
 * and zero fade, and OnDestroy frees the clone.
 */
using UnityEngine;

public partial class PlayerShaderHandler : MonoBehaviour
{
    public enum EShaderState
    {
        Default,
        HighlightWhite,
        HighlightGreen,
        HighlightRed,
        Invis,
        Spectator,
        Alien,
        Invisalien,
        Unspeakable,
        /// <summary>
        /// Normal shares Default's underlying value, so the two are interchangeable in switches and
        /// comparisons.
        /// </summary>
        Normal = Default
    }

    // --- Constants
    private const string CST_SHADER_PARAM_RANGE = "_Highlight";
    private const string CST_SHADER_PARAM_COLOR = "_HighlightColor";
    private const string CST_SHADER_PARAM_BNW = "_BlackAndWhiteEffectBlend";
    private const string CST_SHADER_PARAM_FADE = "_Fade";

    // --- Variables
    [SerializeField] private SpriteRenderer[] renderers = null;
    /// <summary>
    /// Template that is never written to; materialInstance is the clone owned by this component and
    /// the only material the setters change.
    /// </summary>
    [SerializeField] private Material materialEffect = null;
    private Material materialInstance = null;
    private EShaderState eShaderState = EShaderState.Default;

    // --- Methods 

    // Events invoked by MonoBehaviour
    private void Awake()
    {
        if (materialEffect != null)
        {
            // Cloning keeps property changes local; writing to the shared asset would recolor
            // every object using it.
            materialInstance = new Material(materialEffect);

            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material = materialInstance;
            }
        }
        else
        {
            // Without a template there is nothing to drive, so the component turns itself off.
            enabled = false;
        }
    }
    private void OnDestroy()
    {
        // The clone was created in Awake, so this component is responsible for freeing it.
        Destroy(materialInstance);
    }
    private void OnEnable()
    {
        SetShaderState(EShaderState.Default);
        SetFade(0f);
    }
    private void OnDisable()
    {
        SetShaderState(EShaderState.Default);
        SetFade(0f);
    }

    // Method that changes the state of Shader Handler
    public void SetShaderState(EShaderState _state)
    {
        // Only Default and the three highlight states touch the material; any other state, such as
        // Invis or Alien, falls through and is only recorded.
        switch (_state)
        {
            // Default
            case EShaderState.Default:
                {
                    // Default zeroes intensity but leaves the last highlight color on the
                    // material.
                    SetShaderIntensity(0f);
                    break;
                }

            case EShaderState.HighlightWhite:
                {
                    SetShaderIntensity(1f);
                    SetShaderColor(Color.white);
                    break;
                }

            case EShaderState.HighlightGreen:
                {
                    SetShaderIntensity(1f);
                    SetShaderColor(Color.green);
                    break;
                }

            case EShaderState.HighlightRed:
                {
                    SetShaderIntensity(1f);
                    SetShaderColor(Color.red);
                    break;
                }
        }

        // Stored even for states the switch ignores.
        eShaderState = _state;
    }

    // Private 
    private void SetShaderIntensity(float _intensity)
    {
        materialInstance.SetFloat(CST_SHADER_PARAM_RANGE, _intensity);
    }

    private void SetShaderColor(Color _color)
    {
        materialInstance.SetColor(CST_SHADER_PARAM_COLOR, _color);
    }

    private void SetShaderBlackAndWhite(float _intensity)
    {
        materialInstance.SetFloat(CST_SHADER_PARAM_BNW, _intensity);
    }

    public void SetFade(float _fade)
    {
        materialInstance.SetFloat(CST_SHADER_PARAM_FADE, _fade);
    }
}
