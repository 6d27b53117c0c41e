/// <summary>The game's time settings: how fast the task timers run.</summary>
public static class TimeManager
{
    /// <summary>The factor the task timers run at (1 is normal speed).</summary>
    public static float TaskTimeModifier { get; private set; } = 1f;

    public static void SetTaskTimeModifier(float modifier) => TaskTimeModifier = modifier;
}
