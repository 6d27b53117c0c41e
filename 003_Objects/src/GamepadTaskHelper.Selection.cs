using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The helper's gamepad selection as the panels switch it: on when the panel's items are ready, off
/// when the gamepad goes; the canvas it works in; its input map and stick thresholds.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>The stick value at or below which a stepping panel moves its selection forward.</summary>
    public float HorizontalAxisPositive => -minNavValue;

    /// <summary>The stick value at or above which a stepping panel moves its selection back.</summary>
    public float HorizontalAxisNegative => minNavValue;

    /// <summary>The input map the helper reads the gamepad through.</summary>
    public InputActionMap Element => (playerInput != null ? playerInput : playerInput = FindObjectOfType<PlayerInput>()).currentActionMap;

    /// <summary>The panel's canvas exists: the helper works in the canvas and frame it sits under.</summary>
    public void OnCreateCanvas()
    {
        canvas = GetComponentInParent<Canvas>();
        if (mainFrame == null)
            mainFrame = transform.parent as RectTransform;
    }

    /// <summary>The gamepad may navigate and press the panel's items.</summary>
    public void EnableGamepadSelection()
    {
        SetNavigation(true);
        SetUse(true);
    }

    /// <summary>The gamepad's cursor is off: no navigating, no pressing.</summary>
    public void CursorOff()
    {
        SetNavigation(false);
        SetUse(false);
    }
}
