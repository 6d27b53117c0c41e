using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// What kind of device the game runs on.
    /// </summary>
    public static class Platforms
    {
        public static DeviceType CurrentDeviceType() => SystemInfo.deviceType;
    }
}
