/// <summary>The game's main sound settings that the tasks go back to when they end.</summary>
public static class MainSoundController
{
    /// <summary>The background sounds' volume before a task changed it.</summary>
    public static float PREVIOUS_BACKGROUND_VOLUME = 1f;
}
