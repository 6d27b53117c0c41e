using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirm panel as the claw machine closes it: its close button, and a close that waits for the
/// panel's own close.
/// </summary>
public partial class ConfirmPanelHandler
{
    public Button closePanelButton;

    /// <summary>Closes the given panel (this panel when none is given) without confirming, then waits a frame.</summary>
    public IEnumerator ClosePanel(GameObject panelToClose)
    {
        if (panelToClose == null || panelToClose == panel)
            ClosePanel(false);
        else
            panelToClose.SetActive(false);
        yield return null;
    }
}
