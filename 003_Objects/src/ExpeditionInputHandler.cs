using System;
using UnityEngine.InputSystem;

/// <summary>
/// The expedition's input: the unit being controlled (by mouse or gamepad), the UI actions, and the arrows navigation.
/// </summary>
public class ExpeditionInputHandler
{
    /// <summary>
    /// The unit the player controls now: whether it is driven by the mouse.
    /// </summary>
    public class Unit
    {
        public bool usingMouse = true;
    }

    /// <summary>
    /// The UI's actions: RLBut is the right stick pushed left or right.
    /// </summary>
    public class UIActions
    {
        public readonly InputAction RLBut = new InputAction("RLBut", InputActionType.Button);

        public UIActions()
        {
            RLBut.AddBinding("<Gamepad>/rightStick/right");
            RLBut.AddBinding("<Gamepad>/rightStick/left");
        }
    }

    /// <summary>
    /// The action maps.
    /// </summary>
    public class ControlsMap
    {
        public readonly UIActions UI = new UIActions();
    }

    /// <summary>
    /// The player's actions.
    /// </summary>
    public class PlayerActions
    {
        public readonly ControlsMap InputControlsMap = new ControlsMap();
    }

    /// <summary>
    /// The arrows: ArrowClicked raises OnArrowClicked (right or left, and whether by gamepad).
    /// </summary>
    public class Navigation
    {
        public event Action<bool, bool> OnArrowClicked;

        public void ArrowClicked(bool right, bool byGamepad) => OnArrowClicked?.Invoke(right, byGamepad);
    }

    public readonly Unit CurrentUnit = new Unit();
    public readonly PlayerActions InputActionsPlayerManager = new PlayerActions();
    public readonly Navigation InputHandlerNavigation = new Navigation();

    /// <summary>True while a gamepad drives the unit; the mouse took control otherwise.</summary>
    public bool ControllerUsed => !CurrentUnit.usingMouse;
    public bool MouseTakenControl => CurrentUnit.usingMouse;

    /// <summary>Calls back on each push of the right stick left or right.</summary>
    public void AddRJoystickInput(Action<InputAction.CallbackContext> callback)
    {
        var action = InputActionsPlayerManager.InputControlsMap.UI.RLBut;
        action.performed += callback;
        action.Enable();
    }

    public void RemoveRJoystickInput(Action<InputAction.CallbackContext> callback) =>
        InputActionsPlayerManager.InputControlsMap.UI.RLBut.performed -= callback;
}
