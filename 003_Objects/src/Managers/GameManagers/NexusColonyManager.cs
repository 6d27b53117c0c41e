using System.Linq;
using AWS.AppSync.Client;
using UnityEngine;
using Prefabs.UI;
using Prefabs.UI.Task_Panels;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using ExitGames.Client.Photon;
using Handlers.Eagleton;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using Assets.Scripts.Managers.ConnectionManagers;
using UnityEngine.UI;
using Utilities;

namespace Managers.GameManagers
{
    /// <summary>
    /// Map manager for this map: wires its features, intercom, corpse splatter prefab and task
    /// panels into the shared map interfaces, and supplies the map's sound choices.
    /// </summary>
    public class NexusColonyManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings,
        IMapWithSabotages, IMapHasIntercom, IMapHasDoors, IMapHasVents, IMapHasShuttle, IMapHasCorpseSplatter,
        IMapHasTeleporters, IMapHasNexusTeleporter, IMapWithFeatures
    {
        private NexusColonyEvents eventsModule;
        [Separator("Prefabs", true)]
        [SerializeField] private BodyHandler corpseSplatterPrefab;
        
        [Separator("Handlers", true)]
        [SerializeField] private ShuttleMapFeature shuttleMapFeature;
        
        [SerializeField] private TeleporterNexusMapFeature teleporterNexusMapFeature;
        
        [SerializeField] private IntercomHandler intercomHandler;
        
        [Separator("IOs", true)]
        public SubmitDailyReport_IO dailyReport; 
        public IntercomRepair_IO intercomFix;
        public TestHotWater_IO testHotWater;
        public SendSignal_IO sendSignal;
        public GenomeSequencer_IO genomeSequencer;
        public InitiateWarpSequence_IO initiateWarpSequence;
        public ScanIDCard_IO scanIdCard;
        
        /// <summary>
        /// Instance of the NexusColonyManager
        /// </summary>
        public static NexusColonyManager Instance => !HasInstance
            ? null
            : NucleusInstance != null
                ? NucleusInstance.GetComponentInChildren<NexusColonyManager>()
                : null;
        
        /// <summary>
        /// Checks if the instance of the NexusColonyManager is initialized
        /// </summary>
        public static bool HasInstance => NucleusInstance != null && NucleusInstance.GetComponentInChildren<NexusColonyManager>() != null;
        
        /// <summary>
        /// Called when the game event was loaded (in every instance)
        /// </summary>
        public void OnMapLoad()
        {
            eventsModule = (NexusColonyEvents)MapEventManager.RegisterEventModule(typeof(NexusColonyEvents), this);
            // Only the master client reads feature states from the map data; other clients receive
            // them through FeatureReplication, so each feature is set once per room.
            this.SetFeaturesOfMode();
            // Runs on every client, master or not, so door state starts fresh locally.
            DoorsHandler.ResetAll();
        }

        /// <summary>The map unloads: its features go off, its intercoms stop.</summary>
        public void OnMapUnload()
        {
            GetMapFeatures().ForEach(feature => feature?.SetFeature(false));
            StopAllIntercoms();
        }

        /// <summary>The game starts: the map's panels start afresh, its doors open.</summary>
        public void OnMapStart()
        {
            ResetIOs();
            DoorsHandler.ResetAll();
        }

        /// <summary>The game ends: the panels close, the intercoms stop.</summary>
        public void OnMapStop()
        {
            ClosePanels(false);
            StopAllIntercoms();
        }

        /// <summary>
        /// Callbacks this map does not react to (rounds, tasks, sabotages, reconnections, joins, quits, deaths);
        /// they exist to satisfy the map interfaces.
        /// </summary>
        public void OnRoundStart(bool _isFirstRound) {}
        public void OnRoundStop() {}

        /// <summary>A meeting starts: the map's panels close and its intercoms fall silent.</summary>
        public void OnMeetingStart()
        {
            ClosePanels(false);
            StopAllIntercoms();
        }

        public void OnMeetingStop() {}
        public void OnLocalTaskAssign(GameTask taskId) {}
        /// <summary>
        /// Every task of the map can be handed out.
        /// </summary>
        public bool IsTaskAssignable(string taskId) { return true; }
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

        /// <summary>
        /// Handle the reception of Photon events
        /// </summary>
        /// <param name="_eventData"> The data stored in the event </param>
        public void OnMapEventReceive(object[] _eventData) { eventsModule.OnMapEventReceive(_eventData); }

        /// <summary>
        /// Closes all active panels in the round that can be opened by pressing the Tab button when inside of it
        /// Useful after the last round to close the active panels
        /// </summary>
        /// <param name="_closeAgainAfterASecond">If true, the panels will be closed twice: one immediately and one after a second</param>
        public override void ClosePanels(bool _closeAgainAfterASecond)
        {
            // The base panels close first, then the map's own interaction panels.
            base.ClosePanels(_closeAgainAfterASecond);
            ResurrectionPanel.CancelInteraction();
            ShuttleActivationPanel.CancelInteraction();
            ShuttleCodePanel.CancelInteraction();
            ShuttleEmergencyPanel.CancelInteraction();
            if (!_closeAgainAfterASecond) return;
            // Second pass of the same four cancels, reached only when the caller asks for a repeat
            // close.
            ResurrectionPanel.CancelInteraction();
            ShuttleActivationPanel.CancelInteraction();
            ShuttleCodePanel.CancelInteraction();
            ShuttleEmergencyPanel.CancelInteraction();
        }

        /// <summary>
        /// Resets all of the IO Panels used by the map
        /// </summary>
        public override void ResetIOs()
        {
            // Each panel is null-checked because any of them may be left unassigned in the
            // inspector.
            base.ResetIOs();
            if (dailyReport) dailyReport.ResetIO();
            if (intercomFix) intercomFix.ResetIO();
            if (testHotWater) testHotWater.ResetIO();
            if (sendSignal) sendSignal.ResetIO();
            if (genomeSequencer) genomeSequencer.ResetIO();
            if (initiateWarpSequence) initiateWarpSequence.ResetIO();
            if (scanIdCard) scanIdCard.ResetIO();
        }

        /// <summary>
        /// A new array is built on each call; every entry here must have a distinct feature
        /// identifier, since FeatureReplication acts only on the first match.
        /// </summary>
        public MapFeature[] GetMapFeatures()
        {
            return new MapFeature[]
            {
                shuttleMapFeature, 
                teleporterNexusMapFeature,
            };
        }

        public void FeatureEnable(EMapFeature _feature)
        {
            // Sent to all clients, this one included, so the local state changes through the same
            // RPC path as everyone else's; if the map has no photon view, nothing is sent and nothing
            // changes.
            photonView?.RPC(nameof(FeatureReplication), 
                RpcTarget.All,
                _feature, 
                true);
        }
        
        public void FeatureDisable(EMapFeature _feature)
        {
            photonView?.RPC(nameof(FeatureReplication), 
                RpcTarget.All,
                _feature, 
                false);
        }
        
        /// <summary>
        /// Invoked by RPC on every client; an identifier that this map does not have is ignored.
        /// </summary>
        [PunRPC]
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            GetMapFeatures()
                .FirstOrDefault(feature => feature.GetFeatureIdentifier == _feature)
                ?.SetFeature(_isEnabled);
        }

