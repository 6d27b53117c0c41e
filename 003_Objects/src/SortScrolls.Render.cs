using UnityEngine;

public partial class SortScrolls
{
    /// <summary>Shows the unrolled scroll of the held scroll and of those locked in their right place, and hides the others.</summary>
    private void UpdateFullScrollRender()
    {
        for (int i = 0; i < unrolledScrolls.Length; i++)
        {
            unrolledScrolls[i].sprite = forwardScrolls[i].sprite;
            unrolledScrolls[i].enabled = i == heldScrollIndex || scrollsRightLockedToTrigger[i];
        }
    }

    /// <summary>The gamepad grabs the scroll under its cursor, if there is one.</summary>
    private void OnGrabScroll()
    {
        GamepadCursor cursor = GamepadCursorManager.Instance.GetCursor();
        Vector2 point = cursor != null ? (Vector2)cursor.CurrentPosition() : (Vector2)Input.mousePosition;

        for (int i = 0; i < scrolls.Length; i++)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(scrolls[i].rectTransform, point))
            {
                GrabScroll(i);
                return;
            }
        }
    }
}
