namespace Handlers
{
    public static partial class SceneHandler
    {
        /// <summary>Set when the next pass through the scene counts as a first visit.</summary>
        public static bool firstTime;
    }
}
