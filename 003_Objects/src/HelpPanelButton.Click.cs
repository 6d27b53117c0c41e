using System;
using Handlers.SettingsHandler;

/// <summary>The help panel's button: the panel it opens, and what its click does.</summary>
public partial class HelpPanelButton
{
    public event Action onClickEvent;

    public HelpPanelHandler.EHelpPanelButton panelButton => buttonId;

    public void OnClickEvent() => onClickEvent?.Invoke();
}
