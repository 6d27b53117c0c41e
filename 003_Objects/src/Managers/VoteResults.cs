using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// The outcome of a meeting's vote, as the overlay managers report it at the meeting's end.
    /// </summary>
    public class VoteResults
    {
        /// <summary>
        /// The ejected player (Id "Skip" when the skip won); null on a tie.
        /// </summary>
        public PlayableEntity Ejected;

        /// <summary>
        /// The reported body; null for an emergency meeting.
        /// </summary>
        public PlayableEntity Dead;

        /// <summary>
        /// Each voted player's id with the ids of those who voted for them.
        /// </summary>
        public Dictionary<string, List<string>> Votes = new Dictionary<string, List<string>>();

        /// <summary>
        /// Each voter's id with the id of the player they voted for, or "Skip".
        /// </summary>
        public Dictionary<string, string> Voters = new Dictionary<string, string>();
    }
}
