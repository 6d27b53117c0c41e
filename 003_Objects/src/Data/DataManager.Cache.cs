using System.IO;
using UnityEngine;

namespace Data
{
    public partial class DataManager
    {
        /// <summary>The cached account info file of the player id.</summary>
        public static string ComputePathForCachedAccountInfo(string pid) =>
            Path.Combine(Application.persistentDataPath, "cache", $"account_{pid}.json");

        /// <summary>The cached file info of the account's save slot.</summary>
        public static string ComputePathForCachedFileInfo(string accountId, int slot) =>
            Path.Combine(Application.persistentDataPath, "cache", $"file_{accountId}_{slot}.json");

        /// <summary>The cached player info of the account's save slot.</summary>
        public static string ComputePathForCachedPlayerInfo(string accountId, int slot) =>
            Path.Combine(Application.persistentDataPath, "cache", $"player_{accountId}_{slot}.json");
    }
}
