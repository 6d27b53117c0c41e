using UnityEngine.InputSystem;

public partial class WorldControllerBindShower
{
    /// <summary>
    /// Shows the binding of the action itself (binding 0) rather than of the serialized reference:
    /// the key's text when showKeybind is set, its symbol when showIcon is set; nothing without an
    /// action.
    /// </summary>
    public void SetBindingDirectToDevice(InputAction action, bool showKeybind, bool showIcon)
    {
        if (action == null)
        {
            TurnOffContainers();
            return;
        }
        inputActionReference = InputActionReference.Create(action);
        bindingIndex = 0;
        ResetBind();
        circleSymbol.gameObject.SetActive(showIcon);
        circleText.gameObject.SetActive(showKeybind);
        boxText.gameObject.SetActive(showKeybind);
    }
}
