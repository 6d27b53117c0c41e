/// <summary>
/// The values of BirdWatcherUIState that Roof.cs name.
/// </summary>
public enum BirdWatcherUIState
{
    Inactive
}
