using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The item the mouse has, and the tablet game's items being dragged.</summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The item the mouse (or the gamepad's cursor) has now, or null.</summary>
    protected DraggableItem mouseItem;

    public partial class GamePanel
    {
        /// <summary>The panel's items being dragged now, the last of them on top.</summary>
        public Stack<DraggableItem> Dragging => new Stack<DraggableItem>(owner.draggableItems.Where(item => item != null && item.IsDragging));
    }

    public partial class DraggableItem
    {
        /// <summary>The object the item holds (null when none); setting it makes the item hold that object.</summary>
        public GameObject Item
        {
            get => heldItem != null ? heldItem.gameObject : null;
            set => heldItem = value != null ? value.transform as RectTransform : null;
        }
    }
}
