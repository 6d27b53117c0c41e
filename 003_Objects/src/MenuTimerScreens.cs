/// <summary>
/// The screens a menu timer opens when the player clicks it.
/// </summary>
public static class MenuTimerScreens
{
    public const string FlightPassScreen = "FlightPassScreen";
    public const string PortalScreen = "PortalScreen";

    /// <summary>True while something in front keeps the timer's screen from opening: a popup or an open screen.</summary>
    public static bool IsOpenBlocker(this MainMenuTimer timer) => PopupManager.Current != null || PopupCanvas.Instance.IsOpen;

    public static bool OpenFlightPassScreen(this MainMenuTimer timer) => PopupCanvas.Instance.Open(FlightPassScreen);

    public static bool OpenPortalScreen(this MainMenuTimer timer) => PopupCanvas.Instance.Open(PortalScreen);
}
