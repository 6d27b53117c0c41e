using UnityEngine;

public partial class AudioManager
{
    /// <summary>Plays the bank's sound of the id on the source, as the source's clip (so the source's loop, volume and pan hold).</summary>
    public void PlaySoundOnAudioSource(MapSoundBank bank, ESoundSFX sound, AudioSource source)
    {
        if (bank != null && bank.Find(sound, out var entry))
            PlayFromBank(entry, source, source.loop);
    }

    /// <summary>Plays the bank's sound of the id once.</summary>
    public void PlaySoundFXClipOneShot(MapSoundBank bank, ESoundSFX sound)
    {
        if (bank != null && bank.Find(sound, out var entry))
            PlayFromBank(entry);
    }
}
