using System;
namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Converted when the class is first used, so a string that is not valid Base64 makes type
        /// initialization fail.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("YourAppleTangleDataHere=");
        private static int[] order = new int[] { };
        private static int key = 0;
        public static readonly bool IsPopulated = true;
        public static byte[] Data() {
            if (IsPopulated == false)
                return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
