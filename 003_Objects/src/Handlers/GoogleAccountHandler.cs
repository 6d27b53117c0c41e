namespace Handlers
{
    /// <summary>
    /// The player as the Google account knows them, once signed in there (null before); the main manager hands
    /// them to Photon's authentication.
    /// </summary>
    public static class GoogleAccountHandler
    {
        public static string UserId { get; set; }
        public static string UserDisplayName { get; set; }
        public static string UserTokenId { get; set; }
    }
}
