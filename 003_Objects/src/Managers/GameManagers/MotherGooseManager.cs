using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using Objects;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// Map controller for this level. It implements the lifecycle, round, meeting, sabotage,
    /// reconnection, player, feature, door, vent, jail, intercom and airlock callbacks. Every one
    /// of them here either does nothing or returns a fixed value.
    /// </summary>
    public class MotherGooseManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages, IMapHasJail, IMapHasIntercom, IMapHasAirlock, IMapHasDoors, IMapHasVents, IMapWithFeatures
    {
        private MotherGooseEvents eventsModule;
        // Prefabs
        [Separator("Prefabs")]
        [SerializeField] private BodyHandler spaceCorpsePrefab = null;

        // Map Features
        [Separator("Handlers")]
        [SerializeField] private JailHandler jailHandler = null;
        [SerializeField] private AirlockMapFeature airLockMapFeature = null;
        [SerializeField] private IntercomHandler intercomHandler = null;

        // Tutorial
        [Separator("Tutorial")]
        public ClippyTutorialArrows tutorialArrows = null;
        public GameObject tutorialGooseBlockers = null;
        public GameObject tutorialDuckBlockers = null;
        public GameObject tutorialDuckMedicalBlocker = null;
        
        // IOs
        [Separator("IOs")]
        public Prefabs.UI.Task_Panels.SubmitDailyReport_IO dailyReport = null;
        public Prefabs.UI.Task_Panels.IntercomRepair_IO intercomFix = null;
        public Prefabs.UI.Task_Panels.TestHotWater_IO testHotWater = null;
        public Prefabs.UI.Task_Panels.SendSignal_IO sendSignal = null;
        public Prefabs.UI.Task_Panels.GenomeSequencer_IO genomeSequencer = null;
        public Prefabs.UI.Task_Panels.ReactorStatusCheck reactorStatusCheck = null;
        public Prefabs.UI.Task_Panels.InitiateWarpSequence_IO initiateWarpSequence = null;
        public Prefabs.UI.Task_Panels.ScanIDCard_IO scanIdCard = null;

        /// <summary>
        /// Always false, and Instance is always null. Callers must check before dereferencing
        /// Instance.
        /// </summary>
        public static bool HasInstance => false;
        public static MotherGooseManager Instance { get { return null; } }

        #region Map events
        
        public void OnMapLoad() {}
        public void OnMapUnload() {}
        public void OnMapStart() {}
        public void OnMapStop() {}
        
        public void OnRoundStart(bool _isFirstRound) {}
        public void OnRoundStop() {}
        
        public void OnMeetingStart() {}
        public void OnMeetingStop() {}
        
        /// <summary>
        /// Always false, so no task id is reported as assignable on this map, whatever the id or
        /// null.
        /// </summary>
        public bool IsTaskAssignable(string taskId) { return false; }
        public void OnLocalTaskAssign(GameTask task) {}
        public void OnLocalTaskCompleted(string taskId) {}

        public void OnSabotageStart(string _sabotageId) {}
        public void OnSabotageStop(string _sabotageId) {}
        
        public void OnReconnectGame(ReconnectionData _data) {}
        public void OnReconnectLocalPlayer(ReconnectionData _data) {}
        public void OnReconnectOtherPlayers(ReconnectionData _data) {}
        
        public void OnPlayerJoin(PlayableEntity _joiner) {}
        public void OnPlayerQuit(PlayableEntity _leaver) {}

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) {}
        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) {}

        #endregion

        /// <summary>
        /// Ignores the payload, including a null or empty array.
        /// </summary>
        public void OnMapEventReceive(object[] _eventData) {}
        
        /// <summary>
        /// Has no effect, whether closeAgainAfterASecond is true or false.
        /// </summary>
        public override void ClosePanels(bool closeAgainAfterASecond) {}
        public override void ResetIOs() {}
        
        #region Features

        /// <summary>
        /// Returns null rather than an empty array, so callers that iterate must null-check first.
        /// </summary>
        public MapFeature[] GetMapFeatures() { return null; }

        /// <summary>
        /// Enable, disable and replication leave every EMapFeature unchanged.
        /// </summary>
        public void FeatureEnable(EMapFeature _feature) {}
        public void FeatureDisable(EMapFeature _feature) {}
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled) {}
        
        #endregion

        /// <summary>
        /// These getters return null even when the serialized fields are assigned in the inspector,
        /// so callers must handle null.
        /// </summary>
        public AirlockMapFeature GetAirlock() { return null; }
        public BodyHandler GetSpaceCorpsePrefab() { return null; }
        public IntercomHandler GetIntercom() { return null; }
        
        /// <summary>
        /// All sound getters here return default(ESoundSFX), the enum's zero value, and never a
        /// level-specific sound.
        /// </summary>
        public ESoundSFX GetMeetingSound() { return default(ESoundSFX); }
        public ESoundSFX GetMeetingRecordScratchSound() { return default(ESoundSFX); }
        public ESoundSFX GetMeetingVotedSound() { return default(ESoundSFX); }
        public ESoundSFX GetDoorOpenSound() { return default(ESoundSFX); }
        public ESoundSFX GetDoorCloseSound() { return default(ESoundSFX); }

        #region IMapHasJail

        public JailHandler GetJail() { return null; }
        public ESoundSFX GetJailSound() { return default(ESoundSFX); }

        #endregion
        
        public override ESoundSFX GetTaskCompleteSound() { return default(ESoundSFX); }
        public override ESoundSFX GetTaskFailSound() { return default(ESoundSFX); }
        public override ESoundSFX GetEjectionTextSound() { return default(ESoundSFX); }
        
        public void StopAllIntercoms() {}
        
        public ESoundSFX GetVentSound()
        {
            return default(ESoundSFX);
        }
        
        public ESoundSFX GetVentTransferSound()
        {
            return default(ESoundSFX);
        }
    }
}
