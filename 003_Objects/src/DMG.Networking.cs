using System;
using Photon.Pun;

public static partial class DMG
{
    /// <summary>The network's clock: the room's shared time in seconds (the local clock outside a room).</summary>
    public static class Networking
    {
        public static class NetworkTime
        {
            /// <summary>Raised when the server's time is known (true when it is set as the game shuts down).</summary>
            public static event Action<bool> OnServerTimeSet;

            public static float time => PhotonNetwork.InRoom ? (float)PhotonNetwork.Time : UnityEngine.Time.realtimeSinceStartup;

            public static void ServerTimeSet(bool isShuttingDown = false) => OnServerTimeSet?.Invoke(isShuttingDown);
        }
    }

    /// <summary>The design data's events.</summary>
    public static class Events
    {
        /// <summary>Raised when a screen is set up.</summary>
        public static Action OnScreenInitialized;
    }

    public partial class DataSets
    {
        /// <summary>Whether the player confirmed leaving the party.</summary>
        public bool ExitPartyConfirmed;
    }
}
