using UnityEngine;
using UnityEngine.InputSystem;

public partial class PlayerControls
{
    /// <summary>What the player steers with now: keyboard and mouse or a gamepad, or a vehicle (midair, ship).</summary>
    public enum Devices
    {
        keyboardMouse,
        gamePad,
        midair,
        ship
    }

    /// <summary>The buttons a prompt can show.</summary>
    public enum GamepadInput
    {
        ActionButton
    }

    /// <summary>Set while the player rides (midair, ship); null when the player is on foot.</summary>
    public Devices? vehicle;

    /// <summary>The vehicle ridden, else a gamepad while one is plugged in, else keyboard and mouse.</summary>
    public Devices devices => vehicle ?? (Gamepad.current != null ? Devices.gamePad : Devices.keyboardMouse);

    /// <summary>
    /// The button's glyph for the device in use, in the pad style asked for (Resources/Glyphs/STYLE/INPUT,
    /// or Glyphs/KeyboardMouse/INPUT on keyboard and mouse); null when the art is missing.
    /// </summary>
    public Sprite RequestDeviceSpecificGlyph(GamepadInput input, InputMenuController.VisualControlStyle style)
    {
        string set = devices == Devices.keyboardMouse ? "KeyboardMouse" : style.ToString();
        return Resources.Load<Sprite>($"Glyphs/{set}/{input}");
    }
}
