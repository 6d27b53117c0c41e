using UnityEngine;

/// <summary>The tasks' voice lines, played by number.</summary>
public class TaskAudioManager : Singleton<TaskAudioManager>
{
    [SerializeField] private AudioClip[] voiceLines = new AudioClip[0];
    [SerializeField] private AudioSource source;

    /// <summary>Plays the voice line of the number (nothing for a number without a line).</summary>
    public void PlayTaskSound_VO(int index)
    {
        if (index < 0 || index >= voiceLines.Length || voiceLines[index] == null)
            return;

        if (source == null)
            source = gameObject.AddComponent<AudioSource>();

        source.PlayOneShot(voiceLines[index]);
    }
}
