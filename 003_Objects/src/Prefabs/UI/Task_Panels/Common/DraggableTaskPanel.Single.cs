using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The one-item pickup panels: the item the panel lets be dragged, its per-frame drag by the
/// pointer (the gamepad cursor or the mouse), and the progress bar that completes the task when
/// full.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    private const float HELD_TILT = 10f;

    private TaskFillBar fillBar;

    /// <summary>The panel's progress bar (its first filled image); the task completes when it is full.</summary>
    protected TaskFillBar fillbar => fillBar ??= new TaskFillBar(
        GetComponentsInChildren<Image>(true).FirstOrDefault(image => image.type == Image.Type.Filled),
        () => CompleteAndClose());

    /// <summary>The item may (or may not) be dragged by the panel.</summary>
    protected void SetDraggableItem(DraggableItem item, bool draggable)
    {
        if (item == null) return;
        item.isDraggable = draggable;
        if (!draggable && item.isDragging) item.StopDragging(false);
    }

    /// <summary>
    /// The frame's drag of the item: the pointer pressed on it picks it up, held it follows the
    /// pointer (tilted to its side), and let go it goes back to its start.
    /// </summary>
    protected void HandleDrag(ref DraggableItem item)
    {
        if (item == null || !item.isDraggable) return;

        RectTransform rect = item.item != null ? item.item : item.RectTransform;
        if (rect == null) return;

        GamepadCursor cursor = GamepadCursor.Instance;
        bool onGamepad = cursor != null && cursor.isOnGamepad;
        Vector2 pointer = onGamepad ? cursor.CursorPosition : (Vector2)Input.mousePosition;
        bool pressed = onGamepad ? cursor.IsPinching : Input.GetMouseButton(0);

        if (!item.isDragging)
        {
            if (pressed && RectTransformUtility.RectangleContainsScreenPoint(rect, pointer, null))
                item.DragItem(pointer);
            return;
        }

        if (pressed)
        {
            rect.position = new Vector3(pointer.x, pointer.y, rect.position.z);
            rect.localRotation = Quaternion.Euler(0f, 0f, item.isAntiClockwise ? HELD_TILT : -HELD_TILT);
            return;
        }

        item.StopDragging(false);
        rect.localPosition = item.startLocal;
        rect.localRotation = Quaternion.identity;
    }

    public partial class DraggableItem
    {
        /// <summary>Where the item rests (its local position), and goes back to when let go.</summary>
        public Vector3 startLocal;

        /// <summary>Whether the item tilts anti-clockwise while held (clockwise otherwise).</summary>
        public bool isAntiClockwise;

        /// <summary>Whether the panel lets the item be dragged.</summary>
        public bool isDraggable = true;
    }
}

/// <summary>
/// A task panel's progress bar: a filled image that fills towards an amount; when it reaches full
/// the task completes.
/// </summary>
public class TaskFillBar
{
    private const float FILL_SPEED = 2f;

    private readonly Image image;
    private readonly Action onFull;

    public TaskFillBar(Image image, Action onFull)
    {
        this.image = image;
        this.onFull = onFull;
    }

    /// <summary>How full the bar is, 0 to 1.</summary>
    public float Amount => image != null ? image.fillAmount : 0f;

    /// <summary>Fills the bar to the amount (0 to 1) over time; reaching full completes the task.</summary>
    public IEnumerator CustomFillAmount(float amount)
    {
        amount = Mathf.Clamp01(amount);
        if (image != null)
        {
            while (!Mathf.Approximately(image.fillAmount, amount))
            {
                image.fillAmount = Mathf.MoveTowards(image.fillAmount, amount, FILL_SPEED * Time.deltaTime);
                yield return null;
            }
        }

        if (amount >= 1f) onFull?.Invoke();
    }
}
