/*
 * A gamepad helper for a UI slider. mode chooses which stick drives it, and verticalSlider chooses
 * its axis. TurnSlider records the slider as active and mirrors that in the highlight. ResetAnims
 * rebinds the animator and hides the thumbstick picture.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class JoystickSliderHelper : GamepadHelper {
    public int mode;
    public int index;

    [Header("Slider")]
    public UnityEngine.UI.Slider slider;
    public bool verticalSlider;
    public GameObject thumbstickUI;
    public Animator animator;

    private bool sliderOn;

    public bool IsSliderActive() => sliderOn;

    /// <summary>mode 0 is driven by the left stick, mode 1 by the right.</summary>
    public bool NeedsLeftJoystickHorizontal() => mode == 0;
    /// <summary>
    /// Both axes give the same answer for a stick, and any mode other than 0 or 1 needs neither
    /// stick.
    /// </summary>
    public bool NeedsLeftJoystickVertical() => mode == 0;
    public bool NeedsRightJoystickHorizontal() => mode == 1;
    public bool NeedsRightJoystickVertical() => mode == 1;

    /// <summary>
    /// Each check needs a slider set, and for a given verticalSlider exactly one of the two holds.
    /// </summary>
    public bool ValidHorizontalSlider() => slider != null && !verticalSlider;
    public bool ValidVerticalSlider() => slider != null && verticalSlider;

    public void TurnSlider(bool on) {
        sliderOn = on;
        TurnHighlight(on);
    }

    public void TurnThumbstick(bool on) {
        if (thumbstickUI != null) thumbstickUI.SetActive(on);
    }

    public override void StopThumbstickUI(bool left = true) => TurnThumbstick(false);

    public void ResetAnims() {
        if (animator != null) animator.Rebind();
        TurnThumbstick(false);
    }
}
