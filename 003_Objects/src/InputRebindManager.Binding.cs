using UnityEngine.InputSystem;

public partial class InputRebindManager
{
    /// <summary>The binding group in use: "&lt;Gamepad&gt;" while a gamepad is connected, else "&lt;Keyboard&gt;".</summary>
    public string currentBinding => Gamepad.current != null ? "<Gamepad>" : "<Keyboard>";
}
