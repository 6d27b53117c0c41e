using UnityEngine;

namespace PluginEvents
{
    /// <summary>
    /// Network payload form of a plugin event; Encode and Decode convert between this class and
    /// plain objects for messages.
    /// </summary>
    [System.Serializable]
    public class PluginEventData
    {
        private const int EVENT_HEADER_SIZE = 2;

        public byte eventCategory;
        public byte eventFunction;
        /// <summary>
        /// Optional; the constructor allows this to be omitted.
        /// </summary>
        public object[] eventData;

        public PluginEventData(byte _eventCategory, byte _eventFunction, object[] _eventData = null)
        {
        }

        public static object[] Encode(PluginEventData _data)
        {
            return default(object[]);
        }

        public static PluginEventData Decode(object _data)
        {
            return default(PluginEventData);
        }

        public bool IsEmpty() => default(bool);
    }
}
