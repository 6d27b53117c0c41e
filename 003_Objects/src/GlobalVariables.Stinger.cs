using UnityEngine.Audio;

public static partial class GlobalVariables
{
    /// <summary>The local player's hover description popup, set when it wakes.</summary>
    public static HoverDescriptionsHandler localHoverDescriptionsHandler;

    /// <summary>The game's audio mixer, whose exposed "MusicVolume" is the music level.</summary>
    public static AudioMixer audioMixer;

    /// <summary>The name a team is shown under.</summary>
    public static string GetCorrectedTeamName(TeamColor team) => team + " Team";

    /// <summary>Sets the music level, in decibels.</summary>
    public static void ChangeMusicVolumeInDB(float db)
    {
        if (audioMixer != null)
            audioMixer.SetFloat("MusicVolume", db);
    }
}
