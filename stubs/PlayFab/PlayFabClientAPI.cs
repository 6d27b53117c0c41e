// Stand-in for the PlayFab SDK: the service is not rebuilt; no one is signed in, so there are
// no credentials to forget.
namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static void ForgetAllCredentials() { }
    }
}
