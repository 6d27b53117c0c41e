/*
 * Routes basement map events, received as an enum with their data, to handlers. The only case, the
 * teleport effect, goes to a handler with an empty body, so no event acts here.
 */
using UnityEngine;
using UnityEngine.UI;


using Managers.MapManagers;
using Managers.GameManagers;
using Handlers.GameHandlers.SpecialBehaviour;
using Objects;

namespace Managers.MapManagers
{
    public class BasementEvents : MapEvents<BasementManager, EBasementEvent>
    {
        protected override void OnMapEventReceive(EBasementEvent _event, object[] _eventData)
        {
            // Other event values fall through silently.
            switch (_event)
            {
                case EBasementEvent.TELEPORT_EFFECT: CreateTeleportEffect(_eventData); break;
            }
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void CreateTeleportEffect(object[] _eventData)
        {
        }
    }
}
