using System.Collections.Generic;
using Handlers.SettingsHandler;
using UnityEngine.Events;

/// <summary>
/// The button as the settings, presets and sandbox panels drive it.
/// </summary>
public partial class ModularUIButtonHandler
{
    /// <summary>Whether the button can be used, as the panels set it.</summary>
    public enum ControlType
    {
        interactable,
        disabled
    }

    /// <summary>The kinds of listeners a button takes: Normal runs on a click.</summary>
    public enum UnityEventType
    {
        Normal,
        Selected
    }

    /// <summary>A press of this button steps the setting it belongs to.</summary>
    public bool incrementSettingValue;

    /// <summary>Whether gamepad navigation can stop on this button.</summary>
    public bool selectable = true;

    /// <summary>The setting the button changes, when it belongs to one.</summary>
    public SettingValueHandler settingValueHandler;

    private UnityEvent selectedEvent;
    private readonly Dictionary<UnityEventType, UnityEvent> typedEvents = new Dictionary<UnityEventType, UnityEvent>();

    /// <summary>Raised when the button is chosen (clicked).</summary>
    public UnityEvent onSelectedEvent
    {
        get
        {
            if (selectedEvent == null)
            {
                selectedEvent = new UnityEvent();
                button.onClick.AddListener(() => selectedEvent.Invoke());
            }
            return selectedEvent;
        }
    }

    public ControlType CurrentControlType
    {
        get => interactable ? ControlType.interactable : ControlType.disabled;
        set => interactable = value == ControlType.interactable;
    }

    /// <summary>Adds a listener of the kind: Normal ones run on a click, Selected ones when the button is chosen.</summary>
    public void AddListener(UnityEventType type, UnityAction action)
    {
        if (type == UnityEventType.Selected)
        {
            onSelectedEvent.AddListener(action);
            return;
        }
        if (!typedEvents.TryGetValue(type, out var unityEvent))
        {
            typedEvents[type] = unityEvent = new UnityEvent();
            button.onClick.AddListener(() => unityEvent.Invoke());
        }
        unityEvent.AddListener(action);
    }

    /// <summary>Shows or hides the gamepad highlight of the button.</summary>
    public void SetGamepadNavHighlightState(bool highlighted)
    {
        if (highlight != null)
            highlight.gameObject.SetActive(highlighted);
    }

    /// <summary>The button's number among its group (a settings tab's index).</summary>
    public int Id;

    /// <summary>Whether the button is shown selected.</summary>
    public bool Selected
    {
        get => isSelected;
        set => SelectButton(value);
    }

    /// <summary>The light shown on the button while it can be used.</summary>
    public UnityEngine.UI.Image light;

    /// <summary>Whether the gamepad's focus is on the button.</summary>
    public bool highlighted;

    private System.Action interactableChanged;
    private bool interactableHooked;
    private bool lastInteractable;

    /// <summary>
    /// Raised when the button becomes usable or not (checked when SetInteractable is called and
    /// after each click).
    /// </summary>
    public event System.Action OnInteractableChange
    {
        add
        {
            if (!interactableHooked)
            {
                interactableHooked = true;
                lastInteractable = interactable;
                button.onClick.AddListener(CheckInteractableChange);
            }
            interactableChanged += value;
        }
        remove => interactableChanged -= value;
    }

    /// <summary>Raises OnInteractableChange when the button's usability changed since last checked.</summary>
    public void CheckInteractableChange()
    {
        bool now = interactable;
        if (now == lastInteractable) return;
        lastInteractable = now;
        interactableChanged?.Invoke();
    }
}
