using System;
using System.Collections;
using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The panel games' accessibility setting, their window, and how they end.</summary>
public abstract partial class TaskPanel
{
    private const string ReducedMotionKey = "ReducedMotion";

    /// <summary>The player's reduced motion setting: animations jump to their end.</summary>
    protected bool ReducedMotion => PlayerPrefs.GetInt(ReducedMotionKey, 0) == 1;

    /// <summary>Whether the panel sits in a task window (which sets its game up).</summary>
    protected bool Registered => parentTaskPanelHandler != null || GetComponentInParent<TaskPanelHandler>() != null;

    /// <summary>The panel's game ended: won, the task completes; lost, the panel fails and closes.</summary>
    protected void Win(bool won)
    {
        if (won) CompleteTask();
        else FailAndClose();
    }

    /// <summary>Slides the item by the offset over half a second (at once with reduced motion), then runs the callback.</summary>
    protected IEnumerator SlideUtensilAway(RectTransform item, Vector3 offset, Action onDone)
    {
        Vector3 start = item.localPosition;
        Vector3 end = start + offset;
        const float duration = 0.5f;

        for (float t = 0f; !ReducedMotion && t < duration; t += Time.deltaTime)
        {
            item.localPosition = Vector3.Lerp(start, end, t / duration);
            yield return null;
        }

        item.localPosition = end;
        onDone?.Invoke();
    }
}
