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
