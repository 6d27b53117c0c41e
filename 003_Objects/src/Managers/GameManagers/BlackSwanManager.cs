/*
 * Runs the Black Swan map's lifecycle hooks and drives its task panels. On load it registers a
 * BlackSwanEvents module, whose handler does nothing, and applies the mode's features; map events
 * are forwarded to that module. Assigning a local task activates the matching IOActivator entry,
 * and closing panels disables them through IOActivator. ResetIOs and StopAllIntercoms walk the
 * eight serialized task IO fields one after another. The feature toggles look up the airlock but
 * change nothing. The rest returns serialized references and fixed sound choices.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Assets.Scripts.Objects;
using Cinemachine;
using DG.Tweening;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Photon.Pun;
using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace Managers.GameManagers
{
    public class BlackSwanManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages, IMapHasIntercom, IMapHasAirlock, IMapHasDoors, IMapHasVents, IMapWithFeatures
    {
        /// <summary>
        /// Set only in OnMapLoad and dereferenced by OnMapEventReceive without a check, so events
        /// must not arrive before the map has loaded.
        /// </summary>
        private BlackSwanEvents eventsModule;
        
        [Separator("Prefabs")]
        [SerializeField] private BodyHandler spaceCorpsePrefab;
        
        [Separator("Airlock")]
        [SerializeField] private AirlockMapFeature airLockMapFeature;
        
        [SerializeField] private IntercomHandler intercomHandler;
        
        [Separator("IOs")]
        public SubmitDailyReport_IO dailyReport;
        public IntercomRepair_IO intercomFix;
        public TestHotWater_IO testHotWater;
        public SendSignal_IO sendSignal;
        public GenomeSequencer_IO genomeSequencer;
        public ReactorStatusCheck reactorStatusCheck;
        public InitiateWarpSequence_IO initiateWarpSequence;
        public ScanIDCard_IO scanIdCard;

        public static bool HasInstance => Instance != null;

        /// <summary>
        /// FindObjectOfType searches the scene on every access. It returns null when no
        /// BlackSwanManager is loaded, which HasInstance relies on.
        /// </summary>
        public static BlackSwanManager Instance => FindObjectOfType<BlackSwanManager>();

        public void OnMapLoad()
        {
            eventsModule = (BlackSwanEvents)MapEventManager.RegisterEventModule(typeof(BlackSwanEvents), this);
            this.SetFeaturesOfMode();
        }
        public void OnMapUnload() {}
        public void OnMapStart() {}
        public void OnMapStop() {}
        public void OnRoundStart(bool _isFirstRound) {}
        public void OnRoundStop() {}
        public void OnMeetingStart() {}
        public void OnMeetingStop() {}
        /// <summary>
        /// Picks the panel entry from the task's taskId and IOType; OnLocalTaskCompleted is empty,
        /// so this class does nothing further when the task finishes.
        /// </summary>
        public void OnLocalTaskAssign(Objects.GameTask task) => IOActivator.Instance.ActivateEntry(task.taskId, task.IOType);
        /// <summary>
        /// Every task is accepted on this map, whatever its id.
        /// </summary>
        public bool IsTaskAssignable(string taskId) => true;
        public void OnLocalTaskCompleted(string taskId) {}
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
        /// Ignores _closeAgainAfterASecond and calls IOActivator.Instance.DisableAll.
        /// </summary>
        public override void ClosePanels(bool _closeAgainAfterASecond)
        {
            IOActivator.Instance.DisableAll();
        }
        
        /// <summary>
        /// Calls ResetIO on each of the eight public IO fields in a fixed order, so all eight are
        /// expected to be assigned in the scene.
        /// </summary>
        public override void ResetIOs()
        {
            dailyReport.ResetIO();
            intercomFix.ResetIO();
            testHotWater.ResetIO();
            sendSignal.ResetIO();
            genomeSequencer.ResetIO();
            reactorStatusCheck.ResetIO();
            initiateWarpSequence.ResetIO();
            scanIdCard.ResetIO();
        }
        
        /// <summary>
        /// Only the airlock is reported as a feature of this map, in a new array on each call.
        /// </summary>
        public MapFeature[] GetMapFeatures()
            => new MapFeature[]
            {
                airLockMapFeature
            };
        
        /// <summary>
        /// Looks up the feature without using it. The Airlock case is empty and other features fall
        /// through, so enabling changes nothing here.
        /// </summary>
        public void FeatureEnable(EMapFeature _feature)
        {
            MapFeature feature = MainManager.Instance.map.GetMapFeature(_feature);

            switch (_feature)
            {
                case EMapFeature.Airlock:
                    break;
            }
        }

        /// <summary>
        /// Same shape as FeatureEnable: disabling the airlock changes nothing in this class.
        /// </summary>
        public void FeatureDisable(EMapFeature _feature)
        {
            MapFeature feature = MainManager.Instance.map.GetMapFeature(_feature);

            switch (_feature)
            {
                case EMapFeature.Airlock:
                    break;
            }
        }

        /// <summary>
        /// Replicated airlock state is likewise ignored, and _isEnabled is never read.
        /// </summary>
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            MapFeature feature = MainManager.Instance.map.GetMapFeature(_feature);

            switch (_feature)
            {
                case EMapFeature.Airlock:
                    break;
            }
        }

        /// <summary>
        /// The same serialized airlock that GetMapFeatures reports.
        /// </summary>
        public AirlockMapFeature GetAirlock()
            => airLockMapFeature;

        /// <summary>
        /// Returns the serialized spaceCorpsePrefab; this class only stores it.
        /// </summary>
        public BodyHandler GetSpaceCorpsePrefab()
            => spaceCorpsePrefab;

        public IntercomHandler GetIntercom() => intercomHandler;
        
        #region Sound Getters
        
        #region Map Sounds
        
        public ESoundSFX GetMeetingSound() => ESoundSFX.BlackSwan_MeetingStart;
        public ESoundSFX GetMeetingRecordScratchSound() => ESoundSFX.BlackSwan_RecordScratch;
        public ESoundSFX GetMeetingVotedSound() => ESoundSFX._1_Button;
        
        public ESoundSFX GetDoorOpenSound() => ESoundSFX.DoorOpen;
        public ESoundSFX GetDoorCloseSound() => ESoundSFX.DoorClose;

        /// <summary>
        /// Entering a vent and moving between vents play the same sound on this map.
        /// </summary>
        public ESoundSFX GetVentSound() => ESoundSFX.vent;
        public ESoundSFX GetVentTransferSound() => ESoundSFX.vent;

        #endregion

        /// <summary>
        /// These override GameplayMapManager's virtuals. The lights and emergency sound getters are
        /// not overridden here, so they keep the base versions.
        /// </summary>
        public override ESoundSFX GetTaskCompleteSound() => ESoundSFX.BlackSwan_TaskComplete;
        public override ESoundSFX GetTaskFailSound() => ESoundSFX.BlackSwan_TaskIncomplete;
        public override ESoundSFX GetEjectionTextSound() => ESoundSFX.EjectionText;

        /// <summary>
        /// Calls StopIntercoms on the same eight IO fields as ResetIOs, though in a different order
        /// with intercomFix first. It does not touch intercomHandler.
        /// </summary>
        public void StopAllIntercoms()
        {
            intercomFix.StopIntercoms();
            dailyReport.StopIntercoms();
            testHotWater.StopIntercoms();
            sendSignal.StopIntercoms();
            genomeSequencer.StopIntercoms();
            reactorStatusCheck.StopIntercoms();
            initiateWarpSequence.StopIntercoms();
            scanIdCard.StopIntercoms();
        }
        
        #endregion
    }
}
