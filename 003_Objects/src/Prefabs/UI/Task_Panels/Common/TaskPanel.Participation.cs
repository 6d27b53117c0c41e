using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's player taking part: whether the local player works the panel's task, sending them
/// off it, the state of the panel's solution, the pointer and gamepad button edges the panels read,
/// and their sound and random helpers.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>The states of a panel's solution.</summary>
    public enum SolutionState
    {
        Unsolved,
        TaskCompleted,
        TaskFailed
    }

    /// <summary>The state of the panel's solution.</summary>
    public SolutionState CurrentSolutionState { get; private set; }

    /// <summary>Whether the local player works the panel's task now.</summary>
    protected bool IsParticipating() =>
        parentTaskPanelHandler != null && parentTaskPanelHandler.parentTask != null && parentTaskPanelHandler.parentTask.isInteracting;

    /// <summary>The local player stops working the panel's task.</summary>
    protected void KickPlayer()
    {
        if (parentTaskPanelHandler != null && parentTaskPanelHandler.parentTask != null)
            parentTaskPanelHandler.parentTask.isInteracting = false;
        KickKeyboard();
    }

    /// <summary>The keyboard leaves the panel: nothing stays selected.</summary>
    protected void KickKeyboard()
    {
        if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>The panel's solution reaches the state: completed, the task counts and the panel closes; failed, it closes as failed.</summary>
    protected void SetSolutionState(SolutionState state)
    {
        CurrentSolutionState = state;
        if (state == SolutionState.TaskCompleted) PassTask();
        else if (state == SolutionState.TaskFailed) FailAndClose();
    }

    /// <summary>Whether the pointer was let go this frame: the mouse, a touch or the gamepad's button.</summary>
    protected bool IsPointerUpOmni()
    {
        if (Input.GetMouseButtonUp(0) || GamepadButtonReleased()) return true;
        for (int i = 0; i < Input.touchCount; i++)
            if (Input.GetTouch(i).phase == TouchPhase.Ended) return true;
        return false;
    }

    /// <summary>Whether the gamepad's confirm button went down this frame.</summary>
    protected static bool GamepadButtonPressed() => Gamepad.current != null && Gamepad.current.buttonSouth.wasPressedThisFrame;

    /// <summary>Whether the gamepad's confirm button came up this frame.</summary>
    protected static bool GamepadButtonReleased() => Gamepad.current != null && Gamepad.current.buttonSouth.wasReleasedThisFrame;

    /// <summary>A random index below the count.</summary>
    protected static int Sample(int count) => Random.Range(0, count);

    /// <summary>Plays the clip once on the source at the volume and pitch.</summary>
    protected static void PlaySound(AudioSource source, AudioClip clip, float volume, float pitch)
    {
        if (source == null || clip == null) return;
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
    }
}
