using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// The entry of a task in the task list; a target points at the task it leads to.
    /// </summary>
    public class TaskPrefabHandler : MonoBehaviour
    {
    }
}
