using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;

/// <summary>The local player's awards of the match: the stats its role earned in the mode played.</summary>
public static class Awards
{
    /// <summary>The awards (stat names) the local player's role earned in the match.</summary>
    public static string[] GetAwards()
    {
        GameModeManager mode = Object.FindObjectOfType<GameModeManager>();
        return mode == null ? new string[0] : mode.Stats.TrueStats(LocalPlayer.Role).Select(stat => stat.ToString()).ToArray();
    }

    /// <summary>Counts each award of the match in the player's saved awards (PlayerPrefs "Award_" + name).</summary>
    public static void SaveAwards()
    {
        foreach (string award in GetAwards())
            PlayerPrefs.SetInt("Award_" + award, PlayerPrefs.GetInt("Award_" + award, 0) + 1);
        PlayerPrefs.Save();
    }
}
