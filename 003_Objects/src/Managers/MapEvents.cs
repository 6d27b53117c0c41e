using System;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Base of a map's event module (the GameManagers' and MapManagers' maps): receives the map's
    /// events (TEvent) for its manager (TManager). A module is a component on the map's object, the
    /// one the map registers when it loads (MapEventManager.RegisterEventModule); the room's map
    /// events reach it through the map's OnMapEventReceive.
    /// </summary>
    public abstract class MapEvents<TManager, TEvent> : MonoBehaviour where TEvent : struct
    {
        /// <summary>
        /// Runs once the module is made, before any event is forwarded to it.
        /// </summary>
        public virtual void OnEventsAwake()
        {
        }

        /// <summary>
        /// Takes an event's raw payload as the map manager receives it: slot 0 holds the event, the
        /// following slots its data.
        /// </summary>
        public void OnMapEventReceive(object[] _eventData)
            => OnMapEventReceive((TEvent)Enum.ToObject(typeof(TEvent), _eventData[0]), _eventData);

        protected virtual void OnMapEventReceive(TEvent _event, object[] _eventData)
        {
        }
    }
}
