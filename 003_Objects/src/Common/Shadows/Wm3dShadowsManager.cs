namespace Common.Shadows
{
    /// <summary>The scene's shadows: they are cast while this manager is enabled.</summary>
    public class Wm3dShadowsManager : Singleton<Wm3dShadowsManager>
    {
    }
}
