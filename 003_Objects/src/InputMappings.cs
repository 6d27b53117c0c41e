using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The player's input assets (keyboard and gamepad) and their control schemes; onInputSchemeChange is raised when
/// the scheme in use changes.
/// </summary>
public class InputMappings : Singleton<InputMappings>
{
    /// <summary>
    /// A control scheme: the binding group its bindings belong to.
    /// </summary>
    [Serializable]
    public class ControlScheme
    {
        public string bindingGroup;
    }

    public InputActionAsset playerControlsAsset;
    public InputActionAsset playerGamepadControlsAsset;

    public ControlScheme keyboardScheme = new ControlScheme { bindingGroup = "Keyboard&Mouse" };
    public ControlScheme gamepadScheme = new ControlScheme { bindingGroup = "Gamepad" };
    public ControlScheme steamDeckGamepadScheme = new ControlScheme { bindingGroup = "SteamDeck" };

    public event Action onInputSchemeChange;

    protected override void Awake()
    {
        base.Awake();
        if (playerControlsAsset == null)
            playerControlsAsset = ScriptableObject.CreateInstance<InputActionAsset>();
        if (playerGamepadControlsAsset == null)
            playerGamepadControlsAsset = ScriptableObject.CreateInstance<InputActionAsset>();
    }

    /// <summary>Tells the listeners the scheme in use changed.</summary>
    public void InputSchemeChanged() => onInputSchemeChange?.Invoke();
}
