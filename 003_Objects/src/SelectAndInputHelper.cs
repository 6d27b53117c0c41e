using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Tells listeners when its selectable is selected and when the selection leaves it (gamepad or keyboard navigation).
/// </summary>
public class SelectAndInputHelper : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public UnityEvent<BaseEventData> OnSelected = new UnityEvent<BaseEventData>();
    public UnityEvent<BaseEventData> OnSelectExit = new UnityEvent<BaseEventData>();

    public void OnSelect(BaseEventData eventData)
    {
        if (enabled)
            OnSelected.Invoke(eventData);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (enabled)
            OnSelectExit.Invoke(eventData);
    }
}
