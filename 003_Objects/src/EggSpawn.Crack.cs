using UnityEngine;

/// <summary>The egg's crack panel data: its first stage's rotations and its crack sounds.</summary>
public partial class EggSpawn
{
    public float FirstStageRotation1;
    public float FirstStageRotation2;

    /// <summary>The pitch the crack sounds play at.</summary>
    public float crackTone = 1f;

    public AudioClip crackEggHappy;
    public AudioClip crackEggHappyCrab32;

    /// <summary>The egg's place on the map.</summary>
    public CuckooEggInfo info;

    [SerializeField] private AudioSource audioObject;

    /// <summary>The clip the egg's own audio source holds.</summary>
    public void SetAudioObject(AudioClip clip)
    {
        if (audioObject != null)
            audioObject.clip = clip;
    }
}
