/*
 * Runs the Ancient Sands map for a game. On load it registers and wakes its events module and sets
 * the mode's features; map events that arrive afterwards are forwarded to that module. A running
 * sandstorm is ended on unload and on stop, and panels close at meetings and at the game's end,
 * where a meeting also shuts the passages on their current user. The sandstorm, passage ways and
 * roof handlers are exposed to shared feature code. Feature toggles go through one replicate
 * helper, with a Photon RPC as the remote entry. Most round, task, sabotage, reconnection and
 * player callbacks are empty, and each sound getter picks a fixed Lobby effect.
 */
using UnityEngine;
using Photon.Realtime;

using System;


using Managers.GameManagers;
using Objects;

using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;


namespace Managers.MapManagers
{
    #region MapManager

    /// <summary>
    /// Each capability interface is answered by a method below, many with empty bodies.
    /// </summary>
    public class AncientSandsManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages, IMapWithFeatures, IMapHasPassageWays, IMapHasRoofs, IMapHasSimpleRoofs, IMapHasSandstorm, IMapHasDoors
    {
        /// <summary>
        /// Registered in OnMapLoad. Map events received before then have no module to reach.
        /// </summary>
        private AncientSandsEvents eventsModule;

        #region Variables

        [Separator("Map Handlers and Objects", true)]

        [SerializeField]
        private SandstormMapFeature sandstormMapFeature;


        /// <summary>
        /// This must be assigned: ClosePanels(false) calls it without a null check, unlike the
        /// sandstorm and passages fields.
        /// </summary>
        public WarlockPanelHandler warlockPanelHandler;
        /// <summary>
        /// The roof handlers are returned as they are by GetRoofs and GetSimpleRoofs, so callers
        /// get null when one is unassigned.
        /// </summary>
        public RoofHandler roofHandler;
        public SimpleRoofHandler simpleRoofHandler;
        public GameObject magicMirrorVolume;

        [Separator("PassageWays", true)]
        [SerializeField]
        private PassageWaysMapFeature passageWaysFeature;

        #endregion


        /// <summary>
        /// True only while the map in play is this one.
        /// </summary>
        public static bool HasInstance
        {
            get
            {
                // This goes through Instance, so it is false both when no map is in play and when
                // another map is.
                return Instance != null;
            }
        }
        /// <summary>
        /// The map in play when it is this one; null otherwise.
        /// </summary>
        public static AncientSandsManager Instance
        {
            get
            {
                // The as cast yields null instead of throwing when the current map is of another
                // type.
                return GameplayMapManager.Instance as AncientSandsManager;
            }
        }

        #region Functions

        #region General


        /// <summary>
        /// The events module (the component on the map) is registered on each load, and its
        /// OnEventsAwake runs before any event is forwarded; the master sets the mode's features.
        /// </summary>
        public void OnMapLoad()
        {
            // RegisterEventModule returns a base type, hence the cast; the field is reassigned on
            // every load.
            eventsModule = (AncientSandsEvents)MapEventManager.RegisterEventModule(typeof(AncientSandsEvents), this);
            // This must come after registration and before any event is forwarded, since
            // OnMapEventReceive uses the field without a null check.
            eventsModule.OnEventsAwake();
            this.SetFeaturesOfMode();
        }

        /// <summary>
        /// This does the same sandstorm shutdown as OnMapStop but leaves panels alone; the
        /// IsSandstormOn check calls EndSandstorm only on a running storm.
        /// </summary>
        public void OnMapUnload()
        {
            if (sandstormMapFeature != null && sandstormMapFeature.IsSandstormOn())
                sandstormMapFeature.EndSandstorm();
        }

        public void OnMapStart()
        { }

        public void OnMapStop ()
        {
            // The game's end: the storm settles and the map's panels close.
            if (sandstormMapFeature != null && sandstormMapFeature.IsSandstormOn())
                sandstormMapFeature.EndSandstorm();
            // The false argument does a single immediate pass, which includes the warlock panel.
            ClosePanels(false);
        }

        #endregion
        #region Round

        public void OnRoundStart(bool _isFirstRound)
        { }

        public void OnRoundStop()
        { }

        #endregion
        #region Meetings

        public void OnMeetingStart()
        {
            // A meeting closes the map's panels and shuts the passages on whoever was in them.
            ClosePanels(false);
            // A null User means no one is in the passages, so there is nothing to disable.
            if (passageWaysFeature != null && passageWaysFeature.User != null)
                passageWaysFeature.Disable(passageWaysFeature.User);
        }

        public void OnMeetingStop()
        { }

        #endregion
        #region Local Tasks

        public void OnLocalTaskAssign(GameTask taskId)
        { }

        public bool IsTaskAssignable(string taskId)
        {
            // Every task of the map can be handed out.
            return true;
        }

        public void OnLocalTaskCompleted(string taskId)
        { }

        #endregion
        #region Sabotages

        public void OnSabotageStart(string _sabotageId)
        { }

        public void OnSabotageStop(string _sabotageId)
        { }

        #endregion
        #region Reconnection

