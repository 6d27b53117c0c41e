using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>Shared helpers of the task panels.</summary>
    public static class TaskPanelRepository
    {
        /// <summary>The panels' sound effects.</summary>
        public static class SFX
        {
            /// <summary>Plays the clip once on the source at a slightly varied pitch, so repeats don't sound the same.</summary>
            public static void PlaySoundPitchVaried(AudioSource source, AudioClip clip, float variation = 0.1f)
            {
                source.pitch = 1f + Random.Range(-variation, variation);
                source.PlayOneShot(clip);
            }
        }
    }
}
