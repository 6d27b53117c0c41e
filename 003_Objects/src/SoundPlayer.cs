using UnityEngine;

/// <summary>The task panels' sound player: one source for their effects and the grab sound.</summary>
public class SoundPlayer : Singleton<SoundPlayer>
{
    [SerializeField] private AudioClip grabSound;
    [SerializeField] private AudioSource source;

    private AudioSource Source => source != null ? source : source = gameObject.AddComponent<AudioSource>();

    public void PlaySFX(AudioClip clip)
    {
        if (clip != null) Source.PlayOneShot(clip);
    }

    public void PlayGrabSound() => PlaySFX(grabSound);

    public void StopSFX() => Source.Stop();
}
