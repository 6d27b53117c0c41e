using UnityEngine;

public partial class CardHelpMenuHandler
{
    /// <summary>The help menu's panel, and its panel of what a surveillance showed.</summary>
    public GameObject panel;

    public GameObject surveillancePanel;

    /// <summary>The seat whose cards the surveillance panel shows; null when it shows none.</summary>
    public string surveilledPlayerId;

    /// <summary>Shows or hides the help menu; with a seat's id, on the surveillance of that seat.</summary>
    public void SetHelpMenu(bool show, string playerId = null)
    {
        panel.SetActive(show);
        surveilledPlayerId = show ? playerId : null;
        if (surveillancePanel != null)
            surveillancePanel.SetActive(show && playerId != null);
    }
}
