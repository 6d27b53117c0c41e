using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The element as a grid moves over it: what it selects, its slot's scaler, its highlight, and moves from it.</summary>
public partial class GamepadNavigationGridElement
{
    public Selectable UISelectable => GetComponent<Selectable>();

    public GridUIScaler UIScaler => GetComponent<GridUIScaler>();

    /// <summary>The element is highlighted.</summary>
    public void On()
    {
        if (highlight != null) highlight.enabled = true;
        if (textHighlight != null) textHighlight.color = highlightedColor;
    }

    /// <summary>The element's selectable becomes the selected object.</summary>
    public void Select()
    {
        if (UISelectable != null && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(UISelectable.gameObject);
    }

    /// <summary>The selection moves from the element, the steps given, in the direction (a MoveDirection: 0 left, 1 up, 2 right, 3 down).</summary>
    public void Move(int steps, int direction)
    {
        Selectable current = UISelectable;
        for (int i = 0; i <= steps && current != null; i++)
        {
            Selectable next = (MoveDirection)direction switch
            {
                MoveDirection.Left => current.FindSelectableOnLeft(),
                MoveDirection.Up => current.FindSelectableOnUp(),
                MoveDirection.Right => current.FindSelectableOnRight(),
                _ => current.FindSelectableOnDown()
            };
            if (next == null)
                break;
            current = next;
        }
        if (current != null && current != UISelectable && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(current.gameObject);
    }
}
