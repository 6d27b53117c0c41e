using UnityEngine;
using UnityEngine.InputSystem;

public static partial class GlobalVariables
{
    /// <summary>The UI's sounds (the cards' locked option and close sounds), loaded from the "UISounds" folder by name.</summary>
    public class UISoundsContainer
    {
        public AudioClip card_lockedOption = Resources.Load<AudioClip>("UISounds/card_lockedOption");
        public AudioClip card_close = Resources.Load<AudioClip>("UISounds/card_close");
    }

    private static AudioSource uiAudioSource;

    private static UISoundsContainer uiSounds;

    /// <summary>The source the UI's sounds play on (made the first time it is asked for).</summary>
    public static AudioSource uiAudioPlayer
    {
        get
        {
            if (uiAudioSource == null)
            {
                GameObject holder = new GameObject("UI Audio Player");
                Object.DontDestroyOnLoad(holder);
                uiAudioSource = holder.AddComponent<AudioSource>();
            }
            return uiAudioSource;
        }
    }

    public static UISoundsContainer fmodSettingsContainer => uiSounds ??= new UISoundsContainer();

    /// <summary>Whether the player plays with a gamepad (one is plugged in).</summary>
    public static bool isGamepad => Gamepad.current != null;
}
