/*
 * Runs the jungle temple map: it answers the round, meeting, task, sabotage, reconnection and
 * player callbacks of its map interfaces, most of them with no action, and hands network map
 * events to the events module that OnMapLoad registers. Its one working feature is the passage
 * ways. A meeting shuts them on their current user, and the feature calls set the feature's
 * IsEnabled flag and enable or disable it on the local entity. Panels close through the base
 * class, with a tooltip close queued behind them, and every sound getter here returns
 * ESoundSFX.None.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Realtime;
using UnityEngine;
using Handlers.GameHandlers.SpecialBehaviour;

namespace Managers.GameManagers
{
    public class JungleTempleManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages, IMapHasPassageWays, IMapHasDoors, IMapHasCorpseSplatter, IMapWithFeatures
    {
        //----------------------------------------------------------------------------------------------------------------------------
        #region MEMBERS
        [SeparatorAttribute("Prefabs", true)]
        [SerializeField] private BodyHandler corpseSplatterPrefab;

        /// <summary>
        /// Assigned in the scene: the feature methods and GetMapFeatures use it with no null check,
        /// while OnMeetingStart checks it, so only meetings tolerate it being unset.
        /// </summary>
        [SeparatorAttribute("PassageWays", true)]
        [SerializeField] private PassageWaysMapFeature passageWaysFeature;

        /// <summary>
        /// Null until OnMapLoad runs; OnMapEventReceive dereferences it, so map events need the map
        /// to be loaded first.
        /// </summary>
        private JungleTempleEvents eventsModule;

        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        public static bool HasInstance => Instance != null;
        /// <summary>
        /// An as-cast on the base singleton: when the current map manager is another map, this
        /// yields null and HasInstance is false, with no cast exception.
        /// </summary>
        public new static JungleTempleManager Instance => GameplayMapManager.Instance as JungleTempleManager;

        // ---------------------------------------------------------------------------------------------------------------------------
        #region ROOM_METHODS
        /// <summary>The map loads: its events module is registered, so the room's map events reach it; the master sets the mode's features.</summary>
        public void OnMapLoad()
        {
            // A direct cast: a module of any other type from the registry throws
            // InvalidCastException here.
            eventsModule = (JungleTempleEvents)MapEventManager.RegisterEventModule(typeof(JungleTempleEvents), this);
            this.SetFeaturesOfMode();
        }
        /// <summary>
        /// Loading is the only room step with work here; unload, start and stop leave the map as it
        /// is.
        /// </summary>
        public void OnMapUnload() { }
        public void OnMapStart() { }
        public void OnMapStop() { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region EVENTS_METHODS
        public void OnRoundStart(bool _isFirstRound) { }
        public void OnRoundStop() { }

        /// <summary>A meeting starts: the passages shut on the local player.</summary>
        public void OnMeetingStart()
        {
            // Both checks are needed: the feature may be unassigned, and User is null when the
            // feature has no current user, in which case nothing is disabled.
            if (passageWaysFeature != null && passageWaysFeature.User != null) passageWaysFeature.Disable(passageWaysFeature.User);
        }
        public void OnMeetingStop() { }

        public void OnLocalTaskAssign(GameTask taskId) { }
        /// <summary>
        /// Every task of the map can be handed out.
        /// </summary>
        public bool IsTaskAssignable(string taskId) { return true; }
        public void OnLocalTaskCompleted(string taskId) { }

        public void OnSabotageStart(string _sabotageId) { }
        public void OnSabotageStop(string _sabotageId) { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region UI_METHODS
        public override void ClosePanels(bool closeAgainAfterASecond)
        {
            base.ClosePanels(closeAgainAfterASecond);
            // Unity's Invoke finds CloseAllToolTipHolder by name on this component, so renaming
            // that method breaks the call with no compile error. The delay is 0 s for a single
            // close and 0.1 s when the caller asks to close again.
            Invoke("CloseAllToolTipHolder", (!closeAgainAfterASecond) ? 0f : 0.1f);
        }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region RECONNECTION_METHODS
        public void OnReconnectGame(ReconnectionData _data) { }
        public void OnReconnectLocalPlayer(ReconnectionData _data) { }
        public void OnReconnectOtherPlayers(ReconnectionData _data) { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region PLAYER_METHODS
        public void OnPlayerJoin(PlayableEntity _joiner) { }
        public void OnPlayerQuit(PlayableEntity _leaver) { }

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) { }
        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region EVENTS
        public void OnMapEventReceive(object[] _eventData)
        {
            // The raw payload goes through unchanged; the module decides what each event means.
            eventsModule.OnMapEventReceive(_eventData);
        }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region FEATURES
        public MapFeature[] GetMapFeatures()
        {
            // A new one-element array on each call; its entry is null if no passage feature was
            // assigned.
            return new MapFeature[1] { this.passageWaysFeature };
        }
        public void FeatureEnable(EMapFeature _feature)
        {
            // Only PassageWays has a case, here and in FeatureDisable; any other feature changes
            // nothing.
            switch (_feature)
            {
                case EMapFeature.PassageWays:
                    passageWaysFeature.IsEnabled = false;
                    passageWaysFeature.Enable(PlayerManager.LocalEntity);
                    break;
            }
        }
        public void FeatureDisable(EMapFeature _feature)
        {
            switch (_feature)
            {
                case EMapFeature.PassageWays:
                    passageWaysFeature.IsEnabled = true;
                    passageWaysFeature.Disable(PlayerManager.LocalEntity);
                    break;
            }
        }
        /// <summary>
        /// Replication only copies the flag it is given: unlike FeatureEnable and FeatureDisable,
        /// it calls neither Enable nor Disable on any entity.
        /// </summary>
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            switch (_feature)
            {
                case EMapFeature.PassageWays:
                    passageWaysFeature.IsEnabled = _isEnabled;
                    break;
            }
        }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region GETS
        public PassageWaysMapFeature GetPassageWays() { return passageWaysFeature; }
        public BodyHandler GetSplatterCorpsePrefab() { return corpseSplatterPrefab; }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region AUDIO_GETS
        // MapWithMeetings
        public ESoundSFX GetMeetingSound() { return ESoundSFX.None; }
        public ESoundSFX GetMeetingRecordScratchSound() { return ESoundSFX.None; }
        public ESoundSFX GetMeetingVotedSound() { return ESoundSFX.None; }

        // MapHasDoors
        public ESoundSFX GetDoorOpenSound() { return ESoundSFX.None; }
        public ESoundSFX GetDoorCloseSound() { return ESoundSFX.None; }

        // MapWithSounds
        public override ESoundSFX GetLightsOnSound() { return ESoundSFX.None; }
        public override ESoundSFX GetLightsOffSound() { return ESoundSFX.None; }

        /// <summary>
        /// These overrides replace the base class's task sounds with None for this map.
        /// </summary>
        public override ESoundSFX GetTaskCompleteSound() { return ESoundSFX.None; }
        public override ESoundSFX GetTaskFailSound() { return ESoundSFX.None; }

        public override ESoundSFX GetEjectionTextSound() { return ESoundSFX.None; }

        /// <summary>
        /// The emergency meeting sounds are None as well; MallEvents reads GetEmergencyMeetingSound
        /// through MapManager.Instance.
        /// </summary>
        public override ESoundSFX GetEmergencyMeetingSound() { return ESoundSFX.None; }
        public override ESoundSFX GetEmergencySoundLoop() { return ESoundSFX.None; }
        #endregion
    }
}
