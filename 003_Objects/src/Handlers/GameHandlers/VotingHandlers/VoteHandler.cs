using Managers;
using Objects;
using UnityEngine;

namespace Handlers.GameHandlers.VotingHandlers
{
    /// <summary>
    /// The meeting's vote state that roles and vote markers reach through Instance: whether a vote
    /// was requested, and the colour a voter's marker is drawn in.
    /// </summary>
    public class VoteHandler : Singleton<VoteHandler>
    {
        public bool VoteRequested { get; private set; }

        public void SetVoteRequested(bool requested) => VoteRequested = requested;

        /// <summary>
        /// The colour of the player whose user id is given; a voter no longer in the game gets
        /// PlayerColor's default.
        /// </summary>
        public Color GetColorFromVoterId(string voterId)
        {
            var voter = PlayerManager.Instance.GetEntityByUserID(voterId);
            return PlayerColor.GetColor(voter != null ? voter.ColorId : -1);
        }
    }
}
