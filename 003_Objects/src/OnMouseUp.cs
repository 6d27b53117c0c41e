using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
 
public partial class OnMouseUp : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
{
    //The events to execute when the pointer is released or the item is clicked.
    public UnityEvent OnPointerUpAction, OnPointerClickAction;
 
    public void OnPointerUp(PointerEventData eventData)
    {
        //Just execute the event set in the unity editor when the pointer is released.
        OnPointerUpAction.Invoke();
    }
    /// <summary>
    /// Unity's event system only sends OnPointerUp to objects that also handle pointer down, so
    /// this must stay even though it is empty.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        //Dummy function required to be present for OnPointerUp to be called
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        //Just execute the event set in the unity editor when the item is clicked.
        OnPointerClickAction.Invoke();
    }
}
