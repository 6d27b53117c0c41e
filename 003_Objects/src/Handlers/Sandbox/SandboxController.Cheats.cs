using UnityEngine;

namespace Handlers.Sandbox
{
    /// <summary>The sandbox's cheats by name.</summary>
    public static class Cheats
    {
        /// <summary>Destroyable buildings have no health left (one hit destroys them).</summary>
        public const string DestroyableBuildingHealthCompletelyDestroyed = "DestroyableBuildingHealthCompletelyDestroyed";
    }

    /// <summary>Loading and cancelling the cheats, and whether buildings may be destroyed.</summary>
    public static partial class SandboxController
    {
        /// <summary>Whether buildings may be destroyed in the sandbox.</summary>
        public static bool allowDestructions;

        /// <summary>Whether the map played has been approved (a custom map may not be yet).</summary>
        public static bool mapApproved = true;

        /// <summary>Puts the cheats saved in the player's prefs in force (in place of the current ones).</summary>
        public static void LoadSandboxCheats()
        {
            sandboxCheats.Clear();
            string saved = PlayerPrefs.GetString(SANDBOX_CHEATS_PREF, string.Empty);
            foreach (string cheat in saved.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(cheat))
                    sandboxCheats.Add(cheat.Trim());
            }
        }

        /// <summary>No cheat is in force any more (the prefs keep theirs until saved).</summary>
        public static void CancelAllCheats() => sandboxCheats.Clear();
    }

    /// <summary>What a request of the sandbox came to.</summary>
    public enum SandboxResult
    {
        Success,
        /// <summary>The map is not approved, so the request is refused.</summary>
        MapNotApprovedCode
    }

    /// <summary>Whether a mode's map is approved for the sandbox's map tools.</summary>
    public static class MapApprovalExtensions
    {
        /// <summary>Maps are approved outside the sandbox; in it, as the sandbox says.</summary>
        public static bool IsMapApproved(this EGameMode gameMode) => gameMode != EGameMode.Sandbox || SandboxController.mapApproved;
    }

    /// <summary>Which room members have downloaded the map played.</summary>
    public static class MapDownloadNetworkHandler
    {
        private static readonly System.Collections.Generic.HashSet<int> downloaded = new System.Collections.Generic.HashSet<int>();

        public static void MarkDownloaded(int actorNumber) => downloaded.Add(actorNumber);

        public static void Clear() => downloaded.Clear();

        /// <summary>Whether every player of the room has the map (true out of a room).</summary>
        public static bool AllMembersHaveDownloadedMap()
        {
            foreach (Photon.Realtime.Player player in Photon.Pun.PhotonNetwork.PlayerList)
            {
                if (!downloaded.Contains(player.ActorNumber))
                    return false;
            }
            return true;
        }
    }
}
