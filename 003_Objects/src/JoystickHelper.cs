using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Serializable so it shows inline in the Inspector; only holds the trigger reference.
/// </summary>
[System.Serializable]
public class JoystickHelper {
    [Header("Events")]
    public EventTrigger onEventTriggered;
}
