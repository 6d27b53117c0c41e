using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// What the task panels ask of the gamepad as a whole: whether the session is online, which cursor
/// the gamepad drives, switches between gamepad and mouse, and rebindable actions.
/// </summary>
public partial class GamepadHelper
{
    /// <summary>The actions a player can rebind.</summary>
    public enum ControlType
    {
        Use,
        Back,
        Menu
    }

    /// <summary>Raised with true when the player switches to the gamepad, and false back to mouse and keyboard.</summary>
    public static event Action<bool> ControllerSwitched;

    /// <summary>Whether the player uses the gamepad now.</summary>
    public static bool UsingGamepad { get; private set; }

    /// <summary>Whether the game is online, so the panels' shared contents can be set up.</summary>
    public static bool IsNetworkConnected => Photon.Pun.PhotonNetwork.IsConnected || Photon.Pun.PhotonNetwork.OfflineMode;

    /// <summary>The cursor the gamepad drives now (set by Canvas.RefreshGamepadCursor); none when no panel shows one.</summary>
    public static RectTransform GamepadCursorMethod { get; internal set; }

    private static readonly Dictionary<ControlType, List<InputAction>> reboundActions = new Dictionary<ControlType, List<InputAction>>();

    /// <summary>Switches between gamepad and mouse, telling the listeners when it changes.</summary>
    public static void SetUsingGamepad(bool usingGamepad)
    {
        if (UsingGamepad == usingGamepad) return;
        UsingGamepad = usingGamepad;
        ControllerSwitched?.Invoke(usingGamepad);
    }

    /// <summary>
    /// Binds the control path to the action, and keeps the action with the control type, so a later
    /// rebind of that control (RebindControl) moves it too.
    /// </summary>
    public static void BindKeyToRebindableAction(ControlType control, string path, InputAction action)
    {
        if (action == null) return;
        bool alreadyBound = false;
        foreach (InputBinding binding in action.bindings)
            alreadyBound |= binding.effectivePath == path;
        if (!alreadyBound)
            action.AddBinding(path);

        if (!reboundActions.TryGetValue(control, out List<InputAction> actions))
            reboundActions[control] = actions = new List<InputAction>();
        if (!actions.Contains(action))
            actions.Add(action);
    }

    /// <summary>Moves every action kept for the control to a new path.</summary>
    public static void RebindControl(ControlType control, string path)
    {
        if (!reboundActions.TryGetValue(control, out List<InputAction> actions)) return;
        foreach (InputAction action in actions)
            action.ApplyBindingOverride(0, path);
    }
}
