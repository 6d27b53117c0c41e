using System;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The red alert the panels check (while it is on, some panels ignore presses) and the player's
/// warning notification a panel turns on or off.
/// </summary>
public abstract partial class TaskPanel
{
    private static bool redAlert;

    /// <summary>Raised with the new state when the red alert turns on or off.</summary>
    public static event Action<bool> RedAlertChanged;

    /// <summary>Raised with true to show the player's warning notification, false to hide it.</summary>
    public static event Action<bool> PlayerWarningNotifChanged;

    /// <summary>Whether the player's warning notification shows.</summary>
    public static bool PlayerWarningShown { get; private set; }

    /// <summary>Turns the red alert on or off.</summary>
    public static void SetRedAlert(bool on)
    {
        if (redAlert == on) return;
        redAlert = on;
        RedAlertChanged?.Invoke(on);
    }

    /// <summary>Whether the red alert is on.</summary>
    protected bool IsRedAlert() => redAlert;

    /// <summary>Shows or hides the player's warning notification.</summary>
    protected void PlayerWarningNotif(bool enabled)
    {
        PlayerWarningShown = enabled;
        PlayerWarningNotifChanged?.Invoke(enabled);
    }
}
