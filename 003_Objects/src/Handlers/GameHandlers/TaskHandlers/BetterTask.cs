using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>A task placed on the map, known by its id.</summary>
    public class BetterTask : MonoBehaviour
    {
        public string taskId;
    }

    /// <summary>A task played by voice; the map registers it for Photon's callbacks while it lives.</summary>
    public class BetterVoiceTask : BetterTask
    {
    }
}
