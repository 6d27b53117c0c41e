using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's draggable items as held in their folders: the folder of the item, the items by
/// folder, the item held, the area items are dropped on, and the gamepad's cursor and controls.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The folder the panel's draggable item is held in.</summary>
    [SerializeField] protected GameObject dragFolder;

    /// <summary>The area the dragged items are dropped on.</summary>
    [SerializeField] protected DropArea dropArea;

    /// <summary>The gamepad's buttons the panel reads besides the cursor.</summary>
    protected readonly GamepadControls gamepadControls = new GamepadControls();

    /// <summary>The cursor the gamepad moves over the panel.</summary>
    protected GamepadCursor cursorLocator => gamepadCursor;

    /// <summary>Set while an item of the panel is dragged (one of its items is held, or the panel said so).</summary>
    protected bool isDragging
    {
        get => dragging || GetComponentsInChildren<DraggableItem>(true).Any(item => item.isDragging);
        set => dragging = value;
    }

    /// <summary>The object of the item being dragged, or null.</summary>
    protected GameObject grabbedObject =>
        GetComponentsInChildren<DraggableItem>(true).FirstOrDefault(item => item.isDragging)?.draggableItem;

    /// <summary>
    /// The panel's draggable items, by their own object and by the folder (parent) they are in.
    /// </summary>
    protected Dictionary<GameObject, DraggableItem> dragFoldersDict
    {
        get
        {
            var folders = new Dictionary<GameObject, DraggableItem>();
            foreach (DraggableItem item in GetComponentsInChildren<DraggableItem>(true))
            {
                folders[item.gameObject] = item;
                if (item.transform.parent != null)
                    folders.TryAdd(item.transform.parent.gameObject, item);
            }
            return folders;
        }
    }

    /// <summary>
    /// The panel closes: a gamepad that was steering its cursor lets go as if it disconnected
    /// while closing.
    /// </summary>
    protected void DetectGamepadDisconnect()
    {
        if (this is GamepadCursor.IGamepadCursor panel && gamepadCursor != null && gamepadCursor.IsActive())
            panel.OnGamepadDisconnected(true);
    }

    /// <summary>
    /// A gamepad connected while the panel is open: a frame later its cursor goes onto the item of
    /// the panel's gamepad slot.
    /// </summary>
    protected IEnumerator OnGamepadConnectedHelper()
    {
        yield return null;
        if (draggables != null && gamepadIndex >= 0 && gamepadIndex < draggables.Length)
            UpdateGamepadTaskHelper(draggables[gamepadIndex]);
    }

    /// <summary>The gamepad disconnected (or the panel closes): the item it held is let go where it is.</summary>
    protected void OnGamepadDisconnectedHelper(bool closingPanel)
    {
        if (currentDragging != null)
            ReleaseItem(currentDragging, (Action<GameObject>)null);
    }

    public partial class DraggableItem
    {
        /// <summary>The object dragged (the item's own: the private gameObject field of DraggableItem is another).</summary>
        public GameObject draggableItem => ((Component)this).gameObject;

        /// <summary>The image the dragged object shows.</summary>
        public Image draggableImage => ObjImage;
    }
}
