
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using TMPro;

using Photon.Realtime;



using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.MapManagers;
using Handlers.GameHandlers.SpecialBehaviour;


namespace Managers.GameManagers
{
    /// <summary>
    /// Tutorial game mode. Round, meeting, player and reconnection callbacks have empty bodies, so
    /// only the tutorial chosen, the setup, the steps and event forwarding act.
    /// </summary>
    public partial class TutorialManager : GameModeManager, IGameMode, IGameModeWithRounds, IGameModeWithMeetings
    {
        /// <summary>
        /// Receives tutorial events forwarded by OnGameModeEventReceive.
        /// </summary>
        private TutorialEvents eventsModule;
        private GameModeSetup_Tutorial setup;

        /// <summary>
        /// Static, so it is shared by all instances and holds its value across mode loads until set
        /// again. Starts as the Fun tutorial.
        /// </summary>
        public static ETutorialType TutorialType = ETutorialType.Fun;

        #region Functions
        #region General

        /// <summary>The tutorial played is the one the menu chose for the room.</summary>
        public void OnGameModePreload()
        {
            CreateRoomHandler handler = GameCreator.Instance.CreateHandler;
            if (handler.IsTutorial && handler.TutorialInfo.tutorialType != ETutorialType.None)
                TutorialType = handler.TutorialInfo.tutorialType;
        }

        /// <summary>
        /// The setup object is rebuilt on every load, and its ModesSetup runs right away with this
        /// manager as owner.
        /// </summary>
        public void OnGameModeLoad(GameModeUI _ui)
        {
            //Setup
            setup = new GameModeSetup_Tutorial(this);
            setup.ModesSetup();
            eventsModule = new TutorialEvents { Owner = this };
            eventsModule.Listen();
        }


        public void OnGameModeUnload()
        {
            eventsModule?.StopListening();
            eventsModule = null;
        }

        /// <summary>
        /// The tutorial starts from its first step, with its pickups back in place: the duck's tutorial is played as the
        /// duck (the master client hands its player the Duck, as the roles' hand-out does); the guide (the main manager's
        /// clippy handler) hears the game, knows the saved tutorial options and starts the tutorial chosen.
        /// </summary>
        public void OnGameModeStart()
        {
            if (TutorialType == ETutorialType.Duck && Photon.Pun.PhotonNetwork.IsMasterClient && PlayerController.LocalPlayerController != null)
                PlayerController.LocalPlayerController.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), Photon.Pun.RpcTarget.All, (int)RoleType.Duck);
            TutorialStep = 0;
            PartTwoCharacterCreated = false;
            ResetAllPickupMode();
            ClippyTutorialManager guide = MainManager.I.clippyHandler;
            if (guide == null)
                return;
            guide.AddGameEventsCallbacks();
            guide.UpdateTutorialOptions(OptionsDataManager.GetSavedTutorialOptions(OptionsDataManager.Instance.OptionSaveData));
            guide.StartTutorial(Clippy.currentTutorialState);
        }

        /// <summary>The tutorial stops: the guide's message closes.</summary>
        public void OnGameModeStop()
        {
            if (MainManager.I.clippyHandler != null)
                MainManager.I.clippyHandler.CloseTutorialMessage(false);
        }


        public void OnRoundStart(bool _isFirstRound)
        { }

        public void OnRoundStop()
        { }

        public void OnMeetingStart()
        { }

        public void OnMeetingStop()
        { }

        #endregion
        #region Reconnection

        public void OnReconnectGame(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        { }

        public void OnReconnectLocalPlayer(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        { }

        public void OnReconnectOtherPlayers(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        { }

        #endregion
        #region Spectators

        public void OnSpectatorInfoReceived(Assets.Scripts.Managers.ConnectionManagers.SpectatorInfo _data, object[] _additionalData)
        { }

        #endregion
        #region Players

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
        {
        }

        public void OnPlayerQuit(PlayableEntity _leaver)
        {
        }

        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
        {
        }

        #endregion

        #region Game Mode

        #region Events

        /// <summary>
        /// All tutorial events go to the events module, with their data passed on as is.
        /// </summary>
        public void OnGameModeEventReceive(ETutorialEvent _ev, object[] _data)
        {
            eventsModule.OnGameModeEventReceive(_ev, _data);
        }


        #endregion
        #region Data Tutorial Info

        /// <summary>
        /// The room's tutorial info for the tutorial type.
        /// </summary>
        public static Objects.TutorialInfo GenerateTutorialInfo(ETutorialType _tutorialType)
        {
            return new Objects.TutorialInfo(_tutorialType);
        }

        #endregion
        #region Position and SpawnLocations

        /// <summary>
        /// Fixed world spawn point for this mode: x 35, y 12.
        /// </summary>
        public Vector2 GetDefaultSpawnPosition()
        {
            return new Vector2(35f, 12f);
        }

        /// <summary>
        /// Name of the starting location. It has to match a location name known to the map side.
        /// </summary>
        public string GetDefaultStartingLocation()
        {
            return "Basement";
        }

        #endregion
        #endregion
        #endregion
    }
}
