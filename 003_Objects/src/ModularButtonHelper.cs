using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// The kinds of modular buttons a panel can switch on and off together.
/// </summary>
public enum ModularButtonType
{
    Select,
    Carousel,
    Both
}

/// <summary>
/// Sets up a panel's modular buttons: each one's action, look and text; then readies them all.
/// </summary>
public class ModularButtonHelper
{
    private readonly List<ModularUIButtonHandler> buttons;

    public ModularButtonHelper(int capacity = 0) => buttons = new List<ModularUIButtonHandler>(capacity);

    /// <summary>
    /// The button runs the action when clicked; cta gives it the call-to-action look, textKey its
    /// translated text.
    /// </summary>
    public void SetupButton(ModularUIButtonHandler button, Action onClick, bool cta = false, string textKey = null)
    {
        if (button == null)
            return;
        button.onClick.AddListener(() => onClick());
        if (cta)
            button.SetCTA();
        else
            button.SetNormal();
        if (!string.IsNullOrEmpty(textKey))
            button.SetText(I2.Loc.LocalizationManager.GetTranslation(textKey));
        buttons.Add(button);
    }

    /// <summary>Readies every button set up.</summary>
    public void InitializeCommonButtons()
    {
        foreach (ModularUIButtonHandler button in buttons)
            button.Initialize();
    }

    /// <summary>
    /// The gamepad helper's button presses the trigger (a pointer click) and shows the text; cta
    /// gives it the call-to-action look.
    /// </summary>
    public void SetupButtonHelper(GamepadNavHelper.ButtonHelper helper, EventTrigger trigger, bool cta, string textKey)
    {
        if (helper == null || helper.button1 == null)
            return;
        helper.button1.onClick.RemoveAllListeners();
        if (trigger != null)
            helper.button1.onClick.AddListener(() => trigger.OnPointerClick(new PointerEventData(EventSystem.current)));
        SetupButton(helper.button1, () => { }, cta, textKey);
    }
}

/// <summary>
/// Switches a kind of modular buttons on or off across the open panels.
/// </summary>
public static class CommonUIHelper
{
    public static void EnableModularButtonHandlers(ModularButtonType type, bool enable)
    {
        foreach (ModularUIButtonHandler button in UnityEngine.Object.FindObjectsOfType<ModularUIButtonHandler>())
        {
            if (type == ModularButtonType.Both || button.modularButtonType == type)
                button.SetInteractable(enable);
        }
    }
}
