using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The map's own sounds (teleporters and the like), played on one audio source.</summary>
    public class MapAudioMapFeature : MapFeature
    {
        [SerializeField] private AudioSource audioSource;

        /// <summary>Plays the clip once on the map's audio source.</summary>
        public void PlayAudioClip(AudioClip clip)
        {
            if (clip != null)
                audioSource.PlayOneShot(clip);
        }
    }
}
