namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>How many rounds the players may lose.</summary>
        public int roundsLoseable;

        /// <summary>The game's objective.</summary>
        public readonly Objective objective = new Objective();
    }
}
