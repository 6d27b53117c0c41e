using UnityEngine.UI;

public partial class MainUIButtonHandler
{
    /// <summary>What a controller selects instead of this button; null for the button itself.</summary>
    public Selectable ControllerOverrideSelect;
}
