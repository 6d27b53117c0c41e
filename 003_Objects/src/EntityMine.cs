using Photon.Pun;

/// <summary>The local player's entity in the match.</summary>
public static class EntityMine
{
    /// <summary>The local player's number in the room (from 1).</summary>
    public static int MyPlayerID => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.ActorNumber : 1;
}
