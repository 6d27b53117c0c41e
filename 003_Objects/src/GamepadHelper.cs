/*
 * Marks a UI element as a stop for gamepad navigation. It holds the element's highlight, the
 * button, task button or event trigger that a press fires, and explicit navigation links with an
 * id and axis flags. TurnHighlight stores whether the helper has focus, and shows the highlight
 * only when neither disableHighlight nor the highlightOff toggle hides it. ToggleHighlight and
 * Reset apply that rule again. Click, OnSelect and OnDeselect pass on to whichever targets are
 * assigned, and subclasses override Reset and the thumbstick stop hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public partial class GamepadHelper : MonoBehaviour {
    [Header("Highlight")]
    public Image highlight;
    /// <summary>
    /// When true, only the Image component is switched on and off; otherwise the highlight's whole
    /// GameObject is.
    /// </summary>
    public bool highlightImage;
    public bool disableHighlight;

    [Header("Events")]
    public Button onButtonClick;
    public EventTrigger onEventTriggered;
    public bool ignoreEventTriggerImageRequirement;
    public TaskUIButton onTaskButtonClick;
    public bool isDrop;

    [Header("Navigation")]
    public List<GamepadNavigation> explicitNavigations;
    public int id;
    public bool isHorizontal;
    public bool isVertical;
    public FlyoutEnlarge flyout;

    /// <summary>
    /// Focus state is kept apart from visibility, so a highlight hidden by highlightOff still knows
    /// it should come back once the toggle is cleared.
    /// </summary>
    private bool highlighted;
    private bool highlightOff;

    public int GetId() => id;
    public bool IsHorizontal() => isHorizontal;
    public bool IsVertical() => isVertical;
    public bool IsButton() => onButtonClick != null || onTaskButtonClick != null;
    /// <summary>
    /// A helper with no Button counts as interactable; only an assigned Button whose interactable
    /// flag is false makes this false.
    /// </summary>
    public bool IsInteractable() => onButtonClick == null || onButtonClick.interactable;
    public virtual bool IsActive() => highlighted;
    public bool HasFlyout() => flyout != null;
    public FlyoutEnlarge GetFlyout() => flyout;
    /// <summary>
    /// With no highlight image, the helper's own transform is cast to RectTransform, which holds
    /// only when the helper sits on a UI object.
    /// </summary>
    public RectTransform GetHighLightRect() => highlight != null ? highlight.rectTransform : (RectTransform)transform;

    /// <summary>Shows the highlight while on, unless it is disabled or toggled off.</summary>
    public void TurnHighlight(bool on) {
        highlighted = on;
        if (highlight == null) return;
        // For example, on = true with highlightOff = true gives show = false, while highlighted
        // stays true.
        var show = on && !disableHighlight && !highlightOff;
        if (highlightImage) highlight.enabled = show;
        else highlight.gameObject.SetActive(show);
    }

    public void ToggleHighlight(bool off) {
        highlightOff = off;
        // Reapplies the stored focus state so the new toggle shows or hides the highlight at once.
        TurnHighlight(highlighted);
    }

    public void ResetHighlight() => TurnHighlight(false);

    public virtual void Reset() {
        highlightOff = false;
        ResetHighlight();
    }

    /// <summary>Presses the button, task button or click trigger this helper stands for.</summary>
    public void Click(BaseEventData eventData = null) {
        // All three targets fire if several are set; eventData is not used, and the trigger gets a
        // fresh PointerEventData.
        if (onButtonClick != null) onButtonClick.onClick.Invoke();
        if (onTaskButtonClick != null) onTaskButtonClick.OnClick();
        if (onEventTriggered != null) onEventTriggered.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    public void OnSelect(BaseEventData eventData) {
        // A null eventData is replaced by a new BaseEventData bound to the current EventSystem.
        if (onEventTriggered != null) onEventTriggered.OnSelect(eventData ?? new BaseEventData(EventSystem.current));
    }

    public void OnDeselect(BaseEventData eventData) {
        if (onEventTriggered != null) onEventTriggered.OnDeselect(eventData ?? new BaseEventData(EventSystem.current));
    }

    /// <summary>Helpers with a thumbstick or mouse-stick picture hide it here; a plain helper has none.</summary>
    public virtual void StopThumbstickUI(bool left = true) { }
    public virtual void StopMouseThumbStickUI(bool left = true) { }
}

[Serializable]
public partial class GamepadNavigation {
    public GamepadDirection direction;
    public int nextIndex;
    /// <summary>The auto-sorted navigation names the next index target.</summary>
    public int target { get => nextIndex; set => nextIndex = value; }
    public Action onBeforeNavigate;
    public Action onNavigate;
}
