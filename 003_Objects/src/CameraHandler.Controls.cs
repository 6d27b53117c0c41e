using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// What the camera's view lets the player do: steer the player, or work a menu (a machine's
/// view); the A action can be blocked; and how smoothly the camera follows.
/// </summary>
public partial class CameraHandler
{
    public enum ControlMode
    {
        Player,
        Menu
    }

    public ControlMode CurrentControlMode { get; private set; } = ControlMode.Player;

    /// <summary>Whether the A (south) action is blocked.</summary>
    public bool ActionABlocked { get; private set; }

    /// <summary>How fast the camera catches up with what it follows.</summary>
    public float CinemachineSmoothSpeed = 0.15f;

    public void BlockActionA(bool block) => ActionABlocked = block;

    /// <summary>In a menu the local player stops taking input; back to the player, it takes it again.</summary>
    public void SwitchControls(ControlMode mode)
    {
        CurrentControlMode = mode;
        if (PlayerController.LocalPlayerController != null)
            PlayerController.LocalPlayerController.InputManager.EnableInputMap(mode == ControlMode.Player);
    }
}
