/*
 * Routes received carnival map events to their handlers and exposes the scene objects those
 * handlers use. OnMapEventReceive switches on the event kind and passes the payload array on
 * unchanged. The local entity and the camera are read from singletons on every access, so they
 * reflect whatever instances exist at that moment; reading partManager throws if
 * PlayableEntity.Instance is null, because it dereferences the local entity.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// What the carnival's events work on in the scene (the local player's entity, the camera, the
    /// prefabs they spawn and where spawned items go), and which handler each event goes to.
    /// </summary>
    public partial class CarnivalEvents
    {
        /// <summary>Where spawned items (the litter) go.</summary>
        [SerializeField] private GameObject spawnedItemDropObject;
        [SerializeField] private GameObject magicPouffPrefab;
        [SerializeField] private GameObject teleportEffectPrefab;

        /// <summary>The entity this client plays.</summary>
        private PlayableEntity localEntity => PlayableEntity.Instance;

        /// <summary>The camera following the local player.</summary>
        private CameraHandler cameraFollow => CameraHandler.Instance;

        /// <summary>The local player's body parts (its sprites' bones).</summary>
        private BodyPartHandler partManager => localEntity.BodyPartHandler;

        /// <summary>
        /// Every case forwards _eventData unchanged, so each handler unpacks its own payload, whose
        /// layout is set where the event was raised.
        /// </summary>
        protected override void OnMapEventReceive(ECarnivalEvent _event, object[] _eventData)
        {
            // An event kind with no case here, such as a newly added enum member, falls through
            // the switch and is ignored.
            switch (_event)
            {
                case ECarnivalEvent.ROLLERCOASTER_SYNC: CarnivalMapEvent_RollercoasterSync(_eventData); break;
                case ECarnivalEvent.ROLLERCOASTER_TRIGGER_MOVE: CarnivalMapEvent_RollercoasterTriggerMove(_eventData); break;
                case ECarnivalEvent.ROLLERCOASTER_IDLE: CarnivalMapEvent_RollercoasterIdle(_eventData); break;
                case ECarnivalEvent.ROLLERCOASTER_ASSIGN_SEATING: CarnivalMapEvent_RollercoasterAssignSeating(_eventData); break;
                case ECarnivalEvent.ROLLERCOASTER_LEAVE: CarnivalMapEvent_RollercoasterLeave(_eventData); break;
                case ECarnivalEvent.ROLLERCOASTER_SPEED_UP: CarnivalMapEvent_RollercoasterSpeedUp(_eventData); break;
                case ECarnivalEvent.SPAWN_LITTER: CarnivalMapEvent_SpawnLitter(_eventData); break;
                case ECarnivalEvent.PICKUP_LITTER: CarnivalMapEvent_PickupLitter(_eventData); break;
                case ECarnivalEvent.RABBIT_WHEEL_ORDER: CarnivalMapEvent_WheelOrder(_eventData); break;
                case ECarnivalEvent.RABBIT_TRANSFORM: CarnivalMapEvent_RabbitTransform(_eventData); break;
                case ECarnivalEvent.SET_PLAYER_TICKET_COUNT: CarnivalMapEvent_SetPlayerTicketCount(_eventData); break;
                // The concussion, party and speed-boost effects come as start/end or add/remove
                // pairs, each half with its own handler; spin wheel and teleport use a single
                // event each.
                case ECarnivalEvent.EFFECT_SPIN_WHEEL: CarnivalMapEvent_SpinWheel(_eventData); break;
                case ECarnivalEvent.EFFECT_CONCUSSION_START: CarnivalMapEvent_ConcussionStart(_eventData); break;
                case ECarnivalEvent.EFFECT_CONCUSSION_END: CarnivalMapEvent_ConcussionEnd(_eventData); break;
                case ECarnivalEvent.EFFECT_GLOBALPARTY: CarnivalMapEvent_GlobalParty(_eventData); break;
                case ECarnivalEvent.EFFECT_GLOBALPARTY_REMOVE: CarnivalMapEvent_GlobalPartyRemove(_eventData); break;
                case ECarnivalEvent.EFFECT_SPEEDBOOST_START: CarnivalMapEvent_SpeedBoostStart(_eventData); break;
                case ECarnivalEvent.EFFECT_SPEEDBOOST_END: CarnivalMapEvent_SpeedBoostEnd(_eventData); break;
                case ECarnivalEvent.EFFECT_TELEPORT: CarnivalMapEvent_TeleportEffect(_eventData); break;
            }
        }
    }
}
