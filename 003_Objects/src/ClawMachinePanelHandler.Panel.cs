using System;
using UnityEngine;

/// <summary>
/// The claw machine panel as its prize panel opens and closes it, with the actions to run when it closes.
/// </summary>
public partial class ClawMachinePanelHandler
{
    private Action closeListeners;

    public void AddCloseListener(Action listener) => this.closeListeners += listener;

    public void RemoveCloseListeners() => this.closeListeners = null;

    public bool IsPanelOpen() => this.gameObject.activeInHierarchy;

    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        this.canClosePanel = true;
    }

    /// <summary>Closes the panel and runs the close actions.</summary>
    public void ClosePanel()
    {
        if (!this.canClosePanel && this.isPlayingMachine)
        {
            return;
        }
        this.gameObject.SetActive(false);
        this.closeListeners?.Invoke();
    }
}
