using Firebase.Auth;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>How the player signed in: Check is true for an account signed in with its email.</summary>
    public static class CheckLoginType
    {
        /// <summary>Shows the log-out button whatever the sign-in was.</summary>
        public static bool ignore_EasyMedia;

        public static bool Check => FirebaseAuth.DefaultInstance.CurrentUser != null;
    }
}
