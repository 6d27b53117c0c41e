using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen stick that scrolls a content inside its viewport: pushed from its centre, it moves
/// the content the way it points, faster the harder it is pushed.
/// </summary>
public class ScrollJoystickController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField] private float radius = 100f;
    [SerializeField] private float scrollSpeed = 600f;

    private RectTransform viewport;
    private RectTransform content;
    private Vector2 pressPosition;
    private Vector2 offset;
    private bool held;

    /// <summary>Whether the stick was held during the last frame.</summary>
    public bool heldLastFrame { get; private set; }

    /// <summary>How far the stick is pushed, 0 (centre) to 1 (edge).</summary>
    public float Pressure => held ? Mathf.Clamp01(offset.magnitude / radius) : 0f;

    /// <summary>The content the stick scrolls, inside its viewport.</summary>
    public void Init(RectTransform viewport, RectTransform content)
    {
        this.viewport = viewport;
        this.content = content;
    }

    /// <summary>The stick swipes over the area with no content to scroll, pushed as the input says.</summary>
    public void Init(RectTransform swipeArea, Vector2 input)
    {
        viewport = swipeArea;
        content = null;
        offset = input * radius;
    }

    /// <summary>Whether the stick is held down.</summary>
    public bool IButtonDown() => held;

    public void OnPointerDown(PointerEventData eventData)
    {
        held = true;
        pressPosition = eventData.position;
        offset = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData) => offset = eventData.position - pressPosition;

    public void OnPointerUp(PointerEventData eventData)
    {
        held = false;
        offset = Vector2.zero;
    }

    private void Update()
    {
        if (held && content != null && viewport != null && offset != Vector2.zero)
            content.anchoredPosition -= offset.normalized * (Pressure * scrollSpeed * Time.deltaTime);
        heldLastFrame = held;
    }
}
