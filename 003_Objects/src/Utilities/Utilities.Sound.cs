using UnityEngine;

namespace Utilities
{
    public static partial class Utilities
    {
        /// <summary>Plays the clip for the local player only (where the main camera is).</summary>
        public static void PlayLocalSound(AudioClip clip)
        {
            if (clip == null)
                return;
            Camera cam = Camera.main;
            AudioSource.PlayClipAtPoint(clip, cam != null ? cam.transform.position : Vector3.zero);
        }
    }
}
