using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The button as the sandbox's settings panel drives it: its kind, its icon, pressing it from the
/// gamepad and the navigations it leads into.
/// </summary>
public partial class ModularUIButtonHandler
{
    /// <summary>The kind of button, for switching a kind on and off together.</summary>
    public ModularButtonType modularButtonType = ModularButtonType.Select;

    /// <summary>The navigations (columns) the button leads into, as given to Init.</summary>
    public readonly List<GamepadNavHelper> subNavigations = new List<GamepadNavHelper>();

    /// <summary>Takes the icon off the button: it shows its text alone.</summary>
    public void ClearIcon()
    {
        isIcon = false;
        if (normalIcon != null)
            normalIcon.sprite = null;
        if (selectedIcon != null)
            selectedIcon.sprite = null;
        UpdateButton();
    }

    /// <summary>Presses the button, as a click would; select also makes it the selected object.</summary>
    public void HandleInputHere(bool select = true)
    {
        if (!interactable)
            return;
        if (select)
            SelectInput();
        button.onClick.Invoke();
    }

    /// <summary>Makes the button usable or not; with hideWhenInactive an unusable button is hidden too.</summary>
    public void SetActiveMainObject(bool active, bool hideWhenInactive)
    {
        interactable = active;
        if (hideWhenInactive)
            mainButton.SetActive(active);
    }

    /// <summary>Gives the button the navigations it leads into; select makes it the selected object.</summary>
    public void Init(List<GamepadNavHelper> navigations, bool select)
    {
        subNavigations.Clear();
        subNavigations.AddRange(navigations);
        if (select)
            SelectInput();
    }

    /// <summary>Makes the button the event system's selected object.</summary>
    public void SelectInput()
    {
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(mainButton);
    }
}
