using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.VotingHandlers
{
    /// <summary>The vote card as the transition screen reads it: its player's id, its colour images and the crow impostor.</summary>
    public partial class VotePrefabHandler
    {
        /// <summary>The image of the card in its player's colour.</summary>
        public Image playerColorImage;

        /// <summary>The swipe's highlight over the card.</summary>
        public Image swipeHit;

        public string GetUID() => playerId;

        /// <summary>The id of the meeting's crow impostor (empty when there is none).</summary>
        public string GetCrowImpostorsId() =>
            VotingHandler.Instance != null && VotingHandler.Instance.voteData != null
                ? VotingHandler.Instance.voteData.crowImpostorId ?? string.Empty
                : string.Empty;
    }
}
