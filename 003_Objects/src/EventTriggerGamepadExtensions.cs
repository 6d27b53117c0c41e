using UnityEngine.EventSystems;

/// <summary>Event triggers the gamepad's helper can reach.</summary>
public static class EventTriggerGamepadExtensions
{
    /// <summary>
    /// The trigger is reached by the gamepad at the index (a helper on its object, made when
    /// missing) while enabled; disabled, the helper is switched off.
    /// </summary>
    public static void EnableGamepad(this EventTrigger trigger, bool enabled, int index)
    {
        if (trigger == null) return;
        GamepadHelper helper = trigger.GetComponent<GamepadHelper>();
        if (helper == null)
        {
            if (!enabled) return;
            helper = trigger.gameObject.AddComponent<GamepadHelper>();
        }

        helper.onEventTriggered = trigger;
        helper.id = index;
        helper.enabled = enabled;
    }
}
