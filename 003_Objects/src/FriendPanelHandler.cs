using UnityEngine;

/// <summary>
/// The friends panel: its friend buttons (hidden when nothing is pending) and its tabs, of which
/// the selected one shows.
/// </summary>
public class FriendPanelHandler : MonoBehaviour
{
    [SerializeField] private GameObject[] friendsButtons = new GameObject[0];
    [SerializeField] private GameObject[] tabs = new GameObject[0];
    [SerializeField] private int selectedTab;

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
