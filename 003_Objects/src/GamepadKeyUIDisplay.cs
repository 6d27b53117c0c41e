using System.Collections.Generic;

/// <summary>
/// The panels whose gamepad key prompts are kept up to date: a panel is added while its prompts
/// show and removed when the gamepad leaves it.
/// </summary>
public static class GamepadKeyUIDisplay
{
    private static readonly HashSet<object> panels = new HashSet<object>();

    /// <summary>The panel's key prompts are kept up to date.</summary>
    public static void AddPanelToUpdate(object panel)
    {
        if (panel != null) panels.Add(panel);
    }

    /// <summary>The panel's key prompts are no longer updated.</summary>
    public static void RemovePanelFromUpdate(object panel)
    {
        if (panel != null) panels.Remove(panel);
    }

    /// <summary>Whether the panel's key prompts are kept up to date.</summary>
    public static bool IsUpdating(object panel) => panel != null && panels.Contains(panel);
}
