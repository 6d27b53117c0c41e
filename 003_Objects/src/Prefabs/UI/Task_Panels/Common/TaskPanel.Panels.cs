using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The calls the panel games make on their panel when they end.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>Set once the panel's game is won.</summary>
    protected bool complete;

    /// <summary>The game as the station's panels ask of it.</summary>
    protected Prefabs.UI.Task_Panels.TaskGameManager _gameManager => Prefabs.UI.Task_Panels.TaskGameManager.Instance;

    /// <summary>The layout scale and chaos of the task panels.</summary>
    protected static TaskWorld singleton => TaskWorld.Instance;

    /// <summary>The clip the panel plays when it opens; none when cleared.</summary>
    protected AudioClip TaskPanelOpenClip { get; set; }

    /// <summary>Puts the panel's gamepad cursor at a position.</summary>
    protected void SpawnGamepadCursorAt(Vector3 _position) => GamepadCursor.Spawn(_position, null, 0, this);

    /// <summary>The visual end of a task: the poof sounds, then the task completes and the panel closes.</summary>
    protected System.Collections.IEnumerator CompleteVisualTaskSequence(AudioClip _poofSound = null)
    {
        if (_poofSound != null) audioSource?.PlayOneShot(_poofSound);
        yield return new WaitForSeconds(_poofSound != null ? _poofSound.length : DEFAULT_CLOSE_DELAY);
        CompleteAndClose();
    }

    /// <summary>
    /// Whether the panel's scene is reloaded when the panel is shown again after its task was
    /// taken by another player (stolen) or became invalid; a panel that keeps its state clears them.
    /// </summary>
    protected bool automaticallyReloadSceneOnShowStolen = true;
    protected bool automaticallyReloadSceneOnShowInvalid = true;

    /// <summary>Whether the panel runs as the tutorial's puzzle.</summary>
    [SerializeField] protected bool puzzleMode;

    /// <summary>Set once the player confirmed leaving the panel.</summary>
    protected bool QuitConfirmed;

    /// <summary>The player confirms leaving the panel (from its quit prompt).</summary>
    public void ConfirmQuit() => QuitConfirmed = true;

    /// <summary>The panel's transform, and its rect transform (the panel's UI root).</summary>
    protected Transform xform => transform;
    protected RectTransform xformUI => (RectTransform)transform;

    /// <summary>The mouse's position on the screen.</summary>
    protected Vector3 mousePosition => Input.mousePosition;

    /// <summary>Whether the panel writes what it does to the log.</summary>
    [SerializeField] protected bool loggingEnabled;

    /// <summary>Switches off (or back on) the raycasts of every graphic under the root, so they don't catch the pointer.</summary>
    protected static void DisableRaycastInChildren(Transform root, bool disable)
    {
        foreach (UnityEngine.UI.Graphic graphic in root.GetComponentsInChildren<UnityEngine.UI.Graphic>(true))
            graphic.raycastTarget = !disable;
    }

    /// <summary>Whether the panel's gamepad cursor or helper is switched off when the panel ends.</summary>
    [SerializeField] protected bool gamepadDisableAtEnd = true;

    protected bool GetGamepadDisableAtEnd() => gamepadDisableAtEnd;

    /// <summary>Reports the panel's task as played to the analytics.</summary>
    protected void SendAnalytics() => GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Task:Complete:" + (string.IsNullOrEmpty(taskName) ? name : taskName));

    /// <summary>The UI objects under the mouse, topmost first.</summary>
    protected System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> PerformRaycastAgainstUI()
    {
        var results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        if (UnityEngine.EventSystems.EventSystem.current != null)
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = Input.mousePosition }, results);
        return results;
    }

    /// <summary>The panel closed: its sounds stop.</summary>
    protected virtual void OnDisable()
    {
        if (source != null)
            source.Stop();
    }

    /// <summary>The panel's indicator lights, on or off (four of them).</summary>
    protected bool[] lights = new bool[4];

    /// <summary>The states of a panel.</summary>
    protected enum PanelState
    {
        Open,
        Closing,
        Closed
    }

    /// <summary>The panel's state now: closed while hidden, closing while its close runs, else open.</summary>
    protected PanelState State => !gameObject.activeInHierarchy ? PanelState.Closed : IsClosing() ? PanelState.Closing : PanelState.Open;

    /// <summary>The type of the panel's task, as the task manager keeps its progress.</summary>
    [SerializeField] protected string _taskType;

    /// <summary>The object that holds the panel's contents (shown when the task is set up, see RespectAndDoTask).</summary>
    [SerializeField] protected GameObject _panelContentsParent;

    /// <summary>An int the game keeps for the key (such as a task's time override); 0 when none is kept.</summary>
    protected int ReadInt(string key) => PlayerPrefs.GetInt(key, 0);

    /// <summary>A shuffled copy of the list; the list itself keeps its order.</summary>
    protected System.Collections.Generic.List<T> ShuffleListObjects<T>(System.Collections.Generic.List<T> items)
    {
        var shuffled = new System.Collections.Generic.List<T>(items);
        for (int i = shuffled.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (shuffled[i], shuffled[j]) = (shuffled[j], shuffled[i]);
        }
        return shuffled;
    }

    /// <summary>The game ended: a win completes the task, a loss fails it; either way the panel closes.</summary>
    protected void OnTaskCompleted(bool _success = true)
    {
        if (_success) CompleteAndClose();
        else FailAndClose();
    }
}
