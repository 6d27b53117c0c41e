using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Base of a map's event module (the GameManagers' and MapManagers' maps): receives the map's
    /// events (TEvent) for its manager (TManager).
    /// </summary>
    public abstract class MapEvents<TManager, TEvent> : MonoBehaviour where TEvent : struct
    {
        protected virtual void OnMapEventReceive(TEvent _event, object[] _eventData)
        {
        }
    }
}
