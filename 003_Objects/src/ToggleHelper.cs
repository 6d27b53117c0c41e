using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gamepad helper on a toggle: it counts as active while the toggle is on.
/// </summary>
public class ToggleHelper : GamepadHelper {

    public Toggle toggle;
    public Animator animator;

    public override bool IsActive() => toggle != null && toggle.isOn;

    public void ResetAnim() {
        if (animator != null) animator.Rebind();
    }
}
