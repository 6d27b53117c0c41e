using UnityEngine;

/// <summary>Hands out the audio object the one-off sounds are played on.</summary>
public class AudioObjectPooler : Singleton<AudioObjectPooler>
{
    [SerializeField] private AudioSource audioPrefab;

    /// <summary>The source one-off sounds are copied from (one made on this object when none is set).</summary>
    public AudioSource AudioPrefab => audioPrefab != null ? audioPrefab : audioPrefab = gameObject.AddComponent<AudioSource>();
}
