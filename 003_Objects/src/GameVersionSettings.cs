using UnityEngine;

/// <summary>
/// The version that the game's Photon clients present, so that players of different builds are kept apart.
/// </summary>
public static class GameVersionSettings
{
    public static string Version => Application.version;
}
