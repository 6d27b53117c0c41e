using System.Collections.Generic;
using Managers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>Every player in the room, by user id (the registry PlayerControllers).</summary>
        public static Dictionary<string, PlayerController> ALL_PLAYERS => PlayerControllers;

        public static bool IsUsingController() => UIManager.InGamepadMode;

        /// <summary>The job the player took on (security sees bodies on the overhead map).</summary>
        private EJobs job;

        public EJobs GetRole() => job;

        public void ChangeRole(EJobs newJob) => job = newJob;
    }
}
