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
    /// reconnection, player, feature, door, vent, jail, intercom and airlock callbacks: its panels
    /// start afresh with the game and close (its intercoms silent) at meetings and the game's end;
    /// the airlock is its feature. Rounds, sabotages, reconnections and joins need nothing of it.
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
        /// True only while the map in play is this one; Instance is null otherwise, so callers must
        /// check before dereferencing it.
        /// </summary>
        public static bool HasInstance => Instance != null;
        public static MotherGooseManager Instance { get { return GameplayMapManager.Instance as MotherGooseManager; } }

        #region Map events
        
        public void OnMapLoad()
        {
            eventsModule = (MotherGooseEvents)MapEventManager.RegisterEventModule(typeof(MotherGooseEvents), this);
            this.SetFeaturesOfMode();
        }
        public void OnMapUnload() {}
        public void OnMapStart()
        {
            ResetIOs();
        }
        public void OnMapStop()
        {
            ClosePanels(false);
            StopAllIntercoms();
        }
        
        public void OnRoundStart(bool _isFirstRound) {}
        public void OnRoundStop() {}
        
        public void OnMeetingStart()
        {
            ClosePanels(false);
            StopAllIntercoms();
        }
        public void OnMeetingStop() {}
        
        /// <summary>
        /// Every task of the map can be handed out.
        /// </summary>
        public bool IsTaskAssignable(string taskId) { return true; }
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
        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
        {
            // Lost to space (the airlock): the body floats there.
            if (_killed != null && _deathReason == EDeathReason.Special_Space && spaceCorpsePrefab != null)
                Instantiate(spaceCorpsePrefab, _killed.transform.position, Quaternion.identity);
        }

        #endregion

        /// <summary>
        /// Ignores the payload, including a null or empty array: the map has no events of its own.
        /// </summary>
        public void OnMapEventReceive(object[] _eventData) {}
        
        public override void ClosePanels(bool closeAgainAfterASecond)
        {
            base.ClosePanels(closeAgainAfterASecond);
        }
        /// <summary>Each panel is null-checked, as any of them may be left unassigned in the scene.</summary>
        public override void ResetIOs()
        {
            base.ResetIOs();
            if (dailyReport) dailyReport.ResetIO();
            if (intercomFix) intercomFix.ResetIO();
            if (testHotWater) testHotWater.ResetIO();
            if (sendSignal) sendSignal.ResetIO();
            if (genomeSequencer) genomeSequencer.ResetIO();
            if (reactorStatusCheck) reactorStatusCheck.ResetIO();
            if (initiateWarpSequence) initiateWarpSequence.ResetIO();
            if (scanIdCard) scanIdCard.ResetIO();
        }
        
        #region Features

        /// <summary>
        /// The map's one feature, the airlock (a null entry while unset).
        /// </summary>
        public MapFeature[] GetMapFeatures()
        {
            return new MapFeature[] { airLockMapFeature };
        }

        /// <summary>
        /// Enable and disable reach every client through replication.
        /// </summary>
        public void FeatureEnable(EMapFeature _feature)
        {
            this.FeatureReplicate(_feature, true);
        }
        public void FeatureDisable(EMapFeature _feature)
        {
            this.FeatureReplicate(_feature, false);
        }
        [Photon.Pun.PunRPC]
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            this.FeatureReplicationLocal(_feature, _isEnabled);
        }
        
        #endregion

        public AirlockMapFeature GetAirlock()
        {
            return airLockMapFeature;
        }
        public BodyHandler GetSpaceCorpsePrefab()
        {
            return spaceCorpsePrefab;
        }
        public IntercomHandler GetIntercom()
        {
            return intercomHandler;
        }
        
        /// <summary>
        /// The map's own sounds.
        /// </summary>
        public ESoundSFX GetMeetingSound()
        {
            return ESoundSFX.Map_MotherGoose_Meeting;
        }
        public ESoundSFX GetMeetingRecordScratchSound()
        {
            return ESoundSFX.Map_MotherGoose_Meeting_RecordScratch;
        }
        public ESoundSFX GetMeetingVotedSound()
        {
            return ESoundSFX.Map_MotherGoose_Meeting_Voted;
        }
        public ESoundSFX GetDoorOpenSound()
        {
            return ESoundSFX.Map_MotherGoose_Door_Open;
        }
        public ESoundSFX GetDoorCloseSound()
        {
            return ESoundSFX.Map_MotherGoose_Door_Close;
        }

        #region IMapHasJail

        public JailHandler GetJail()
        {
            return jailHandler;
        }
        public ESoundSFX GetJailSound()
        {
            return ESoundSFX.Map_MotherGoose_Jail;
        }

        #endregion
        
        public override ESoundSFX GetTaskCompleteSound()
        {
            return ESoundSFX.Map_MotherGoose_Task_Complete;
        }
        public override ESoundSFX GetTaskFailSound()
        {
            return ESoundSFX.Map_MotherGoose_Task_Fail;
        }
        public override ESoundSFX GetEjectionTextSound()
        {
            return ESoundSFX.Map_MotherGoose_Ejection_Text;
        }
        
        public void StopAllIntercoms()
        {
            // Each panel is null-checked, as in ResetIOs.
            if (intercomFix) intercomFix.StopIntercoms();
            if (dailyReport) dailyReport.StopIntercoms();
            if (testHotWater) testHotWater.StopIntercoms();
            if (sendSignal) sendSignal.StopIntercoms();
            if (genomeSequencer) genomeSequencer.StopIntercoms();
            if (reactorStatusCheck) reactorStatusCheck.StopIntercoms();
            if (initiateWarpSequence) initiateWarpSequence.StopIntercoms();
            if (scanIdCard) scanIdCard.StopIntercoms();
        }
        
        public ESoundSFX GetVentSound()
        {
            return ESoundSFX.Map_MotherGoose_Vent;
        }
        
        public ESoundSFX GetVentTransferSound()
        {
            return ESoundSFX.Map_MotherGoose_Vent_Transfer;
        }
    }
}
