using System.Collections.Generic;
using UnityEngine;

namespace Handlers.SettingsHandler;

/// <summary>The help panel's role grids reached by navigation, its tabs, and the teams tab.</summary>
public partial class HelpPanelHandler
{
    /// <summary>The role squares of the first and second grid navigation walks.</summary>
    private List<GamepadNavigationGridElement> firstRoleGrid = new List<GamepadNavigationGridElement>();
    private List<GamepadNavigationGridElement> secondRoleGrid = new List<GamepadNavigationGridElement>();

    /// <summary>The role panel closed: navigation walks these grids of squares (the second may be none).</summary>
    private void OnRolePanelClosed(List<GamepadNavigationGridElement> first, List<GamepadNavigationGridElement> second)
    {
        firstRoleGrid = first ?? new List<GamepadNavigationGridElement>();
        secondRoleGrid = second ?? new List<GamepadNavigationGridElement>();
        gamepadNavHelper.defaultNavigations.Clear();
        foreach (var element in firstRoleGrid)
            gamepadNavHelper.defaultNavigations.Add(element.gameObject);
        foreach (var element in secondRoleGrid)
            gamepadNavHelper.defaultNavigations.Add(element.gameObject);
    }

    /// <summary>Turns the panel's navigation, and its tab buttons, on or off.</summary>
    private void EnableNavigation(bool navigation, bool tabs)
    {
        gamepadNavHelper.enabled = navigation;
        foreach (var button in buttons)
            if (button != null)
                button.SetButtonInteractable(tabs);
    }

    /// <summary>The teams tab shows the teams panel; any other tab hides it.</summary>
    private void ChangeTab(bool teams)
    {
        if (tlcTeamPanel != null)
            tlcTeamPanel.gameObject.SetActive(teams);
    }
}
