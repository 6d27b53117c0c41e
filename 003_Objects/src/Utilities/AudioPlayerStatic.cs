using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Plays clips on given sources.
    /// </summary>
    public class AudioPlayerStatic
    {
        public static AudioPlayerStatic Instance { get; } = new AudioPlayerStatic();

        /// <summary>Plays the clip once on the source, now.</summary>
        public void PlayOneShot_Synchronous(AudioSource source, AudioClip clip)
        {
            if (source != null && clip != null)
                source.PlayOneShot(clip);
        }
    }
}
