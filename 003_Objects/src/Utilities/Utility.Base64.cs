using System;
using MemoryPack;

namespace Utilities
{
    public static partial class Utility
    {
        /// <summary>Reads the value packed (MemoryPack) in the base64 text; false (and the default) when it can't.</summary>
        public static bool DecodeBase64<T>(string base64, out T value)
        {
            try
            {
                value = MemoryPackSerializer.Deserialize<T>(Convert.FromBase64String(base64));
                return true;
            }
            catch (Exception exception) when (exception is FormatException || exception is MemoryPackSerializationException || exception is ArgumentNullException)
            {
                value = default;
                return false;
            }
        }
    }
}
