using System.Collections.Generic;

/// <summary>
/// The helpers a panel selects when a gamepad connects or goes, and whether a gamepad press hands
/// input back to the menus.
/// </summary>
public partial class GamepadTaskHelper
{
    public readonly List<GamepadTaskHelper> fieldsToSelectOnConnect = new List<GamepadTaskHelper>();

    public readonly List<GamepadTaskHelper> fieldsToSelectOnDisconnect = new List<GamepadTaskHelper>();

    /// <summary>Whether input goes back to the menus after a gamepad action.</summary>
    public bool switchToMenu = true;

    /// <summary>The helper's panel closed: its navigation stops.</summary>
    public void CloseGamepadTaskHelper() => PanelClosed();
}
