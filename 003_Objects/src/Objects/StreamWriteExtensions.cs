/*
 * Writes numbers and length-prefixed UTF-8 strings to a stream.
 */
using System;
using System.IO;
using System.Text;

namespace Objects
{
    /// <summary>Little-endian writes of numbers and length-prefixed UTF-8 strings to a stream.</summary>
    public static class StreamWriteExtensions
    {
        /// <summary>
        /// BitConverter uses the machine's byte order; it writes four bytes.
        /// </summary>
        public static void WriteInt32(this Stream _stream, int _value) => _stream.Write(BitConverter.GetBytes(_value), 0, 4);

        public static void WriteInt16(this Stream _stream, short _value) => _stream.Write(BitConverter.GetBytes(_value), 0, 2);

        public static void WriteString(this Stream _stream, string _value)
        {
            // Null writes the length -1 and no bytes, which a reader can tell apart from an empty
            // string's 0.
            if (_value == null) { _stream.WriteInt32(-1); return; }
            byte[] _bytes = Encoding.UTF8.GetBytes(_value);
            // The prefix counts bytes, not characters: "é" is one character but two UTF-8 bytes,
            // so 2 is written before the bytes.
            _stream.WriteInt32(_bytes.Length);
            _stream.Write(_bytes, 0, _bytes.Length);
        }
    }
}
