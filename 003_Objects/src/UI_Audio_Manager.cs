/*
 * Plays the carnival panels' sounds: each sound method passes a fixed clip name to Play, which
 * looks the clip up in SoundManager and plays it once.
 */
using UnityEngine;

/// <summary>
/// The carnival panels' interface sounds: each plays the sound bank's clip of its name.
/// </summary>
public class UI_Audio_Manager : Singleton<UI_Audio_Manager>
{
    [SerializeField] private AudioSource source;

    public new static UI_Audio_Manager instance => Instance;

    public void PlayRingTossStart() => Play("RingTossStart");

    public void PlayRingTossThrowSomething() => Play("RingTossThrowSomething");

    public void Client_OnPickedMetal() => Play("PickedMetal");

    public void PlayWrong() => Play("Wrong");

    public void PlayGunshot() => Play("Gunshot");

    private void Play(string clipName)
    {
        AudioClip clip = SoundManager.Instance.GetSound(clipName);
        // A null clip plays nothing.
        if (clip == null) return;
        // When no source is set in the inspector, one is added on first play and kept for later
        // calls.
        AudioSource player = source != null ? source : source = gameObject.AddComponent<AudioSource>();
        player.PlayOneShot(clip);
    }
}
