using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The calls the panel games make on their helper: the sticks of the first and second gamepads.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>The first gamepad's left stick, zero when none is plugged in.</summary>
    public Vector2 GetDirectionPlayer1() => GetLeftStick(0);

    /// <summary>The second gamepad's left stick, zero when fewer are plugged in.</summary>
    public Vector2 GetDirectionPlayer2() => GetLeftStick(1);

    /// <summary>Shows or hides the helper's children (the button hints over the panel).</summary>
    public void SetChildren(bool _show)
    {
        foreach (Transform _child in transform)
            _child.gameObject.SetActive(_show);
    }

    private static Vector2 GetLeftStick(int _gamepad)
    {
        var _gamepads = Gamepad.all;
        return _gamepad < _gamepads.Count ? _gamepads[_gamepad].leftStick.ReadValue() : Vector2.zero;
    }
}
