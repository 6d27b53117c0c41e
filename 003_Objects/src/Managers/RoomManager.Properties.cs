using System;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace Managers
{
    public partial class RoomManager : IOnEventCallback
    {
        /// <summary>The event a player's changed properties come in.</summary>
        public const byte PlayerPropertiesEventCode = 122;

        private static RoomManager instance;

        public static RoomManager Instance => instance != null ? instance : instance = FindObjectOfType<RoomManager>();

        /// <summary>Raised with the content of each player-properties event from another player.</summary>
        public event EventHandler<Hashtable> OnPlayerPropertiesReceived;

        public void OnEvent(EventData photonEvent)
        {
            if (photonEvent.Code == PlayerPropertiesEventCode)
                OnPlayerPropertiesReceived?.Invoke(this, photonEvent.CustomData as Hashtable);
        }
    }
}
