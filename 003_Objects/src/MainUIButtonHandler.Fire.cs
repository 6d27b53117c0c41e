using UnityEngine;

public partial class MainUIButtonHandler
{
    /// <summary>The button's call-to-action flame, shown while it asks to be pressed.</summary>
    public GameObject fireButtonPress;
}
