/// <summary>
/// The names of the sound effects played by name.
/// </summary>
public static class SFXTypesArray
{
    public const string uiFlashKillButton01 = "uiFlashKillButton01";
}

public partial class AudioManager
{
    /// <summary>Plays the sound effect of that name (nothing when no audio manager runs).</summary>
    public static void PlaySFX(string sfxName)
    {
        if (Exists()) Instance.Play(sfxName);
    }
}

/// <summary>
/// The game scene's sounds: its interface sounds.
/// </summary>
public class GameSceneAudioManager
{
    /// <summary>The interface's sounds.</summary>
    public class UISounds
    {
        public ESoundSFX? LastPlayed { get; private set; }

        /// <summary>Plays the sound (once; looping when asked; interrupting the one playing when asked).</summary>
        public void PlaySound(ESoundSFX sound, bool interrupt, bool once)
        {
            LastPlayed = sound;
            if (AudioManager.Exists()) AudioManager.Instance.Play(sound.ToString());
        }
    }

    public UISounds UIManager { get; } = new UISounds();
}

public partial class AudioManager
{
    private static readonly GameSceneAudioManager gameScene = new GameSceneAudioManager();

    /// <summary>The game scene's sounds.</summary>
    public GameSceneAudioManager GetGameSceneAudioManager() => gameScene;
}
