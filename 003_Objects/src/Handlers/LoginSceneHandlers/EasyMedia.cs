using System;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>The social sign-in's events: raised when a player has signed in.</summary>
    public static class EasyMedia
    {
        public static event Action OnSignInSuccessful;

        public static void SignedIn() => OnSignInSuccessful?.Invoke();
    }
}
