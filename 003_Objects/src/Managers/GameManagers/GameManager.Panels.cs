using System;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        #region Emergency horn

        /// <summary>Raised when the local panels publish their network variables.</summary>
        public event Action OnNetworkVariablesPublished;

        /// <summary>Set once a running emergency has been answered with a skip vote.</summary>
        [NonSerialized] public bool meetingFlag;

        /// <summary>A skip vote is running.</summary>
        [NonSerialized] public bool isSkip;

        /// <summary>The votes cast in the running vote.</summary>
        [NonSerialized] public int voteCount;

        /// <summary>Reports are on cooldown for 10 seconds after one; reportTimer counts the seconds since.</summary>
        [NonSerialized] public bool reportOnCooldown;
        [NonSerialized] public float reportTimer;

        /// <summary>The local player is not in a vent (the horn's alert names the vent then).</summary>
        [NonSerialized] public bool isNotVent;

        /// <summary>A vent is clogged; it unclogs at unclogTimestamp.</summary>
        [NonSerialized] public bool isClogged;
        [NonSerialized] public DateTime unclogTimestamp;

        /// <summary>A time skip runs, started at skipTime.</summary>
        [NonSerialized] public bool isTimeSkipRunning;
        [NonSerialized] public DateTime skipTime;

        /// <summary>Sends the state the panels changed (such as a closed remote) to the other players.</summary>
        public void PublishNetworkVariables() => OnNetworkVariablesPublished?.Invoke();

        /// <summary>Casts a vote to skip the running emergency.</summary>
        public void VoteForSkip()
        {
            isSkip = true;
            voteCount++;
        }

        /// <summary>Starts a vote: a new meeting, counted from zero votes.</summary>
        public void StartVoting()
        {
            isSkip = false;
            voteCount = 0;
            meetingFlag = false;
            OnMeetingStartEvent();
        }

        /// <summary>Counts the report cooldown down; it ends 10 seconds after the report.</summary>
        private void UpdateReportCooldown()
        {
            if (!reportOnCooldown) return;
            reportTimer += Time.deltaTime;
            if (reportTimer >= 10f)
            {
                reportOnCooldown = false;
                reportTimer = 0f;
            }
        }

        /// <summary>Starts the 10 second report cooldown.</summary>
        public void StartReportCooldown()
        {
            reportOnCooldown = true;
            reportTimer = 0f;
        }

        #endregion

        #region Party

        /// <summary>The kind of game played: a party while the local player plays in one.</summary>
        public static Game.type gameType =>
            Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController.localPlayer != null && Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController.localPlayer.IsParty()
                ? Game.type.party : Game.type.classic;

        /// <summary>The player this client controls; none while there is none.</summary>
        public Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController localPlayerController =>
            Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController.localPlayer;

        public static Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController FindPlayerWithLocalController() =>
            Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController.localPlayer;

        /// <summary>The analytics of the party's tasks.</summary>
        public readonly TaskAnalytics mGameAnalytics = new TaskAnalytics();

        #endregion

        #region Cargo bay

        /// <summary>The main role of the local player.</summary>
        [NonSerialized] public Data.Enums.Role localPlayerMainRole;

        public DetectorsManager detectorsManager;

        /// <summary>Raised when the local player opens or shuts the cargo bay door, for the other players.</summary>
        public event Action<bool> OnCargoBayDoorActionState;

        /// <summary>Whether the cargo bay door has been opened.</summary>
        [NonSerialized] public bool cargoBayDoorActionState;

        /// <summary>Sets the cargo bay door's state and sends it to the other players.</summary>
        public void NetworkSetCargoBayDoorActionState(bool state)
        {
            cargoBayDoorActionState = state;
            OnCargoBayDoorActionState?.Invoke(state);
        }

        #endregion
    }
}
