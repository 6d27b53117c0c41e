using UnityEngine;

/// <summary>
/// Put on a task panel that the gamepad drives: IsThisPanel hands the gamepad to the panel, which
/// then gets the gamepad's callbacks and is counted as a gamepad panel until it is disabled.
/// </summary>
public class GamepadControllerHandler : MonoBehaviour
{
    private GamepadCursor.IGamepadCursor panel;

    /// <summary>Whether this panel holds the gamepad now.</summary>
    public bool HoldsGamepad => panel != null;

    /// <summary>The gamepad drives this panel: its gamepad hooks are registered with the cursor manager.</summary>
    public void IsThisPanel()
    {
        panel = GetComponent<GamepadCursor.IGamepadCursor>();
        if (panel == null) return;

        GamepadCursorManager manager = GamepadCursorManager.Instance;
        manager.RegisterGamepadInterface(panel);
        if (!manager.panelsUsingGamepad.Contains(panel)) manager.panelsUsingGamepad.Add(panel);
    }

    private void OnDisable()
    {
        if (panel == null || !GamepadCursorManager.HasInstance) return;
        GamepadCursorManager.Instance.RemoveGamepadAccess(panel);
        panel = null;
    }
}
