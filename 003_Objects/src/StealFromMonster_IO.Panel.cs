using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>The panel's own parts: the open panel, its task, where items are dragged to, the item's target, and the frame's moves.</summary>
public partial class StealFromMonster_IO
{
    /// <summary>Where the player drags the stolen items to.</summary>
    [SerializeField] private Transform DraggableLocation;

    /// <summary>Where the item held was taken from (it goes back there).</summary>
    private Vector3 targetPos;

    /// <summary>The panel open now (null while none is).</summary>
    public static StealFromMonster_IO Instance => FindObjectOfType<StealFromMonster_IO>();

    /// <summary>The task the panel works on.</summary>
    public Task Task => _task;

    /// <summary>The panel's frame goes to the position.</summary>
    private void MovePanelFrame(Vector3 position)
    {
        Transform frame = mainFrame != null ? mainFrame : transform;
        frame.position = position;
    }
}
