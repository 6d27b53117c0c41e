using System.Collections.Generic;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The UI sound handler's helpers: unhooks the sound delegates it keeps per sound from a control,
/// and finds a trigger's entry of an event type.
/// </summary>
public static class UIHelpers
{
    /// <summary>Clears the map and lets it go.</summary>
    public static void DestroyDictionary<TKey, TValue>(ref Dictionary<TKey, TValue> dictionary)
    {
        dictionary?.Clear();
        dictionary = null;
    }

    public static void UnlinkSoundEvent(ref Button button, ref Dictionary<ESoundUI, UnityAction> events) =>
        Unlink(button.onClick, ref events);

    public static void UnlinkSoundEvent(ref Slider slider, ref Dictionary<ESoundUI, UnityAction<float>> events) =>
        Unlink(slider.onValueChanged, ref events);

    public static void UnlinkSoundEvent(ref Toggle toggle, ref Dictionary<ESoundUI, UnityAction<bool>> events) =>
        Unlink(toggle.onValueChanged, ref events);

    public static void UnlinkSoundEvent(ref TMP_Dropdown dropdown, ref Dictionary<ESoundUI, UnityAction<int>> events) =>
        Unlink(dropdown.onValueChanged, ref events);

    public static void UnlinkSoundEvent(ref EventTrigger trigger, EventTriggerType type, ref Dictionary<ESoundUI, UnityAction<BaseEventData>> events) =>
        Unlink(trigger.triggers[GetEntryIndex(ref trigger, type)].callback, ref events);

    /// <summary>The index of the trigger's entry for that event type, added when it has none.</summary>
    public static int GetEntryIndex(ref EventTrigger trigger, EventTriggerType type)
    {
        int index = trigger.triggers.FindIndex(entry => entry.eventID == type);
        if (index != -1) return index;
        trigger.triggers.Add(new EventTrigger.Entry { eventID = type });
        return trigger.triggers.Count - 1;
    }

    private static void Unlink(UnityEvent unityEvent, ref Dictionary<ESoundUI, UnityAction> events)
    {
        if (events == null) return;
        foreach (UnityAction action in events.Values) unityEvent.RemoveListener(action);
        events.Clear();
    }

    private static void Unlink<T>(UnityEvent<T> unityEvent, ref Dictionary<ESoundUI, UnityAction<T>> events)
    {
        if (events == null) return;
        foreach (UnityAction<T> action in events.Values) unityEvent.RemoveListener(action);
        events.Clear();
    }
}
