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
            eventCategory = _eventCategory;
            eventFunction = _eventFunction;
            eventData = _eventData;
        }

        /// <summary>
        /// The header (category, then function) followed by the event's data; null gives an empty array.
        /// </summary>
        public static object[] Encode(PluginEventData _data)
        {
            if (_data == null)
                return System.Array.Empty<object>();

            object[] data = _data.eventData ?? System.Array.Empty<object>();
            object[] encoded = new object[EVENT_HEADER_SIZE + data.Length];
            encoded[0] = _data.eventCategory;
            encoded[1] = _data.eventFunction;
            data.CopyTo(encoded, EVENT_HEADER_SIZE);
            return encoded;
        }

        /// <summary>
        /// Reads what Encode wrote; anything that is no array holding a whole header gives null.
        /// </summary>
        public static PluginEventData Decode(object _data)
        {
            if (_data is not object[] encoded || encoded.Length < EVENT_HEADER_SIZE)
                return null;

            object[] data = new object[encoded.Length - EVENT_HEADER_SIZE];
            System.Array.Copy(encoded, EVENT_HEADER_SIZE, data, 0, data.Length);
            return new PluginEventData((byte)encoded[0], (byte)encoded[1], data);
        }

        public bool IsEmpty() => eventData == null || eventData.Length == 0;
    }
}
