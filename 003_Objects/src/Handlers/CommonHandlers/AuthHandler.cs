namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The signed-in player as the social panels know them: their account on the game's backend
    /// (the one their friends know them by), and whether they play as a guest (not signed in).
    /// </summary>
    public class AuthHandler
    {
        public static AuthHandler instance { get; } = new AuthHandler();

        /// <summary>The signed-in user's id (null for a guest).</summary>
        public string GetUserID() => VerificationHandler.I.isSignedIn ? VerificationHandler.I.userId : null;

        public bool IsGuest() => !VerificationHandler.I.isSignedIn;
    }

    /// <summary>The time as the chat stamps its messages.</summary>
    public static class TimeHelper
    {
        /// <summary>Milliseconds since 1970 (UTC).</summary>
        public static long UnixTimeNowUTC() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>Whether the loading screen covers the menu (input waits behind it).</summary>
    public static class LoadingScreenHelper
    {
        public static bool open;
    }
}
