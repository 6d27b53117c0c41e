using System.Collections.Generic;
using Objects;
using UnityEngine;
using Velnodex.Friends;

/// <summary>
/// The friends panel: its friend buttons (hidden when nothing is pending), its tabs, of which
/// the selected one shows, and while it shows, a row for each friend and friend request of the
/// friend manager's last poll.
/// </summary>
public class FriendPanelHandler : MonoBehaviour
{
    [SerializeField] private GameObject[] friendsButtons = new GameObject[0];
    [SerializeField] private GameObject[] tabs = new GameObject[0];
    [SerializeField] private int selectedTab;
    [SerializeField] private Friend friendPrefab;
    [SerializeField] private Transform friendsHolder;

    private readonly List<Friend> rows = new List<Friend>();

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
    /// The rows anew: a friend's (its presence and buttons), a friend request received (accept) and
    /// one sent (waiting for the answer).
    /// </summary>
    public void ShowFriends(FriendsList list)
    {
        foreach (Friend row in rows)
            if (row != null) Destroy(row.gameObject);
        rows.Clear();
        foreach (FriendData friend in list.friends ?? new List<FriendData>())
            Row().Init(friend.friendId, true, true);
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
        Debug.Log($"[Friends] {list.friends?.Count ?? 0} friend(s), {received.Count} request(s) received, {sent.Count} sent");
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
