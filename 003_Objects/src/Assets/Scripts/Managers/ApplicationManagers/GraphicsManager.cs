namespace Assets.Scripts.Managers.ApplicationManagers
{
    /// <summary>The screen's measures the game's sounds and views are scaled by.</summary>
    public static class GraphicsManager
    {
        /// <summary>World units in an inch of the 2D screen.</summary>
        public const float SCREEN_INCH_2D = 10f;
    }
}
