using UnityEngine;

public partial class PopupGlyphHandler
{
    /// <summary>Shows the glyph popup at the position.</summary>
    public void ShowGlyph(Vector3 position)
    {
        SetPopupLocation(position);
        CreatePopup();
    }
}
