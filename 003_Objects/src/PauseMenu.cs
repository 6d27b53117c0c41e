using UnityEngine;

/// <summary>
/// The in-game pause menu and its states.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public enum PauseState
    {
        UNPAUSED,
        PAUSED
    }
}
