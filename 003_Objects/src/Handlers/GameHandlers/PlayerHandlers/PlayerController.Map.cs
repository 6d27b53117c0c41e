using Managers.GameManagers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>True while a meeting is called.</summary>
        public bool InMeeting => g_isMeetingCalled;

        /// <summary>The id of the task whose panel this client has open (the local player's task), or null.</summary>
        public string ActiveTaskType => Shared.CurrentTaskPanel?.taskID;
    }
}
