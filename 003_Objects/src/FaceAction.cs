using UnityEngine;

/// <summary>
/// The sounds tied to a face's actions, by the action's letter ('H' the ambient hum of a panel):
/// each is the sound bank's clip named "FaceAction_" and the letter.
/// </summary>
public static class FaceAction
{
    /// <summary>A sound to play: its clip and volume.</summary>
    public readonly struct SoundDescriptor
    {
        public SoundDescriptor(string name, AudioClip clip, float volume)
        {
            Name = name;
            Clip = clip;
            Volume = volume;
        }

        public string Name { get; }
        public AudioClip Clip { get; }
        public float Volume { get; }
    }

    public static SoundDescriptor GetSoundDescriptor(char action)
    {
        string name = "FaceAction_" + action;
        return new SoundDescriptor(name, SoundManager.Instance.GetSound(name), 1f);
    }
}
