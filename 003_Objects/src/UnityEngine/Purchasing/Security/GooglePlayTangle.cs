using System;
using System.Security.Cryptography;
namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("YourGooglePlayTangleData");
        private static int[] order = new int[] { };
        private static int key = 0;
        public static readonly bool IsPopulated = true;
        public static byte[] Data() {
            if (IsPopulated == false)
                return null;
            // A new array is computed from these static fields on every call.
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
