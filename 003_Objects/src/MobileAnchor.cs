using UnityEngine;

public class MobileAnchor : MonoBehaviour
{
    [SerializeField] private Vector2 newScale;
    [SerializeField] private Transform newAnchor;
    private Vector2 oldScale;
    private Vector2 oldPosition;
    private Transform oldAnchor;
    private RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        oldScale = rect.sizeDelta;
        oldPosition = rect.position;
        oldAnchor = rect.parent;
    }

    private void OnEnable()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        if (rect != null && rect.parent != newAnchor)
        {
            rect.sizeDelta = newScale;
            rect.SetParent(newAnchor);
        }
        else if (rect != null)
        {
            rect.sizeDelta = newScale;
        }
#endif
    }
}
