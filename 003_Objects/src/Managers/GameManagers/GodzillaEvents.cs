/*
 * Receives Godzilla map events through the MapEvents base and dispatches each by its
 * EGodzillaEvent value to one handler; values without a case are ignored. Each handler reads
 * positional values from the payload, where index 0 is the event itself, converts them to the
 * expected types and passes them to GodzillaManager's current instance, doing nothing when that
 * instance is null.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Managers.GameManagers
{
    public class GodzillaEvents : MapEvents<GodzillaManager, EGodzillaEvent>
    {
        protected override void OnMapEventReceive(EGodzillaEvent _event, object[] _eventData)
        {
            switch (_event)
            {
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
                case EGodzillaEvent.PICKUP_LITTER:
                    GodzillaMapEvent_PickupLitter(_eventData);
                    break;
            }
        }
        
        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_StartAttack(object[] _eventData)
        {
            // The payload: the event, the target building, the side the monster attacks from.
            int building = System.Convert.ToInt32(_eventData[1]);
            // Convert.ToByte accepts the boxed number whatever its numeric type before the cast to
            // the enum; a value above 255 throws OverflowException.
            var orientation = (GodzillaAttackOrientation)System.Convert.ToByte(_eventData[2]);
            GodzillaManager map = GodzillaManager.Instance;
            // Both values are converted before this check, so a short or malformed payload throws
            // even when no manager exists.
            if (map == null) return;
            // The building number indexes GetTargetBuildings() directly and must be in range; the
            // orientation is stored there before any attack starts.
            map.GetTargetBuildings()[building].chosenAttackOrientation = orientation;
            // With no map feature, the orientation is still recorded but no attack animation
            // begins.
            if (map.GetGodzillaMapFeature() != null) map.GetGodzillaMapFeature().StartAttackBuilding(orientation);
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_StartAttackWarning(object[] _eventData)
        {
            // The payload: the event, the building to be struck, the warning's start time.
            if (GodzillaManager.Instance != null)
                GodzillaManager.Instance.SetGodzillaWarning(System.Convert.ToInt32(_eventData[1]), System.Convert.ToSingle(_eventData[2]));
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_DestroyBuilding(object[] _eventData)
        {
            // The payload: the event, the building, its rubble's type, whether it falls at once.
            if (GodzillaManager.Instance != null)
                GodzillaManager.Instance.DestroyBuilding(System.Convert.ToInt32(_eventData[1]), (GodzillaDestroyedBuildingType)System.Convert.ToByte(_eventData[2]), _eventData.Length > 3 && (bool)_eventData[3]);
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_SpawnLitter(object[] _eventData)
        {
            // The payload: the event, the spawn locations, the prefab of each.
            if (GodzillaManager.Instance != null)
                GodzillaManager.Instance.Litter_CreateLitter((int[])_eventData[1], (int[])_eventData[2]);
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        private void GodzillaMapEvent_PickupLitter(object[] _eventData)
        {
            // The payload: the event, the location of the litter picked up.
            if (GodzillaManager.Instance != null)
                GodzillaManager.Instance.Litter_DisableLitterInPosition(System.Convert.ToInt32(_eventData[1]));
        }
    }
}
