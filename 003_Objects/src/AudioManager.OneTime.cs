/// <summary>The sound effects played once by name.</summary>
public enum SoundName
{
    CollideChop
}

public partial class AudioManager
{
    /// <summary>Plays the named sound effect once.</summary>
    public void PlaySFXOneTime(SoundName sound) => Play(sound.ToString());
}
