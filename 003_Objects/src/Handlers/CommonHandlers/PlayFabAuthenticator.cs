using PlayFab;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The player's PlayFab sign-in: their ids, the platform they sign in on and the Firebase
    /// hosts of each backend.
    /// </summary>
    public class PlayFabAuthenticator : MonoBehaviour
    {
        public enum Platform
        {
            Steam,
            Oculus,
            ViveCosmos,
            Quest,
            PlayStation
        }

        private static PlayFabAuthenticator cached;

        public static PlayFabAuthenticator instance =>
            cached != null ? cached : cached = FindObjectOfType<PlayFabAuthenticator>() ?? new GameObject(nameof(PlayFabAuthenticator)).AddComponent<PlayFabAuthenticator>();

        public Platform platform = Platform.Steam;

        public bool enableAccountFunctionality;

        public string stagingFirebaseBucketHostname;
        public string stagingFirebaseDatabaseUrl = "http://localhost/staging";
        public string productionFirebaseBucketHostname;
        public string productionFirebaseDatabaseUrl = "http://localhost/production";

        /// <summary>The friend id the player shares: their account's id, by which friends know them (empty when signed out).</summary>
        public string friendId => VerificationHandler.I.userId ?? "";

        /// <summary>The signed-in PlayFab id (empty when nobody is signed in).</summary>
        public string GetPlayFabPlayerId() => PlayFabClientAPI.LoggedInPlayFabId ?? "";

        public string GetStatefulFriendId() => friendId;

        /// <summary>The friend id with all but its last four characters hidden.</summary>
        public string GetMaskedFriendId() =>
            friendId.Length <= 4 ? friendId : new string('*', friendId.Length - 4) + friendId.Substring(friendId.Length - 4);
    }

    /// <summary>
    /// The game's launch: the id range new users are made in for the platform played on.
    /// </summary>
    public static class LaunchManager
    {
        public static long NewUserIdBase { get; private set; }

        public static PlayFabAuthenticator.Platform LaunchPlatform { get; private set; }

        /// <summary>Sets the id range for new users, and the platform.</summary>
        public static void LittleSneakyBanana(long newUserIdBase, PlayFabAuthenticator.Platform platform)
        {
            NewUserIdBase = newUserIdBase;
            LaunchPlatform = platform;
        }
    }
}
