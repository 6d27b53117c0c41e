/// <summary>
/// The app's launch settings: whether it was started without the splash screen (a scene opened directly).
/// </summary>
public class AppConfigs : Singleton<AppConfigs>
{
    public bool notFromSplashscreen;
}
