using UnityEngine.InputSystem.DualShock;

/// <summary>
/// Sony pads with the DualShock layout; ControllerLayouts registers them.
/// </summary>
public class PlayStation4DualShock : DualShock4GamepadHID { }

public class PlayStation5DualSense : DualShockGamepad { }
