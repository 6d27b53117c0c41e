using UnityEngine;

public partial class SoundManager
{
    /// <summary>The clip of that name; null when the sound bank has none.</summary>
    public AudioClip GetSound(string clipName) => clips.Find(c => c != null && c.name == clipName);
}

/// <summary>
/// The engine's null test (a destroyed object reads as null) as a call.
/// </summary>
public static class ObjectNullExtensions
{
    public static bool IsM_Null(this Object obj) => obj == null;
}
