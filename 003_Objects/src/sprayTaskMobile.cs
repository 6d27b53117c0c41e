using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// The spray task on touch screens: while it is open it is the UI's task, and each drag step over its target
/// (SprayTaskTargetMobile hands it on) sprays a little at the finger; the task completes once the target is fully
/// sprayed.
/// </summary>
public class sprayTaskMobile : TaskPanel
{
    /// <summary>The spray can, which follows the finger (none: nothing follows).</summary>
    [SerializeField] private RectTransform sprayCan;

    /// <summary>The share of the target one drag step sprays.</summary>
    [SerializeField] private float sprayPerDrag = 0.02f;

    /// <summary>The share of the target sprayed, 0 to 1.</summary>
    public float sprayed { get; private set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        sprayed = 0f;
        UpdateProgress(0f);
        if (UIController.Instance != null)
            UIController.Instance.c_task = this;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (UIController.Instance != null && UIController.Instance.c_task == this)
            UIController.Instance.c_task = null;
    }

    /// <summary>One drag step over the target: the can follows the finger and sprays; a fully sprayed target completes the task.</summary>
    public void Drag()
    {
        if (taskFinished)
            return;
        if (sprayCan != null)
            sprayCan.position = Input.mousePosition;
        sprayed = Mathf.Min(1f, sprayed + sprayPerDrag);
        UpdateProgress(sprayed);
        if (sprayed >= 1f)
            CompleteTask();
    }
}
