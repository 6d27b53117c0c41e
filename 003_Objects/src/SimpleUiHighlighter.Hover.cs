using UnityEngine.EventSystems;

/// <summary>Whether the highlighter's item was reached by the mouse, and whether it is highlighted.</summary>
public partial class SimpleUiHighlighter
{
    /// <summary>Set when the mouse (not the gamepad) reached the item.</summary>
    public bool MouseHovering { get; set; }

    /// <summary>Whether the item is highlighted: it is the selected object.</summary>
    public bool IsHighlighted => EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
}
