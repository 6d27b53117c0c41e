using Photon.Pun;

/// <summary>
/// The network side of the questions minigame; gives the name the local player plays under.
/// </summary>
public class ExplodingQuestionsNetworkManager : Singleton<ExplodingQuestionsNetworkManager>
{
    public string GetMyPlayerName() => PhotonNetwork.NickName;
}
