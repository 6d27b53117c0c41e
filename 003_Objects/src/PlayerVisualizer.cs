using UnityEngine;

/// <summary>
/// Keeps this object on the rect it follows and draws it at the given sorting order.
/// </summary>
public class PlayerVisualizer : MonoBehaviour {

    public RectTransform followingRectTransform;

    public int sortingOrder;

    public void ChangeSortOrder(int order) {
        sortingOrder = order;
        if (TryGetComponent(out Canvas canvas)) canvas.sortingOrder = order;
    }

    private void LateUpdate() {
        if (followingRectTransform != null) transform.position = followingRectTransform.position;
    }
}
