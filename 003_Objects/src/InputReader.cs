using UnityEngine.InputSystem;

/// <summary>Reads the player's input schemes: the gamepad controls the menus and panels share.</summary>
public class InputReader
{
    /// <summary>The one reader.</summary>
    public static InputReader instance { get; } = new InputReader();

    /// <summary>The player's gamepad controls (the shared input schemes).</summary>
    public InputActionAsset _playerInputSchemes => InputMappings.Instance.playerGamepadControlsAsset;
}