        public ShuttleMapFeature GetShuttle()
        {
            return shuttleMapFeature;
        }

        /// <summary>
        /// Both getters return the same object, which serves as the plain teleporter and as the
        /// nexus teleporter.
        /// </summary>
        public TeleporterMapFeature GetTeleporter() => teleporterNexusMapFeature;

        public TeleporterNexusMapFeature GetNexusTeleporter() => teleporterNexusMapFeature;

        public IntercomHandler GetIntercom()
        {
            return intercomHandler;
        }

        public BodyHandler GetSplatterCorpsePrefab()
        {
            return corpseSplatterPrefab;
        }

        public ESoundSFX GetMeetingSound()
        {
            return ESoundSFX.MeetingStickyBuzzer;
        }

        public ESoundSFX GetMeetingRecordScratchSound()
        {
            return ESoundSFX.MeetingRecordScratch;
        }
        
        public ESoundSFX GetMeetingVotedSound()
        {
            return ESoundSFX.MeetingVotedNexusColonyPop;
        }

        public ESoundSFX GetDoorOpenSound()
        {
            return ESoundSFX.DoorOpen;
        }
        
        public ESoundSFX GetDoorCloseSound()
        {
            return ESoundSFX.DoorClose;
        }

        public ESoundSFX GetVentSound()
        {
            return ESoundSFX.VentInsert;
        }

        public ESoundSFX GetVentTransferSound()
        {
            return ESoundSFX.VentTransfer;
        }

        public override ESoundSFX GetTaskCompleteSound()
        {
            return ESoundSFX.TaskComplete;
        }

        public override ESoundSFX GetTaskFailSound()
        {
            return ESoundSFX.TaskFail;
        }
        
        public override ESoundSFX GetEjectionTextSound()
        {
            return ESoundSFX.EjectTypewriter;
        }

        /// <summary>
        /// Searches the whole scene, so it stops intercoms that this manager does not reference.
        /// </summary>
        public void StopAllIntercoms()
        {
            IntercomHandler[] intercoms = FindObjectsOfType<IntercomHandler>();
            foreach (IntercomHandler intercom in intercoms)
            {
                intercom.StopPlaying();
            }
        }
    }
}
