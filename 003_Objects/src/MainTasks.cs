/// <summary>The game's main tasks (achievements); the claw machine's prizes are CLAW_MACHINE_PRIZE and the twelve after it, one a collection.</summary>
public enum MainTasks
{
    CLAW_MACHINE_PRIZE = 100
}
