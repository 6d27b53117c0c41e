using UnityEngine;

/// <summary>
/// Shows its highlight while the gamepad cursor hovers or holds this button.
/// </summary>
public class GamepadGachaSkinButtonScript : MonoBehaviour {

    [SerializeField]
    private GameObject highlight;

    public void SetOn(bool on) {
        if (highlight != null) highlight.SetActive(on);
    }
}
