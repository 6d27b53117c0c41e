/// <summary>The player's own options.</summary>
public static class PlayerOptions
{
    /// <summary>The options of the player's character.</summary>
    public class PlayerSettings
    {
        /// <summary>Speed factor of the player's animations and panel games; 1 is normal.</summary>
        public float Speed = 1f;
    }

    public static PlayerSettings Player { get; } = new PlayerSettings();
}
