using UnityEngine;

namespace Logs
{
    /// <summary>The developers' log: messages tagged with the place they come from.</summary>
    public static class LogManager
    {
        /// <summary>How a developer message is logged.</summary>
        public enum DevLogState
        {
            Default
        }

        /// <summary>Logs the message, tagged with where it comes from (as "[origin] message").</summary>
        public static void DevLog(DevLogState state, string message, string origin)
        {
            switch (state)
            {
                default:
                    Debug.Log($"[{origin}] {message}");
                    break;
            }
        }
    }
}
