using Photon.Pun;
using UnityEngine.InputSystem;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>A match is being played (the round is on).</summary>
        public static bool InMission => instance != null && instance.IsInGame();

        /// <summary>The client has lost its connection to the game server.</summary>
        public static bool ConnectionProblem => !PhotonNetwork.IsConnected;

        /// <summary>The client is connecting again after losing its connection.</summary>
        public bool Reconnecting => PhotonNetwork.NetworkClientState == Photon.Realtime.ClientState.ConnectingToMasterServer
            || PhotonNetwork.NetworkClientState == Photon.Realtime.ClientState.ConnectingToGameServer;

        /// <summary>The push-to-talk key (the game controls' "Ptt" action) is held, while no text field has the keyboard.</summary>
        public bool TalkingPtt => (InputSystem.actions?.FindAction(nameof(InputManager.EInputAction_GameControls.Ptt))?.IsPressed() ?? false) && !InputManager.IsInputFieldFocused();

        /// <summary>The seconds the voice has been reactivated for, which the voice client counts.</summary>
        public float VoiceReactivationTimer;
    }
}
