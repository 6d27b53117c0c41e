using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

/// <summary>
/// The campaign and multiplayer areas downloaded from the remote functions (address in setting PROTOTYPE_GCF_URL;
/// with none, both stay empty).
/// </summary>
public static class PrototypeGCFDownloader
{
    /// <summary>
    /// The campaign being played.
    /// </summary>
    [Serializable]
    public class CampaignInfo
    {
        public string campaignId;
    }

    /// <summary>
    /// A remote task.
    /// </summary>
    [Serializable]
    public class RemoteTaskInfo
    {
        public string taskId;
    }

    /// <summary>
    /// An area added to a campaign's multiplayer map, with its tasks.
    /// </summary>
    [Serializable]
    public class RemoteAreaInfo
    {
        public string campaignId;
        public string areaId;
        public List<RemoteTaskInfo> tasksInfos = new List<RemoteTaskInfo>();
    }

    /// <summary>
    /// What the remote functions answer.
    /// </summary>
    [Serializable]
    public class RemoteData
    {
        public CampaignInfo campaign = new CampaignInfo();
        public List<RemoteAreaInfo> multiplayerAreas = new List<RemoteAreaInfo>();
    }

    private static readonly HttpClient http = new HttpClient();

    public static CampaignInfo RemoteCampaignInfo = new CampaignInfo();

    public static List<RemoteAreaInfo> RemoteMultiplayerAreaInfos = new List<RemoteAreaInfo>();

    /// <summary>Downloads the campaign and its areas; false when there is no address or the download fails.</summary>
    public static async Task<bool> Download()
    {
        string url = System.Environment.GetEnvironmentVariable("PROTOTYPE_GCF_URL");
        if (string.IsNullOrEmpty(url))
            return false;
        try
        {
            var data = JsonConvert.DeserializeObject<RemoteData>(await http.GetStringAsync(url));
            RemoteCampaignInfo = data.campaign ?? new CampaignInfo();
            RemoteMultiplayerAreaInfos = data.multiplayerAreas ?? new List<RemoteAreaInfo>();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
