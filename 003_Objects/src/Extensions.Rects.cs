using UnityEngine;

/// <summary>Number, flag and rect helpers of the task panels.</summary>
public static partial class Extensions
{
    /// <summary>Whether the numbers differ by no more than the tolerance.</summary>
    public static bool RoughlyEqual(float a, float b, float tolerance = 0.01f) => Mathf.Abs(a - b) <= tolerance;

    /// <summary>1 for true, 0 for false.</summary>
    public static int Compare(this bool value) => value ? 1 : 0;

    public static bool ActiveSelf(this GameObject gameObject) => gameObject.activeSelf;

    /// <summary>Where, in the item's parent, the item sits over the target (inside the panel's rect).</summary>
    public static Vector3 RectToOffset(RectTransform panel, RectTransform item, Transform target)
    {
        Transform space = item.parent != null ? item.parent : panel;
        Vector3 local = space.InverseTransformPoint(target.position);
        if (space == panel)
        {
            Rect bounds = panel.rect;
            local.x = Mathf.Clamp(local.x, bounds.xMin, bounds.xMax);
            local.y = Mathf.Clamp(local.y, bounds.yMin, bounds.yMax);
        }
        return local;
    }

    /// <summary>The item's place over the target (see the other form), also kept as its original position.</summary>
    public static void RectToOffset(RectTransform item, RectTransform panel, Transform target, ref Vector3 originalPosition, out Vector3 position)
    {
        position = RectToOffset(panel, item, target);
        originalPosition = position;
    }
}
