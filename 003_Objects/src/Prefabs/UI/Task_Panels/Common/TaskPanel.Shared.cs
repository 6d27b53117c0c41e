using System.Collections.Generic;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// What the task panels share: the variant picked for the round, whether the player is working the
/// task now, whether a gamepad plays it, the panels whose moves can't be undone, the task's sounds,
/// and how a step's result and the solution are reported.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>The panels the player has committed to (their moves can't be undone).</summary>
    protected static readonly List<TaskPanel> cantUndoPanels = new List<TaskPanel>();

    /// <summary>The variant of the task picked for this round.</summary>
    protected int selectedIndex;

    /// <summary>Whether the player is working the task (holding its tool) now.</summary>
    protected bool Active;

    protected bool GamepadActive => gamepadMode;

    /// <summary>Plays the clip once on the panel's own source.</summary>
    protected void EmitSound(AudioClip clip)
    {
        if (clip != null)
            cachedAudioSource.PlayOneShot(clip);
    }

    /// <summary>The task is solved.</summary>
    protected void Solve() => WinTask();

    /// <summary>A step's result: a right one moves the task on, a wrong one fails it.</summary>
    protected void Correct(bool correct)
    {
        if (correct)
            ScoreEarned();
        else
            FailAndClose();
    }
}
