using UnityEngine.InputSystem;

/// <summary>The devices the local player plays with.</summary>
public class PlayerInputManager : Singleton<PlayerInputManager>
{
    /// <summary>The gamepad in use, none when no gamepad is plugged in.</summary>
    public Gamepad Gamepad => Gamepad.current;

    /// <summary>Whether the local player plays with the gamepad now (not mouse and keyboard).</summary>
    private readonly System.Collections.Generic.Dictionary<PInput.GameplayActions, InputAction> gameplayActions =
        new System.Collections.Generic.Dictionary<PInput.GameplayActions, InputAction>();

    /// <summary>The gameplay action (made and enabled the first time it is asked for).</summary>
    public InputAction FindAction(PInput.GameplayActions action)
    {
        if (!gameplayActions.TryGetValue(action, out InputAction found))
        {
            switch (action)
            {
                case PInput.GameplayActions.Move:
                    found = new InputAction(action.ToString(), InputActionType.Value, "<Gamepad>/leftStick");
                    break;
                case PInput.GameplayActions.Use:
                    found = new InputAction(action.ToString(), InputActionType.Button, "<Gamepad>/buttonSouth");
                    found.AddBinding("<Keyboard>/e");
                    break;
                default:
                    found = new InputAction(action.ToString(), InputActionType.Button, "<Gamepad>/buttonEast");
                    found.AddBinding("<Keyboard>/escape");
                    break;
            }
            found.Enable();
            gameplayActions[action] = found;
        }
        return found;
    }

    /// <summary>A menu button of the gamepad, and whether it has been held down for a while.</summary>
    public class MenuButton
    {
        private const float HoldSeconds = 0.5f;
        private readonly System.Func<Gamepad, bool> isPressed;
        private float pressStart = -1f;

        public MenuButton(System.Func<Gamepad, bool> isPressed) => this.isPressed = isPressed;

        /// <summary>Whether the button is down and has been for half a second (read every frame).</summary>
        public bool WasHeld
        {
            get
            {
                if (Gamepad.current == null || !isPressed(Gamepad.current))
                {
                    pressStart = -1f;
                    return false;
                }
                if (pressStart < 0f) pressStart = UnityEngine.Time.time;
                return UnityEngine.Time.time - pressStart >= HoldSeconds;
            }
        }
    }

    /// <summary>The gamepad's menu buttons.</summary>
    public class MenuButtons
    {
        public readonly MenuButton A = new MenuButton(pad => pad.buttonSouth.isPressed);
        public readonly MenuButton B = new MenuButton(pad => pad.buttonEast.isPressed);
    }

    public static readonly MenuButtons MenuController = new MenuButtons();

    public static bool IsCurrentlyUsingGamepad => InputManager.HasInstance && InputManager.Instance.GetGamepadBeingUsed();
}
