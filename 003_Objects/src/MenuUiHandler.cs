using UnityEngine;

/// <summary>
/// The menu's panels.
/// </summary>
public static class MenuUiHandler
{
    /// <summary>Hides the panel, taking it out of the menu's input first (its canvas group, if any, stops blocking).</summary>
    public static void SpecialHide(GameObject panel)
    {
        var group = panel.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.interactable = false;
            group.blocksRaycasts = false;
        }
        panel.SetActive(false);
    }
}
