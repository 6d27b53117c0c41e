namespace Handlers
{
    /// <summary>
    /// The player as the Android store knows them, once signed in there (null before); the main manager hands
    /// them to Photon's authentication.
    /// </summary>
    public static class AndroidPlatformHandler
    {
        public static string UserId { get; set; }
        public static string UserDisplayName { get; set; }
        public static string UserTokenId { get; set; }
    }
}
