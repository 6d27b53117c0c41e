namespace Handlers.GameHandlers.EventHandlers
{
    /// <summary>
    /// The adventurers' sacrifice at the bell: whether a first player waits at it, that player (its view id) and the
    /// second player, who is sacrificed.
    /// </summary>
    public static class AdventurerEventHandler
    {
        /// <summary>A first player touched the bell and waits for the second.</summary>
        public static bool sacrificePlayers;

        /// <summary>The view id of the first player at the bell.</summary>
        public static int FirstSacrificedPlayer;

        /// <summary>The second player at the bell (the one sacrificed).</summary>
        public static NewMain SecondSacrificedPlayer;
    }
}
