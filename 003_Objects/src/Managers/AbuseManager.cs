/*
 * Collects flag labels from the cheat checks in a list on a singleton; CheckForAbuse logs them all
 * as one warning and does not clear the list, so later calls log earlier flags again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Collects what the cheat checks found (and what they forgave); CheckForAbuse reports it.
    /// </summary>
    public class AbuseManager : Singleton<AbuseManager>
    {
        public readonly List<string> flags = new();

        /// <summary>
        /// Each call appends, so repeats count: two fps flags give a count of 2.
        /// </summary>
        public void SetBanFPS() => flags.Add("fps");
        public void SetBanPropertyDesync() => flags.Add("property desync");
        public void SetBanForgiveSpeedHack() => flags.Add("forgiven speed hack");
        public void SetBanForgiveWallHack() => flags.Add("forgiven wall hack");
        public void SetBanForgiveFool() => flags.Add("forgiven fool");

        public void CheckForAbuse()
        {
            if (flags.Count > 0)
                Debug.LogWarning($"[AbuseManager] {flags.Count} flag(s): {string.Join(", ", flags)}");
        }
    }
}
