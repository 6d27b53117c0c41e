using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// Marks a point near a task object from which the task can be reached; TaskObjectHandler finds
    /// these among its siblings.
    /// </summary>
    public class ProximityPositionHandler : MonoBehaviour
    {
    }
}
