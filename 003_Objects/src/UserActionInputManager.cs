using UnityEngine.InputSystem;

/// <summary>
/// The panels' own action map (Use, ButtonWest, Confirm, Cancel on the gamepad and keyboard): switched on while a
/// panel uses its actions.
/// </summary>
public static class UserActionInputManager
{
    private const string CustomControls =
        "{\"name\":\"UserActions\",\"maps\":[{\"name\":\"Custom\",\"actions\":[" +
        "{\"name\":\"Use\",\"type\":\"Button\"},{\"name\":\"ButtonWest\",\"type\":\"Button\"}," +
        "{\"name\":\"Confirm\",\"type\":\"Button\"},{\"name\":\"Cancel\",\"type\":\"Button\"}]," +
        "\"bindings\":[{\"path\":\"<Gamepad>/buttonSouth\",\"action\":\"Use\"},{\"path\":\"<Keyboard>/space\",\"action\":\"Use\"}," +
        "{\"path\":\"<Gamepad>/buttonWest\",\"action\":\"ButtonWest\"},{\"path\":\"<Keyboard>/e\",\"action\":\"ButtonWest\"}," +
        "{\"path\":\"<Gamepad>/buttonSouth\",\"action\":\"Confirm\"},{\"path\":\"<Keyboard>/enter\",\"action\":\"Confirm\"}," +
        "{\"path\":\"<Gamepad>/buttonEast\",\"action\":\"Cancel\"},{\"path\":\"<Keyboard>/escape\",\"action\":\"Cancel\"}]}]}";

    private static InputActionAsset actions;

    private static InputActionMap CustomMap => (actions ??= InputActionAsset.FromJson(CustomControls)).FindActionMap("Custom");

    /// <summary>The custom map's action of the name, with the map switched on; null for an unknown name.</summary>
    public static InputAction FindInputAction(string actionName)
    {
        CustomMap.Enable();
        return CustomMap.FindAction(actionName);
    }

    /// <summary>Switches the custom map off.</summary>
    public static void DisableCustomMap() => CustomMap.Disable();
}
