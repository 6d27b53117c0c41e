using UnityEngine;

namespace PluginEvents
{
    /// <summary>
    /// The component that carries the plugin's events for the main manager, which removes it when leaving.
    /// </summary>
    public class PluginEventsModule : MonoBehaviour
    {
    }
}
