using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns the player's input into the game's UI events: the map toggled ("Map" action), cancel
/// ("Cancel") and navigation ("Navigate", with its direction); none while a text field has the keyboard.
/// </summary>
public class UserInputManager : MonoBehaviour
{
    public static event Action OnToggleMap;
    public static event Action OnCancel;
    public static event Action<Vector2> OnNavigation;

    private void Update()
    {
        var actions = InputSystem.actions;
        if (actions == null || InputManager.IsInputFieldFocused())
            return;
        if (actions.FindAction("Map")?.WasPressedThisFrame() == true)
            OnToggleMap?.Invoke();
        if (actions.FindAction("Cancel")?.WasPressedThisFrame() == true)
            OnCancel?.Invoke();
        var navigate = actions.FindAction("Navigate");
        if (navigate != null && navigate.WasPressedThisFrame())
            OnNavigation?.Invoke(navigate.ReadValue<Vector2>());
    }
}
