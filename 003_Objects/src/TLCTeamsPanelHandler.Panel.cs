using UnityEngine;
using UnityEngine.UI;

/// <summary>The teams panel as the room's settings panel uses it.</summary>
public partial class TLCTeamsPanelHandler
{
    /// <summary>The panel's frame, which holds its navigation.</summary>
    public GameObject GetGamepadNavHolder() => mainFrame.gameObject;

    /// <summary>The teams show every player in the room (players new to it are added).</summary>
    public void RefreshTeams() => Initialize();

    /// <summary>The panel is laid out again after the roles were sorted.</summary>
    public void RefreshSortedRoles() => LayoutRebuilder.ForceRebuildLayoutImmediate(mainFrame);
}
