using UnityEngine;

/// <summary>The in-game console: while it is open the panels take no input.</summary>
public class GameConsoleController : MonoBehaviour
{
    /// <summary>The console of the scene; null when there is none.</summary>
    public static GameConsoleController instance;

    /// <summary>Whether the console is open.</summary>
    public bool active;

    private void Awake() => instance = this;

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
