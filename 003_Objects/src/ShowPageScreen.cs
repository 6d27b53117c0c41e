using UnityEngine;
using UnityEngine.UI;

/// <summary>A page of the menus shown full screen.</summary>
public class ShowPageScreen : MonoBehaviour
{
    /// <summary>Shows or hides the page.</summary>
    public void Show(bool show) => gameObject.SetActive(show);
}

/// <summary>The page that edits the player's info: its back button leaves it.</summary>
public class EditInfoScreen : ShowPageScreen
{
    /// <summary>The button that leaves the page.</summary>
    public Button BackButton;
}
