/// <summary>
/// Menu layout switches: the main button last updated and whether sub-organiser mode is off.
/// </summary>
public static class TweaksMainWeek4
{
    public static MainUIButtonHandler currentMainButton;
    public static bool disableSubOrganizerMode;
}
