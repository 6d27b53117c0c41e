/// <summary>
/// The app's scene names.
/// </summary>
public static class SceneName
{
    public const string Lounge = "Lounge";
}
