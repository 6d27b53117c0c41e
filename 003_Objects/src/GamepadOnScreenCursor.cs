using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The on-screen cursor the gamepad moves over the panels (kept under the event system): its place
/// and the left stick that moves it.
/// </summary>
public class GamepadOnScreenCursor : MonoBehaviour
{
    /// <summary>The gamepad's left stick.</summary>
    public InputAction LeftStickAction { get; } = new InputAction("LeftStick", InputActionType.Value, "<Gamepad>/leftStick");

    /// <summary>The cursor's place in its parent rect.</summary>
    public Vector2 anchoredPosition
    {
        get => transform is RectTransform rect ? rect.anchoredPosition : (Vector2)transform.localPosition;
        set
        {
            if (transform is RectTransform rect) rect.anchoredPosition = value;
            else transform.localPosition = value;
        }
    }

    private void OnEnable() => LeftStickAction.Enable();

    private void OnDisable() => LeftStickAction.Disable();
}
