/*
 * Receives Ancient Sands map events as an enum value with their data and routes each to a handler.
 * Of the three handlers, only the sandstorm one acts: it starts the storm on the current map's
 * sandstorm feature when that map has one. The boat sync and fire update handlers have empty
 * bodies, so those events change nothing here.
 */
using UnityEngine;
using UnityEngine.UI;


using Managers.MapManagers;
using Handlers.GameHandlers.SpecialBehaviour;

namespace Managers.MapManagers
{
    public class AncientSandsEvents : MapEvents<AncientSandsManager, EAncientSandsEvent>
    {
        /// <summary>
        /// This is read anew on each use. The explicit cast gives null when no map is in play, and
        /// throws if the map in play is another manager type.
        /// </summary>
        private AncientSandsManager mapManager => (AncientSandsManager)MapManager.Instance;

        protected override void OnMapEventReceive(EAncientSandsEvent _event, object[] _eventData)
        {
            // Event values not listed here fall through with no action.
            switch (_event)
            {
                case EAncientSandsEvent.SYNC_DESERT_BOAT: AncientSandsMapEvent_DesertBoatSync(_eventData); break;
                case EAncientSandsEvent.SET_SANDSTORM_ACTIVE: AncientSandsMapEvent_DesertSandstorm(_eventData); break;

                // The fire info update goes to the sabotage's fire handler.
                case EAncientSandsEvent.UPDATE_FIRE_INFO: AncientSandsMapEvent_Sabotage_FireUpdate(_eventData); break;
            }
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void AncientSandsMapEvent_DesertBoatSync(object[] _eventData)
        {
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void AncientSandsMapEvent_DesertSandstorm(object[] _eventData)
        {
            // The sandstorm feature is a serialized field that can be unassigned, so the event is
            // ignored when it is null rather than throwing.
            if (mapManager.GetSandstorm() != null)
                mapManager.GetSandstorm().StartSandstorm();
        }


        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void AncientSandsMapEvent_Sabotage_FireUpdate(object[] _eventData)
        {
        }
    }
}
