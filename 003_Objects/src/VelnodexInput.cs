using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input: its actions and which control scheme is the main one.
/// </summary>
public static class VelnodexInput
{
    /// <summary>
    /// Whether a control scheme is the one in use.
    /// </summary>
    public class SchemeState
    {
        public bool isActive;
    }

    /// <summary>
    /// The input actions and the state of each control scheme.
    /// </summary>
    public class NativeInput
    {
        public InputActionAsset actions = ScriptableObject.CreateInstance<InputActionAsset>();
        public Dictionary<ControlSchemes, SchemeState> controlSchemes = new Dictionary<ControlSchemes, SchemeState>
        {
            { ControlSchemes.Keyboard, new SchemeState() },
            { ControlSchemes.Gamepad, new SchemeState() },
            { ControlSchemes.Touch, new SchemeState() }
        };
    }

    public static readonly NativeInput Native = new NativeInput();

    /// <summary>The schemes in order of preference.</summary>
    public static readonly ControlSchemes[] controlSchemesOrder = { ControlSchemes.Keyboard, ControlSchemes.Gamepad, ControlSchemes.Touch };

    /// <summary>Makes the scheme the one in use.</summary>
    public static void SetMainControlScheme(ControlSchemes scheme)
    {
        foreach (var pair in Native.controlSchemes)
            pair.Value.isActive = pair.Key == scheme;
    }

    public static void Enable() => Native.actions.Enable();
}
