using UnityEngine;

/// <summary>
/// The cursor as the step panels drive it: the live cursor, its origin and the jump back to it,
/// the target it selects by itself, and the use button's press (until it is reset).
/// </summary>
public partial class GamepadCursor
{
    private Vector2 cursorOrigin;
    private RectTransform autoSelectTarget;
    private bool useConsumed;

    /// <summary>The live cursor (null when there is none).</summary>
    public static GamepadCursor Get() => Instance;

    public void SetOriginPosition(Vector2 origin) => cursorOrigin = origin;

    public void JumpToCursorOrigin() => SetPosition(cursorOrigin);

    /// <summary>The cursor selects the target by itself: it goes onto it.</summary>
    public void SetAutoSelectTarget(RectTransform target)
    {
        autoSelectTarget = target;
        if (target != null)
            SetPosition(target.position);
    }

    /// <summary>The cursor goes onto the target.</summary>
    public void ChangeCursorPosToTarget(Transform target)
    {
        if (target != null)
            SetPosition(target.position);
    }

    /// <summary>The target the cursor selected, while it is shown (null otherwise).</summary>
    public RectTransform GetCurrentTarget() =>
        autoSelectTarget != null && autoSelectTarget.gameObject.activeInHierarchy ? autoSelectTarget : null;

    /// <summary>Whether the use button is pressed (and was not reset since it went down).</summary>
    public bool WasUsed()
    {
        if (!mouseStateThisFrame)
            useConsumed = false;
        return mouseStateThisFrame && !useConsumed;
    }

    /// <summary>The press of the use button counts no more until it is released.</summary>
    public void ResetUseRelease() => useConsumed = mouseStateThisFrame;

    /// <summary>The cursor's place on the screen.</summary>
    public Vector3 GetCursorScreenPosition() => cursorRect != null ? cursorRect.position : (Vector3)lastPosition;

    /// <summary>The cursor's place in its canvas, from the canvas's lower left corner.</summary>
    public Vector2 GetCursorPosition()
    {
        if (cursorRect == null)
            return lastPosition;
        Canvas parent = GetComponentInParent<Canvas>();
        RectTransform canvasRect = parent != null ? parent.transform as RectTransform : null;
        Vector2 local = cursorRect.localPosition;
        return canvasRect != null ? local + canvasRect.sizeDelta / 2f : local;
    }
}
