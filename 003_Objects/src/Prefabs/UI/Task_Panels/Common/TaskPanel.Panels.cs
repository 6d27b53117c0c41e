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
    protected void OnTaskCompleted(bool _success)
    {
        if (_success) CompleteAndClose();
        else FailAndClose();
    }
}
