using Handlers.GameHandlers.TaskHandlers;
using Managers;

namespace Objects.PlayerRoles.DineAndDash;

public partial class DNDVulture
{
    /// <summary>The vulture's own task was done: its task count is shown again.</summary>
    private void OnLocalPlayerTaskCompleted(LocalPlayerTaskCompletedEvent taskCompleted)
    {
        TasksHandler.UpdateTaskCount();
    }
}
