using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Signs the social account in to PlayFab under its id, and holds the sign-in settings that the
/// login scene reads.
/// </summary>
public partial class PlayFabHandler : Singleton<PlayFabHandler>
{
    [Serializable]
    public class AppleSignInData
    {
        /// <summary>Whether signing in with Apple is offered.</summary>
        public bool connectionEnabled;
    }

    public AppleSignInData logAppleSignInData = new AppleSignInData();

    /// <summary>The scheduled-job result the loading scene sets before signing in.</summary>
    public int cronResult;

    public string playFabId;

    public void PlayFabLogin()
    {
        PlayFabClientAPI.LoginWithCustomID(
            new LoginWithCustomIDRequest { CustomId = SocialWrapper.Account_.UserId.Value, CreateAccount = true },
            result =>
            {
                playFabId = result.PlayFabId;
                Debug.Log($"[PlayFab] signed in as {result.PlayFabId}");
            },
            error => Debug.LogWarning($"[PlayFab] sign-in failed: {error.ErrorMessage}"));
    }
}
