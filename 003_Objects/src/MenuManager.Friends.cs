using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's friends side: the friends panel and its list, the local goose shown in it,
/// the cursor and the overlay shown over the menu.
/// </summary>
public partial class MenuManager
{
    /// <summary>The list of friends: its items can be selected one at a time.</summary>
    public class FriendsListHolder : MonoBehaviour
    {
        /// <summary>Unselects every item of the list.</summary>
        public void DisableAllItemSelections()
        {
            foreach (var toggle in GetComponentsInChildren<Toggle>(true))
                toggle.isOn = false;
        }
    }

    public GameObject friendsPanel;

    public FriendsListHolder friendsListHolder;

    /// <summary>The friend item selected in the list (null when none is).</summary>
    public GameObject CurrentSelectedFriendItem;

    /// <summary>The local player's goose as the menu shows it.</summary>
    public GameObject localGoosePrefab;

    public GamepadNavHelper gamepadNavHelper;

    /// <summary>The overlay objects shown over the menu.</summary>
    [SerializeField] private GameObject[] olThings = new GameObject[0];

    public void HideCursorSprite() => Cursor.visible = false;

    public void ShowCursorSprite() => Cursor.visible = true;

    public void ShowOLThings()
    {
        foreach (var thing in olThings)
            if (thing != null)
                thing.SetActive(true);
    }
}
