using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.Sandbox
{
    /// <summary>
    /// A sandbox player's state: Answering while it sets the sandbox up, Locked while the match
    /// conditions are simulated, Idle once it declined the setup.
    /// </summary>
    public class SandboxPlayerStates
    {
        private readonly OwnedPlayerController owner;

        public ESandboxState sandboxState = ESandboxState.Answering;

        public SandboxPlayerStates(OwnedPlayerController owner) => this.owner = owner;

        /// <summary>The player declined the setup prompt: it no longer sets the sandbox up.</summary>
        public void PromptEntityNoButton()
        {
            sandboxState = ESandboxState.Idle;
            owner.thisPlayerSetupSandboxMode = false;
        }

        /// <summary>The player simulates the match conditions: its setup is locked.</summary>
        public void PromptEntityEnablesMatchConditions() => sandboxState = ESandboxState.Locked;

        /// <summary>The player stops simulating the match conditions: it sets the sandbox up again.</summary>
        public void PromptEntityDisablesMatchConditions() => sandboxState = ESandboxState.Answering;

        /// <summary>Hides (or shows) the map's roofs for the player.</summary>
        public void ToggleRoofVisibility(bool hidden)
        {
            owner.roofIsInHiddenState = hidden;
            owner.UpdateRoofVisibility();
        }
    }
}
