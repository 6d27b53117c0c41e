using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

namespace Objects.UI
{
    /// <summary>
    /// Reads a room's Photon properties, whatever the type of their keys (byte or string).
    /// </summary>
    public static partial class FixContent
    {
        /// <summary>
        /// The value stored under key, or fallback when the room has no such property.
        /// </summary>
        public static object GetPhotonValueByType(object key, PhotonHashtable properties, object fallback = null) =>
            key != null && properties.TryGetValue(key, out object value) ? value : fallback;
    }
}
