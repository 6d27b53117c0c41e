namespace Managers
{
    /// <summary>
    /// The room's plugin settings: whether the budget mode is loaded (sabotages are bought from
    /// the budget menu, and the kill button waits for a valid target), and what a minigame costs.
    /// </summary>
    public static class Plugin
    {
        public static bool WouldlikeToLoad;

        public static int MinMinigameCost = 1;
    }
}
