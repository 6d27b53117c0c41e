// Stand-in for the PlayFab SDK's client API, as the game's server: a login signs in the local player
// under the custom id the game gives (creating the account when asked), and the answer comes back on
// the callback at once.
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
        private static readonly HashSet<string> accounts = new HashSet<string>();

        /// <summary>The PlayFab id of the player signed in, or null.</summary>
        public static string LoggedInPlayFabId { get; private set; }

        public static bool IsClientLoggedIn() => LoggedInPlayFabId != null;

        public static void ForgetAllCredentials() => LoggedInPlayFabId = null;

        /// <summary>The same custom id always gets the same PlayFab id (FNV-1a of its characters).</summary>
        private static string IdOf(string customId)
        {
            uint hash = 2166136261;
            foreach (char c in customId) hash = (hash ^ c) * 16777619;
            return hash.ToString("X8");
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (string.IsNullOrEmpty(request.CustomId) || (!request.CreateAccount && !accounts.Contains(request.CustomId)))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }
            bool newlyCreated = accounts.Add(request.CustomId);
            LoggedInPlayFabId = IdOf(request.CustomId);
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
