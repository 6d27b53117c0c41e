/// <summary>
/// Fetches pictures from the web.
/// </summary>
public class UnityWebTextureFetch
{
    /// <summary>
    /// What a fetched picture is: a still picture, or a moving one.
    /// </summary>
    public enum MediaType
    {
        STATIC,
        ANIMATED
    }
}
