using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An area of a task panel items are dropped on: it detects an item that comes into it, and
/// knows while the pointer hovers over it.
/// </summary>
public class DropArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>An item came into the area (the panel clears it once it took the item).</summary>
    public bool isDetected;

    /// <summary>The pointer is over the area.</summary>
    public bool isHoveringOver;

    private void OnTriggerEnter2D(Collider2D collision) => isDetected = true;

    private void OnTriggerExit2D(Collider2D collision) => isDetected = false;

    public void OnPointerEnter(PointerEventData eventData) => isHoveringOver = true;

    public void OnPointerExit(PointerEventData eventData) => isHoveringOver = false;

    /// <summary>Whether the world point lies within the area's rect (an item dropped there is on the area).</summary>
    public bool IsPointInDraggableItem(Vector2 point)
    {
        RectTransform rect = transform as RectTransform;
        return rect != null && rect.rect.Contains(rect.InverseTransformPoint(point));
    }
}
