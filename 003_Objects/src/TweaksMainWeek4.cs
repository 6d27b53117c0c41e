using UnityEngine;

/// <summary>
/// Menu layout switches: the main button last updated, whether sub-organiser mode is off, and the CCO
/// palette that replaces the normal buttons' fill while isCCO is on.
/// </summary>
public static class TweaksMainWeek4
{
    public static bool isCCO;
    public static Color[] ColorPalette = new Color[0];
    public static MainUIButtonHandler currentMainButton;
    public static bool disableSubOrganizerMode;
}
