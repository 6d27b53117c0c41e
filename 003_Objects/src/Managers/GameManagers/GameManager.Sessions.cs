using System;

namespace Managers.GameManagers
{
    /// <summary>
    /// The session the menu sets up: its network, the way the player joins it, its map, and the invitations that start it.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The session's map; None until one is chosen.</summary>
        public EMap _map = EMap.None;

        private ENetworkingMode networkingMode;
        private NetworkingMode networkGameMode = NetworkingMode.Photon;

        /// <summary>How many local players the last local invitation was for.</summary>
        public int invitedLocalPlayers;

        /// <summary>Raised when an invitation is launched, with the session's network.</summary>
        public event Action<ENetworkingMode> OnInvitationLaunched;

        public ENetworkingMode GetGameMode() => networkingMode;

        public void SetGameMode(ENetworkingMode mode) => networkingMode = mode;

        public NetworkingMode GetNetworkGameMode() => networkGameMode;

        /// <summary>The way of joining: the player's choice (no choice counts as hosting) on the session's network, in ESelectMap's order.</summary>
        public GameModesData.ESelectMap GetCurrentGameMode()
        {
            int choice = ModeChoosen == NetworkGameController.ModeEnum.EMPTY ? 0 : (int)ModeChoosen - (int)NetworkGameController.ModeEnum.HOST;
            int network = networkingMode == ENetworkingMode.Steam ? 2 : 0;
            return (GameModesData.ESelectMap)(choice * 3 + network);
        }

        /// <summary>Hosts a local session for the number of players.</summary>
        public void LaunchLocalInvitation(int players)
        {
            SetGameMode(ENetworkingMode.Local);
            networkGameMode = NetworkingMode.Local;
            ModeChoosen = NetworkGameController.ModeEnum.HOST;
            invitedLocalPlayers = players;
            OnInvitationLaunched?.Invoke(ENetworkingMode.Local);
        }

        /// <summary>Hosts a Steam session.</summary>
        public void LaunchSteamInvitation()
        {
            SetGameMode(ENetworkingMode.Steam);
            networkGameMode = NetworkingMode.Photon_Steam;
            ModeChoosen = NetworkGameController.ModeEnum.HOST;
            OnInvitationLaunched?.Invoke(ENetworkingMode.Steam);
        }
    }
}
