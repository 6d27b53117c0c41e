namespace Managers
{
    /// <summary>
    /// How a sign-in or start-up request of the main manager ended.
    /// </summary>
    public enum RequestState
    {
        SUCCESS,
        COOLDOWN,
        WAIT_FOR_GOOGLE,
        ERROR_INVALID_SIGNIN,
        PLAYER_NOT_USING_SERVER_GAG
    }
}
