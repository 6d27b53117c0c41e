using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The calls the panel games make on their panel when they end.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>Set once the panel's game is won.</summary>
    protected bool complete;

    /// <summary>The clip the panel plays when it opens; none when cleared.</summary>
    protected AudioClip TaskPanelOpenClip { get; set; }

    /// <summary>The game ended: a win completes the task, a loss fails it; either way the panel closes.</summary>
    /// <summary>Puts the panel's gamepad cursor at a position.</summary>
    protected void SpawnGamepadCursorAt(Vector3 _position) => GamepadCursor.Spawn(_position, null, 0, this);

    /// <summary>The visual end of a task: the poof sounds, then the task completes and the panel closes.</summary>
    protected System.Collections.IEnumerator CompleteVisualTaskSequence(AudioClip _poofSound)
    {
        if (_poofSound != null) audioSource?.PlayOneShot(_poofSound);
        yield return new WaitForSeconds(_poofSound != null ? _poofSound.length : DEFAULT_CLOSE_DELAY);
        CompleteAndClose();
    }

    protected void OnTaskCompleted(bool _success)
    {
        if (_success) CompleteAndClose();
        else FailAndClose();
    }
}
