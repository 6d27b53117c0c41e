using Prefabs.UI.Panels;
using UnityEngine;

/// <summary>
/// The game's UI: the object that takes the selection, the panel the gamepad cursor drives, the
/// left panel, the touch controls and the chat debugging control.
/// </summary>
public partial class UIController : MonoBehaviour
{
    public static UIController Instance { get; private set; }

    /// <summary>The object kept selected instead of what the event system would pick.</summary>
    public GameObject OverrideSelectedGameObject;

    public readonly LeftPanelController LeftPanelController = new LeftPanelController();

    public ChatDebuggingControl ChatDebuggingControl;

    /// <summary>The touch controls of the game.</summary>
    [SerializeField] private GameObject gameTouch;

    /// <summary>The panel the gamepad cursor drives.</summary>
    public GamepadCursor.IGamepadCursor GamepadCursorTarget { get; private set; }

    private void Awake() => Instance = this;

    /// <summary>Gives the gamepad cursor to the panel; a connected gamepad starts driving it.</summary>
    public void SetGamepadCursor(GamepadCursor.IGamepadCursor target)
    {
        GamepadCursorTarget = target;
        if (target != null && UnityEngine.InputSystem.Gamepad.current != null)
            target.OnGamepadConnected();
    }

    /// <summary>Plays the named UI sound.</summary>
    public void PlayLocalSound(AudioTypes type, string soundName) => AudioManager.Instance.Play(soundName);

    public void Close_GameTouch()
    {
        if (gameTouch != null)
            gameTouch.SetActive(false);
    }
}

/// <summary>Switches the chat between its normal and debugging UI.</summary>
public class ChatDebuggingControl : MonoBehaviour
{
    [SerializeField] private GameObject normalUI;
    [SerializeField] private GameObject debugUI;

    public bool IsDebugging { get; private set; }

    public void Click_change_UI()
    {
        IsDebugging = !IsDebugging;
        if (normalUI != null)
            normalUI.SetActive(!IsDebugging);
        if (debugUI != null)
            debugUI.SetActive(IsDebugging);
    }
}
