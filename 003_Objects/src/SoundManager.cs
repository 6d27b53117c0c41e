using UnityEngine;

/// <summary>
/// The game's sound player: plays the sounds of the UI sound bank on its audio source.
/// </summary>
public partial class SoundManager : MonoBehaviour
{
    public static SoundManager Ins { get; private set; }

    [SerializeField] private UISoundBank uiSounds;
    [SerializeField] private AudioSource uiSource;

    private void Awake() => Ins = this;

    /// <summary>
    /// Plays one of the sound's clips at its volume; with randomPitch the pitch is drawn from the sound's range.
    /// </summary>
    public void PlayOneShot(ESoundUI sound, bool randomPitch)
    {
        if (!uiSounds.sfxBank.TryGetValue(sound, out var entry) || entry.isNone || entry.clips.Length == 0) return;
        uiSource.pitch = randomPitch ? entry.pitch.Value : 1f;
        uiSource.PlayOneShot(entry.clips[Random.Range(0, entry.clips.Length)], entry.volume);
    }
}
