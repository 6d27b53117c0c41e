using UnityEngine.InputSystem;

/// <summary>
/// The UI's input actions: the "UI" map and the "Flashlight" map (its Toggle on F or the gamepad's north
/// button), switched on while the flashlight can be used.
/// </summary>
public partial class UIInputManager
{
    private const string DefaultControls =
        "{\"name\":\"UIControls\",\"maps\":[" +
        "{\"name\":\"UI\",\"actions\":[{\"name\":\"Submit\",\"type\":\"Button\"},{\"name\":\"Cancel\",\"type\":\"Button\"}]," +
        "\"bindings\":[{\"path\":\"<Keyboard>/enter\",\"action\":\"Submit\"},{\"path\":\"<Keyboard>/escape\",\"action\":\"Cancel\"}]}," +
        "{\"name\":\"Flashlight\",\"actions\":[{\"name\":\"Toggle\",\"type\":\"Button\"}]," +
        "\"bindings\":[{\"path\":\"<Keyboard>/f\",\"action\":\"Toggle\"},{\"path\":\"<Gamepad>/buttonNorth\",\"action\":\"Toggle\"}]}]}";

    /// <summary>The UI's action maps.</summary>
    public InputActionAsset controlMap = InputActionAsset.FromJson(DefaultControls);
}
