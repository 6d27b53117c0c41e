using Photon.Pun;

public partial class IN_GAME_MAIN_CAMERA
{
    /// <summary>Whether the game is played alone (in no network room): panels act at once, with no partner.</summary>
    public static bool singleMode => !PhotonNetwork.InRoom;
}
