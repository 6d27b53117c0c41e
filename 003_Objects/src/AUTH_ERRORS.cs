/// <summary>The error codes of a sign-in that failed on the player's side.</summary>
public enum AUTH_ERRORS
{
    NONE,
    /// <summary>The device has no connection (no HTTP answer).</summary>
    YOU_OFFLINE = -1
}
