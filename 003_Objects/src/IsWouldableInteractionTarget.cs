using Core.API;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A target that can be pressed (a paddle's grip, a button of a machine): a press down raises
/// onPressed, the press let go raises onReleased.
/// </summary>
public class IsWouldableInteractionTarget : MonoBehaviour
{
    /// <summary>Whether the target takes presses.</summary>
    public bool interactable = true;

    public UnityEvent onPressed = new UnityEvent();

    public UnityEvent onReleased = new UnityEvent();

    /// <summary>Whether the target is pressed down now.</summary>
    public bool IsPressed { get; private set; }

    /// <summary>The target is pressed down or let go; a let-go without a press before is ignored.</summary>
    public void HandleWoulding(WouldingType type)
    {
        if (type == WouldingType.Pressed)
        {
            IsPressed = true;
            onPressed.Invoke();
        }
        else if (IsPressed)
        {
            IsPressed = false;
            onReleased.Invoke();
        }
    }
}
