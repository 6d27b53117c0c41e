using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// The player's input as the text fields' gamepad handling reads it: the device in use, the
/// player's input actions, and whether a text field of the chat UI is being edited.
/// </summary>
public static class T1Input
{
    /// <summary>The kinds of device the player plays with.</summary>
    public enum CurrentDevice
    {
        KeyboardMouse,
        Gamepad
    }

    /// <summary>The chat UI's text input.</summary>
    public class VoiceChatUIState
    {
        /// <summary>Whether a text field is being edited (the selected object is a focused text field).</summary>
        public bool InputValueIsActive
        {
            get
            {
                var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                var textField = selected != null ? selected.GetComponent<TMP_InputField>() : null;
                return textField != null && textField.isFocused;
            }
        }
    }

    /// <summary>The device the player plays with now.</summary>
    public static CurrentDevice Device => InputDeviceManager.DeviceType == InputDevice.Gamepad ? CurrentDevice.Gamepad : CurrentDevice.KeyboardMouse;

    /// <summary>The player's input actions (the shared gamepad controls).</summary>
    public static InputActionAsset inputAsset => InputReader.instance._playerInputSchemes;

    /// <summary>The chat UI's text input.</summary>
    public static VoiceChatUIState voiceChatUI { get; } = new VoiceChatUIState();
}
