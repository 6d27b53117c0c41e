// Stand-in for the Unity engine: SystemInfo, facts about this machine.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceModel => RuntimeInformation.OSArchitecture.ToString();
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;

        /// <summary>A stable id of this machine and user, kept in the persistent data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = System.IO.Path.Combine(Application.persistentDataPath, "device-id");
                if (System.IO.File.Exists(path)) return System.IO.File.ReadAllText(path).Trim();
                string id = Guid.NewGuid().ToString("N");
                System.IO.File.WriteAllText(path, id);
                return id;
            }
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
}
