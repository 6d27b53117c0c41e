using System;
using System.Security.Cryptography;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>
    /// Random numbers from the system's cryptographic generator.
    /// </summary>
    public static class CryptoRandom
    {
        /// <summary>A random whole number over the whole unsigned range.</summary>
        public static uint Int()
        {
            Span<byte> bytes = stackalloc byte[4];
            RandomNumberGenerator.Fill(bytes);
            return BitConverter.ToUInt32(bytes);
        }
    }
}
