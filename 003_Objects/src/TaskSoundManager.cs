using UnityEngine;

/// <summary>The sounds every task panel shares: a step of a task done right, and one done wrong.</summary>
public class TaskSoundManager : Singleton<TaskSoundManager>
{
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip miniTaskComplete;
    [SerializeField] private AudioClip miniTaskFail;

    private AudioSource Source => source != null ? source : source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();

    public void PlayMiniTaskComplete() => Play(miniTaskComplete);

    public void PlayMiniTaskFail() => Play(miniTaskFail);

    private void Play(AudioClip clip)
    {
        if (clip != null) Source.PlayOneShot(clip);
    }
}
