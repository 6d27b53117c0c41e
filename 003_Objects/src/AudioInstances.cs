using UnityEngine;

/// <summary>The game's lasting sounds, each on a source of its own that stays across scenes.</summary>
public static class AudioInstances
{
    private static AudioInstance backgroundSfx;

    /// <summary>The background sounds (looping), at the main sound controller's background volume.</summary>
    public static AudioInstance BACKGROUNDSFX_INSTANCE
    {
        get
        {
            if (backgroundSfx == null || backgroundSfx.Source == null)
            {
                var holder = new GameObject("Background SFX");
                Object.DontDestroyOnLoad(holder);
                AudioSource source = holder.AddComponent<AudioSource>();
                source.loop = true;
                source.volume = MainSoundController.PREVIOUS_BACKGROUND_VOLUME;
                backgroundSfx = new AudioInstance(source);
            }
            return backgroundSfx;
        }
    }
}
