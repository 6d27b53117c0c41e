using UnityEngine;

/// <summary>
/// The match's ambient sound effects that scene objects trigger by name (the monster's roar and heat
/// ray), played on one ambient source through the SoundManager.
/// </summary>
public class GameAudioManager : Singleton<GameAudioManager>
{
    [SerializeField] private AudioSource ambientSource;
    [SerializeField] private AudioClip plasmaBlastRoarClip;
    [SerializeField] private AudioClip heatRayClip;

    public void PlayPlasmaBlastRoarAmbientSFX() => PlayAmbient(plasmaBlastRoarClip);

    public void PlayHeatRayAmbientSFX() => PlayAmbient(heatRayClip);

    private void PlayAmbient(AudioClip clip)
    {
        if (ambientSource == null)
            ambientSource = gameObject.AddComponent<AudioSource>();

        SoundManager.Instance.PlaySFXOnAudioSource(ambientSource, clip);
    }
}
