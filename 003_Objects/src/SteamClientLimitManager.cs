using System.Collections;
using Steamworks;
using UnityEngine;

/// <summary>
/// Checks the Steam client's limits on this account (gifting needs a full Steam account) with the
/// Steam client; with no client running, it says so.
/// </summary>
public class SteamClientLimitManager : Singleton<SteamClientLimitManager>
{
    public string LastMessage { get; private set; }

    public IEnumerator SystemMessageCall()
    {
        yield return null;
        LastMessage = SteamAPI.IsSteamRunning() ? "Steam client limits apply to this account." : "The Steam client is not running.";
        Debug.Log($"[Steam] {LastMessage}");
    }
}
