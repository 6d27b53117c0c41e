/*
 * Keeps the broadcast data, platform and country that the start-up stores. All backend calls go
 * through VerificationHandler.I's Get and Post, with the endpoint named by a short path string.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Objects;
using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// What the start-up got from the backend (broadcasts, the player's country) and what it sends
    /// back; requests go through the verification handler's backend.
    /// </summary>
    public partial class DataHandler : Singleton<DataHandler>
    {
        public Hashtable broadcastMessageData;
        public Hashtable privateBroadcastData;
        public EGamePlatform gamePlatform;
        public string playerCountry;

        public KickVariableManager KickVariableManager = new();

        public Hashtable RequestBroadcastMessageData() => broadcastMessageData;

        public Hashtable RequestPrivateBroadcast() => privateBroadcastData;

        public void SetGamePlatform(EGamePlatform platform) => gamePlatform = platform;

        /// <summary>
        /// async void: callers cannot await it. A failure only logs a warning and leaves
        /// playerCountry as it was.
        /// </summary>
        public async void GetPlayerCountry()
        {
            try { playerCountry = (await VerificationHandler.I.Get("country")).Trim(); }
            catch (Exception e) { Debug.LogWarning("[DataHandler] country unknown: " + e.Message); }
        }

        /// <summary>
        /// Unlike the others, nothing is caught here. A failed request, or a trimmed body other
        /// than true or false in any letter case, faults the returned task.
        /// </summary>
        public async Task<bool> RequestPatching() => bool.Parse((await VerificationHandler.I.Get("patching")).Trim());

        public async void SubmitKillReport(string report)
        {
            // The report is serialized as a JSON string, so abc is sent as the quoted text "abc".
            try { await VerificationHandler.I.Post("kill-report", Newtonsoft.Json.JsonConvert.SerializeObject(report)); }
            catch (Exception e) { Debug.LogWarning("[DataHandler] report not sent: " + e.Message); }
        }
    }
}
