using UnityEngine;

/// <summary>
/// The local player's hover description popup: a panel shown over what the pointer rests on.
/// </summary>
public class HoverDescriptionsHandler : MonoBehaviour
{
    public GameObject descriptionPanel;

    /// <summary>Whether the popup follows the pointer, and the layout it uses.</summary>
    public bool followPointer;
    public int layout;

    private void Awake() => GlobalVariables.localHoverDescriptionsHandler = this;

    /// <summary>Shows or hides the popup, following the pointer or not, in the layout.</summary>
    public void SetUpHoverPopup(bool show, bool followPointer, int layout)
    {
        this.followPointer = followPointer;
        this.layout = layout;
        if (descriptionPanel != null)
            descriptionPanel.SetActive(show);
    }
}
