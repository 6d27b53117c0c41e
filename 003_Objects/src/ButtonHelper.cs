using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Presses the help's buttons as the player would.</summary>
public static class ButtonHelper
{
    /// <summary>A click on the button's handle (with the pointer's press and release, unless onlyClick).</summary>
    public static void SimulateOnPointerClick(ButtonHelp_IO.HelpButton button, bool onlyClick)
    {
        if (button == null || button.Handle == null)
            return;
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        if (!onlyClick)
            ExecuteEvents.Execute(button.Handle, pointer, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(button.Handle, pointer, ExecuteEvents.pointerClickHandler);
        if (!onlyClick)
            ExecuteEvents.Execute(button.Handle, pointer, ExecuteEvents.pointerUpHandler);
    }
}
