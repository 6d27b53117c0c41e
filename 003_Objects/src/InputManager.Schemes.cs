using System;
using UnityEngine.InputSystem;

/// <summary>
/// Which controls the player uses (keyboard, gamepad, a Steam Deck's), and the control glyphs shown for the actions.
/// </summary>
public partial class InputManager
{
    /// <summary>Raised when the glyphs of an action's binding are to be shown again (the action, its binding, whether on a gamepad).</summary>
    public static event Action<InputAction, int, bool> GlyphsChanged;

    /// <summary>Raised when an action's text names a control whose glyph is to be looked for (the text, the binding).</summary>
    public static event Action<string, int> NewControlGlyphs;

    /// <summary>The scheme in use (keyboard and mouse when there is no input manager).</summary>
    public static EInputScheme GetInputScheme() => HasInstance ? Instance.currentScheme : EInputScheme.Keyboard_Mouse;

    public static bool GetKeyboardInputs() => GetInputScheme() == EInputScheme.Keyboard_Mouse;

    /// <summary>A gamepad that is not a Steam Deck's.</summary>
    public static bool GetGamepadInputs() => GetInputScheme() == EInputScheme.Gamepad && !IsSteamDeck;

    /// <summary>The Steam Deck's controls (Steam sets SteamDeck=1 there).</summary>
    public static bool GetSteamDeckInputs() => GetInputScheme() == EInputScheme.Gamepad && IsSteamDeck;

    private static bool IsSteamDeck => System.Environment.GetEnvironmentVariable("SteamDeck") == "1";

    public static void UpdateGlyphs(InputAction action, int bindingIndex, bool gamepad = false) => GlyphsChanged?.Invoke(action, bindingIndex, gamepad);

    public static void CheckForNewControlGlyphs(string actionText, int bindingIndex) => NewControlGlyphs?.Invoke(actionText, bindingIndex);
}
