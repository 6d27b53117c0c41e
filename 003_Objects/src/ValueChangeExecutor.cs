using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An item that changes a value when it is submitted (a gamepad submit or a mouse click); a mouse
/// click that the item's button already handles does not change it twice.
/// </summary>
public class ValueChangeExecutor : MonoBehaviour
{
    /// <summary>Set while a mouse submit went through the menu button itself: the next change is skipped.</summary>
    public static bool disableClick;

    /// <summary>Set when the submit came from the mouse.</summary>
    public bool mouseClickExecution;

    /// <summary>The value change.</summary>
    public UnityEvent onValueChange = new UnityEvent();

    /// <summary>Runs the value change (skipped once after a mouse submit the button handled).</summary>
    public void ExecuteValueChange()
    {
        if (disableClick && mouseClickExecution)
        {
            disableClick = false;
            mouseClickExecution = false;
            return;
        }

        mouseClickExecution = false;
        onValueChange.Invoke();
    }
}
