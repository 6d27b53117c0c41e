using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Managers.GameManagers
{
    /// <summary>
    /// The meeting's votes: the entries voted on (each player's info, then the extra entries:
    /// skipping the phase and voting for none), the local vote and the weights sent for it, the
    /// meeting timer's pause and the entity being selected, and the colours and sprites the
    /// vote cards use by side, wing colour and face.
    /// </summary>
    public class VotingManager : MonoBehaviour
    {
        /// <summary>The entry the local player votes for.</summary>
        public static PlayableEntityInfo LocalVote;

        public Color[] playerNameBackgroundColor = new Color[0];
        public Color[] wingColor = new Color[0];
        public Color[] roleBackgroundColor = new Color[0];
        public Sprite[] eyeSprites = new Sprite[0];
        public Sprite[] classIconSprites = new Sprite[0];

        /// <summary>The button that skips the meeting's phase.</summary>
        public Button skipMeetingPhase;

        /// <summary>The extra entries: voting for none, and skipping the phase.</summary>
        public PlayableEntityInfo noneEntityInfo = new PlayableEntityInfo { playerId = "none", playerName = "None" };
        public PlayableEntityInfo skippingPhaseEntityInfo = new PlayableEntityInfo { playerId = "skip", playerName = "Skip" };

        /// <summary>Raised when the votes are sent: each entry's id with the weight voted for it.</summary>
        public event Action<IReadOnlyDictionary<string, int>> VotesSent;

        /// <summary>Raised when the sandbox skips the meeting's phase.</summary>
        public event Action PhaseSkipped;

        private readonly Dictionary<string, int> votes = new Dictionary<string, int>();
        private int skipMeetingVotes;
        private bool timerPaused;

        /// <summary>Whether the player is picking an entity (the timer paused for it).</summary>
        public bool SelectingEntity { get; set; }

        /// <summary>The voting panel's tab shown.</summary>
        public int CurrentTabIndex { get; set; }

        /// <summary>The players' entries, one per player of the match.</summary>
        private List<PlayableEntityInfo> PlayerInfos =>
            (GameManager.Instance != null ? GameManager.Instance.GetPlayers() : new List<PlayableEntity>())
            .Select(InfoOf).ToList();

        public int GetSkipMeetingVotes() => skipMeetingVotes;

        /// <summary>The votes to skip the meeting (-1: the skip already happened).</summary>
        public void SetSkipMeetingVotes(int count) => skipMeetingVotes = count;

        public bool IsTimerPaused() => timerPaused;

        public void SetTimerPaused(bool paused) => timerPaused = paused;

        /// <summary>The players still alive.</summary>
        public List<PlayableEntity> GetAlivePlayers() =>
            GameManager.Instance != null ? GameManager.Instance.GetPlayers().Where(p => p != null && p.IsAlive).ToList() : new List<PlayableEntity>();

        public int PlayerInfoLength() => PlayerInfos.Count;

        /// <summary>The extra entries after the players': skipping the phase, then voting for none.</summary>
        public int ExtraVoteInfoLength() => 2;

        /// <summary>The entry at that place (players first, then skip and none); null out of range.</summary>
        public PlayableEntityInfo GetPlayableEntityInfoByIndex(int index)
        {
            List<PlayableEntityInfo> players = PlayerInfos;
            if (index >= 0 && index < players.Count)
                return players[index];
            if (index == players.Count)
                return skippingPhaseEntityInfo;
            if (index == players.Count + 1)
                return noneEntityInfo;
            return null;
        }

        /// <summary>Outlines the entry's player (or takes the outline off).</summary>
        public void SetOutlinesActive(PlayableEntityInfo info, bool active)
        {
            PlayableEntity player = GameManager.Instance != null ? GameManager.Instance.GetPlayers().FirstOrDefault(p => p != null && p.PlayerId == info.playerId) : null;
            if (player == null)
                return;
            if (active)
                player.AddPriorityOutline(EGlowPriority.Player);
            else
                player.RemovePriorityOutline(EGlowPriority.Player);
        }

        /// <summary>The local vote counts with that weight (for the entry voted now).</summary>
        public void RemoteEntityVoteRemote(int weight)
        {
            if (LocalVote == null)
                return;
            votes[LocalVote.playerId] = weight;
        }

        /// <summary>Sends the votes cast (VotesSent).</summary>
        public void SendAllVotes() => VotesSent?.Invoke(new Dictionary<string, int>(votes));

        /// <summary>The sandbox skips the meeting's phase: the votes start over (PhaseSkipped).</summary>
        public void SkipMeetingPhaseSandbox()
        {
            votes.Clear();
            LocalVote = null;
            PhaseSkipped?.Invoke();
        }

        // A player's entry: the local player's own, else one made from the player.
        private static PlayableEntityInfo InfoOf(PlayableEntity player)
        {
            if (player.IsLocal)
                return GameManager.GetMyParticipantInfo();
            return new PlayableEntityInfo
            {
                playerId = player.PlayerId,
                playerName = player.Nickname,
                playerRole = player.PlayerRole,
                isGhost = player.IsGhost
            };
        }
    }
}
