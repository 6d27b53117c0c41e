using System;
using UnityEngine.UI;

public partial class ModularUIButtonHandler
{
    /// <summary>
    /// Whether the button is shown selected (Selected) or not (Normal).
    /// </summary>
    public enum ButtonStates
    {
        Normal,
        Selected
    }

    /// <summary>
    /// A depressed button is pressed in: shown as it is but not clickable until the state is
    /// cleared and the button refreshed.
    /// </summary>
    public bool depressedState;

    private Action clickedHandlers;
    private Action<ModularUIButtonHandler> pressedHandlers;
    private bool clickHooked;

    public Button.ButtonClickedEvent onClick => button.onClick;

    /// <summary>Raised on every click of the button.</summary>
    public event Action clicked
    {
        add { HookClick(); clickedHandlers += value; }
        remove => clickedHandlers -= value;
    }

    /// <summary>Raised on every click of the button, with the button clicked.</summary>
    public event Action<ModularUIButtonHandler> OnButtonPressed
    {
        add { HookClick(); pressedHandlers += value; }
        remove => pressedHandlers -= value;
    }

    private void HookClick()
    {
        if (clickHooked) return;
        clickHooked = true;
        button.onClick.AddListener(() =>
        {
            clickedHandlers?.Invoke();
            pressedHandlers?.Invoke(this);
        });
    }

    /// <summary>The label: setting it shows it.</summary>
    public string Text
    {
        get => text;
        set
        {
            text = value;
            SetText(value);
        }
    }

    /// <summary>An inactive button can't be clicked and is shown faded.</summary>
    public bool interactable
    {
        get => buttonType != ButtonTypes.Inactive && button.interactable;
        set => SetInactive(!value);
    }

    public void SetInteractable(bool value) => interactable = value;

    public ButtonStates st
    {
        get => isSelected ? ButtonStates.Selected : ButtonStates.Normal;
        set => SelectButton(value == ButtonStates.Selected);
    }

    public void SelectButton() => SelectButton(true);

    public void DepressButton()
    {
        depressedState = true;
        RefreshButtonAction();
    }

    /// <summary>Redraws the button; a depressed one stays unclickable.</summary>
    public void RefreshButtonAction()
    {
        UpdateButton();
        if (depressedState) button.interactable = false;
    }

    /// <summary>Shows the label in the player's language again, and redraws.</summary>
    public void Initialize()
    {
        if (!string.IsNullOrEmpty(TranslationKey)) SetTextObj(TranslationKey, text);
        UpdateButton();
    }
}
