using UnityEngine;

/// <summary>The actions the legacy input names, each on one key.</summary>
public enum KeyAction
{
    Submit,
    Skill_S
}

public static class KeyActionExtensions
{
    /// <summary>The key the action is on.</summary>
    public static KeyCode Key(this KeyAction action) => action switch
    {
        KeyAction.Submit => KeyCode.Return,
        KeyAction.Skill_S => KeyCode.S,
        _ => KeyCode.None
    };
}

/// <summary>The legacy input: whether an action's key went down, is held or went up this frame.</summary>
public class InputManager_Legacy : MonoBehaviour
{
    /// <summary>Whether a key was tapped (went down) this frame.</summary>
    public class KeyTaps
    {
        public bool this[KeyCode key] => Input.GetKeyDown(key);
    }

    public static InputManager_Legacy Instance { get; private set; }

    public static readonly KeyTaps key_tap = new KeyTaps();

    private void Awake() => Instance = this;

    public bool CheckKeyDown(KeyAction action) => Input.GetKeyDown(action.Key());

    public bool CheckKey(KeyAction action) => Input.GetKey(action.Key());

    public bool CheckKeyUp(KeyAction action) => Input.GetKeyUp(action.Key());
}
