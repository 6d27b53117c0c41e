using System;

/// <summary>
/// Keeps which full-screen UI the player has open (one at a time), for the controllers to know
/// when the game's input is taken by a panel.
/// </summary>
public partial class ControllerManager : Singleton<ControllerManager>
{
    /// <summary>The name of the open UI, or null when none is open.</summary>
    public string CurrentUI { get; private set; }

    public bool IsUIOpen => CurrentUI != null;

    /// <summary>Raised when a UI opens (true) or closes (false), with its name.</summary>
    public event Action<bool, string> OnUIToggled;

    /// <summary>Opens the named UI, or closes the open one.</summary>
    public void ToggleUI(bool open, string uiName = null)
    {
        string toggled = open ? uiName ?? string.Empty : CurrentUI;
        CurrentUI = open ? toggled : null;
        OnUIToggled?.Invoke(open, toggled);
    }
}
