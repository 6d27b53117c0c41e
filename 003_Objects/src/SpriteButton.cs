using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A world-space button whose hover, press and release state is driven by SpriteButtonHandler.
/// </summary>
public partial class SpriteButton : MonoBehaviour
{
    //Please don't use this, we have TMPro rich-text now for enlargement. A node stack sprite, is a node stack sprite big.
    [Tooltip("This is bad and you should feel bad. Please let this object scale it's children instead.")]
    public bool enlargeOnHover = false;

    public UnityEvent onPress;
    public UnityEvent onUpdate;
    public UnityEvent onHover;
    public UnityEvent onRelease;

    public bool interactable = true;
    private RectTransform bounds;

    private SpriteButtonHandler handler;

    internal bool mouseInside = false;
    private Vector2 initialScale;
    private bool initialized = false;

    private float currentScale = 1;
    private float targetScale = 1;

    // It'd be super rude to directly
    // modify another object's values.
    //
    // The timing is automatically handled, I promise.
    public void SetMouseInside(bool inside)
    {
        mouseInside = inside;
    }

    // Updates mouseInside and performs
    // the check for mouseover
    //
    // Probably shouldn't be called in
    // your update methods...
    public bool IsMouseInsideButton(Vector2 worldMouse)
    {
        if (bounds == null)
            return false;

        // The rect's width and height are used as they are, whatever the pivot.
        float width = bounds.rect.width;
        float height = bounds.rect.height;

        Matrix4x4 localToWorld = bounds.transform.localToWorldMatrix;


        mouseInside = false;

        // The corner is taken from the rect in local space and transformed once by localToWorld;
        // the size is transformed as a direction, so no translation is added.
        Vector3 cornerPosition = localToWorld.MultiplyPoint3x4(new Vector3(bounds.rect.x, bounds.rect.y));
        Vector2 size = localToWorld.MultiplyVector(new Vector3(width, height));

        if (worldMouse.x > cornerPosition.x)
            if (worldMouse.x < cornerPosition.x + size.x)
                if (worldMouse.y > cornerPosition.y)
                    if (worldMouse.y < cornerPosition.y + size.y)
                        mouseInside = true;

        return mouseInside;
    }

    private void LateUpdate()
    {
        // The scale animation runs only after initialization; targetScale starts at 1, like
        // currentScale.
        if (!initialized)
            return;

        float previousScale = currentScale;
        if (currentScale != targetScale)
        {
            currentScale = Mathf.MoveTowards(currentScale, targetScale, 5 * Time.unscaledDeltaTime);

            // Shifts the position against the growth of the rect's centre, so the button scales
            // around that centre rather than its pivot.
            Vector2 offset = ((Vector2) bounds.rect.center) *
                             ((currentScale - previousScale) * initialScale.x);
            offset.y *= bounds.lossyScale.y / bounds.lossyScale.x;

            transform.position -= (Vector3) offset;

            transform.localScale = initialScale * currentScale;
        }
    }
}
