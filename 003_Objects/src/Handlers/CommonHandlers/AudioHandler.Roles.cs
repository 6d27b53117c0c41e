using UnityEngine;

namespace Handlers.CommonHandlers
{
    public partial class AudioHandler
    {
        /// <summary>
        /// Plays the sound of that name at the volume and pitch; the tag names the sound for the
        /// caller (a loop it knows by that name).
        /// </summary>
        public static void PlaySfx(string sfxName, float volume = 1f, float pitch = 1f, string _tag = null)
        {
            var clip = AudioManager.Instance.GetSfx(sfxName);
            if (clip != null) AudioManager.PlaySFX(clip, volume, pitch);
        }

        /// <summary>One of the sounds, at random.</summary>
        public static string RandomlyPickSfx(params string[] sfxNames) =>
            sfxNames.Length == 0 ? null : sfxNames[Random.Range(0, sfxNames.Length)];
    }
}
