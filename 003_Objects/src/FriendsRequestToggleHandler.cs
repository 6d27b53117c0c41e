/*
 * Switches a friends area between the lobby-invite panel and the request panel, with LobbySelected
 * choosing which one shows. Awake selects the lobby side when FriendsManager reports pending lobby
 * invites. UpdateToggle then opens the selected panel, refreshes the friend panel's tab, swaps the
 * two buttons, adjusts the target image alpha, moves this object first under its parent and
 * rebuilds its layout. InMenu and InLobby only decide which friend buttons and panels are visible,
 * based on FriendsManager's pending request and invite checks.
 */
using System;
using Velnodex.Sfx;
using Velnodex.Translation;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[Serializable]
public class FriendsRequestToggleHandler : MonoBehaviour
{
    [NonSerialized] public bool LobbySelected;
    public GameObject[] buttons;
    RectTransform rectTransform;
    public GameObject FriendPanel;
    public GameObject LobbyPanel;
    public GameObject RequestPanel;
    public Image target;
    public TranslationHelper[] TranslateHelpers;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        LobbySelected = FriendsManager.hasPendingInvitesLobbies();
        UpdateToggle();
        UpdateTranslations();
    }

    public void InMenu()
    {
        var anyFriendRequest = FriendsManager.HasAnyFriendshipRequest();
        var anyFriendInvite = FriendsManager.HasAnyFriendshipInvite();
        var lobbyRequests = FriendsManager.hasPendingLobbyRequest();
        var lobbyInvites = FriendsManager.hasPendingInvitesLobbies();
        // Friend buttons are hidden only when there is neither a friendship request nor a
        // friendship invite.
        FriendPanel.GetComponent<FriendPanelHandler>().HideAllFriendsButtons(!anyFriendRequest && !anyFriendInvite);
        LobbyPanel.SetActive(lobbyRequests || lobbyInvites);
    }

    public void InLobby()
    {
        var anyFriendRequest = FriendsManager.HasAnyFriendshipRequest();
        var anyFriendInvite = FriendsManager.HasAnyFriendshipInvite();
        FriendPanel.GetComponent<FriendPanelHandler>().HideAllFriendsButtons(!anyFriendRequest && !anyFriendInvite);
        RequestPanel.SetActive(FriendsManager.hasPendingInvitesLobbies());
    }

    public void OpenSelected()
    {
        var selected = LobbySelected ? LobbyPanel : RequestPanel;
        (LobbySelected ? RequestPanel : LobbyPanel).SetActive(false);
        selected.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(selected.GetComponent<RectTransform>());
    }

    public void UpdateToggle()
    {
        // Every toggle plays the friends list sound, including the first call from Awake.
        SfxManager.Instance.PlaySound(Sound.ShowFriendsList);
        // buttons must hold exactly two entries: index 0 is shown when the lobby side is selected,
        // index 1 otherwise.
        Debug.Assert(buttons.Length == 2);
        var selectFriendsButton = LobbySelected ? 0 : 1;
        var selectlobbyButton = LobbySelected ? 1 : 0;
        OpenSelected();
        FriendPanel.GetComponent<FriendPanelHandler>().ShowSelectedTab();
        buttons[selectFriendsButton].SetActive(true);
        buttons[selectlobbyButton].SetActive(false);
        // The new alpha is derived from the current color with a factor of 1.5 (divided for the
        // lobby side, multiplied otherwise), so repeated calls build on each other.
        target.color = LobbySelected ? target.color.WithDividedAlpha(1.5f) : target.color.WithMultipliedAlpha(1.5f);
        transform.SetSiblingIndex(0);
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        UpdateTranslations();
    }

    public void UpdateTranslations()
    {
        foreach (var helper in TranslateHelpers)
        {
            helper.UpdateTranslate();
        }
    }
}
