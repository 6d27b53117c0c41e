/// <summary>
/// The menu's gamepad navigation: the player's controls, the input manager and the main menu it steers.
/// </summary>
public class GamepadNavigationManager : Singleton<GamepadNavigationManager>
{
    public PlayerControls playerControls = new PlayerControls();

    public MainMenuHandler mainMenuHandler;

    public InputManager globalInputManager => InputManager.Instance;

    protected override void Awake()
    {
        base.Awake();
        if (mainMenuHandler == null)
            mainMenuHandler = FindObjectOfType<MainMenuHandler>();
    }
}
