/// <summary>How the tasks' panels are driven: by the game on its own, or by the player's own input (manual control).</summary>
public enum TaskHandlingMode
{
    Automatic,
    ManualControl
}
