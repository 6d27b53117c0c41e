using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets an object be held with the pointer: held is set while it is pressed.
/// </summary>
public class DragHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool held;

    public void OnPointerDown(PointerEventData eventData) => held = true;

    public void OnPointerUp(PointerEventData eventData) => held = false;
}
