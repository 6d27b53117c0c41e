using System;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The player's PlayFab account: signing in (with this device's id), whether it is signed in and
/// known, its account and currencies, and its privacy answer.
/// </summary>
public class PlayFabManager : Singleton<PlayFabManager>
{
    /// <summary>The session token of the signed-in player; null while nobody is.</summary>
    public static string PlayFabToken;

    /// <summary>Whether the player's id is known to PlayFab (it signed in before).</summary>
    public bool PlayerIDExists;

    public bool PrivacyAccepted { get; private set; }

    public bool IsUserLoggedIn() => PlayFabClientAPI.IsClientLoggedIn();

    /// <summary>Signs the device's account in (making it when new), then runs registered.</summary>
    public void TryRegisterUser(Action registered)
    {
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true },
            result =>
            {
                PlayerIDExists = !result.NewlyCreated;
                registered?.Invoke();
            },
            error => Debug.LogWarning($"[PlayFab] {error.ErrorMessage}"));
    }

    public void OnUserLogin() => PlayFabToken = PlayFabClientAPI.LoggedInPlayFabId;

    public void OnUserLogout()
    {
        PlayFabToken = null;
        PlayFabClientAPI.ForgetAllCredentials();
    }

    public Task<PlayFabResult<PlayerAccountInfo>> GetUserAccountInfoAsync() => Task.FromResult(IsUserLoggedIn()
        ? new PlayFabResult<PlayerAccountInfo> { Data = PlayerData.Instance.AccountInfo ?? new PlayerAccountInfo { User = { Name = PlayerSettings.GetSavedPlayerName() } } }
        : new PlayFabResult<PlayerAccountInfo> { IsError = true, Message = "Nobody is signed in to PlayFab." });

    public Task<PlayFabResult<PlayerCurrencyData>> GetCurrencyBalances() => Task.FromResult(IsUserLoggedIn()
        ? new PlayFabResult<PlayerCurrencyData> { Data = PlayerData.Instance.CurrencyData }
        : new PlayFabResult<PlayerCurrencyData> { IsError = true, Message = "Nobody is signed in to PlayFab." });

    public void WritePrivacyData(bool accepted) => PrivacyAccepted = accepted;
}
