using System;

namespace Managers.GameManagers
{
    /// <summary>
    /// What the running mode allows the meeting: in the sandbox the meeting timer can be paused,
    /// players vote for any entity and see their thumbnails, and dummy geese are spawned; the
    /// sandbox's tab of the voting UI is opened through OnSandboxTabUI.
    /// </summary>
    public class GamemodeHandler
    {
        /// <summary>How many dummy geese a sandbox holds at most.</summary>
        public const int MAX_DUMMY_GEESE = 15;

        /// <summary>Run when the voting UI's sandbox tab opens.</summary>
        public Action OnSandboxTabUI;

        private static bool Sandbox => PhotonRoom.IsSandbox();

        private static int DummyGeese => Network.CurrentConnection.GossipReplication.AIToSpawnCount;

        public bool MeetingTimerPausable() => Sandbox;

        public bool AllowSandboxVoting() => Sandbox;

        public bool AllowSandboxThumbnailPreview() => Sandbox;

        /// <summary>Dummy geese may still be spawned.</summary>
        public bool AllowGooseSpawnBehavior() => Sandbox && DummyGeese < MAX_DUMMY_GEESE;

        /// <summary>The sandbox's meeting runs without dummy geese.</summary>
        public bool AllowNoGooseSpawnBehavior() => Sandbox && DummyGeese == 0;

        public bool IsMeetingTimerPaused() => GameManager.Instance != null && GameManager.Instance.GetVotingManager() != null
            && GameManager.Instance.GetVotingManager().IsTimerPaused();

        /// <summary>The meeting's timer is paused or runs again.</summary>
        public void OnMeetingTimerToggle(bool paused)
        {
            VotingManager votingManager = GameManager.Instance != null ? GameManager.Instance.GetVotingManager() : null;
            if (votingManager != null)
                votingManager.SetTimerPaused(paused);
        }
    }
}
