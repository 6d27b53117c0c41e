using Handlers.CommonHandlers.UIHandlers;
using Handlers.LobbyHandlers;
using Handlers.CommonHandlers;
using UnityEngine.InputSystem;

/// <summary>The mapping an action enum belongs to, the scheme a query asks for, and the menu panels the gamepad's shortcuts reach.</summary>
public partial class InputManager
{
    /// <summary>Each action enum is the actions of its mapping (a name: the current mapping).</summary>
    private EInputMapping MappingOf<T>()
    {
        if (typeof(T) == typeof(EInputAction_Menus)) return EInputMapping.Menus;
        if (typeof(T) == typeof(EInputAction_GameControls)) return EInputMapping.GameControls;
        if (typeof(T) == typeof(EInputAction_TaskPanel)) return EInputMapping.TaskPanel;
        if (typeof(T) == typeof(EInputAction_Touch)) return EInputMapping.Touchscreen;
        return currentMapping;
    }

    /// <summary>All schemes, or the one in use.</summary>
    private bool InScheme(EInputScheme scheme) => scheme == EInputScheme.All || scheme == currentScheme;

    private static bool CustomizationPanelOpen(out PlayerCustomizationPanelHandler panel)
    {
        panel = GlobalPanelsHandler.HasInstance ? GlobalPanelsHandler.Instance.CustomizationPanel : null;
        return panel != null && panel.gameObject.activeInHierarchy;
    }

    private static bool BattlePassOpen(out BattlePassPanelHandler panel)
    {
        panel = GlobalPanelsHandler.HasInstance ? GlobalPanelsHandler.Instance.battlePassPanel : null;
        return panel != null && panel.gameObject.activeInHierarchy;
    }

    /// <summary>Selects the client settings' tab before (-1) or after (1) the selected one, wrapping round.</summary>
    private static void SwitchClientSettingsTab(int step)
    {
        ClientSettings settings = GlobalPanelsHandler.HasInstance ? GlobalPanelsHandler.Instance.ClientSettingsPanel : null;
        if (settings == null || !settings.gameObject.activeInHierarchy)
            return;
        ModularUIButtonHandler[] tabs = settings.GetVerticalTabs();
        if (tabs.Length == 0)
            return;
        // With none selected yet, down goes to the first tab and up to the last.
        int current = System.Array.FindIndex(tabs, tab => tab.Selected);
        int next = current < 0 ? (step > 0 ? 0 : tabs.Length - 1) : ((current + step) % tabs.Length + tabs.Length) % tabs.Length;
        settings.SetActivePanel(tabs[next].Id);
    }
}
