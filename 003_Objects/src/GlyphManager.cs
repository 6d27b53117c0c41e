using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>A picture of an input (a key or a gamepad button).</summary>
public abstract class ControlGlyph : ScriptableObject
{
    public Sprite sprite;
}

/// <summary>
/// A glyph of one keyboard key or one gamepad button of a kind of gamepad; its name tells which
/// (e.g. "Playstation 4 - A").
/// </summary>
[CreateAssetMenu(menuName = "Glyphs/Glyph")]
public class GlyphPropertyBase : ControlGlyph
{
    public bool isKeyboard;
    public Key key;
    public GlyphManager.ButtonCode buttonCode;
    public GamePadController.GamePadType gamePadType;
}

/// <summary>The kinds of gamepads the glyphs are drawn for.</summary>
public static class GamePadController
{
    public enum GamePadType
    {
        Xbox,
        PlayStation,
        Switch
    }
}

/// <summary>Finds the glyph of a keyboard key or a gamepad button.</summary>
public class GlyphManager : MonoBehaviour
{
    /// <summary>The gamepad buttons, by their place (A is the bottom face button).</summary>
    public enum ButtonCode
    {
        A,
        B,
        X,
        Y
    }

    public static GlyphManager Instance { get; private set; }

    /// <summary>The gamepads connected, in the order they came.</summary>
    public static List<Gamepad> _gamepadList => Gamepad.all.ToList();

    [SerializeField] private List<GlyphPropertyBase> glyphs = new List<GlyphPropertyBase>();

    private void Awake() => Instance = this;

    public ControlGlyph GetGlyphByKeyboardInput(Key key) => glyphs.Find(g => g.isKeyboard && g.key == key);

    public bool TryGetGlyphByControllerInput(ButtonCode buttonCode, out ControlGlyph glyph, GamePadController.GamePadType gamePadType)
    {
        glyph = glyphs.Find(g => !g.isKeyboard && g.buttonCode == buttonCode && g.gamePadType == gamePadType);
        return glyph != null;
    }
}
