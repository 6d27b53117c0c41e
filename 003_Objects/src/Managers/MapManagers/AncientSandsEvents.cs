using UnityEngine;
using UnityEngine.UI;


using Managers.MapManagers;
using Handlers.GameHandlers.SpecialBehaviour;

namespace Managers.MapManagers
{
    /// <summary>
    /// Routes desert map events by their EAncientSandsEvent value.
    /// </summary>
    public class AncientSandsEvents : MapEvents<AncientSandsManager, EAncientSandsEvent>
    {
        /// <summary>
        /// Events with no case in the switch are ignored.
        /// </summary>
        protected override void OnMapEventReceive(EAncientSandsEvent _event, object[] _eventData)
        {
            switch (_event)
            {
                case EAncientSandsEvent.DesertBoatSync: AncientSandsMapEvent_DesertBoatSync(_eventData); break;
                case EAncientSandsEvent.DesertSandstorm: AncientSandsMapEvent_DesertSandstorm(_eventData); break;

                // The Sabotage_MapEvent value goes to the fire update handler.
                case EAncientSandsEvent.Sabotage_MapEvent: AncientSandsMapEvent_Sabotage_FireUpdate(_eventData); break;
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
            // The sandstorm feature is a serialized field and can be unassigned in the scene.
            // Without this check, the event would throw instead of being skipped.
            if (mapManager.GetSandstorm() != null)
                mapManager.GetSandstorm().TriggerSandstorm();
        }


        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void AncientSandsMapEvent_Sabotage_FireUpdate(object[] _eventData)
        {
        }
    }
}
