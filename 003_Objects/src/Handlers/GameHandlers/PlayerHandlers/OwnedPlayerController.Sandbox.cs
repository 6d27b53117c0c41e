using Handlers.Sandbox;
using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The local player's part in a sandbox game: whether it hosts, whether it is setting the
    /// sandbox up, and its answers to the sandbox's prompts.
    /// </summary>
    public partial class OwnedPlayerController
    {
        private SandboxPlayerStates playerSandboxStates;

        public bool thisPlayerIsHost => PhotonNetwork.IsMasterClient;

        /// <summary>Whether the player is setting the sandbox up (its settings open for it).</summary>
        public bool thisPlayerSetupSandboxMode;

        public SandboxPlayerStates sandboxPlayerStates => playerSandboxStates ??= new SandboxPlayerStates(this);

        /// <summary>Before the map's tasks are refreshed: the player leaves the task panel and the tasks in reach.</summary>
        public void PreRefreshEntity()
        {
            isUsingPanel = false;
            interactablesInReach.Clear();
        }
    }
}
