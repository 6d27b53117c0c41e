using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The roles' log lines (with the colour they are shown in on the console).
    /// </summary>
    public static class ZeroUtilities
    {
        public static void LogMessage(string message, string color = null) =>
            Debug.Log(string.IsNullOrEmpty(color) ? message : $"<color={color.ToLowerInvariant()}>{message}</color>");
    }
}
