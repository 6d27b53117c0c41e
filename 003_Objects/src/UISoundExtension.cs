using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor.Events;
#endif

public static class UISoundExtension
{
    #region Button
    public static void LinkUIElementSound(this MonoBehaviour uiElement, ESoundUI pressedSound)
    {
        var button = uiElement.GetComponent<Button>();
        if (button != null)
        {
            LinkButtonPressedSound(button, pressedSound);
            return;
        }

        var toggle = uiElement.GetComponent<Toggle>();
        if (toggle != null)
        {
            LinkTogglePressedSound(toggle, pressedSound);
            return;
        }

        var dropdown = uiElement.GetComponent<TMP_Dropdown>();
        if (dropdown != null)
        {
            LinkDropdownSound(dropdown, pressedSound);
            return;
        }

        var eventTrigger = uiElement.GetComponent<EventTrigger>();
        if (eventTrigger != null)
        {
            LinkEventTriggerPressedSound(eventTrigger, pressedSound);
            return;
        }
    }

    public static void UnlinkUIElementSound(this MonoBehaviour uiElement, ESoundUI pressedSound)
    {
        var button = uiElement.GetComponent<Button>();
        if (button != null)
        {
            UnlinkButtonPressedSound(button);
            return;
        }

        var toggle = uiElement.GetComponent<Toggle>();
        if (toggle != null)
        {
            UnlinkTogglePressedSound(toggle);
            return;
        }

        var dropdown = uiElement.GetComponent<TMP_Dropdown>();
        if (dropdown != null)
        {
            UnlinkDropdownSound(dropdown);
            return;
        }

        var eventTrigger = uiElement.GetComponent<EventTrigger>();
        if (eventTrigger != null)
        {
            UnlinkEventTriggerPressedSound(eventTrigger);
            return;
        }
    }
    #endregion

    #region Slider
    public static void LinkSliderUpdateSound(this Slider slider, ESoundUI updateSound)
    {
        var trigger = slider.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = slider.gameObject.AddComponent<EventTrigger>();
            var trigger_array = new List<EventTrigger.Entry>();
            trigger.triggers = trigger_array;
        }

        // Unlink Sound.
        foreach (var entry in trigger.triggers)
        {
            var event_command = entry.callback;
            if (event_command.GetPersistentEventCount() <= 0)
                continue;

            for (int i = 0; i < event_command.GetPersistentEventCount(); i++)
            {
                var method_name = event_command.GetPersistentMethodName(i);
                if (method_name == nameof(AudioManager.PlayUISFX))
                {
                    var targetObject = event_command.GetPersistentTarget(i) as AudioManager;
                    if (targetObject is not null)
                    {
                        event_command.SetPersistentListenerState(i, UnityEventCallState.Off);
                        break;
                    }
                }
            }
        }

#if UNITY_EDITOR
        EventTrigger.Entry entry_drag = new()
        {
            eventID = EventTriggerType.Drag
        };
        UnityEventTools.AddObjectPersistentListener(entry_drag.callback, AudioManager.Instance.PlayUISFX, updateSound);

        // Cleanup other trigger to prevent play sound twice.
        foreach (var trigger_entry in trigger.triggers)
        {
            if (trigger_entry.eventID == EventTriggerType.Drag)
            {
                trigger.triggers.Remove(trigger_entry);
                break;
            }
        }

