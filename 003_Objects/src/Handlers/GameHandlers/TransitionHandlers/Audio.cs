using Handlers.CommonHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>The kinds of sound whose volumes the player sets.</summary>
    public enum SoundCategory
    {
        Master,
        SFX,
        Music,
        UI,
        Voice
    }

    /// <summary>
    /// The player's sound volumes as the transitions play their sounds with them.
    /// </summary>
    public static class Audio
    {
        /// <summary>Mixes a sound's own volume with the player's volumes.</summary>
        public class Player
        {
            /// <summary>The volume (0 to 1) of the category, from the player's settings (0 to 100).</summary>
            public float GetCategoryVolume(SoundCategory category)
            {
                string key = category switch
                {
                    SoundCategory.SFX => ClientSettings.SFX_VOLUME_KEY,
                    SoundCategory.Music => ClientSettings.MUSIC_VOLUME_KEY,
                    SoundCategory.UI => ClientSettings.UI_VOLUME_KEY,
                    SoundCategory.Voice => ClientSettings.VOICE_VOLUME_KEY,
                    _ => ClientSettings.MASTER_VOLUME_KEY
                };
                return PlayerPrefs.GetInt(key, 100) / 100f;
            }

            /// <summary>The volume to play a sound of the category at: its own volume times the category's and the master's.</summary>
            public float GetMixedVolume(SoundCategory category, float volume)
            {
                float mixed = volume * GetCategoryVolume(category);
                return category == SoundCategory.Master ? mixed : mixed * GetCategoryVolume(SoundCategory.Master);
            }
        }

        private static readonly Player player = new Player();

        public static Player GetPlayer() => player;
    }
}
