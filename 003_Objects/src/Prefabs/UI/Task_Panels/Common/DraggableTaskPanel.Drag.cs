using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The drag state the panel games share: the items held, whether one is down, where it was picked up,
/// the pointer while dragging, and the panel's buttons and sounds.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The panel's draggable items (the prefab's).</summary>
    [SerializeField]
    protected DraggableItem[] draggableItems = new DraggableItem[0];

    /// <summary>The group of the panel's buttons (switched off while the game ends).</summary>
    [SerializeField]
    protected CanvasGroup buttonCanvasGroup;

    /// <summary>Set while an item is held.</summary>
    protected bool itemDown;

    /// <summary>Whether the player may pick items up.</summary>
    protected bool canDrag = true;

    /// <summary>Where (anchored) the held item was when it was picked up.</summary>
    protected Vector2 originalMousePosition;

    /// <summary>The transform of the canvas the panel is drawn in.</summary>
    protected Transform canvasTransform => canvas != null ? canvas.transform : GetComponentInParent<Canvas>()?.transform;

    /// <summary>The pointer dragging now: the gamepad's cursor while a panel cursor is live, else the mouse.</summary>
    protected Vector3 lastDragMousePosition
    {
        get
        {
            GamepadCursor cursor = GamepadCursorManager.Instance.GetCursor();
            return cursor != null ? cursor.CurrentPosition() : Input.mousePosition;
        }
    }

    /// <summary>Whether a gamepad is plugged in.</summary>
    protected bool IsGamepadConnected() => GamepadCursorManager.Instance.IsGamepadConnected();

    /// <summary>Picks the item up as the draggable (made on first use); the item is then down.</summary>
    protected void ClickItem(GameObject item, ref DraggableItem draggable, bool ignoreBody = false)
    {
        draggable ??= new DraggableItem(this);
        if (item.transform is RectTransform rect)
            originalMousePosition = rect.anchoredPosition;

        draggable.PickUp(item, ignoreBody);
        draggable.icon = item.GetComponent<UnityEngine.UI.Image>();
        draggable.heldByGamepad = IsGamepadConnected() && launchedFromGamepad;
        itemDown = true;
    }

    /// <summary>Lets go of the held item; nothing is down any more.</summary>
    protected void ReleaseItem(ref DraggableItem draggable)
    {
        draggable?.Release();
        if (draggable != null) draggable.heldByGamepad = false;
        itemDown = false;
    }

    /// <summary>Ends every drag of the panel: all its items are let go.</summary>
    protected void ResetDrag()
    {
        foreach (DraggableItem item in draggableItems)
            item?.Release();

        itemDown = false;
        isGrabbing = false;
    }

    /// <summary>Closes the panel.</summary>
    protected void ClosePanel() => Close();

    /// <summary>Silences every sound of the panel.</summary>
    protected void StopAllSounds()
    {
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
            source.Stop();
    }

    /// <summary>The object under the pointer, updated by UpdateHitState.</summary>
    protected GameObject hitItem;

    /// <summary>The object the pointer holds: the hit object when the button went down, until it is let go.</summary>
    protected GameObject grabbedItem;

    /// <summary>Reads what the pointer is over, and grabs it when the button goes down (lets go when it comes up).</summary>
    protected void UpdateHitState()
    {
        hitItem = null;
        if (EventSystem.current != null)
        {
            PointerEventData pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, results);
            if (results.Count > 0)
                hitItem = results[0].gameObject;
        }

        if (Input.GetMouseButtonDown(0))
            grabbedItem = hitItem;
        else if (Input.GetMouseButtonUp(0))
            grabbedItem = null;
    }

    /// <summary>Clears the pointer's hit and held objects and lets go of every item.</summary>
    protected void ResetScene()
    {
        hitItem = null;
        grabbedItem = null;
        ResetDrag();
    }

    /// <summary>A shuffled copy of the items (Knuth's shuffle, from the engine's random state).</summary>
    protected T[] KnuthShuffle<T>(T[] items)
    {
        T[] shuffled = (T[])items.Clone();
        for (int i = shuffled.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (shuffled[i], shuffled[j]) = (shuffled[j], shuffled[i]);
        }

        return shuffled;
    }
}
