using UnityEngine;

/// <summary>
/// The player's account records: its wins and losses (the last game's result is counted once the
/// menu is back), and the version of the account data loaded.
/// </summary>
public partial class AccountManager : Singleton<AccountManager>
{
    /// <summary>Counted up each time the account's settings are loaded again.</summary>
    public static int loadingVersion;

    /// <summary>The last game's result, set by the match: true won, false lost, null counted already.</summary>
    public bool? lastGameWon;

    public int Wins => PlayerPrefs.GetInt("Wins", 0);
    public int Losses => PlayerPrefs.GetInt("Losses", 0);

    public void CheckWinLoss()
    {
        if (lastGameWon == null) return;
        string key = lastGameWon.Value ? "Wins" : "Losses";
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        lastGameWon = null;
    }
}
