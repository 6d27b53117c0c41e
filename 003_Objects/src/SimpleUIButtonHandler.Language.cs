using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button's picture, its expanded look and its click callback.
/// </summary>
public partial class SimpleUIButtonHandler
{
    /// <summary>
    /// Whether the button is shown expanded (selected) or not.
    /// </summary>
    public enum UIOrientationState
    {
        NotExpanded,
        Expanded
    }

    [SerializeField] protected Vector3 expandedScale = new Vector3(1.1f, 1.1f, 1f);

    public UIOrientationState OrientationState { get; private set; }

    /// <summary>Shows the picture on the button (its image).</summary>
    public void SetSprite(Sprite sprite)
    {
        var image = GetComponent<Image>();
        if (image != null)
            image.sprite = sprite;
    }

    /// <summary>Expands the button (selected) or sets it back to its size.</summary>
    public void SetOrientationState(UIOrientationState state)
    {
        OrientationState = state;
        transform.localScale = state == UIOrientationState.Expanded ? expandedScale : Vector3.one;
    }

    /// <summary>Calls back, with the button, when it is clicked.</summary>
    public void SetOnClicked(Action<SimpleUIButtonHandler> clicked)
    {
        var button = GetComponent<Button>();
        if (button != null)
            button.onClick.AddListener(() => clicked(this));
    }
}
