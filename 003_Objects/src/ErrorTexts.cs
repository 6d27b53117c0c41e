/// <summary>
/// The texts a failed backend request is answered with.
/// </summary>
public static class ErrorTexts
{
    public const string SESSION_EXPIRED = "Your session has expired. Please sign in again.";
    public const string NO_INTERNET = "No internet connection.";
}
