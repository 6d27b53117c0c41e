/*
 * Runs the Basement map's lifecycle hooks. On load it registers a BasementEvents module and
 * applies the mode's feature settings, and incoming map events go straight to that module. The fog
 * is driven by task progress: when enabled, it is set to zero progress at map start, and it
 * follows the global task progress after each local completion and on replication. Feature enable
 * and disable requests switch the fog and the rose door through SetFogState and SetRoseDoorState.
 * Most other lifecycle callbacks are empty. The rest hands out serialized scene references and
 * fixed sound choices.
 */
using Assets.Scripts.Objects;
using Cinemachine;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using UnityEngine;
using Managers.MapManagers;

namespace Managers.GameManagers
{
    public partial class BasementManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages, IMapHasRoofs, IMapHasDoors, IMapHasVents, IMapWithFeatures
    {
        /// <summary>
        /// Set only in OnMapLoad, and OnMapEventReceive dereferences it without a check, so map
        /// events must not arrive before the map has loaded.
        /// </summary>
        private BasementEvents eventsModule;
        
        [Separator("Map Handlers")]
        [SerializeField] private FogMapFeature fogFeature;
        [SerializeField] private RoseDoorMapFeature roseDoorFeature;
        public RoofHandler roofHandler;
        
        [Separator("Lake Kill")]
        [SerializeField] private Animator lakeCorpsePrefab;
        [SerializeField] private Transform lakeCorpseContainer;

        public static bool HasInstance => Instance != null;

        /// <summary>
        /// Searches the loaded scene with FindObjectOfType on every access instead of caching the
        /// result; it yields null when no BasementManager is active, which is what HasInstance
        /// tests.
        /// </summary>
        public static BasementManager Instance => FindObjectOfType<BasementManager>();

        public void OnMapLoad()
        {
            eventsModule = (BasementEvents)MapEventManager.RegisterEventModule(typeof(BasementEvents), this);
            // Runs after registration, so the events module already exists when the mode's
            // features are applied.
            this.SetFeaturesOfMode();
        }
        public void OnMapUnload() {}
        /// <summary>A new game starts with the fog thick again (no task done yet).</summary>
        public void OnMapStart()
        {
            // The IsEnabled check keeps a new game from switching on a fog feature that is turned
            // off, and a null field is skipped.
            if (fogFeature != null && fogFeature.IsEnabled)
                fogFeature.SetState(true, 0f);
        }
        public void OnMapStop() {}
        public void OnRoundStart(bool _isFirstRound) {}
        public void OnRoundStop() {}
        public void OnMeetingStart() {}
        public void OnMeetingStop() {}
        public void OnLocalTaskAssign(Objects.GameTask taskId) {}
        public bool IsTaskAssignable(string taskId) => true;
        public void OnLocalTaskCompleted(string taskId)
        {
            // The fog thins as the tasks get done.
            if (fogFeature != null && fogFeature.IsEnabled)
                fogFeature.SetState(true, TaskManager.GetGlobalProgress());
        }
        public void OnSabotageStart(string _sabotageId) {}
        public void OnSabotageStop(string _sabotageId) {}
        public void OnReconnectGame(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data) {}
        public void OnReconnectLocalPlayer(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data) {}
        public void OnReconnectOtherPlayers(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data) {}
        public void OnPlayerJoin(PlayableEntity _joiner) {}
        public void OnPlayerQuit(PlayableEntity _leaver) {}
        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) { }
        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) {}

        public void OnMapEventReceive(object[] _eventData)
            => eventsModule.OnMapEventReceive(_eventData);

        /// <summary>
        /// Built anew on each call, with the fog first and the rose door second.
        /// </summary>
        public MapFeature[] GetMapFeatures()
            => new MapFeature[]
            {
                fogFeature,
                roseDoorFeature
            };
        
        public void FeatureEnable(EMapFeature _feature)
        {
            // The looked-up feature is not used by any case; the fog and the rose door change
            // state here, and every other feature falls through with no effect.
            MapFeature feature = MainManager.Instance.map.GetMapFeature(_feature);

            switch (_feature)
            {
                case EMapFeature.Fog:
                    SetFogState(true);
                    break;
                case EMapFeature.RoseDoor:
                    SetRoseDoorState(true);
                    break;
            }
        }

        public void FeatureDisable(EMapFeature _feature)
        {
            // As in FeatureEnable, the lookup goes unused; only the fog and the rose door react,
            // here by passing false.
            MapFeature feature = MainManager.Instance.map.GetMapFeature(_feature);

            switch (_feature)
            {
                case EMapFeature.Fog:
                    SetFogState(false);
                    break;
                case EMapFeature.RoseDoor:
                    SetRoseDoorState(false);
                    break;
            }
        }

        /// <summary>
        /// Sets the fog to the given flag with the current global task progress, so it does not
        /// fall back to zero. Unlike OnMapStart, it does not check fogFeature.IsEnabled. The rose
        /// door and every other feature have no case here and are ignored.
        /// </summary>
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            MapFeature feature = MainManager.Instance.map.GetMapFeature(_feature);

            switch (_feature)
            {
                case EMapFeature.Fog:
                    fogFeature.SetState(_isEnabled, TaskManager.GetGlobalProgress());
                    break;
            }
        }

        public RoofHandler GetRoofs()
            => roofHandler;

        /// <summary>
        /// Plain accessors for the serialized lake corpse prefab and the transform assigned as its
        /// container.
        /// </summary>
        public Animator GetLakeCorpsePrefab() => lakeCorpsePrefab;
        public Transform GetLakeCorpseContainer() => lakeCorpseContainer;
        
        #region Sound Getters
        
        #region Map Sounds
        
        /// <summary>
        /// Fixed sound picks for meetings, doors and vents on this map; each call returns the same
        /// enum value.
        /// </summary>
        public ESoundSFX GetMeetingSound() => ESoundSFX.playerMeetingAlarm_metal;
        public ESoundSFX GetMeetingRecordScratchSound() => ESoundSFX.JermaCrashNLose;
        public ESoundSFX GetMeetingVotedSound() => ESoundSFX.MeetingVoted;
        
        public ESoundSFX GetDoorOpenSound() => ESoundSFX.JermaLampItOahn;
        public ESoundSFX GetDoorCloseSound() => ESoundSFX.JermaLampItZaaan;
        
        public ESoundSFX GetVentSound() => ESoundSFX.EnterVent;
        public ESoundSFX GetVentTransferSound() => ESoundSFX.ExitVent;
        
        #endregion

        /// <summary>
        /// These override GameplayMapManager's virtual sound getters with this map's choices; any
        /// getter not overridden here keeps the base version.
        /// </summary>
        public override ESoundSFX GetLightsOnSound() => ESoundSFX.LightFlicker;
        public override ESoundSFX GetLightsOffSound() => ESoundSFX.LightFlickerOff;
        public override ESoundSFX GetTaskCompleteSound() => ESoundSFX.taskCompletedHalloween;
        public override ESoundSFX GetTaskFailSound() => ESoundSFX.taskFailed;
        public override ESoundSFX GetEjectionTextSound() => ESoundSFX.EjectionText;
        public override ESoundSFX GetEmergencyMeetingSound() => ESoundSFX.playerMeetingStart_electric;
        public override ESoundSFX GetEmergencySoundLoop() => ESoundSFX.Basement_emergencylightloop;
        
        #endregion
    }
}
