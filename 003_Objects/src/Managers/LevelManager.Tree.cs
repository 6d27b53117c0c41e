namespace Managers
{
    public partial class LevelManager
    {
        /// <summary>What the level's money tree holds now.</summary>
        public int treeValue;

        public int GetTreeValue() => treeValue;
    }

    /// <summary>When the behind-time (the time a player is held back) was last updated.</summary>
    public static class BehindTimeManager
    {
        public static float lastUpdateTime;
    }
}
