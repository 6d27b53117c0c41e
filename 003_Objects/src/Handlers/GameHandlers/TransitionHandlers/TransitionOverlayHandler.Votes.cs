using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>The overlay as the transition screen drives it: its player's id, its votes or polls, the crow mark and the player's life.</summary>
    public partial class TransitionOverlayHandler
    {
        /// <summary>The id of the player the overlay is over.</summary>
        public string id;

        /// <summary>The mark of a player under the crows' kick (red then).</summary>
        public Image crowIndicator;

        /// <summary>Raised when the overlay learns whether its player lives.</summary>
        public event Action<bool> OnAliveChange;

        public bool ShowsIndication { get; private set; }

        public string VotedName { get; private set; }

        public string CrowImpostorsId { get; private set; }

        public List<PollOption> PollOptions { get; private set; } = new List<PollOption>();

        public bool PollSurvived { get; private set; }

        /// <summary>Follows the player of the id (the player found among the game's).</summary>
        public void Init()
        {
            PlayableEntity.PlayableEntities.TryGetValue(id ?? string.Empty, out PlayableEntity entity);
            player = entity;
        }

        /// <summary>Shows or hides the overlay's indication (the group is shown and clickable only while it shows).</summary>
        public void SetVisualIndication(bool show)
        {
            ShowsIndication = show;
            canvasGroup.interactable = show;
            if (!show)
                canvasGroup.alpha = 0f;
        }

        public void CallOnAliveChange(bool alive) => OnAliveChange?.Invoke(alive);

        /// <summary>The player has left: the overlay is shown no more.</summary>
        public void DisableOverlay()
        {
            SetVisualIndication(false);
            gameObject.SetActive(false);
        }

        /// <summary>The poll's options about the player, and whether it survived it.</summary>
        public void AddPollData(List<PollOption> options, bool survived)
        {
            PollOptions = options ?? new List<PollOption>();
            PollSurvived = survived;
        }

        /// <summary>Whether the local player lived when the overlay's data was filled in.</summary>
        public bool LocalPlayerAlive { get; private set; }

        /// <summary>
        /// Fills the overlay's data: whether the local player lives, and the poll options about the
        /// player (none keeps the options it has).
        /// </summary>
        public void PopulateData(bool localPlayerAlive, List<PollOption> options)
        {
            LocalPlayerAlive = localPlayerAlive;
            if (options != null)
                PollOptions = options;
        }

        /// <summary>The name shown on the vote card, and the meeting's crow impostor.</summary>
        public void AddPollData(string votedName, string crowImpostorsId)
        {
            VotedName = votedName;
            CrowImpostorsId = crowImpostorsId;
            if (name != null && !string.IsNullOrEmpty(votedName))
                name.text = votedName;
        }
    }
}
