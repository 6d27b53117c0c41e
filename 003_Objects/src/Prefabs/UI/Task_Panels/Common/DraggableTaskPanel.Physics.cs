using System.Collections.Generic;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The physics drag panels: the items, the object pushed along by velocity while dragged, the
/// pointer's last place, the gamepad's override of the click, the panel's canvas, and the
/// minigame tasks the gamepad may take over.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>A minigame task of the panel; while overridden the gamepad drives it instead of the mouse.</summary>
    public class MinigameTask
    {
        public bool Override;
    }

    /// <summary>The panel's draggable items.</summary>
    protected DraggableItem[] dragItems => draggableItems;

    /// <summary>The pointer's position on the last read.</summary>
    protected Vector2 lastMousePos;

    /// <summary>Set while the gamepad's pickup drives the drag instead of the click.</summary>
    protected bool clickOverride;

    /// <summary>The object the panel drags (MoveDrag sets it); null when none is dragged.</summary>
    protected GameObject DraggedObject { get; set; }

    /// <summary>The canvas the panel is drawn on.</summary>
    protected Canvas Canvas => canvas != null ? canvas : canvas = GetComponentInParent<Canvas>();

    /// <summary>The panel's minigame tasks the gamepad may override.</summary>
    protected List<MinigameTask> CurrentMgTasks = new List<MinigameTask>();

    public partial class DraggableItem
    {
        /// <summary>The item's physics body.</summary>
        public Rigidbody2D Rigid => objectRigid != null ? objectRigid : Obj != null ? objectRigid = Obj.GetComponent<Rigidbody2D>() : null;

        /// <summary>The item's object.</summary>
        public GameObject ItemObject => Obj;
    }
}
