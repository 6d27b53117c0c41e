/// <summary>Whether the player is on the mouse and keyboard or on a gamepad, as the panels set and ask it.</summary>
public partial class InputManager
{
    /// <summary>The mouse and keyboard are in use; setting it switches the scheme (false: the gamepad).</summary>
    public bool Controller_Is_Mouse
    {
        get => currentScheme == EInputScheme.Keyboard_Mouse;
        set => currentScheme = value ? EInputScheme.Keyboard_Mouse : EInputScheme.Gamepad;
    }

    public bool IsUsingAKeyboard() => Controller_Is_Mouse;

    /// <summary>The action of the map (null when either is missing).</summary>
    public UnityEngine.InputSystem.InputAction GetAction(string mapName, string actionName) =>
        InputActions?.FindActionMap(mapName)?.FindAction(actionName);
}
