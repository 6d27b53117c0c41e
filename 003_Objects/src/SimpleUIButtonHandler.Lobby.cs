/*
 * Adds a label accessor and a disable switch to the button handler.
 */
using TMPro;

public partial class SimpleUIButtonHandler
{
    /// <summary>The button's (first) label.</summary>
    public TextMeshProUGUI buttonText => txt.Length > 0 ? txt[0] : textObj;

    public void SetDisabled(bool disabled)
    {
        // Sets both flags to the same value.
        isNotActive = isInactive = disabled;
    }
}
