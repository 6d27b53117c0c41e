using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The mall's data: the title data ships with the game (resource Mall/TitleData, JSON), the player's is kept in the
/// player prefs; each load hands the data to the lobby.
/// </summary>
public partial class PlayFabHandler
{
    public const string MallTitleDataResource = "Mall/TitleData";
    public const string MallUserDataKey = "mall_user_data";

    public MallTitleData mallTitleData;
    public MallUserData mallUserData;

    /// <summary>Loads the mall's title data and hands it to the lobby.</summary>
    public void GetStoreItemsSpecific()
    {
        TextAsset asset = Resources.Load<TextAsset>(MallTitleDataResource);
        mallTitleData = asset != null ? JsonConvert.DeserializeObject<MallTitleData>(asset.text) : new MallTitleData();
        LobbyManager.Instance?.RaiseMallDataUpdated(mallTitleData, null);
    }

    /// <summary>Loads the player's mall data and hands it to the lobby.</summary>
    public void RequestMallStats()
    {
        string saved = PlayerPrefs.GetString(MallUserDataKey, string.Empty);
        mallUserData = string.IsNullOrEmpty(saved) ? new MallUserData() : JsonConvert.DeserializeObject<MallUserData>(saved);
        LobbyManager.Instance?.RaiseMallDataUpdated(null, mallUserData);
    }

    /// <summary>Saves the player's mall data.</summary>
    public void UpdateStoreSpecific()
    {
        if (mallUserData == null)
            return;
        PlayerPrefs.SetString(MallUserDataKey, JsonConvert.SerializeObject(mallUserData));
        PlayerPrefs.Save();
    }
}
