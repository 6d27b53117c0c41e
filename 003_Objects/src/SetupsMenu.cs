using Handlers.SettingsHandler;
using UnityEngine;

/// <summary>The setups menu: its help panel and its map features' view.</summary>
public class SetupsMenu : MonoBehaviour
{
    public static SetupsMenu Instance { get; private set; }

    public HelpPanelHandler helpPanel;
    public GameObject MapFeatures;

    private void Awake() => Instance = this;
}

/// <summary>The game's translated texts, by key.</summary>
public static class Locs
{
    public static string Get(string key) => I2.Loc.LocalizationManager.GetTranslation(key);
}

/// <summary>The gamepad the player uses: a yellow-stick gamepad when one is connected, else the keyboard.</summary>
public static class GamepadHandler
{
    public static EInputType InputType => UnityEngine.InputSystem.Gamepad.current != null ? EInputType.YellowStick : EInputType.Keyboard;
}
