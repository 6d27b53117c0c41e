using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>The button's gamepad navigation and the action its click runs.</summary>
public partial class ModularUIButtonHandler
{
    private UnityEvent clickAction = new UnityEvent();

    /// <summary>Sets how the button is reached by navigation; with updateButton, the button is redrawn.</summary>
    public void SetNavigationMode(Navigation.Mode mode, bool updateButton = true)
    {
        var navigation = button.navigation;
        navigation.mode = mode;
        button.navigation = navigation;
        if (updateButton)
            UpdateButton();
    }

    public void SetNavigationService(Navigation navigation) => button.navigation = navigation;

    /// <summary>The action the button's click runs, once SetAllButtonListeners hands it to the button.</summary>
    public void SetClickAction(UnityEvent action) => clickAction = action ?? new UnityEvent();

    /// <summary>The button's click runs the click action alone.</summary>
    public void SetAllButtonListeners()
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => clickAction.Invoke());
    }
}
