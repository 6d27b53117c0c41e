using System;
using Photon.Pun;

namespace Managers.PlayerManagers
{
    /// <summary>
    /// Reads the local player's properties as typed values; a property that isn't set (or can't be
    /// read as the type) reads as the type's default.
    /// </summary>
    public class BasePropertyManager
    {
        public T Get<T>(string key)
        {
            if (PhotonNetwork.LocalPlayer?.CustomProperties == null || !PhotonNetwork.LocalPlayer.CustomProperties.TryGetValue(key, out object value) || value == null)
                return default;
            try { return (T)Convert.ChangeType(value, typeof(T)); }
            catch (Exception e) when (e is InvalidCastException or FormatException or OverflowException) { return default; }
        }
    }
}
