/*
 * Adjusts the vertical softness of a RectMask2D as its ScrollRect scrolls, based on the softness
 * read in Awake; the listener is attached on enable and detached on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewRectMaskHandler : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectMask2D rectMask;
    private Vector2Int rectMaskSoftness;

    private void Awake()
    {
        rectMaskSoftness = rectMask.softness;
    }

    private void OnEnable()
    {
        scrollRect.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<Vector2>(OnScrollViewChanged));
    }

    private void OnDisable()
    {
        scrollRect.onValueChanged.RemoveListener(new UnityEngine.Events.UnityAction<Vector2>(OnScrollViewChanged));
    }

    private void OnScrollViewChanged(Vector2 value)
    {
        // value.y is the normalized vertical position, 1 at the top and 0 at the bottom; the top
        // restores the stored softness and the bottom doubles its y, e.g. 10 becomes 20.
        if(value.y >= 1)
            rectMask.softness = rectMaskSoftness;
        else if(value.y > 0)
            rectMask.softness = new Vector2Int ( rectMaskSoftness.x, (int)(rectMaskSoftness.y * 2 * 1 - value.y));
        else
            rectMask.softness = new Vector2Int(rectMaskSoftness.x, rectMaskSoftness.y * 2);
    }
}
