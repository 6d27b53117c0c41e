using UnityEngine;

/// <summary>
/// Values shared by the game's UI.
/// </summary>
public partial class Globals
{
    /// <summary>The hold gauge of a button goes from the first colour to the second as it fills.</summary>
    public static readonly Color ButtonHoldGaugeFillFromColor = Color.white;
    public static readonly Color ButtonHoldGaugeFillToColor = Color.green;
}
