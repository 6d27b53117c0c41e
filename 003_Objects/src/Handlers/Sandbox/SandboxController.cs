using System.Collections.Generic;
using UnityEngine;

namespace Handlers.Sandbox
{
    /// <summary>
    /// The sandbox's cheats in force; the whole set is kept in the player's prefs between sessions.
    /// </summary>
    public static partial class SandboxController
    {
        private const string SANDBOX_CHEATS_PREF = "SandboxCheats";

        public static readonly HashSet<string> sandboxCheats = new HashSet<string>();

        public static void SaveCheats()
        {
            PlayerPrefs.SetString(SANDBOX_CHEATS_PREF, string.Join(",", sandboxCheats));
            PlayerPrefs.Save();
        }
    }
}
