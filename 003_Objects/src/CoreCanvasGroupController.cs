using UnityEngine;

/// <summary>The UI's core controller: it plays the UI's sound effects.</summary>
public class CoreCanvasGroupController : Singleton<CoreCanvasGroupController>
{
    /// <summary>Plays the sound effect of the type (the clip Resources/SE/type; none when there is no such clip).</summary>
    public void PlaySE(DataSaveSystem.SEType type)
    {
        AudioClip clip = Resources.Load<AudioClip>("SE/" + type);
        if (clip != null)
            AudioManager.PlaySFX(clip, 1f, 1f);
    }
}

/// <summary>The save system's kinds: the UI's sound effects.</summary>
public static class DataSaveSystem
{
    /// <summary>The UI's sound effects.</summary>
    public enum SEType
    {
        OK_1
    }
}
