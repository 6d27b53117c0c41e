namespace Managers
{
    /// <summary>
    /// Time the cheat checks have counted up for each kind of suspicious moment (lag, speed, walls,
    /// fooling); the main manager reacts past its thresholds and resets them.
    /// </summary>
    public static class GameTime
    {
        public static float MomentFretting;
        public static float MomentWacky;
        public static float MomentSurreal;
        public static float MomentFool;
    }
}
