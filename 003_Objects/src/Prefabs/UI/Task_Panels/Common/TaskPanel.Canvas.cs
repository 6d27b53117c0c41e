using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's canvas group (its input gate) and the points a panel game scores on its task.
/// </summary>
public abstract partial class TaskPanel
{
    private CanvasGroup gameCanvas;
    // The panel's own CanvasGroup, added on first use where the prefab holds none.
    protected CanvasGroup GameCanvas => gameCanvas ? gameCanvas : gameCanvas = TryGetComponent(out CanvasGroup g) ? g : gameObject.AddComponent<CanvasGroup>();

    // A win of the panel's game counts as progress on its task.
    protected void ScoreEarned() => _task.IncrementProgress();
}
