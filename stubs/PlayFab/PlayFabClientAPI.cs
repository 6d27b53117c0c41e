// Stand-in for the PlayFab SDK's client API, as the game's server: a login signs in the local player
// under the custom id the game gives (creating the account when asked), on the game backend stand-in's
// accounts, and the answer comes back on the callback at once.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        /// <summary>The PlayFab id of the player signed in, or null.</summary>
        public static string LoggedInPlayFabId { get; private set; }

        public static bool IsClientLoggedIn() => LoggedInPlayFabId != null;

        public static void ForgetAllCredentials() => LoggedInPlayFabId = null;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            GameBackend.Account account = GameBackend.SignIn(request.CustomId, request.CreateAccount, out bool newlyCreated);
            if (account == null)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }
            LoggedInPlayFabId = account.Id;
            resultCallback?.Invoke(new LoginResult { PlayFabId = LoggedInPlayFabId, NewlyCreated = newlyCreated });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }
}
