namespace Handlers
{
    public static partial class UnlockablesHandler
    {
        /// <summary>Whether the player has unlocked the levels (it may then join level-gated rooms).</summary>
        public static bool UnlockedLevels;
    }
}
