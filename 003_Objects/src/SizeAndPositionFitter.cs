using UnityEngine;

/// <summary>Fits its rect to its parent's: the same size, centred.</summary>
public class SizeAndPositionFitter : MonoBehaviour
{
    [SerializeField] private Vector2 padding;

    public void RequestFit()
    {
        RectTransform rect = (RectTransform)transform;
        if (!(rect.parent is RectTransform parent)) return;
        rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.sizeDelta = parent.rect.size - padding * 2f;
        rect.anchoredPosition = Vector2.zero;
    }
}
