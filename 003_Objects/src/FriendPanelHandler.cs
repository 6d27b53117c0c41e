using System.Collections.Generic;
using Objects;
using UnityEngine;
using Velnodex.Friends;

/// <summary>
/// The friends panel: its friend buttons (hidden when nothing is pending), its tabs, of which
/// the selected one shows, and while it shows, a row for each friend and friend request of the
/// friend manager's last poll (a friend's marked when they ask to join the player's game or invite
/// the player to theirs), and a row for the player whose friend code was typed, to befriend.
/// </summary>
public class FriendPanelHandler : MonoBehaviour
{
    [SerializeField] private GameObject[] friendsButtons = new GameObject[0];
    [SerializeField] private GameObject[] tabs = new GameObject[0];
    [SerializeField] private int selectedTab;
    [SerializeField] private Friend friendPrefab;
    [SerializeField] private Transform friendsHolder;

    private readonly List<Friend> rows = new List<Friend>();

    /// <summary>The player of the friend code typed, shown to be added until they are a friend or asked.</summary>
    private string playerToBefriend;

    /// <summary>The friend state the rows were made of: they are made again only when it changes or a row is gone.</summary>
    private string shownState;

    private void OnEnable()
    {
        if (FriendManager.Instance == null) return;
        FriendManager.Instance.OnFriendsListUpdated += ShowFriends;
        if (FriendManager.Instance.friendsList != null) ShowFriends(FriendManager.Instance.friendsList);
    }

    private void OnDisable()
    {
        if (FriendManager.Instance != null) FriendManager.Instance.OnFriendsListUpdated -= ShowFriends;
    }

    /// <summary>
    /// The rows anew when the state shown changed: a friend's (its presence and buttons), a friend
    /// request received (accept) and one sent (waiting for the answer).
    /// </summary>
    public void ShowFriends(FriendsList list)
    {
        string state = Newtonsoft.Json.JsonConvert.SerializeObject(new object[] { list.friends, list.friendRequests, list.joinRequests, list.invitations, playerToBefriend });
        if (state == shownState && rows.TrueForAll(row => row != null)) return;
        shownState = state;
        foreach (Friend row in rows)
            if (row != null) Destroy(row.gameObject);
        rows.Clear();
        List<FriendJoinRequest> joinRequests = list.joinRequests ?? new List<FriendJoinRequest>();
        List<FriendInvite> invites = list.invitations ?? new List<FriendInvite>();
        foreach (FriendData friend in list.friends ?? new List<FriendData>())
        {
            Friend row = Row();
            row.Init(friend.friendId, true, true);
            bool asksToJoin = joinRequests.Exists(request => request.sender == friend.friendId);
            bool invitesMe = invites.Exists(invite => invite.friendId == friend.friendId);
            row.FriendStateRequestJoin.SetActive(asksToJoin);
            row.denyJoinButton.gameObject.SetActive(asksToJoin);
            row.FriendStateAcceptJoin.SetActive(invitesMe);
            row.denyInviteButton.gameObject.SetActive(invitesMe);
        }
        List<FriendRequest> received = list.friendRequests?.receivedRequests ?? new List<FriendRequest>();
        foreach (FriendRequest request in received)
        {
            Friend row = Row();
            row.Init(request.from, request.friendName, null, null);
            row.ShowRequestButtons();
        }
        List<FriendRequest> sent = list.friendRequests?.pendingRequests ?? new List<FriendRequest>();
        foreach (FriendRequest request in sent)
            Row().Init(request.to, request.friendName, null, null, Friend.RequestStatus.WAITING);
        if (playerToBefriend != null && !rows.Exists(row => row.friendId == playerToBefriend))
            Row().Init(playerToBefriend, playerToBefriend, null, null);
        Debug.Log($"[Friends] {list.friends?.Count ?? 0} friend(s), {received.Count} request(s) received, {sent.Count} sent, "
                  + $"{joinRequests.Count} join request(s), {invites.Count} invite(s)");
    }

    /// <summary>The player of the friend code (their account's id) shows in a row with its Add button (no code, no row).</summary>
    public void FindPlayer(string friendCode)
    {
        playerToBefriend = string.IsNullOrWhiteSpace(friendCode) ? null : friendCode.Trim();
        if (FriendManager.Instance?.friendsList != null) ShowFriends(FriendManager.Instance.friendsList);
    }

    private Friend Row()
    {
        Friend row = Instantiate(friendPrefab, friendsHolder);
        row.gameObject.SetActive(true);
        rows.Add(row);
        return row;
    }

    /// <summary>The tab shown.</summary>
    public int SelectedTab
    {
        get => selectedTab;
        set
        {
            selectedTab = value;
            ShowSelectedTab();
        }
    }

    /// <summary>Hides (or shows again) every friend button.</summary>
    public void HideAllFriendsButtons(bool hide)
    {
        foreach (GameObject button in friendsButtons)
            if (button != null) button.SetActive(!hide);
    }

    /// <summary>Only the selected tab shows.</summary>
    public void ShowSelectedTab()
    {
        for (int i = 0; i < tabs.Length; i++)
            if (tabs[i] != null) tabs[i].SetActive(i == selectedTab);
    }
}
