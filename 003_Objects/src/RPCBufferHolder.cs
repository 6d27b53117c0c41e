using System;
using System.Collections.Generic;
using Photon.Pun;

/// <summary>
/// Holds the room's buffered settings RPCs, so players who join later get them too: the draft's
/// role bans, the last one each player sent.
/// </summary>
public class RPCBufferHolder : MonoBehaviourPun
{
    private static RPCBufferHolder found;

    public static RPCBufferHolder instance => found != null ? found : found = FindObjectOfType<RPCBufferHolder>();

    /// <summary>The last draft bans each player sent: the roles and whether each is banned.</summary>
    public readonly Dictionary<string, (short[] roles, bool[] bans)> DraftBanSettings = new Dictionary<string, (short[] roles, bool[] bans)>();

    /// <summary>Raised on every client when a player's draft bans arrive (the player's name, the roles, the bans).</summary>
    public event Action<string, short[], bool[]> OnDraftBanSettings;

    private void Awake() => found = this;

    /// <summary>Sends the player's draft bans to the room, buffered (locally only outside a room).</summary>
    public void SetDraftBanSettings(string nickName, short[] roles, bool[] bans)
    {
        if (PhotonNetwork.InRoom && photonView != null)
            photonView.RPC(nameof(RPC_SetDraftBanSettings), RpcTarget.AllBuffered, nickName, roles, bans);
        else
            RPC_SetDraftBanSettings(nickName, roles, bans);
    }

    [PunRPC]
    private void RPC_SetDraftBanSettings(string nickName, short[] roles, bool[] bans)
    {
        DraftBanSettings[nickName] = (roles, bans);
        OnDraftBanSettings?.Invoke(nickName, roles, bans);
    }
}
