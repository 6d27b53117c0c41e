using System;
using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The game's services by name, for the managers that reach them through it.
    /// </summary>
    public static partial class GarraDor
    {
        /// <summary>
        /// The game's settings by key: the room's (its custom properties) while in a room, else the
        /// saved ones.
        /// </summary>
        public static partial class Settings
        {
            public static bool GetBoolValue(string key)
            {
                if (PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(key, out object value) && value != null)
                    return value is bool boolValue ? boolValue : Convert.ToInt32(value) != 0;
                return PlayerPrefs.GetInt(key, 0) != 0;
            }
        }
    }
}
