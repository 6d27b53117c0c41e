using System.Collections.Generic;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The audio sources that role and map effects play on: the local player's and the global ones.
    /// </summary>
    public class GlobalRoleAudioSourcesHandler : Singleton<GlobalRoleAudioSourcesHandler>
    {
        /// <summary>An audio source, and whether it sits in a duck zone (where effects are muffled).</summary>
        [System.Serializable]
        public class RoleAudioSource
        {
            public AudioSource source;
            public bool isInDuckZone;

            public float spatialBlend => source != null ? source.spatialBlend : 0f;

            public void PlayOneShot(AudioClip clip)
            {
                if (source != null && clip != null)
                    source.PlayOneShot(clip);
            }
        }

        public List<RoleAudioSource> localPlayerAudioSources = new List<RoleAudioSource>();
        public List<RoleAudioSource> globalPlayerAudioSources = new List<RoleAudioSource>();
    }
}
