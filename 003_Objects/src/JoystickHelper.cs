/*
 * Extends the gamepad helper for stick-driven elements such as a dial. It carries the axis factors
 * xDir and yDir, rotation and thumbstick pictures, and an optional snap-view trigger. TurnTrigger
 * enables that trigger together with the highlight. Reset clears the base highlight state, hides
 * both pictures and drops the zoom flag. AutoRotate turns the object about z, and ProccessHelpers
 * fires the trigger's drag entries.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class JoystickHelper : GamepadHelper {
    [Header("Events")]
    public EventTrigger onEventTriggered;

    [Header("Joystick")]
    public bool ignore;
    public GameObject rotationUI;
    public GameObject thumbstickUI;
    /// <summary>
    /// Both factors start at 1; UpdateHorizontal sets them to (1, 0) and UpdateVertical to (0, 1).
    /// </summary>
    public float xDir = 1f;
    public float yDir = 1f;

    private EventTrigger snapView;
    private bool zoomTrigger;
    private bool rotationTracking;
    private bool rotationZoomTrackingR;
    private bool rotationZoomTrackingL;

    public int GetIndex() => GetId();
    public float GetXDir() => xDir;
    public float GetYDir() => yDir;
    public EventTrigger GetSnapView() => snapView;
    public void SetTrigger(EventTrigger trigger) => snapView = trigger;
    public bool TriggerZoomed() => zoomTrigger;
    public void TurnZoomTrigger(bool on) => zoomTrigger = on;
    public void SetRotationTracking(bool on) => rotationTracking = on;

    public void SetRotationZoomTracking(bool right, bool left) {
        rotationZoomTrackingR = right;
        rotationZoomTrackingL = left;
    }

    public void AddEventTrigger() {
        // Reuses an EventTrigger already on the object and adds one only when none exists, so
        // repeated calls never stack components.
        if (!TryGetComponent(out onEventTriggered)) onEventTriggered = gameObject.AddComponent<EventTrigger>();
    }

    /// <summary>Marks this end point as the one the stick drives, with its highlight.</summary>
    public void TurnTrigger(bool on) {
        if (snapView != null) snapView.enabled = on;
        TurnHighlight(on);
    }

    public void TurnRotation(bool on) {
        if (rotationUI != null) rotationUI.SetActive(on);
    }

    public void TurnThumbstick(bool on) {
        if (thumbstickUI != null) thumbstickUI.SetActive(on);
    }

    public override void StopThumbstickUI(bool left = true) => TurnThumbstick(false);

    public override void Reset() {
        // The base runs first, clearing highlightOff and hiding the highlight before the joystick
        // pictures are hidden.
        base.Reset();
        TurnRotation(false);
        TurnThumbstick(false);
        zoomTrigger = false;
    }

    /// <summary>Turns the dial clockwise by the given degrees.</summary>
    public void AutoRotate(float degrees) => transform.Rotate(0f, 0f, -degrees);

    /// <summary>Runs the drag entries of the trigger, so the task sees the dial move as if dragged.</summary>
    public void ProccessHelpers() {
        // The new PointerEventData has default position and delta, so drag listeners get no
        // pointer movement from it.
        if (onEventTriggered != null) onEventTriggered.OnDrag(new PointerEventData(EventSystem.current));
    }

    /// <summary>Puts the thumbstick picture on the highlight as the helper gains focus.</summary>
    public void UpdatePosition() {
        // Uses the highlight rect's world position, or the helper's own when no highlight is set.
        if (thumbstickUI != null) thumbstickUI.transform.position = GetHighLightRect().position;
    }

    public void UpdateHorizontal() {
        xDir = 1f;
        yDir = 0f;
        UpdatePosition();
    }

    public void UpdateVertical() {
        xDir = 0f;
        yDir = 1f;
        UpdatePosition();
    }
}
