using UnityEngine;

/// <summary>
/// The on (green) and off (red) colours of toggle-like buttons.
/// </summary>
public static class ColorHelper
{
    public static readonly Color greenColor = Color.green;
    public static readonly Color redColor = Color.red;
}