        /// <summary>
        /// Reconnection callbacks restore no map-specific state here.
        /// </summary>
        public void OnReconnectGame(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        { }

        public void OnReconnectLocalPlayer(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        { }

        public void OnReconnectOtherPlayers(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        { }

        #endregion
        #region Players

        public void OnPlayerJoin(PlayableEntity _joiner)
        {
        }

        public void OnPlayerQuit(PlayableEntity _leaver)
        {
        }

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
        {
        }

        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
        {
        }

        #endregion

        #region Map

        #region Events

        public void OnMapEventReceive(object[] _eventData)
        {
            // The raw event array is handed to the module unchanged; the module's enum switch
            // picks the handler.
            eventsModule.OnMapEventReceive(_eventData);
        }


        #endregion
        #region Map Panels
        /// <summary>
        /// With true, this runs the base close in its delayed mode, schedules a later call by name,
        /// and returns before the warlock panel is touched. With false, it closes the warlock panel
        /// if it is open, then the base panels.
        /// </summary>
        public override void ClosePanels(bool _closeAgainAfterASecond)
        {
            if (_closeAgainAfterASecond)
            {
                base.ClosePanels(true);

                Invoke("ClosePanels", 1);
                return;
            }

            // The close message and the local close happen only when the warlock panel is actually
            // showing.
            if (warlockPanelHandler.CheckPanelOpen())
            {
                // The message names the window target and uses the handler's type name as its key,
                // and it is sent before the local close.
                ClientSend.ClosePanel(EPanelMessageTarget.Window, nameof(WarlockPanelHandler));
                warlockPanelHandler.ClosePanel();
            }
            // The base class closes the remaining panels last.
            base.ClosePanels(false);

        }
        #endregion
        #region Map Features

        /// <summary>
        /// The sandstorm and the passages (null entries while unset).
        /// </summary>
        public MapFeature[] GetMapFeatures()
        {
            // A new array is built on each call, always in the order sandstorm then passages.
            return new MapFeature[] { sandstormMapFeature, passageWaysFeature };
        }

        /// <summary>
        /// Enable and disable differ only in the flag passed to the shared FeatureReplicate helper.
        /// </summary>
        public void FeatureEnable(EMapFeature _feature)
        {
            this.FeatureReplicate(_feature, true);
        }

        public void FeatureDisable(EMapFeature _feature)
        {
            this.FeatureReplicate(_feature, false);
        }

        /// <summary>
        /// Photon calls this by name on receiving clients. It applies the change with
        /// FeatureReplicationLocal, not FeatureReplicate, so handling the RPC does not replicate it
        /// again.
        /// </summary>
        [Photon.Pun.PunRPC]
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            this.FeatureReplicationLocal(_feature, _isEnabled);
        }

        #endregion
        #region Special Map Behaviours

        public PassageWaysMapFeature GetPassageWays()
        {
            return passageWaysFeature;
        }

        /// <summary>
        /// The serialized field is returned as it is; callers such as the sandstorm event handler
        /// check for null.
        /// </summary>
        public SandstormMapFeature GetSandstorm()
        {
            return sandstormMapFeature;
        }

        public RoofHandler GetRoofs()
        {
            return roofHandler;
        }
        public SimpleRoofHandler GetSimpleRoofs()
        {
            return simpleRoofHandler;
        }


        #endregion
        #region Sounds
        #region Meeting Sound
        /// <summary>
        /// Each sound getter returns a fixed Lobby effect, so these map moments play the lobby's
        /// sounds.
        /// </summary>
        public ESoundSFX GetMeetingSound()
        {
            return ESoundSFX.Lobby_MeetingStart;
        }
        #endregion
        #region Meeting Object Sounds
        public ESoundSFX GetMeetingRecordScratchSound()
        {
            return ESoundSFX.Lobby_MeetingScratchingRecord;
        }
        public ESoundSFX GetMeetingVotedSound()
        {
            return ESoundSFX.Lobby_MeetingEmergencyButtonHasVoted;
        }
        #endregion
        #region Door Sounds
        public ESoundSFX GetDoorOpenSound()
        {
            return ESoundSFX.Lobby_DoorOpen;
        }
        public ESoundSFX GetDoorCloseSound()
        {
            return ESoundSFX.Lobby_DoorClose;
        }
        #endregion
        #region Light Sounds
        /// <summary>
        /// The light, task, ejection and emergency getters override GameplayMapManager, while the
        /// meeting and door getters above are not overrides.
        /// </summary>
        public override ESoundSFX GetLightsOnSound()
        {
            return ESoundSFX.Lobby_LightsOn;
        }
        public override ESoundSFX GetLightsOffSound()
        {
            return ESoundSFX.Lobby_LightsOff;
        }
        #endregion
        #region Tasks Sounds
        public override ESoundSFX GetTaskCompleteSound()
        {
            return ESoundSFX.Lobby_TaskCompleted;
        }
        public override ESoundSFX GetTaskFailSound()
        {
            return ESoundSFX.Lobby_TaskFailed;
        }
        #endregion
        #region Ejection Sonuds
        public override ESoundSFX GetEjectionTextSound()
        {
            return ESoundSFX.Lobby_EjectionShowText;
        }
        #endregion
        #region Emergency Sounds
        public override ESoundSFX GetEmergencyMeetingSound()
        {
            return ESoundSFX.Lobby_EmergencyMeeting;
        }
        public override ESoundSFX GetEmergencySoundLoop()
        {
            return ESoundSFX.Lobby_EmergencyLoop;
        }
        #endregion
        #endregion

        #endregion

        #endregion
    }

    #endregion
}
