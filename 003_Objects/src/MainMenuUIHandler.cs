using System;

/// <summary>The main menu's UI: tells the panels when the gamepad mode turns on or off.</summary>
public static class MainMenuUIHandler
{
    /// <summary>The panels' handlers of a change of gamepad mode (true: on).</summary>
    public static Action<bool> gamepadModeToggles;

    public static void ToggleGamepadMode(bool on) => gamepadModeToggles?.Invoke(on);
}
