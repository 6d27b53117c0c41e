namespace Handlers.LoginSceneHandlers
{
    /// <summary>The Firebase sign-in's settings: the scene a signed-in player goes on to.</summary>
    public static class EasyFirebase
    {
        public static string targetScene;
    }
}
