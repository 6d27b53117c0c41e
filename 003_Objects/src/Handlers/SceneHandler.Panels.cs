namespace Handlers
{
    public static partial class SceneHandler
    {
        /// <summary>The scene's panels handler, or none when the scene has none.</summary>
        public static ScenePanelsHandler Instance() => ScenePanelsHandler.Current;
    }
}
