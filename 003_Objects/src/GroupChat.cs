using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>
/// A group chat of a channel: open or closed, reloaded on demand, and who in the room is ready
/// (from each player's "isReady" property).
/// </summary>
public class GroupChat : MonoBehaviour
{
    /// <summary>The player property that holds whether the player is ready.</summary>
    public const string READY_PROPERTY = "isReady";

    [SerializeField] private GameObject chatPanel;

    public string channel;

    public bool IsOpen { get; private set; }

    /// <summary>Whether the chat is reloaded in full the next time it opens.</summary>
    public bool ForceReload { get; private set; }

    /// <summary>Each room player who said whether they are ready, by user id (null outside a room).</summary>
    public Dictionary<string, bool> getWhoReadyUp()
    {
        if (!PhotonNetwork.InRoom)
            return null;
        var ready = new Dictionary<string, bool>();
        foreach (Player player in PhotonNetwork.PlayerList)
            if (player.UserId != null && player.CustomProperties.TryGetValue(READY_PROPERTY, out object value) && value is bool isReady)
                ready[player.UserId] = isReady;
        return ready;
    }

    public void ToggleForceReloadChat() => ForceReload = !ForceReload;

    public void OpenChat() => SetOpen(true);

    public void CloseChat() => SetOpen(false);

    private void SetOpen(bool open)
    {
        IsOpen = open;
        if (chatPanel != null)
            chatPanel.SetActive(open);
    }
}
