namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The player's place in a squad match.</summary>
    public partial class PlayerController
    {
        /// <summary>The number of the team the player plays in.</summary>
        public int altNumber;

        /// <summary>Whether the player plays in the team escaping the TLC.</summary>
        public bool isEscapeTLCTeam;

        /// <summary>Playing, or watching as a spectator.</summary>
        public global::PlayerState state = global::PlayerState.Playing;
    }
}
