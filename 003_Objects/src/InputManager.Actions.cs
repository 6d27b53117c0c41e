using UnityEngine.InputSystem;

public partial class InputManager
{
    /// <summary>The game's input actions: those of the manager's player input, else the input system's.</summary>
    public static InputActionAsset InputActions =>
        Instance.playerInput != null && Instance.playerInput.actions != null ? Instance.playerInput.actions : InputSystem.actions;
}
