using UnityEngine.InputSystem.Switch;

/// <summary>
/// Nintendo Switch Joy-Con devices, laid out like the Switch Pro controller; ControllerLayouts registers them.
/// </summary>
public class NintendoSwitchJoycon : SwitchProControllerHID { }

public class NintendoSwitchJoyconLeftHID : NintendoSwitchJoycon { }

public class NintendoSwitchJoyconRightHID : NintendoSwitchJoycon { }
