using UnityEngine;

/// <summary>
/// A UI element of a gamepad grid and where the d-pad goes from it (up/down/left/right), where the back
/// button returns to, and whether it is skipped.
/// </summary>
public class GamepadNavigationGridLink
{
    public RectTransform element;
    public RectTransform up;
    public RectTransform down;
    public RectTransform left;
    public RectTransform right;
    public RectTransform backTo;
    public bool disabled;
}
