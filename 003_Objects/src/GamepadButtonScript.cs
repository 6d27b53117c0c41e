using UnityEngine;

/// <summary>
/// A button the gamepad cursor can stand on: shows its highlight while the cursor hovers or holds it.
/// </summary>
public abstract class GamepadButtonScript : MonoBehaviour {

    [SerializeField]
    private GameObject highlight;

    public void SetOn(bool on) {
        if (highlight != null) highlight.SetActive(on);
    }
}
