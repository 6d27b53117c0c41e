using Handlers.LoadingSceneHandlers;

/// <summary>
/// Holds the loading panel that the login and menu scenes open while something loads.
/// </summary>
public class LoadManager : Singleton<LoadManager>
{
    public LoadingPanelHandler Loading;
}
