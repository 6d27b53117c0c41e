/// <summary>
/// Plays the UI sounds (ESoundUI) through the audio manager's UI sound bank.
/// </summary>
public class SoundUI : Singleton<SoundUI>
{
    public void PlaySound(ESoundUI sound) => AudioManager.Instance.PlayUISFX(sound);
}
