/// <summary>The sabotage configurations tasks are assigned with, and the shortest sabotage timer.</summary>
public static class ManualSabotageManager
{
    /// <summary>No sabotage configuration.</summary>
    public const int NONE = 0;

    /// <summary>The configuration in which bots are assigned sabotages as tasks.</summary>
    public const int SABOTAGE_ASSIGNMENT = 1;

    /// <summary>The shortest sabotage cooldown, in seconds, for which sabotage tasks can be picked.</summary>
    public const float MIN_TIMER = 10f;
}
