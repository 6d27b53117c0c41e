using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The helper as a gamepad panel game drives it: the end of the panel's intro dialog, the pointer shown to
/// the gamepad, and which input action's prompt is highlighted.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>Raised when the panel's intro dialog is over (DialogOver).</summary>
    public event Action OnDialogOver;

    /// <summary>Raised when the helper is disabled.</summary>
    public event Action OnDisabled;

    [SerializeField] private RectTransform pointer;

    /// <summary>The input action whose prompt is highlighted, or null.</summary>
    public InputAction HighlightedAction { get; private set; }

    /// <summary>The canvas the helper works in.</summary>
    public Canvas CanvasContainer => canvas != null ? canvas : canvas = GetComponentInParent<Canvas>();

    /// <summary>The panel's intro dialog ended (its last page calls this).</summary>
    public void DialogOver() => OnDialogOver?.Invoke();

    /// <summary>Shows or hides the pointer.</summary>
    public void ActivatePointer(bool active)
    {
        if (pointer != null) pointer.gameObject.SetActive(active);
    }

    /// <summary>The action's prompt becomes the highlighted one.</summary>
    public void ChangeHighlightedAction(InputAction action) => HighlightedAction = action;

    /// <summary>The action's prompt is no longer highlighted.</summary>
    public void DisableHighlightOfAction(InputAction action)
    {
        if (HighlightedAction == action) HighlightedAction = null;
    }

    /// <summary>No prompt and no helper stays highlighted.</summary>
    public void HideHighlight()
    {
        HighlightedAction = null;
        if (gamepadHelpers != null)
            foreach (GamepadHelper helper in gamepadHelpers)
                if (helper != null) helper.TurnHighlight(false);
    }

    /// <summary>The pointer jumps to the right edge of the area it moves in.</summary>
    public void DashToRight()
    {
        if (pointer == null || !(pointer.parent is RectTransform area)) return;
        pointer.anchoredPosition = new Vector2(area.rect.xMax, pointer.anchoredPosition.y);
    }
}