        trigger.triggers.Add(entry_drag);
#endif
    }

    public static void UnlinkSliderUpdateSound(this Slider slider)
    {
        var trigger = slider.gameObject.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            foreach (var entry in trigger.triggers)
            {
                var event_command = entry.callback;
                if (event_command.GetPersistentEventCount() <= 0)
                    continue;

                for (int i = 0; i < event_command.GetPersistentEventCount(); i++)
                {
                    var method_name = event_command.GetPersistentMethodName(i);
                    if (method_name == nameof(AudioManager.PlayUISFX))
                    {
                        var targetObject = event_command.GetPersistentTarget(i) as AudioManager;
                        if (targetObject is not null)
                        {
                            event_command.SetPersistentListenerState(i, UnityEventCallState.Off);
                            return;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Button
    public static void LinkButtonPressedSound(Button button, ESoundUI pressedSound)
    {
        if (button.gameObject.TryGetComponent(out EventTrigger trigger))
        {
            LinkEventTriggerPressedSound(trigger, pressedSound);
            return;
        }

        button.onClick ??= new();

        // Unlink Sound.
        if (button.onClick.GetPersistentEventCount() > 0)
        {
            for (int i = 0; i < button.onClick.GetPersistentEventCount(); i++)
            {
                var method_name = button.onClick.GetPersistentMethodName(i);
                if (method_name == nameof(AudioManager.PlayUISFX))
                {
                    var targetObject = button.onClick.GetPersistentTarget(i) as AudioManager;
                    if (targetObject is not null)
                    {
                        button.onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
                        break;
                    }
                }
            }
        }

#if UNITY_EDITOR
        UnityEventTools.AddObjectPersistentListener(button.onClick, AudioManager.Instance.PlayUISFX, pressedSound);
#endif
    }

    public static void UnlinkButtonPressedSound(Button button)
    {
        if (button.gameObject.TryGetComponent(out EventTrigger trigger))
        {
            UnlinkEventTriggerPressedSound(trigger);
            return;
        }

        if (button.onClick is null || button.onClick.GetPersistentEventCount() <= 0)
            return;

        for (int i = 0; i < button.onClick.GetPersistentEventCount(); i++)
        {
            var method_name = button.onClick.GetPersistentMethodName(i);
            if (method_name == nameof(AudioManager.PlayUISFX))
            {
                var targetObject = button.onClick.GetPersistentTarget(i) as AudioManager;
                if (targetObject is not null)
                {
                    button.onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
                    break;
                }
            }
        }
    }
    #endregion

    #region EventTrigger
    public static void LinkEventTriggerPressedSound(EventTrigger trigger, ESoundUI pressedSound)
    {
        trigger ??= new();

        var trigger_array = trigger.triggers;
        if (trigger_array is null)
        {
            trigger_array = new();
            trigger.triggers = trigger_array;
        }

        // Unlink Sound.
        foreach (var entry in trigger.triggers)
        {
            var event_command = entry.callback;
            if (event_command.GetPersistentEventCount() <= 0)
                continue;

            for (int i = 0; i < event_command.GetPersistentEventCount(); i++)
            {
                var method_name = event_command.GetPersistentMethodName(i);
                if (method_name == nameof(AudioManager.PlayUISFX))
                {
                    var targetObject = event_command.GetPersistentTarget(i) as AudioManager;
                    if (targetObject is not null)
                    {
                        event_command.SetPersistentListenerState(i, UnityEventCallState.Off);
                        break;
                    }
                }
            }
        }

#if UNITY_EDITOR
        EventTrigger.Entry entry_press = new()
        {
            eventID = EventTriggerType.PointerClick
        };
        UnityEventTools.AddObjectPersistentListener(entry_press.callback, AudioManager.Instance.PlayUISFX, pressedSound);

        // Cleanup other trigger to prevent play sound twice.
        foreach (var trigger_entry in trigger.triggers)
        {
            if (trigger_entry.eventID == EventTriggerType.PointerClick)
            {
                UnityEventTools.AddObjectPersistentListener(trigger_entry.callback, AudioManager.Instance.PlayUISFX, pressedSound);
                return;
            }
            if (trigger_entry.eventID == EventTriggerType.Submit)
            {
                trigger.triggers.Remove(trigger_entry);
                break;
            }
        }
        trigger.triggers.Add(entry_press);
#endif
    }

    public static void UnlinkEventTriggerPressedSound(EventTrigger trigger)
    {
        if (trigger is null || trigger.triggers is null || trigger.triggers.Count <= 0)
            return;

        foreach (var entry in trigger.triggers)
        {
            var event_command = entry.callback;
            if (event_command.GetPersistentEventCount() <= 0)
                continue;

            for (int i = 0; i < event_command.GetPersistentEventCount(); i++)
            {
                var method_name = event_command.GetPersistentMethodName(i);
                if (method_name == nameof(AudioManager.PlayUISFX))
                {
                    var targetObject = event_command.GetPersistentTarget(i) as AudioManager;
                    if (targetObject is not null)
                    {
                        event_command.SetPersistentListenerState(i, UnityEventCallState.Off);
                        break;
                    }
                }
            }
        }
    }
    #endregion

    #region Toggle
    public static void LinkTogglePressedSound(Toggle toggle, ESoundUI pressedSound)
    {
        toggle.onValueChanged ??= new();

        // Unlink Sound.
        if (toggle.onValueChanged.GetPersistentEventCount() > 0)
        {
            for (int i = 0; i < toggle.onValueChanged.GetPersistentEventCount(); i++)
            {
                var method_name = toggle.onValueChanged.GetPersistentMethodName(i);
                if (method_name == nameof(AudioManager.PlayUISFX))
                {
                    var targetObject = toggle.onValueChanged.GetPersistentTarget(i) as AudioManager;
                    if (targetObject is not null)
                    {
                        toggle.onValueChanged.SetPersistentListenerState(i, UnityEventCallState.Off);
                        break;
                    }
                }
            }
        }

#if UNITY_EDITOR
        UnityEventTools.AddObjectPersistentListener(toggle.onValueChanged, AudioManager.Instance.PlayUISFX, pressedSound);
#endif
    }

    public static void UnlinkTogglePressedSound(Toggle toggle)
    {
        if (toggle.onValueChanged is null || toggle.onValueChanged.GetPersistentEventCount() <= 0)
            return;

        for (int i = 0; i < toggle.onValueChanged.GetPersistentEventCount(); i++)
        {
            var method_name = toggle.onValueChanged.GetPersistentMethodName(i);
            if (method_name == nameof(AudioManager.PlayUISFX))
            {
                var targetObject = toggle.onValueChanged.GetPersistentTarget(i) as AudioManager;
                if (targetObject is not null)
                {
                    toggle.onValueChanged.SetPersistentListenerState(i, UnityEventCallState.Off);
                    break;
                }
            }
        }
    }
    #endregion

    #region Dropdown
    public static void LinkDropdownSound(TMP_Dropdown dropdown, ESoundUI pressedSound)
    {
        dropdown.onValueChanged ??= new();

        // Unlink Sound.
        if (dropdown.onValueChanged.GetPersistentEventCount() > 0)
        {
            for (int i = 0; i < dropdown.onValueChanged.GetPersistentEventCount(); i++)
            {
                var method_name = dropdown.onValueChanged.GetPersistentMethodName(i);
                if (method_name == nameof(AudioManager.PlayUISFX))
                {
                    var targetObject = dropdown.onValueChanged.GetPersistentTarget(i) as AudioManager;
                    if (targetObject is not null)
                    {
                        dropdown.onValueChanged.SetPersistentListenerState(i, UnityEventCallState.Off);
                        break;
                    }
                }
            }
        }

#if UNITY_EDITOR
        UnityEventTools.AddObjectPersistentListener(dropdown.onValueChanged, AudioManager.Instance.PlayUISFX, pressedSound);
#endif
    }

    public static void UnlinkDropdownSound(TMP_Dropdown dropdown)
    {
        if (dropdown.onValueChanged is null || dropdown.onValueChanged.GetPersistentEventCount() <= 0)
            return;

        for (int i = 0; i < dropdown.onValueChanged.GetPersistentEventCount(); i++)
        {
            var method_name = dropdown.onValueChanged.GetPersistentMethodName(i);
            if (method_name == nameof(AudioManager.PlayUISFX))
            {
                var targetObject = dropdown.onValueChanged.GetPersistentTarget(i) as AudioManager;
                if (targetObject is not null)
                {
                    dropdown.onValueChanged.SetPersistentListenerState(i, UnityEventCallState.Off);
                    break;
                }
            }
        }
    }
    #endregion
}
