using UnityEngine;

/// <summary>
/// Counts the data panels open on top of the UI; GenericUIHandler asks it whether a close belongs to one
/// of them.
/// </summary>
public class dataPanelsManager : MonoBehaviour
{
    public static dataPanelsManager instance;

    [SerializeField]
    private GameObject closeButton;

    private int openPanels;

    private void Awake() => instance = this;

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>Counts a panel opened (true) or closed (false); tells whether any is still open.</summary>
    public bool AddPanel(bool add)
    {
        openPanels = Mathf.Max(0, openPanels + (add ? 1 : -1));
        return openPanels > 0;
    }

    /// <summary>Shows the close button while asked or while a data panel is open; true when one is open to take the close.</summary>
    public bool UpdateUICloseButton(bool show)
    {
        if (closeButton != null)
            closeButton.SetActive(show || openPanels > 0);
        return openPanels > 0;
    }

    public void RemovePanel() => AddPanel(false);
}
