// Stand-in for the Unity engine's in-app purchasing: the receipt-validation key tangle. Nothing is de-obfuscated here:
// the store stand-in validates no receipt, so no key is ever recovered.
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            throw new NotSupportedException("Receipt-validation keys are not de-obfuscated by this stand-in.");
        }
    }
}
