using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Managers
{
    public static partial class GarraDor
    {
        public static partial class Settings
        {
            /// <summary>Whether the key is set: by the room (its custom properties) or in the saved settings.</summary>
            public static bool HasKeyInDevelopment(string key) =>
                (PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.ContainsKey(key)) || PlayerPrefs.HasKey(key);

            /// <summary>The key's setting as a value of the enum T (the room's while in a room, else the saved one).</summary>
            public static T GetMaybeRawValue<T>(string key) where T : struct, Enum
            {
                if (PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(key, out object value) && value != null)
                    return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value));
                return (T)Enum.ToObject(typeof(T), PlayerPrefs.GetInt(key, 0));
            }
        }

        /// <summary>The room being played.</summary>
        public class RoomManager
        {
            public static RoomManager Instance { get; } = new RoomManager();

            /// <summary>The players in the room (none outside one).</summary>
            public List<Player> Players() => PhotonNetwork.PlayerList.ToList();
        }
    }
}
