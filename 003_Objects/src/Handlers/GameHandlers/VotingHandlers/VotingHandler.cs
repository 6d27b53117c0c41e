using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.VotingHandlers
{
    /// <summary>The vote buckets that hold no player: nobody voted, and the skips.</summary>
    public static class Vote
    {
        public const string Noone = "Noone";
        public const string Skip = "Skip";
    }

    /// <summary>A player's picture on the vote screen: whose it is and whether the player lives.</summary>
    [Serializable]
    public class PlayerImageProp
    {
        public string PlayerID;
        public bool IsAlive = true;
    }

    /// <summary>Tells whether a poll option is true, as seen by a player (its point of view).</summary>
    public class TruthChecker
    {
        private readonly PlayableEntity pov;
        private readonly bool truth;

        public TruthChecker(PlayableEntity pov, bool truth)
        {
            this.pov = pov;
            this.truth = truth;
        }

        /// <summary>The player whose point of view the option is told from.</summary>
        public PlayableEntity GetPov() => pov;

        public bool IsTruth() => truth;
    }

    /// <summary>An option of a poll: its value, the id (or value) it names, and whether it is true.</summary>
    [Serializable]
    public class PollOption
    {
        public int value;
        public string IDOrValue;
        public TruthChecker truthChecker;
    }

    /// <summary>
    /// A meeting's vote data: the players' pictures, the crow impostor, the players under the
    /// crows' kick and whether the crow impostor's level data came.
    /// </summary>
    [Serializable]
    public class VoteData
    {
        public string crowImpostorId;
        public List<PlayerImageProp> playerImageProps = new List<PlayerImageProp>();
        public HashSet<string> crowKickedPlayerIds = new HashSet<string>();
        public bool hasCrowImpostorLevelMetadata;

        public bool IsCrowKickImpostorLevelMetadataMissing() => !hasCrowImpostorLevelMetadata;

        public bool IsCrowKickMetadataActive(string playerId) => playerId != null && crowKickedPlayerIds.Contains(playerId);
    }

    /// <summary>
    /// The meeting's voting panel: the votes each player got (and the skips), the reported body,
    /// the vote data and polls, and the transition screen's overlays and players.
    /// </summary>
    public class VotingHandler : MonoBehaviour
    {
        public static VotingHandler Instance { get; private set; }

        [SerializeField] private GameObject votingPanel;
        [SerializeField] private Transform transitionScreenPlayersParent;

        public CanvasGroup transitionScreenVoteCanvasGroup;

        /// <summary>The cards that voted for each player (by the voted player's id, or Vote.Noone / Vote.Skip).</summary>
        public readonly Dictionary<string, IList<VotePrefabHandler>> allVotes = new Dictionary<string, IList<VotePrefabHandler>>();

        public VoteData voteData = new VoteData();

        /// <summary>The polls of the meeting, by the player they are about.</summary>
        public readonly Dictionary<string, List<PollOption>> pollsRecords = new Dictionary<string, List<PollOption>>();

        /// <summary>The transition screen's overlays, by player id.</summary>
        public readonly Dictionary<string, TransitionOverlayHandler> overlayDictionary = new Dictionary<string, TransitionOverlayHandler>();

        /// <summary>The id of the body reported (empty for an emergency meeting).</summary>
        public string reportedBodyId = string.Empty;

        private void Awake()
        {
            Instance = this;
            if (transitionScreenVoteCanvasGroup == null)
                transitionScreenVoteCanvasGroup = GetComponent<CanvasGroup>();
        }

        public string GetBodyNumber() => reportedBodyId;

        public void CloseVotingPanel()
        {
            if (votingPanel != null)
                votingPanel.SetActive(false);
        }

        /// <summary>Removes the players shown on the transition screen's vote.</summary>
        public void ClearTransitionScreenPlayers()
        {
            if (transitionScreenPlayersParent == null)
                return;
            foreach (Transform child in transitionScreenPlayersParent)
                Destroy(child.gameObject);
        }
    }
}
