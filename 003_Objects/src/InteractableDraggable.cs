using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A UI element the pointer drags around, while dragging is allowed.</summary>
public class InteractableDraggable : MonoBehaviour, IDragHandler
{
    /// <summary>Whether the element may be dragged now.</summary>
    public bool allowDrag = true;

    public void OnDrag(PointerEventData eventData)
    {
        if (allowDrag)
            transform.position += (Vector3)eventData.delta;
    }
}
