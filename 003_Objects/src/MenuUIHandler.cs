using UnityEngine;

/// <summary>The menu's UI: whether it is laid out for a phone's screen, and its main menu.</summary>
public class MenuUIHandler : Singleton<MenuUIHandler>
{
    /// <summary>The main menu: the control selected first when it opens.</summary>
    public class MainMenuUI
    {
        public GameObject FirstObjectToSelect { get; private set; }

        public void SetFirstObjectToSelect(GameObject selectable) => FirstObjectToSelect = selectable;
    }

    public MainMenuUI mainMenuUI = new MainMenuUI();

    /// <summary>A screen taller than wide is laid out as a phone's.</summary>
    public bool OnMobileDimensions() => Screen.height > Screen.width;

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
