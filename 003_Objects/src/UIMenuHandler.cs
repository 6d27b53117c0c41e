using UnityEngine;

/// <summary>The menu's screens: which one shows, and changing to another.</summary>
public class UIMenuHandler : MonoBehaviour
{
    public enum Screens
    {
        Main,
        Room,
        Social
    }

    public static UIMenuHandler Instance { get; private set; }

    [SerializeField] private Screens currentScreen = Screens.Main;

    private void Awake() => Instance = this;

    public Screens GetCurrentScreen() => currentScreen;

    public void ChangeScreen(Screens screen) => currentScreen = screen;
}
