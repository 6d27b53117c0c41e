namespace ZalbeDor.Torque
{
    /// <summary>The game's fixed measures.</summary>
    public static class TOUR
    {
        public static class GameConstants
        {
            /// <summary>The side of a map tile, in world units.</summary>
            public const float TileSize = 1f;
        }
    }
}
