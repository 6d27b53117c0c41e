using UnityEngine.InputSystem;

/// <summary>
/// Which controller the player last used, and whether it is the primary one (the first keyboard or gamepad).
/// </summary>
public class HardwareManager : Singleton<HardwareManager>
{
    public bool IsPrimaryControl { get; private set; } = true;

    public string LastControllerName { get; private set; } = "Keyboard1";

    /// <summary>Records the controller the input came from.</summary>
    public void ReportInput(string controllerName, bool isPrimary)
    {
        LastControllerName = controllerName;
        IsPrimaryControl = isPrimary;
    }

    private void Update()
    {
        var gamepads = Gamepad.all;
        for (int i = 0; i < gamepads.Count; i++)
        {
            var pad = gamepads[i];
            if (pad.buttonSouth.wasPressedThisFrame || pad.buttonEast.wasPressedThisFrame || pad.buttonNorth.wasPressedThisFrame
                || pad.buttonWest.wasPressedThisFrame || pad.startButton.wasPressedThisFrame)
            {
                ReportInput("Gamepad" + (i + 1), i == 0);
                return;
            }
        }
        if (Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame)
            ReportInput("Keyboard1", true);
    }
}
