/*
 * Runs the lounge, a MapManager that reports LoungeMode and implements roofs and doors but no
 * rounds, tasks or meetings. OnMapLoad registers LoungeEvents as its events module, and
 * OnMapEventReceive forwards each map event there, where the handler does nothing with it. On a
 * room update it points the home profile at the local player and opens the VR profile panel. The
 * claw machine panel opens only when it is not already open, the base FixedUpdate work is replaced
 * with nothing, and both door sounds are None.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.UI;
using Photon.Realtime;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// Lounge events arrive typed, but the handler has no cases, so every lounge event is received
    /// and dropped.
    /// </summary>
    public class LoungeEvents : MapEvents<LoungeManager, ELoungeEvent>
    {
        // ------------------------------------------------------------------------------
        protected override void OnMapEventReceive(ELoungeEvent _event, object[] _eventData)
        {
        }
        // ------------------------------------------------------------------------------
    }

    public class LoungeManager : MapManager, IMap, IMapHasRoofs, IMapHasDoors
    {
        //----------------------------------------------------------------------------------------------------------------------------
        #region MEMBERS

        [SeparatorAttribute("Handlers", true)]
        [SerializeField] private RoofHandler roofHandler;

        /// <summary>
        /// Set by OnMapLoad; OnMapEventReceive dereferences it, so events need the lounge to be
        /// loaded first.
        /// </summary>
        private LoungeEvents eventsModule;

        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        /// <summary>The lounge in the scene; null when none is.</summary>
        public new static LoungeManager Instance => FindObjectOfType<LoungeManager>();
        public override bool LoungeMode => true;

        // ---------------------------------------------------------------------------------------------------------------------------
        #region ROOM_METHODS
        /// <summary>The lounge loads: its events module is registered, so the room's map events reach it.</summary>
        public void OnMapLoad()
        {
            // A direct cast: a module of another type from the registry throws
            // InvalidCastException here.
            eventsModule = (LoungeEvents)MapEventManager.RegisterEventModule(typeof(LoungeEvents), this);
        }
        public void OnMapUnload() { }
        // No game starts in the lounge (its room hangs out: no lobby Start), so it never starts or stops.
        public void OnMapStart() { }
        public void OnMapStop() { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region RECONNECTION_METHODS
        public void OnReconnectGame(ReconnectionData _data) { }
        public void OnReconnectLocalPlayer(ReconnectionData _data) { }
        public void OnReconnectOtherPlayers(ReconnectionData _data) { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region PLAYER_METHODS
        // The lounge keeps nothing of its players (no rounds, tasks or meetings): a join or a quit changes nothing of it.
        public void OnPlayerJoin(PlayableEntity _joiner) { }
        public void OnPlayerQuit(PlayableEntity _leaver) { }

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) { }
        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) { }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------------
        #region UI_METHODS
        // ------------------------------------------------------------------------------
        protected override void UpdateRoom(RoomAdvancedInfo room)
        {
            // The && short-circuits, so SettingsManager.Instance is read only when HasInstance is
            // true; outside that test flag refreshRateMs is left as it is.
            if (SettingsManager.HasInstance && SettingsManager.Instance.App.TestMode.UICustomerEvent)
            {
                Const_CustomerEvent.refreshRateMs = 0;
            }

            // Open player's panel
            UIPanelManager.HomeSelectedPlayerProfile = UIPanelManager.LocalPlayerProfile;
            // HomeSelectedPlayerProfile is pointed at the local profile before the panel opens, so
            // that selection is already in place when it does.
            UIPanelManager.Instance.OpenPanel(EPanelID.VRPlayerProfile, true);
        }
        /// <summary>
        /// An empty override with no base call switches off whatever the base FixedUpdate does, for
        /// the lounge only.
        /// </summary>
        protected override void FixedUpdate()
        {
        }
        #endregion
        // ------------------------------------------------------------------------------
        #region EVENTS
        public void OnMapEventReceive(object[] _eventData)
        {
            eventsModule.OnMapEventReceive(_eventData);
        }
        #endregion
        // -------------------------------------
        #region GETS
        public RoofHandler GetRoofs() { return roofHandler; }
        #endregion
        // -------------------------------------------------------------
        #region CLAW MACHINE
        public void OpenClawMachinePanel()
        {
            // The guard stops a repeated call from opening the claw machine panel a second time
            // while it is open.
            if (UIPanelManager.Instance.IsPanelOpen(EPanelID.ClawMachine))
            {
                return;
            }

            UIPanelManager.Instance.OpenPanel(EPanelID.ClawMachine);
        }
        #endregion
        // ------------------------------------------------------------------------------
        #region AUDIO_GETS
        // MapHasDoors
        public ESoundSFX GetDoorOpenSound() { return ESoundSFX.None; }
        public ESoundSFX GetDoorCloseSound() { return ESoundSFX.None; }
        #endregion
        // ------------------------------------------------------------------------------
    }
}
