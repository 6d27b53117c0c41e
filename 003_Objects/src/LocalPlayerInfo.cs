/// <summary>The local player's state as the panels check it.</summary>
public class LocalPlayerInfo : Singleton<LocalPlayerInfo>
{
    /// <summary>Whether the player may work on tasks now (cleared while dead or in a meeting).</summary>
    public bool PlayerCanDoTasks { get; set; } = true;
}
