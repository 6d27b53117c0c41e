using System;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// The gamepad alternatives of the task panels: for each panel in the scene, the ways of moving its gamepad may use
/// (a panel takes a way out to drive that part itself), and the check of whether the controller may drive the panel
/// now.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>The alternatives of the task panels, one a panel.</summary>
    public readonly GamepadTaskAlternatives gamepadTaskAlternatives = new GamepadTaskAlternatives();

    /// <summary>Whether the controller may drive the focused panel now (set by the panel; always, until then).</summary>
    public Func<bool> isEligibleController = () => true;
}

/// <summary>The gamepad alternatives of the task panels in the scene, one a panel (made with every way of moving allowed the first time it is asked for).</summary>
public class GamepadTaskAlternatives
{
    private readonly Dictionary<TaskPanel, GamepadTaskAlternative> byPanel = new Dictionary<TaskPanel, GamepadTaskAlternative>();

    /// <summary>The alternatives of the task panels in the scene (open or not).</summary>
    public IEnumerable<GamepadTaskAlternative> Keys =>
        UnityEngine.Object.FindObjectsOfType<TaskPanel>(true).Select(Get).ToArray();

    /// <summary>The panel's alternative.</summary>
    public GamepadTaskAlternative Get(TaskPanel panel)
    {
        if (!byPanel.TryGetValue(panel, out GamepadTaskAlternative alternative))
            byPanel[panel] = alternative = new GamepadTaskAlternative(panel);
        return alternative;
    }
}

/// <summary>A task panel's gamepad alternative: the ways of moving its gamepad may use.</summary>
public class GamepadTaskAlternative
{
    private readonly HashSet<ControllerMovementType> movementTypes =
        new HashSet<ControllerMovementType>((ControllerMovementType[])Enum.GetValues(typeof(ControllerMovementType)));

    public GamepadTaskAlternative(TaskPanel panel) => TaskPanel = panel;

    /// <summary>The panel it is for.</summary>
    public TaskPanel TaskPanel { get; }

    /// <summary>Whether the gamepad may move this way on the panel.</summary>
    public bool UsesMovementType(ControllerMovementType type) => movementTypes.Contains(type);

    /// <summary>The gamepad no longer moves this way on the panel (the panel drives it itself).</summary>
    public void UnregisterMovementType(ControllerMovementType type) => movementTypes.Remove(type);
}
