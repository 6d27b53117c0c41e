using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button the gamepad navigation moves to; onNavInteracted is raised when the gamepad presses it.
/// </summary>
public class GamepadNavButton : Selectable, ISubmitHandler
{
    public UnityEvent onNavInteracted = new UnityEvent();

    public void OnSubmit(BaseEventData eventData) => onNavInteracted.Invoke();
}
