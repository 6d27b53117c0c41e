using UnityEngine;

namespace Core
{
    /// <summary>The game's controller for plain (2D, unpositioned) sounds the panels play.</summary>
    public partial class GameController : Singleton<GameController>
    {
        private AudioSource source;

        /// <summary>Plays the clip once, heard the same everywhere.</summary>
        public void PlaySound2D(AudioClip clip)
        {
            if (clip == null) return;
            if (source == null)
            {
                source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
                source.spatialBlend = 0f;
            }
            source.PlayOneShot(clip);
        }
    }
}
