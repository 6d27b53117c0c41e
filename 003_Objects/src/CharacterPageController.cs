using UnityEngine;

/// <summary>The character page (while it shows, the joystick is inactive).</summary>
public class CharacterPageController : MonoBehaviour
{
    /// <summary>The character page showing; none when it is closed.</summary>
    public static CharacterPageController Instance { get; private set; }

    private void OnEnable() => Instance = this;

    private void OnDisable()
    {
        if (Instance == this) Instance = null;
    }
}
