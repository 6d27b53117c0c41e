using Photon.Pun;
using PlayFab;

public partial class AccountManager
{
    /// <summary>Whether the player's account is signed in (to PlayFab).</summary>
    public bool IsSignedIn() => PlayFabClientAPI.IsClientLoggedIn();

    /// <summary>The player's name, which its saved tutorial choices are kept under.</summary>
    public string GetUsername() => string.IsNullOrEmpty(PhotonNetwork.NickName) ? PlayerSettings.GetSavedPlayerName() : PhotonNetwork.NickName;
}
