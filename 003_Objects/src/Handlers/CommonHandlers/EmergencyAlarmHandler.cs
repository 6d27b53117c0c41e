using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>A map's emergency alarm: the lights and status lamps switched on while the emergency sounds.</summary>
    public class EmergencyAlarmHandler : MonoBehaviour
    {
        public GameObject[] emergencyLights = new GameObject[0];
        public GameObject[] emergencyLightsStatus = new GameObject[0];
    }
}
