/*
 * Help panel button that recolors its fill and shadow by interactable state and reports whether a
 * game mode allows it.
 */
using Handlers.SettingsHandler;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public partial class HelpPanelButton : MonoBehaviour
{
    /// <summary>
    /// Needs at least four colors: indexes 0 and 1 are fill and shadow when interactable, and 2 and
    /// 3 when not.
    /// </summary>
    [SerializeField] private Color[] colorSet;
    [SerializeField] private HelpPanelHandler.EHelpPanelButton buttonId;
    [SerializeField] private Button button;
    [SerializeField] private Image fill;
    [SerializeField] private Image shadow;
    [Header("Button will only show if the current game mode is one of the modes listed")]
    [SerializeField] private int[] availableGameModes;

    public void SetButtonActive(bool active)
    {
        button.interactable = active;
        SetContainerActive();
    }

    public void SetButtonInteractable(bool active)
    {
        // Unlike SetButtonActive, this leaves the colors as they were until SetContainerActive
        // runs.
        button.interactable = active;
    }

    public bool CanShowButton(int currentGameMode)
    {
        // A missing or empty mode list hides the button for every mode.
        if (availableGameModes == null)
        {
            return false;
        }
        foreach (int mode in availableGameModes)
        {
            if (mode == currentGameMode)
            {
                return true;
            }
        }
        return false;
    }

    public void SetContainerActive()
    {
        if (button.interactable)
        {
            fill.color = colorSet[0];
            shadow.color = colorSet[1];
        }
        else
        {
            fill.color = colorSet[2];
            shadow.color = colorSet[3];
        }
    }

    public HelpPanelHandler.EHelpPanelButton GetHelpButtonId()
    {
        return buttonId;
    }
}
