using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Managers.GameManagers
{
    public class GodzillaEvents : MapEvents<GodzillaManager, EGodzillaEvent>
    {
        /// <summary>
        /// Each event goes to its own handler, with the payload array passed through unchanged. An
        /// event value with no case here is ignored without error.
        /// </summary>
        protected override void OnMapEventReceive(EGodzillaEvent _event, object[] _eventData)
        {
            switch (_event)
            {
                // Handlers run in the order events arrive. This switch imposes no ordering between
                // the warning and the attack start.
                case EGodzillaEvent.GODZILLA_START_ATTACK:
                    GodzillaMapEvent_StartAttack(_eventData);
                    break;
                case EGodzillaEvent.GODZILLA_START_ATTACK_WARNING:
                    GodzillaMapEvent_StartAttackWarning(_eventData);
                    break;
                case EGodzillaEvent.GODZILLA_DESTROY_BUILDING:
                    GodzillaMapEvent_DestroyBuilding(_eventData);
                    break;
                case EGodzillaEvent.SPAWN_LITTER:
                    GodzillaMapEvent_SpawnLitter(_eventData);
                    break;
                // Spawning and pickup of litter are separate events, so a pickup may be received
                // without a matching spawn having been handled first.
                case EGodzillaEvent.PICKUP_LITTER:
                    GodzillaMapEvent_PickupLitter(_eventData);
                    break;
            }
        }
        
        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_StartAttack(object[] _eventData)
        {
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_StartAttackWarning(object[] _eventData)
        {
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_DestroyBuilding(object[] _eventData)
        {
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_SpawnLitter(object[] _eventData)
        {
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_PickupLitter(object[] _eventData)
        {
        }
    }
}
