/// <summary>The panel timer's result shown: running, or ended winning or losing.</summary>
public static class TimerProgress_IO
{
    public enum ETimerProgressState
    {
        Running,
        Winning,
        Losing
    }

    /// <summary>The timer's state.</summary>
    public static ETimerProgressState State = ETimerProgressState.Running;
}
