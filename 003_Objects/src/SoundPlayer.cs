using UnityEngine;

/// <summary>The task panels' sound player: one source for their effects and the grab sound.</summary>
public class SoundPlayer : Singleton<SoundPlayer>
{
    [SerializeField] private AudioClip grabSound;
    [SerializeField] private AudioClip coinSound;
    [SerializeField] private AudioSource source;

    private AudioSource Source => source != null ? source : source = gameObject.AddComponent<AudioSource>();

    public void PlaySFX(AudioClip clip)
    {
        if (clip != null) Source.PlayOneShot(clip);
    }

    public void PlayGrabSound() => PlaySFX(grabSound);

    /// <summary>The coin sound every reward of coins, votes or tickets shares.</summary>
    public void PlayUniversalCoinSound() => PlaySFX(coinSound);

    public void StopSFX() => Source.Stop();

    /// <summary>Plays the clip panned to where it happens on the screen (x in pixels: left edge left, right edge right).</summary>
    public static void PlayAudioClip(AudioClip clip, float screenX)
    {
        if (clip == null) return;
        AudioSource player = Instance.Source;
        player.panStereo = Screen.width > 0 ? Mathf.Clamp(screenX / Screen.width * 2f - 1f, -1f, 1f) : 0f;
        player.PlayOneShot(clip);
    }
}
