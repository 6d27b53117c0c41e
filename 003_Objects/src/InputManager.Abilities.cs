using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>The actions a player's abilities are bound to.</summary>
public enum PlayerAction
{
    UseAbility_1,
    UseAbility_2
}

public partial class InputManager
{
    private readonly Dictionary<PlayerAction, Button> abilityButtons = new Dictionary<PlayerAction, Button>();

    /// <summary>The game's action for the control; null when the input has none.</summary>
    public InputAction GetBinding(EInputAction_GameControls control) =>
        InputActions != null ? InputActions.FindAction(control.ToString()) : null;

    /// <summary>
    /// Binds the ability's key to the button: once the key's action is performed the button is
    /// clicked. A later button for the same ability replaces the earlier one.
    /// </summary>
    public void RegisterAction(PlayerAction action, Button button)
    {
        bool bound = abilityButtons.ContainsKey(action);
        abilityButtons[action] = button;
        if (bound) return;
        var inputAction = InputActions != null ? InputActions.FindAction(action.ToString()) : null;
        if (inputAction != null)
            inputAction.performed += _ => { if (abilityButtons.TryGetValue(action, out var target) && target != null) target.onClick.Invoke(); };
    }
}
