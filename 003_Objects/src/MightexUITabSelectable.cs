using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A page's tab: its fill and stroke images take the page's sprites; selected, the fill shows.
/// </summary>
public class MightexUITabSelectable : MonoBehaviour
{
    [SerializeField] private Image fill;
    [SerializeField] private Image stroke;

    public bool IsSelected { get; private set; }

    /// <summary>Gives the tab the page's fill and stroke sprites.</summary>
    public void Initialize(Sprite fillSprite, Sprite strokeSprite)
    {
        if (fill != null)
            fill.sprite = fillSprite;
        if (stroke != null)
            stroke.sprite = strokeSprite;
        SetSelected(IsSelected);
    }

    public void SetSelected(bool selected)
    {
        IsSelected = selected;
        if (fill != null)
            fill.enabled = selected;
    }
}
