/// <summary>Taking the element's highlight off.</summary>
public partial class GamepadNavigationGridElement
{
    /// <summary>
    /// Sets whichever highlight graphics exist back to unhighlightedColor.
    /// </summary>
    public void DeselectButton()
    {
        if (highlight != null)
            highlight.color = unhighlightedColor;
        if (textHighlight != null)
            textHighlight.color = unhighlightedColor;
    }
}
