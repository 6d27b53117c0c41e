using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>The gamepad's helper as the chats use it: the helper of the scene, the input actions and the chat's tabs.</summary>
public partial class GamepadNavHelper
{
    private static GamepadNavHelper instance;

    /// <summary>The helper of the scene (null when there is none).</summary>
    public static GamepadNavHelper Instance => instance != null ? instance : instance = FindObjectOfType<GamepadNavHelper>();

    /// <summary>The gamepad's input actions.</summary>
    public static InputActionAsset InputActions => InputMappings.Instance.playerGamepadControlsAsset;

    /// <summary>The holder of the chat's tabs.</summary>
    public Transform chatTabsHolder;
}
