using UnityEngine;

/// <summary>
/// The canvas the menu's screens open on: each screen is a child object of the screen's name, and one is open at a time.
/// </summary>
public class PopupCanvas : Singleton<PopupCanvas>
{
    /// <summary>The screen open now; null when none is.</summary>
    public GameObject openScreen;

    public bool IsOpen => openScreen != null && openScreen.activeSelf;

    /// <summary>Opens the screen of the name (closing the open one); false when the canvas has no such screen.</summary>
    public bool Open(string screenName)
    {
        Transform screen = transform.Find(screenName);
        if (screen == null)
            return false;
        Close();
        openScreen = screen.gameObject;
        openScreen.SetActive(true);
        return true;
    }

    public void Close()
    {
        if (openScreen != null)
            openScreen.SetActive(false);
        openScreen = null;
    }
}
