using UnityEngine;

/// <summary>
/// Grows its object while hovered; hoverOut puts it back to its normal size.
/// </summary>
public class FlyoutEnlarge : MonoBehaviour {

    [SerializeField]
    private Vector3 normalScale = Vector3.one;

    public void hoverOut() => transform.localScale = normalScale;
}
