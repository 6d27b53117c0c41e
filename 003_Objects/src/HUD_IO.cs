/// <summary>The match's HUD as the panels use it: its timers can be held.</summary>
public class HUD_IO : Singleton<HUD_IO>
{
    /// <summary>Whether the HUD's timers are held (they don't count down).</summary>
    public bool TimersPrevented { get; private set; }

    /// <summary>Holds the HUD's timers (true) or lets them run again.</summary>
    public void PreventTimers(bool prevent) => TimersPrevented = prevent;
}
