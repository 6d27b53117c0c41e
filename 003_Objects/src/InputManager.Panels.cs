using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The input the arcade panels read on their own: a fresh action for a control, owned by the
/// caller.
/// </summary>
public partial class InputManager
{
    /// <summary>The axes that move the cursor sideways, up and down.</summary>
    public static readonly string[] HorizontalInput = { "Horizontal" };
    public static readonly string[] VerticalInput = { "Vertical" };

    /// <summary>The buttons that confirm (pick up) and that return (use) in a panel.</summary>
    public static readonly string[] ConfirmInput = { "Fire1", "Submit" };
    public static readonly string[] ReturnInput = { "Submit" };

    /// <summary>Whether the return button went down this frame.</summary>
    public static bool ReturnButtonDown => Input.GetButtonDown("Submit");

    /// <summary>
    /// A new action for the control, not shared with anything else: the stick direction reads the
    /// left stick, the arrows and WASD; a keyboard direction reads its arrow key.
    /// </summary>
    public InputAction GetNewUniqueCaptureInputAction(EInputAction_GameControls _control)
    {
        switch (_control)
        {
            case EInputAction_GameControls.UI_MoveDir:
            case EInputAction_GameControls.Movement:
                InputAction _stick = new InputAction(_control.ToString(), binding: "<Gamepad>/leftStick");
                _stick.AddCompositeBinding("2DVector")
                    .With("Up", "<Keyboard>/upArrow").With("Up", "<Keyboard>/w")
                    .With("Down", "<Keyboard>/downArrow").With("Down", "<Keyboard>/s")
                    .With("Left", "<Keyboard>/leftArrow").With("Left", "<Keyboard>/a")
                    .With("Right", "<Keyboard>/rightArrow").With("Right", "<Keyboard>/d");
                return _stick;
            case EInputAction_GameControls.KB_UI_MoveUp:
                return KeyAction(_control, "upArrow");
            case EInputAction_GameControls.KB_UI_MoveDown:
                return KeyAction(_control, "downArrow");
            case EInputAction_GameControls.KB_UI_MoveLeft:
                return KeyAction(_control, "leftArrow");
            case EInputAction_GameControls.KB_UI_MoveRight:
                return KeyAction(_control, "rightArrow");
            default:
                return new InputAction(_control.ToString());
        }
    }

    /// <summary>The kinds of control the player can use.</summary>
    public enum control
    {
        MOUSE,
        GAMEPAD
    }

    /// <summary>The control the player uses now (what the panels show hints for and drag with).</summary>
    public static control selectInput = control.MOUSE;

    /// <summary>Raised when the control shown changes.</summary>
    public static event System.Action<control> OnControlDisplaySwitched;

    /// <summary>Switches the control the player uses, and the hints shown for it.</summary>
    public static void SwitchControlDisplay(control _control)
    {
        if (selectInput == _control) return;
        selectInput = _control;
        OnControlDisplaySwitched?.Invoke(_control);
    }

    private static InputAction KeyAction(EInputAction_GameControls _control, string _key) =>
        new InputAction(_control.ToString(), InputActionType.Button, "<Keyboard>/" + _key);
}
