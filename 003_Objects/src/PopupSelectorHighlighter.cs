using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An item of a selector popup: while the popup assigns a value (assignment mode), submitting the
/// item confirms the assignment.
/// </summary>
public class PopupSelectorHighlighter : MonoBehaviour
{
    /// <summary>Set while the popup waits for an item to assign.</summary>
    public bool assignmentMode;

    /// <summary>Raised when the item's assignment is confirmed.</summary>
    public UnityEvent onConfirm = new UnityEvent();

    /// <summary>The item is confirmed: the assignment ends and the listeners are told.</summary>
    public void CallConfirm()
    {
        assignmentMode = false;
        onConfirm.Invoke();
    }
}
