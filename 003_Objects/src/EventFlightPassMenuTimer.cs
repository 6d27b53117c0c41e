/// <summary>
/// Stripped down version of the FlightPassMenuTimer for event flight passes
/// </summary>
public class EventFlightPassMenuTimer : MainMenuTimer
{
    /// <summary>
    /// When the user clicks on the flight pass callback
    /// </summary>
    public void ShowFlightPass()
    {
        // The pending callback is dropped on click even when the popup or the first-time flow
        // blocks the screen from opening.
        ClearTimerFinishedCallback();

        if (PopupCanvas.Instance.IsOpen || FTUE.IsInFTUE())
            return;

        if (this.IsOpenBlocker())
            return;
        
        this.OpenFlightPassScreen();
    }

    /// <summary>
    /// Returns it cannot show based on the flight pass
    /// </summary>
    /// <returns>False</returns>
    public override bool CanShow() => false;
}
